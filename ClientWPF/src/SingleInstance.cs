using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Ipc;
using System.Threading;
using System.Windows;

namespace ClientWPF
{
    public interface ISingleInstanceApp
    {
        bool SignalExternalCommandLineArgs(IList<string> args);
    }

    /// <summary>
    /// One running app per user: the first launch owns a named mutex and serves an IPC channel; a
    /// later launch hands its command line to the first through that channel.
    /// </summary>
    public static class SingleInstance<TApp> where TApp : Application, ISingleInstanceApp
    {
        private const string ServiceName = "SingleInstanceService";
        private static Mutex _mutex;
        private static IpcServerChannel _channel;

        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            string name = uniqueName + Environment.UserName;
            _mutex = new Mutex(true, name, out bool first);
            if (first)
            {
                _channel = new IpcServerChannel(new Hashtable { ["name"] = name, ["portName"] = name }, new BinaryServerFormatterSinkProvider());
                ChannelServices.RegisterChannel(_channel, true);
                RemotingServices.Marshal(new SingleInstanceService(), ServiceName);
            }
            else
            {
                ChannelServices.RegisterChannel(new IpcClientChannel(), true);
                var service = (SingleInstanceService)RemotingServices.Connect(typeof(SingleInstanceService), "ipc://" + name + "/" + ServiceName);
                service.SignalFirstInstance(Environment.GetCommandLineArgs());
            }
            return first;
        }

        public static void Cleanup()
        {
            if (_channel != null)
            {
                ChannelServices.UnregisterChannel(_channel);
                _channel = null;
            }
            _mutex?.Close();
            _mutex = null;
        }
    }

    /// <summary>
    /// Served by the first instance; each call hands the arguments to the app on its UI thread.
    /// </summary>
    public class SingleInstanceService : MarshalByRefObject
    {
        public void SignalFirstInstance(string[] args)
        {
            Application.Current?.Dispatcher.BeginInvoke(new Action(() => ((ISingleInstanceApp)Application.Current).SignalExternalCommandLineArgs(args)));
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }
}
