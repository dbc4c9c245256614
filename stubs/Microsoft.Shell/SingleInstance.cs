// Stands in for Microsoft.Shell.SingleInstance<TApplication>: a named mutex marks the first instance, and later launches send it their command line over a named pipe.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Threading;
using System.Windows;

namespace Microsoft.Shell
{
    public static class SingleInstance<TApplication>
        where TApplication : Application, ISingleInstanceApp
    {
        private const int ConnectTimeoutMilliseconds = 3000;

        private static Mutex singleInstanceMutex;

        private static NamedPipeServerStream channel;

        /// <summary>
        /// The process that creates the mutex named uniqueName is the first instance: it gets true
        /// and from then on passes each later launch's command line to the running application's
        /// SignalExternalCommandLineArgs, on its dispatcher. A later process sends its command line
        /// (program path first) and gets false. The mutex, like the pipe name, is per session.
        /// </summary>
        public static bool InitializeAsFirstInstance(string uniqueName)
        {
            bool isFirstInstance;
            var mutex = new Mutex(false, uniqueName, out isFirstInstance);
            string channelName = uniqueName + "." + Process.GetCurrentProcess().SessionId;
            if (isFirstInstance)
            {
                singleInstanceMutex = mutex;
                WaitForNextInstance(channelName);
            }
            else
            {
                mutex.Dispose();
                SignalFirstInstance(channelName, Environment.GetCommandLineArgs());
            }
            return isFirstInstance;
        }

        /// <summary>
        /// Stops listening and releases the mutex, so the next launch becomes a first instance.
        /// </summary>
        public static void Cleanup()
        {
            Interlocked.Exchange(ref channel, null)?.Dispose();
            singleInstanceMutex?.Dispose();
            singleInstanceMutex = null;
        }

        private static void WaitForNextInstance(string channelName)
        {
            channel = new NamedPipeServerStream(channelName, PipeDirection.In, 1, PipeTransmissionMode.Byte, PipeOptions.Asynchronous);
            channel.BeginWaitForConnection(OnNextInstance, channelName);
        }

        private static void OnNextInstance(IAsyncResult result)
        {
            var connected = channel;
            // Cleanup has closed the channel.
            if (connected == null)
            {
                return;
            }
            var args = new List<string>();
            using (connected)
            {
                connected.EndWaitForConnection(result);
                var reader = new BinaryReader(connected);
                for (int count = reader.ReadInt32(); count > 0; --count)
                {
                    args.Add(reader.ReadString());
                }
            }
            WaitForNextInstance((string)result.AsyncState);
            // A launch that comes before the application object exists only ends.
            var application = Application.Current as TApplication;
            application?.Dispatcher.BeginInvoke(new Action(() => application.SignalExternalCommandLineArgs(args)));
        }

        private static void SignalFirstInstance(string channelName, IList<string> args)
        {
            using (var pipe = new NamedPipeClientStream(".", channelName, PipeDirection.Out))
            {
                try
                {
                    pipe.Connect(ConnectTimeoutMilliseconds);
                }
                catch (TimeoutException)
                {
                    // The first instance is not listening; this launch still ends.
                    return;
                }
                var writer = new BinaryWriter(pipe);
                writer.Write(args.Count);
                foreach (string arg in args)
                {
                    writer.Write(arg);
                }
                writer.Flush();
            }
        }
    }
}
