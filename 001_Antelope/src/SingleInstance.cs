using System;
using System.IO;
using System.IO.Pipes;
using System.Threading;

namespace Antelope
{
    /// <summary>
    /// Carries the command-line arguments that a later instance handed to the first one.
    /// </summary>
    public class ArgumentsReceivedEventArgs : EventArgs
    {
        public ArgumentsReceivedEventArgs(string[] args)
        {
            Args = args;
        }

        public string[] Args { get; private set; }
    }

    /// <summary>
    /// The first instance owns a named mutex and listens on a named pipe of the same name; a later
    /// instance finds the mutex taken and writes its arguments to that pipe.
    /// </summary>
    public class SingleInstance
    {
        private const int _connectTimeoutMs = 5000;

        private readonly Mutex _mutex;
        private readonly string _pipeName;

        public SingleInstance(string mutexName)
        {
            bool createdNew;
            _mutex = new Mutex(true, mutexName, out createdNew);
            IsFirstInstance = createdNew;
            // A pipe name may not hold a backslash, which the "Global\" prefix of the mutex has.
            _pipeName = mutexName.Replace('\\', '_');
        }

        public bool IsFirstInstance { get; private set; }

        /// <summary>
        /// Raised on the listening thread, not on the UI thread.
        /// </summary>
        public event EventHandler<ArgumentsReceivedEventArgs> ArgumentsReceived;

        public void ListenForArgumentsFromSuccessiveInstances()
        {
            Thread listener = new Thread(listen);
            listener.IsBackground = true;
            listener.Start();
        }

        /// <summary>
        /// Throws TimeoutException when the first instance does not take the arguments in time.
        /// </summary>
        public void PassArgumentsToFirstInstance(string[] args)
        {
            using (var pipe = new NamedPipeClientStream(".", _pipeName, PipeDirection.Out))
            {
                pipe.Connect(_connectTimeoutMs);
                var writer = new BinaryWriter(pipe);
                writer.Write(args.Length);
                foreach (string arg in args)
                {
                    writer.Write(arg);
                }
                writer.Flush();
            }
        }

        /// <summary>
        /// Takes one later instance after another for as long as the program runs; a connection
        /// that breaks off before all its arguments arrived is dropped.
        /// </summary>
        private void listen()
        {
            NamedPipeServerStream pipe = newPipe();
            while (true)
            {
                pipe.WaitForConnection();
                // The next pipe waits before this one is read, so a later instance always finds
                // one.
                NamedPipeServerStream next = newPipe();
                string[] args = null;
                using (pipe)
                {
                    try
                    {
                        var reader = new BinaryReader(pipe);
                        args = new string[reader.ReadInt32()];
                        for (int i = 0; i < args.Length; i++)
                        {
                            args[i] = reader.ReadString();
                        }
                    }
                    catch (IOException)
                    {
                        args = null;
                    }
                }
                pipe = next;

                EventHandler<ArgumentsReceivedEventArgs> handler = ArgumentsReceived;
                if (args != null && handler != null)
                {
                    handler(this, new ArgumentsReceivedEventArgs(args));
                }
            }
        }

        private NamedPipeServerStream newPipe()
        {
            return new NamedPipeServerStream(_pipeName, PipeDirection.In, NamedPipeServerStream.MaxAllowedServerInstances);
        }
    }
}
