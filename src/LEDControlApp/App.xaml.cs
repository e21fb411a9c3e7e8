/*
 * Custom entry point that pins the working directory to the executable's folder, then starts the
 * WPF app only when it is the first instance registered under the Unique name.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Microsoft.Shell;
using System.Management;
using System.IO;
using System.Diagnostics;

//++++++++++++++++++++++++
// USER NAMESPACE
//++++++++++++++++++++++++
namespace LEDControlApp
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application, ISingleInstanceApp
    {
        /// <summary>
        /// This is the main entry point to the application
        /// </summary>
        /// 
        private const string Unique = "NORRANO_AudioLED";
        /// <summary>
        /// WPF needs an STA thread for its UI.
        /// </summary>
        [STAThread]
        public static void Main()
        {
            string currentDir = Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            // Relative file paths then resolve next to the executable, whatever folder it was
            // launched from.
            Directory.SetCurrentDirectory(currentDir);
            // A second launch gets false, and Main returns without showing a window.
            if (SingleInstance<App>.InitializeAsFirstInstance(Unique))
            {
                var application = new App();
                application.InitializeComponent();
                application.Run();

                // Allow single instance code to perform cleanup operations
                SingleInstance<App>.Cleanup();
            }
        }

        #region ISingleInstanceApp Members

        public bool SignalExternalCommandLineArgs(IList<string> args)
        {
            // Arguments from later launches are ignored and reported as handled.
            return true;
        }

        #endregion
    }
}
