// Stands in for the Google Contacts service and its sign-in: a plain HTTP server on 127.0.0.1
// serving the group and contact feeds of one account from a data file (root <service user=".."
// password=".."> holding <groups> and <contacts> with Atom entries), in pages of three entries
// with a "next" link. POST /accounts/ClientLogin answers "Auth=<token>" for the file's user name
// and password and 403 otherwise; the feeds answer 401 without a token it gave.
// Run by hand: GoogleContactsService.exe <port> <data file>, then set GDATA_SERVICE_URI to
// http://127.0.0.1:<port>/ for the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Web;
using System.Xml.Linq;

namespace GoogleContactsService
{
    public class ContactsService : IDisposable
    {
        private const int PageSize = 3;
        private static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";

        private readonly HttpListener _listener = new HttpListener();
        private readonly XElement _data;
        private readonly HashSet<string> _tokens = new HashSet<string>();

        public ContactsService(int port, string dataFile)
        {
            _data = XElement.Load(dataFile);
            Uri = "http://127.0.0.1:" + port + "/";
            _listener.Prefixes.Add(Uri);
            _listener.Start();
            _listener.BeginGetContext(OnRequest, null);
        }

        public string Uri { get; private set; }

        public static void Main(string[] args)
        {
            using (new ContactsService(int.Parse(args[0]), args[1]))
            {
                Console.WriteLine("Serving " + args[1] + " on http://127.0.0.1:" + args[0] + "/; Enter stops.");
                Console.ReadLine();
            }
        }

        private void OnRequest(IAsyncResult result)
        {
            HttpListenerContext context;
            try
            {
                context = _listener.EndGetContext(result);
                _listener.BeginGetContext(OnRequest, null);
            }
            catch (Exception)
            {
                return; // stopped
            }
            using (var response = context.Response)
            {
                var status = 200;
                var text = Answer(context.Request, ref status);
                var body = Encoding.UTF8.GetBytes(text);
                response.StatusCode = status;
                // One request a connection: Mono's listener may drop a kept-alive connection
                // after a POST, failing the client's next request on it.
                response.KeepAlive = false;
                response.ContentLength64 = body.Length;
                response.OutputStream.Write(body, 0, body.Length);
            }
        }

        private string Answer(HttpListenerRequest request, ref int status)
        {
            var path = request.Url.AbsolutePath;
            if (path == "/accounts/ClientLogin" && request.HttpMethod == "POST")
            {
                var form = HttpUtility.ParseQueryString(new StreamReader(request.InputStream).ReadToEnd());
                if (form["Email"] != (string)_data.Attribute("user") || form["Passwd"] != (string)_data.Attribute("password"))
                {
                    status = 403;
                    return "Error=BadAuthentication\n";
                }
                var token = Guid.NewGuid().ToString("N");
                lock (_tokens) _tokens.Add(token);
                return "Auth=" + token + "\n";
            }
            var feed = path == "/m8/feeds/groups/default/full" ? "groups" : path == "/m8/feeds/contacts/default/full" ? "contacts" : null;
            if (feed == null)
            {
                status = 404;
                return "";
            }
            var auth = request.Headers["Authorization"] ?? "";
            lock (_tokens)
            {
                if (!auth.StartsWith("GoogleLogin auth=") || !_tokens.Contains(auth.Substring(17)))
                {
                    status = 401;
                    return "";
                }
            }
            int start;
            if (!int.TryParse(request.QueryString["start-index"], out start) || start < 1)
                start = 1;
            var entries = _data.Element(feed).Elements(Atom + "entry").ToList();
            var page = new XElement(Atom + "feed", new XElement(Atom + "title", feed), entries.Skip(start - 1).Take(PageSize));
            if (start - 1 + PageSize < entries.Count)
                page.Add(new XElement(Atom + "link", new XAttribute("rel", "next"), new XAttribute("href", path + "?start-index=" + (start + PageSize))));
            return page.ToString();
        }

        public void Dispose()
        {
            _listener.Close();
        }
    }
}
