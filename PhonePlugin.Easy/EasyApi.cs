/*
 * Receives call notifications over TCP and raises them as Incoming events. A background thread
 * accepts connections and hands each client to its own thread. That thread reads one message,
 * drops the scheme prefix, cuts the text at the first NUL and raises Incoming with the rest as
 * CallId. The listener and accept thread are static, so all instances share them, and constructing
 * a new instance stops whatever an earlier one started. Close and Dispose both abort the accept
 * thread and stop the listener.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using PhonePlugin.Easy.Exception;
using RalneRo.API.Logging;

namespace PhonePlugin.Easy
{
    public class EasyApi : IDisposable
    {
        private readonly IPAddress ip;
        private readonly int port;
        /// <summary>
        /// Static, so every EasyApi shares one listener and one accept thread, and the most recent
        /// instance's StartService replaces them.
        /// </summary>
        private static TcpListener listener;
        private static Thread thread;
        
        public delegate void BeldelinEventHandler(object sender, BeldelinEventArgs e);
        public delegate void BeldelinErrorHandler(object sender, EasyException e);
        public event BeldelinEventHandler Incoming;

        /// <summary>
        /// A struct, so a handler that changes CallId changes only its own copy.
        /// </summary>
        public struct BeldelinEventArgs
        {
            public string CallId;
        }

        public EasyApi(IPAddress ip, int port)
        {
            this.ip = ip;
            this.port = port;

            StartService();
        }

        /// <summary>
        /// Close runs first to abort the accept thread and stop any listener left by an earlier
        /// instance before the port is bound again.
        /// </summary>
        private void StartService()
        {
            Close();

            listener = new TcpListener(ip, port);

            thread = new Thread(Listen);
            thread.Start();
        }

        private void Listen()
        {
            // The listener starts on the background thread, and each accepted client gets its own
            // thread, so handling one message does not hold up the next accept.
            listener.Start();

            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();

                Thread thread = new Thread(ListenThread);
                thread.Start(client);
            }
        }

        private void ListenThread(object client)
        {
            NetworkStream ns = ((TcpClient) client).GetStream();

            try
            {
                if (ns.CanRead)
                {
                    // One Read fills at most the receive buffer; the zero-filled remainder lets
                    // the NUL search below find where the text ends.
                    byte[] data = new byte[((TcpClient) client).ReceiveBufferSize];

                    ns.Read(data, 0, ((TcpClient)client).ReceiveBufferSize);

                    String s = Encoding.UTF8.GetString(data);

                    // Drops the leading scheme text by length only; a payload shorter than that prefix
                    // throws here and is dropped below.
                    s = s.Substring("ralnero:".Length);

                    if (Incoming != null)
                    {
                        // E.g. "ralnero:12345" leaves "12345" followed by NULs, so CallId is
                        // "12345"; a message that fills the whole buffer has no NUL, end is -1,
                        // and Substring throws into the catch.
                        int end = s.IndexOf('\0');

                        BeldelinEventArgs e = new BeldelinEventArgs
                        {
                            CallId = s.Substring(0, end)
                        };

                        FireEvent(Incoming, e);
                    }
                }
            }
            catch (System.Exception ex)
            {
                // A message that can't be read or handled is dropped; the listener goes on.
                LogManager.GetLogger().Error("Unable to handle a message from the phone system.", ex);
            }
            finally
            {
                ((TcpClient) client).Close();

                ns.Close();
            }
        }

        /// <summary>
        /// Looks for a public Invoke(Delegate, object[]) on the handler's target type, as a Windows
        /// Forms control has, and runs the handler through it; otherwise the handler is called
        /// directly on the reading thread.
        /// </summary>
        private void FireEvent(BeldelinEventHandler method, BeldelinEventArgs e)
        {
            if (method != null)
            {
                System.Reflection.MethodInfo info =
                    method.Target.GetType().GetMethod("Invoke", new[] { typeof(Delegate), typeof(object[]) });

                if (info != null)
                {
                    info.Invoke(method.Target, new object[] { method, new object[] { this, e } });
                }
                else
                {
                    method(this, e);
                }
            }
        }

        public void Close()
        {
            if (thread != null)
            {
                thread.Abort();
            }

            if (listener != null)
            {
                listener.Stop();
            }
        }

        /// <summary>
        /// Does what Close does, but ignores any exception from aborting the thread or stopping the
        /// listener.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (thread != null)
                {
                    thread.Abort();
                }
            }
            catch
            {
                // ignored
            }

            try
            {
                if (listener != null)
                {
                    listener.Stop();
                }
            }
            catch
            {
                // ignored
            }
        }
    }
}
