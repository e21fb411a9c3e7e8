using System.Reflection;
using Microsoft.Win32;
using Xunit;

// The app's keys have fixed names, so the tests take turns at them.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace LEDControlApp.Tests
{
    /// <summary>
    /// Deletes the keys that the app reads and writes before each test; under Mono the registry is
    /// the folder that MONO_REGISTRY_PATH names.
    /// </summary>
    public abstract class CleanRegistry
    {
        protected const string LedKey = @"SOFTWARE\Norrano\AmbientLED";

        protected const string TestKey = @"SOFTWARE\Norrano\LEDControlApp.Tests";

        // The settings key that GuiSkinInfo and MultiLanguagePath read.
        protected static readonly string AppCenterKey = (string)typeof(GuiSkinInfo)
            .GetField("REG_APP_CENTER_KEY", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);

        protected CleanRegistry()
        {
            foreach (string key in new[] { LedKey, TestKey, AppCenterKey })
            {
                Registry.LocalMachine.DeleteSubKeyTree(key, false);
            }
        }

        protected static void SetValue(string key, string name, object value)
        {
            using (RegistryKey k = Registry.LocalMachine.CreateSubKey(key))
            {
                k.SetValue(name, value);
            }
        }
    }
}
