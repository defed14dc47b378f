// Stands in for the GData client library's Google.GData.Client part (no longer served): request
// settings, feeds read page by page over HTTP and the two errors the contacts plugin catches.
// The service address is the setting GDATA_SERVICE_URI (environment), e.g. http://127.0.0.1:8680/;
// its scheme (http or https) is the one used.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Google.GData.Client
{
    public class RequestSettings
    {
        public RequestSettings(string applicationName, string userName, string password)
        {
            Application = applicationName;
            UserName = userName;
            Password = password;
        }

        public string Application { get; private set; }
        public string UserName { get; private set; }
        public string Password { get; private set; }

        /// <summary>Entries follow the feed's "next" links to the last page.</summary>
        public bool AutoPaging { get; set; }

        public bool UseSSL { get; set; }
    }

    /// <summary>A feed read lazily: each page is fetched while Entries is enumerated.</summary>
    public class Feed<T>
    {
        private readonly Func<Uri, XDocument> _fetch;
        private readonly Func<XElement, T> _create;
        private readonly Uri _uri;
        private readonly bool _autoPaging;

        internal Feed(Func<Uri, XDocument> fetch, Uri uri, Func<XElement, T> create, bool autoPaging)
        {
            _fetch = fetch;
            _uri = uri;
            _create = create;
            _autoPaging = autoPaging;
        }

        public IEnumerable<T> Entries
        {
            get
            {
                for (var uri = _uri; uri != null;)
                {
                    var feed = _fetch(uri).Root;
                    foreach (var entry in feed.Elements(Ns.Atom + "entry"))
                        yield return _create(entry);
                    var next = feed.Elements(Ns.Atom + "link").FirstOrDefault(l => (string)l.Attribute("rel") == "next");
                    uri = _autoPaging && next != null ? new Uri(uri, (string)next.Attribute("href")) : null;
                }
            }
        }
    }

    /// <summary>The service can't be reached or answers 503.</summary>
    public class ServiceUnavailableException : Exception
    {
        public ServiceUnavailableException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>The sign-in or the service refuses the user name and password.</summary>
    public class InvalidCredentialsException : Exception
    {
        public InvalidCredentialsException(string message, Exception inner) : base(message, inner) { }
    }

    internal static class Ns
    {
        public static readonly XNamespace Atom = "http://www.w3.org/2005/Atom";
        public static readonly XNamespace Gd = "http://schemas.google.com/g/2005";
        public static readonly XNamespace GContact = "http://schemas.google.com/contact/2008";
    }
}
