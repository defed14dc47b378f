/*
 * Exercises a local SOAP server through the client and contact service proxies of a CRM plugin.
 * The constructor finds a free loopback port by briefly binding a listener to port 0, and each
 * test gets its own server, so clients and contacts created in one test never reach another.
 * Clients() builds a raw channel while Contacts() uses the generated client class; both use a
 * basic HTTP binding to paths under the server's Url.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.ServiceModel;
using CrmService;
using Plugin.Upsales.clientws;
using Plugin.Upsales.contactws;
using Xunit;

namespace RalneRo.Tests
{
    public class UpsalesTests : IDisposable
    {
        private readonly SoapServer server;

        public UpsalesTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            // Stopped before the server is created so the server can bind that same port.
            probe.Stop();
            server = new SoapServer(port);
        }

        public void Dispose()
        {
            server.Dispose();
        }

        private ClientService Clients()
        {
            return new ChannelFactory<ClientService>(new BasicHttpBinding(), new EndpointAddress(server.Url + "ClientService")).CreateChannel();
        }

        private ContactServiceClient Contacts()
        {
            return new ContactServiceClient(new BasicHttpBinding(), new EndpointAddress(server.Url + "ContactService"));
        }

        private int NewClient(string name)
        {
            // Every client gets the same city; the returned id is what contacts use to refer to
            // it.
            return Clients().newClient(new newClientRequest { client = new client { name = name, city = "Lund" } }).@return;
        }

        [Fact]
        public void ContactsAreCreatedListedReadUpdatedAndDeleted()
        {
            var clientId = NewClient("Acme");
            var contacts = Contacts();
            var id = contacts.newContact(new contact { name = "Anna", email = "anna@example.com", active = true, client = clientId });
            contacts.newContact(new contact { name = "Bo", client = clientId });

            // A null filter list returns every contact, in creation order.
            Assert.Equal(new[] { "Anna", "Bo" }, contacts.getContactList(null).Select(c => c.name));
            var filter = new contactFilter { attribute = contactattribute.Name, comparisonType = Plugin.Upsales.contactws.comparisonType.Equals, value = "Bo" };
            // An Equals filter on Name narrows the list to the one matching contact.
            Assert.Equal("Bo", contacts.getContactList(new[] { filter }).Single().name);

            var anna = contacts.getContact(id);
            Assert.Equal("anna@example.com", anna.email);
            Assert.True(anna.active);
            anna.email = "anna@example.org";
            contacts.updateContact(anna);
            Assert.Equal("anna@example.org", contacts.getContact(id).email);

            contacts.deleteContact(id);
            // A deleted contact reads back as null rather than as a fault.
            Assert.Null(contacts.getContact(id));
        }

        [Fact]
        public void MissingContactOrClientComesBackAsTheContractsFault()
        {
            var contacts = Contacts();
            // An unknown contact id and an unknown client id each come back as their own typed
            // fault, which WCF surfaces as FaultException<T>.
            Assert.Throws<FaultException<ContactDoesNotExistException>>(() => contacts.updateContact(new contact { id = 99, name = "Nobody" }));
            Assert.Throws<FaultException<NoClientException>>(() => contacts.newContact(new contact { name = "Orphan", client = 42 }));
        }

        [Fact]
        public void ClientListHoldsTheCreatedClients()
        {
            NewClient("Acme");
            NewClient("Beta");
            var list = Clients().getClientList(new getClientListRequest()).client;
            Assert.Equal(new[] { "Acme", "Beta" }, list.Select(c => c.name));
            Assert.Equal("Lund", list[0].city);
        }
    }
}
