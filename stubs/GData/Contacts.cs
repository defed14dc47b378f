// Stands in for the GData client library's Google.Contacts part (no longer served): signs in with
// the user name and password, then reads the group and contact feeds of the service at the
// address set in GDATA_SERVICE_URI (see Client.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Xml.Linq;
using Google.GData.Client;
using Google.GData.Extensions;

namespace Google.Contacts
{
    public class ContactsRequest
    {
        private string _auth;

        public ContactsRequest(RequestSettings settings)
        {
            Settings = settings;
        }

        public RequestSettings Settings { get; private set; }

        public Feed<Group> GetGroups()
        {
            return new Feed<Group>(Fetch, new Uri(ServiceUri, "m8/feeds/groups/default/full"), e => new Group(e), Settings.AutoPaging);
        }

        public Feed<Contact> GetContacts()
        {
            return new Feed<Contact>(Fetch, new Uri(ServiceUri, "m8/feeds/contacts/default/full"), e => new Contact(e), Settings.AutoPaging);
        }

        /// <summary>
        /// In this stub, the feed and sign-in addresses are built on the GDATA_SERVICE_URI
        /// environment variable, and if it is unset or empty a ServiceUnavailableException is
        /// thrown before any request; the GData library uses Google's fixed feed and sign-in
        /// addresses instead.
        /// </summary>
        private static Uri ServiceUri
        {
            get
            {
                var address = Environment.GetEnvironmentVariable("GDATA_SERVICE_URI");
                if (string.IsNullOrEmpty(address))
                    throw new ServiceUnavailableException("GDATA_SERVICE_URI is not set.", null);
                return new Uri(address);
            }
        }

        private XDocument Fetch(Uri uri)
        {
            if (_auth == null)
                _auth = SignIn();
            return Send(() =>
            {
                var request = WebRequest.Create(uri);
                request.Headers["Authorization"] = "GoogleLogin auth=" + _auth;
                using (var response = request.GetResponse())
                using (var stream = response.GetResponseStream())
                    return XDocument.Load(stream);
            });
        }

        /// <summary>Posts the credentials to the sign-in and returns its "Auth=" token.</summary>
        private string SignIn()
        {
            var form = "accountType=HOSTED_OR_GOOGLE&service=cp&source=" + Uri.EscapeDataString(Settings.Application ?? "") +
                       "&Email=" + Uri.EscapeDataString(Settings.UserName ?? "") + "&Passwd=" + Uri.EscapeDataString(Settings.Password ?? "");
            var answer = Send(() =>
            {
                var request = WebRequest.Create(new Uri(ServiceUri, "accounts/ClientLogin"));
                request.Method = "POST";
                request.ContentType = "application/x-www-form-urlencoded";
                var body = Encoding.UTF8.GetBytes(form);
                using (var stream = request.GetRequestStream())
                    stream.Write(body, 0, body.Length);
                using (var response = request.GetResponse())
                using (var reader = new StreamReader(response.GetResponseStream()))
                    return reader.ReadToEnd();
            });
            var auth = answer.Split('\n').FirstOrDefault(line => line.StartsWith("Auth="));
            if (auth == null)
                throw new InvalidCredentialsException("The sign-in gave no token.", null);
            return auth.Substring(5).Trim();
        }

        private static TResult Send<TResult>(Func<TResult> call)
        {
            try
            {
                return call();
            }
            catch (WebException e)
            {
                var response = e.Response as HttpWebResponse;
                if (response == null || response.StatusCode == HttpStatusCode.ServiceUnavailable)
                    throw new ServiceUnavailableException(e.Message, e);
                if (response.StatusCode == HttpStatusCode.Unauthorized || response.StatusCode == HttpStatusCode.Forbidden)
                    throw new InvalidCredentialsException(e.Message, e);
                throw;
            }
        }
    }

    public class Group
    {
        internal Group(XElement entry)
        {
            Id = (string)entry.Element(Ns.Atom + "id");
            Title = (string)entry.Element(Ns.Atom + "title");
            var systemGroup = entry.Element(Ns.GContact + "systemGroup");
            SystemGroup = systemGroup == null ? null : (string)systemGroup.Attribute("id");
        }

        public string Id { get; private set; }
        public string Title { get; private set; }
        /// <summary>The id of a built-in group ("Contacts", "Friends" ...); null for the user's own.</summary>
        public string SystemGroup { get; private set; }
    }

    public class Contact
    {
        internal Contact(XElement entry)
        {
            Id = (string)entry.Element(Ns.Atom + "id");
            Title = (string)entry.Element(Ns.Atom + "title");
            Organizations = entry.Elements(Ns.Gd + "organization").Select(e => new Organization(e)).ToList();
            GroupMembership = entry.Elements(Ns.GContact + "groupMembershipInfo").Select(e => new GData.Contacts.GroupMembership(e)).ToList();
            Phonenumbers = entry.Elements(Ns.Gd + "phoneNumber").Select(e => new PhoneNumber(e)).ToList();
            Emails = entry.Elements(Ns.Gd + "email").Select(e => new EMail(e)).ToList();
            PostalAddresses = entry.Elements(Ns.Gd + "structuredPostalAddress").Select(e => new StructuredPostalAddress(e)).ToList();
        }

        public string Id { get; private set; }
        public string Title { get; private set; }
        public List<Organization> Organizations { get; private set; }
        public List<GData.Contacts.GroupMembership> GroupMembership { get; private set; }
        public List<PhoneNumber> Phonenumbers { get; private set; }
        public List<EMail> Emails { get; private set; }
        public List<StructuredPostalAddress> PostalAddresses { get; private set; }
    }
}
