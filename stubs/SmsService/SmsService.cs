// Stand-in for the SMS web service (sendSms.asmx, SOAP 1.1, namespace http://web.smscom.se/sendsms/)
// that Plugin.SendSMS's generated client calls. It serves the two operations the plugin uses:
// "sms" takes a message and answers a new reference, "status" answers that message's state:
// 22 (delivered) when the account and password were right, 101 (wrong account) when not.
// Run by hand: mono SmsService.exe <port> <account> <password>
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace SmsService
{
    public class SmsServer : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Ns = "http://web.smscom.se/sendsms/";

        private readonly HttpListener _listener = new HttpListener();
        private readonly string _account;
        private readonly string _password;
        private readonly Dictionary<string, string> _status = new Dictionary<string, string>();

        /// <summary>Messages taken on a right account: number, sender, text and priority as sent.</summary>
        public readonly List<string[]> Delivered = new List<string[]>();

        /// <summary>Listens on 127.0.0.1 and the given port (0: a free one).</summary>
        public SmsServer(int port, string account, string password)
        {
            _account = account;
            _password = password;
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            Url = "http://127.0.0.1:" + port + "/sendSms/sendSms.asmx";
            _listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            _listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        private void Serve()
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                try { context = _listener.GetContext(); }
                catch (Exception) { return; }
                var response = context.Response;
                XElement body;
                try
                {
                    var call = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                    var result = Answer(call.Name.LocalName, name => (string)call.Element(Ns + name));
                    body = new XElement(Ns + (call.Name.LocalName + "Response"), new XElement(Ns + (call.Name.LocalName + "Result"), result));
                }
                catch (Exception e)
                {
                    response.StatusCode = 500;
                    body = new XElement(Soap + "Fault", new XElement("faultcode", "soap:Client"), new XElement("faultstring", e.Message));
                }
                var bytes = Encoding.UTF8.GetBytes(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", Soap), new XElement(Soap + "Body", body)).ToString());
                response.ContentType = "text/xml; charset=utf-8";
                response.ContentLength64 = bytes.Length;
                response.OutputStream.Write(bytes, 0, bytes.Length);
                response.Close();
            }
        }

        private string Answer(string operation, Func<string, string> arg)
        {
            lock (_status)
            {
                if (operation == "sms")
                {
                    var reference = (_status.Count + 1).ToString();
                    var right = arg("konto") == _account && arg("passwd") == _password;
                    // The state is fixed when the message is taken and never changes afterwards,
                    // so a right account reads 22 at once; unlike the real gateway, no SMS goes
                    // out to any phone.
                    _status[reference] = right ? "22" : "101";
                    if (right)
                        Delivered.Add(new[] { arg("till"), arg("from"), arg("meddelande"), arg("prio") });
                    return reference;
                }
                if (operation == "status")
                {
                    string status;
                    return _status.TryGetValue(arg("id") ?? "", out status) ? status : "";
                }
            }
            throw new InvalidOperationException("Operation not served: " + operation);
        }

        public void Dispose()
        {
            _listener.Close();
        }

        public static void Main(string[] args)
        {
            using (var server = new SmsServer(int.Parse(args[0]), args[1], args[2]))
            {
                Console.WriteLine("SMS service at " + server.Url + "; Enter ends it.");
                Console.ReadLine();
            }
        }
    }
}
