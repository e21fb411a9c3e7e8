/*
 * Lets one instance of an application run for each user. A named mutex decides which launch is
 * the first; that one serves a remote object on an IPC channel, and each later launch hands its
 * command-line arguments to it there and then ends.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using System.Windows;
using System.Windows.Threading;

namespace Microsoft.Shell
{
    /// <summary>
    /// Window message numbers, as the handlers in NativeMethods receive them.
    /// </summary>
    internal enum WM
    {
    }

    public static class SingleInstance<TApplication> where TApplication : Application, ISingleInstanceApp
    {
        private const string RemoteServiceName = "SingleInstanceApplicationService";

        private static Mutex singleInstanceMutex;

        private static IpcServerChannel channel;

        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            // The user name makes both the mutex and the channel per user.
            string applicationIdentifier = uniqueName + Environment.UserName;
            string channelName = applicationIdentifier + "SingleInstanceIPCChannel";
            bool firstInstance;

            singleInstanceMutex = new Mutex(true, applicationIdentifier, out firstInstance);
            if (firstInstance)
            {
                channel = new IpcServerChannel(channelName, channelName);
                ChannelServices.RegisterChannel(channel, true);
                RemotingServices.Marshal(new IpcRemoteService(), RemoteServiceName);
            }
            else
            {
                IpcClientChannel clientChannel = new IpcClientChannel();
                ChannelServices.RegisterChannel(clientChannel, true);
                IpcRemoteService firstInstanceService = (IpcRemoteService)RemotingServices.Connect(
                    typeof(IpcRemoteService), "ipc://" + channelName + "/" + RemoteServiceName);
                firstInstanceService.InvokeFirstInstance(NativeMethods.CommandLineToArgvW(Environment.CommandLine));
            }

            return firstInstance;
        }

        public static void Cleanup()
        {
            if (singleInstanceMutex != null)
            {
                singleInstanceMutex.ReleaseMutex();
                singleInstanceMutex.Close();
                singleInstanceMutex = null;
            }

            if (channel != null)
            {
                ChannelServices.UnregisterChannel(channel);
                channel = null;
            }
        }

        /// <summary>
        /// Served by the first instance; a later launch calls it through the channel.
        /// </summary>
        private class IpcRemoteService : MarshalByRefObject
        {
            public void InvokeFirstInstance(IList<string> args)
            {
                // The call arrives on a remoting thread, so the application hears of it on its
                // dispatcher.
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
                    ((TApplication)Application.Current).SignalExternalCommandLineArgs(args)));
            }

            public override object InitializeLifetimeService()
            {
                // The object lives as long as the first instance, not for a remoting lease.
                return null;
            }
        }
    }
}
