/*
 * Exposes the shell's command-line splitter to managed code. A private P/Invoke returns a native
 * array of string pointers, and the public wrapper copies each entry into a managed string before
 * freeing the block. It also declares the delegate shape for window-message handlers.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Security;

namespace Microsoft.Shell
{
    //========================================================================================================================================
    // Name  : NORRANO SingleInstance class
    // Brief : This file will control application to run only one instance
    //========================================================================================================================================
    //========================================================================================================================================
    // include nothing from other NORRANO Function files
    //========================================================================================================================================

    [SuppressUnmanagedCodeSecurity]
    internal static class NativeMethods
    {
        /// <summary>
        /// CharSet.Unicode with LPWStr passes the command line as UTF-16, matching the wide entry
        /// point.
        /// </summary>
        [DllImport("shell32.dll", EntryPoint = "CommandLineToArgvW",
            CharSet = CharSet.Unicode)]
        private static extern IntPtr _CommandLineToArgvW(
            [MarshalAs(UnmanagedType.LPWStr)] string cmdLine, out int numArgs);

        [DllImport("kernel32.dll", EntryPoint = "LocalFree", SetLastError = true)]
        private static extern IntPtr _LocalFree(IntPtr hMem);

        public static string[] CommandLineToArgvW(string cmdLine)
        {
            IntPtr argv = IntPtr.Zero;
            try
            {
                int numArgs = 0;

                // Splitting follows Windows quoting rules; for example a b "c d" yields three
                // arguments: a, b and c d.
                argv = _CommandLineToArgvW(cmdLine, out numArgs);
                if (argv == IntPtr.Zero)
                {
                    throw new Win32Exception();
                }
                string[] result = new string[numArgs];

                for (int i = 0; i < numArgs; i++)
                {
                    // Entry i of the pointer array sits at i times the pointer size, which is 4 or
                    // 8 bytes depending on process bitness.
                    IntPtr currArg = Marshal.ReadIntPtr(argv, i * Marshal.SizeOf(typeof(IntPtr)));
                    result[i] = Marshal.PtrToStringUni(currArg);
                }

                return result;
            }
            finally
            {
                // The array and its strings come from one allocation, so a single LocalFree in
                // finally releases it even when copying throws.
                _LocalFree(argv);
            }
        }

        /// <summary>
        /// A handler sets handled to tell its caller whether it consumed the message.
        /// </summary>
        public delegate IntPtr MessageHandler(WM uMsg, IntPtr wParam, IntPtr lParam, out bool handled);
    }

}
