// Stand-in for the CRM's contact and client web services (SOAP 1.1) that Plugin.Upsales's generated clients call.
// It listens on 127.0.0.1 at the port given, under /ContactService and /ClientService, and keeps contacts
// and clients in memory; it holds no categories or custom fields, so those lists come back empty.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace CrmService
{
    /// <summary>
    /// Handles requests one after another on a single background thread under a lock, choosing the
    /// client or contact store by URL path and the operation by the body's first element name; ids
    /// for both stores come from one shared counter, an update replaces the stored element whole,
    /// deleting an unknown id answers without a fault, and an unknown operation answers a SOAP
    /// fault with code s:Client and HTTP status 500.
    /// </summary>
    public class SoapServer : IDisposable
    {
        private static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace Ws = "http://wsapi.upsales.com/";
        private readonly HttpListener listener = new HttpListener();
        private readonly Dictionary<int, XElement> contacts = new Dictionary<int, XElement>();
        private readonly Dictionary<int, XElement> clients = new Dictionary<int, XElement>();
        private int lastId;

        public SoapServer(int port)
        {
            Url = "http://127.0.0.1:" + port + "/";
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public string Url { get; private set; }

        public void Dispose()
        {
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string reply;
                lock (contacts)
                {
                    var request = XDocument.Load(context.Request.InputStream).Root.Element(Soap + "Body").Elements().First();
                    var store = context.Request.Url.AbsolutePath.EndsWith("/ClientService") ? clients : contacts;
                    try { reply = Envelope(Handle(store, request)); context.Response.StatusCode = 200; }
                    catch (FaultException fault) { reply = Envelope(fault.Element); context.Response.StatusCode = 500; }
                }
                var bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.ContentType = "text/xml; charset=utf-8";
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        private XElement Handle(Dictionary<int, XElement> store, XElement request)
        {
            var operation = request.Name.LocalName;
            var response = new XElement(Ws + (operation + "Response"));
            var entity = store == clients ? "client" : "contact";
            var item = request.Element(entity);
            var id = (int?)request.Element(entity + "Id") ?? (item == null ? 0 : (int?)item.Element("id") ?? 0);
            switch (operation)
            {
                case "getContactList":
                case "getClientList":
                    var filters = request.Elements("filter").ToList();
                    response.Add(store.Values.Where(e => filters.All(f => Matches(e, f))).Select(e => Named(e, entity)));
                    break;
                case "getContact":
                case "getClient":
                    if (store.ContainsKey(id)) response.Add(Named(store[id], "return"));
                    break;
                case "newContact":
                case "newClient":
                    if (store == contacts && !clients.ContainsKey((int?)item.Element("client") ?? 0))
                        throw new FaultException("NoClientException", "The contact has no client");
                    id = ++lastId;
                    item.SetElementValue("id", id);
                    store[id] = item;
                    response.Add(new XElement("return", id));
                    break;
                case "updateContact":
                case "updateClient":
                    if (!store.ContainsKey(id))
                        throw new FaultException(store == clients ? "ClientDoesNotExistException" : "ContactDoesNotExistException",
                                                 entity + " " + id + " does not exist");
                    store[id] = item;
                    break;
                case "deleteContact":
                case "deleteClient":
                    store.Remove(id);
                    break;
                case "getCustomFieldList":
                case "getContactCategoryList":
                case "getCategoryList":
                    break;
                default:
                    throw new FaultException("Client", "Unknown operation " + operation);
            }
            return response;
        }

        // A filter names an attribute (the element of that name), a comparisonType and a value.
        private static bool Matches(XElement item, XElement filter)
        {
            var attribute = (string)filter.Element("attribute") ?? "";
            var actual = (string)item.Element(attribute.Length == 0 ? "" : char.ToLowerInvariant(attribute[0]) + attribute.Substring(1)) ?? "";
            var expected = (string)filter.Element("value") ?? "";
            double a, b;
            var order = double.TryParse(actual, out a) && double.TryParse(expected, out b) ? a.CompareTo(b)
                        : string.Compare(actual, expected, StringComparison.OrdinalIgnoreCase);
            switch ((string)filter.Element("comparisonType"))
            {
                case "NotEquals": return order != 0;
                case "Like": return actual.IndexOf(expected.Trim('%'), StringComparison.OrdinalIgnoreCase) >= 0;
                case "LessThan": return order < 0;
                case "LessThanEquals": return order <= 0;
                case "GreaterThan": return order > 0;
                case "GreaterThanEquals": return order >= 0;
                default: return order == 0;
            }
        }

        private static XElement Named(XElement item, string name)
        {
            return new XElement(name, item.Elements());
        }

        private static string Envelope(XElement body)
        {
            return new XDocument(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap),
                                              new XElement(Soap + "Body", body))).ToString(SaveOptions.DisableFormatting);
        }

        private class FaultException : Exception
        {
            public readonly XElement Element;

            public FaultException(string fault, string message) : base(message)
            {
                var code = fault == "Client" ? "s:Client" : "s:Server";
                Element = new XElement(Soap + "Fault", new XElement("faultcode", code), new XElement("faultstring", message));
                if (fault != "Client") Element.Add(new XElement("detail", new XElement(Ws + fault)));
            }
        }
    }
}
