/*
 * Runs a data-access library against a local HTTP server loaded from an XML data file, with each
 * test body running in its own AppDomain built by ProgramDomain. Run rewrites the host config so
 * every endpoint points at the server, starts the host assembly in the new domain, stores the
 * address as domain data, then calls the body there through a serializable wrapper. WithServer
 * ties one server's lifetime to one Run call, so each test starts from the data file's initial
 * contents. The tests cover queries, updates, stored procedures, schema loading, conditions,
 * relation fields and the exceptions for bad fields, missing records and unreachable servers.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Nordalix.DataAccess;
using Stubs.LimeWebService;
using Xunit;
using Record = Nordalix.DataAccess.Record;

namespace RalneRo.Tests
{
    /// <summary>
    /// Runs a test body in a new AppDomain that has the program stand-in as entry assembly and
    /// its config file, whose basicData/basicMeta endpoints first point at the given address
    /// (the body reads it as Url). The environment that TestEnvironment sets in that domain is
    /// put back afterwards.
    /// </summary>
    internal static class ProgramDomain
    {
        public static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;
        public static readonly string Config = Path.Combine(Bin, "ProgramHost.exe.config");

        public static string DataFile(string name)
        {
            // Goes one folder up from the output folder into tests/data; GetFullPath collapses the
            // '..' so the server gets an absolute path.
            return Path.GetFullPath(Path.Combine(Bin, "..", "tests", "data", name));
        }

        public static string Url
        {
            // Run sets this slot only on the domain it creates, so Url is meaningful only inside a
            // body; in the calling domain the cast yields null.
            get { return (string)AppDomain.CurrentDomain.GetData("url"); }
        }

        public static void Run(string url, CrossAppDomainDelegate body)
        {
            // Taken before anything runs so the finally block can restore them; an unset variable
            // is stored as null, and setting null removes it again.
            var environment = new[] { "XDG_DATA_HOME", "DESKTOP_OPEN_LOG", "PATH" }.ToDictionary(v => v, Environment.GetEnvironmentVariable);
            // The config file on disk is rewritten in place because the new domain reads its
            // configuration from that file; the change is not undone, and the next Run overwrites
            // it.
            var config = XElement.Load(Config);
            foreach (var endpoint in config.Descendants("endpoint"))
                endpoint.SetAttributeValue("address", url);
            config.Save(Config);
            var domain = AppDomain.CreateDomain("program", null, new AppDomainSetup { ApplicationBase = Bin, ConfigurationFile = Config });
            try
            {
                // Runs the host's entry point to completion and makes it the domain's entry
                // assembly, so the body sees whatever state that startup left behind.
                domain.ExecuteAssembly(Path.Combine(Bin, "ProgramHost.exe"));
                // Set after startup but before the callback, so Url is readable as soon as the
                // body starts.
                domain.SetData("url", url);
                domain.DoCallBack(new Body { Run = body }.Call);
            }
            finally
            {
                // Unloading throws away everything the host and body created in that domain,
                // statics included; only process-wide state such as environment variables outlives
                // it and is restored below.
                AppDomain.Unload(domain);
                foreach (var variable in environment)
                    Environment.SetEnvironmentVariable(variable.Key, variable.Value);
            }
        }

        /// <summary>Hands a failure back as a plain exception: xunit's own don't cross domains.</summary>
        [Serializable]
        class Body
        {
            public CrossAppDomainDelegate Run;

            public void Call()
            {
                // The new message carries the whole original text, stack trace included, so a
                // failed assertion stays readable in the calling domain.
                try { Run(); }
                catch (Exception e) { throw new Exception(e.ToString()); }
            }
        }

        public static void WithServer(string dataFile, CrossAppDomainDelegate body)
        {
            // The server is disposed only after Run returns, which is after the domain has been
            // unloaded.
            using (var server = new LimeServer(DataFile(dataFile)))
                Run(server.Url, body);
        }
    }

    public class NordalixTests
    {
        const string Lime = "nordalix/lime.xml";

        [Fact]
        public void Query_ReturnsTheRecordsWithTheirFields()
        {
            ProgramDomain.WithServer(Lime, () =>
            {
                var query = new Query("company");
                query.Fields.Add("name");
                query.Fields.Add("postalcity");
                Records companies = query.Execute();

                Assert.Equal("company", companies.Table);
                // Three records with ids 1, 2 and 3 in that order, so index 0 below is id 1 and
                // index 1 is id 2.
                Assert.Equal(new[] { 1, 2, 3 }, companies.Select(c => c.Id));
                Assert.Equal("Acme AB", companies[0]["name"]);
                // Reads through the Fields collection where the line before used the record
                // indexer; after the assignment, ToString shows the new value without any save.
                Assert.Equal("Göteborg", companies[1].Fields["postalcity"].Text);
                companies[1]["postalcity"] = "Malmö";
                Assert.Equal("Malmö", companies[1].Fields["postalcity"].ToString());
            });
        }

        [Fact]
        public void Update_SavesNewAndChangedRecordsAndTakesTheNewIds()
        {
            ProgramDomain.WithServer(Lime, () =>
            {
                var query = new Query("company");
                query.Fields.Add("name");
                Records companies = query.Execute();
                // Add appends a record with no id yet; it gets one only when Update saves it.
                Record added = companies.Add();
                added["name"] = "Delta AB";
                companies[1]["name"] = "Bolaget AB";
                // The document and the cleared postalcity, a field the query never asked for, go
                // out in the same batch as the name changes.
                companies[1].Document = new Document("file");
                companies[0]["postalcity"] = null;
                companies.Update();

                // Create saves on its own, outside the query's collection; its id follows the
                // added record's: 4, then 5, after the file's ids 1 to 3.
                Record created = Record.Create("company");
                created["name"] = "Ekonomi AB";
                created.Update();

                Assert.Equal(4, added.Id);
                Assert.Equal(5, created.Id);
                Assert.DoesNotContain(companies, c => c.Modified);
                Assert.Equal(new[] { "Acme AB", "Bolaget AB", "Cirkus AB", "Delta AB", "Ekonomi AB" },
                    query.Execute().Select(c => (string)c["name"]));
                // The field set to null reads back as an empty string once the record is opened
                // again.
                Assert.Equal("", Record.Open("company", 1, new[] { "postalcity" })["postalcity"]);
            });
        }

        [Fact]
        public void StoredProcedure_ReturnsValueOutputParametersAndData()
        {
            ProgramDomain.WithServer(Lime, () =>
            {
                var procedure = new StoredProcedure("csp_findperson");
                procedure.Parameters.Add("@company", 1);
                // InOut lets the procedure write a value back; the empty string is what is sent
                // in.
                procedure.Parameters.Add("@name", "", ParameterDirection.InOut);
                ProcedureResult result = procedure.Execute();

                Assert.Equal(1, result.ReturnValue);
                Assert.Equal("Anna Andersson", result.OutputParameters["@name"]);
                Assert.Equal("1", (string)result.Data.Element("person").Attribute("idperson"));
            });
        }

        [Fact]
        public void LoadDataStructure_FillsTablesAndFields()
        {
            ProgramDomain.WithServer(Lime, () =>
            {
                // Tables stays null until LoadDataStructure runs; each test has a fresh domain, so
                // no other test can have loaded it.
                Assert.Null(Database.Default.Tables);
                Database.Default.LoadDataStructure();

                Table person = Database.Default.Tables["person"];
                Assert.Equal(2, Database.Default.Tables.Count);
                Assert.Equal(TableLabel.Person, person.Label);
                Assert.Equal(6, person.Fields.Count);
                Assert.Equal(FieldType.Link, person.Fields["company"].FieldType);
                Assert.Equal(FieldType.Phone, person.Fields[FieldLabel.MobilePhone].FieldType);
            });
        }

        [Fact]
        public void Conditions_JoinWithAndOrAndParentheses()
        {
            ProgramDomain.WithServer(Lime, () =>
            {
                var query = new Query("person");
                query.Fields.Add("name");
                // Conditions are joined in the order they are added; the two parenthesis markers
                // group the company and phone conditions into one term.
                query.Conditions.Add("name", ConditionOperator.Like, "a");
                query.Conditions.AddLeftParenthesis();
                query.Conditions.Add("company", ConditionOperator.Equal, 2);
                query.Conditions.Add("phone", ConditionOperator.IsNotNull, "", true);
                query.Conditions.AddRightParenthesis();

                Assert.Equal(new[] { 1 }, query.Execute().Select(p => p.Id));
                // Checks the XML the query sends, including the numeric codes written for
                // operators and expression types, and not only the result.
                Assert.Contains("<condition or=\"0\" operator=\"13\"><exp type=\"1\">name</exp><exp type=\"2\">a</exp></condition>", query.ToString());
                Assert.Contains("<condition or=\"0\"><exp type=\"8\" /></condition>", query.ToString());
            });
        }

        [Fact]
        public void RelationField_HasTheIdAsValueAndTheRelatedNameAsText()
        {
            ProgramDomain.WithServer(Lime, () =>
            {
                var query = new Query("person");
                query.Fields.Add("company");
                Records persons = query.Execute();

                // A relation field's Value is the linked id as a string and ToString gives the
                // linked record's name; the third person has no link and shows an empty string.
                Assert.Equal("1", persons[0].Fields["company"].Value);
                Assert.Equal("Acme AB", persons[0].Fields["company"].ToString());
                Assert.Equal("", persons[2].Fields["company"].ToString());
            });
        }

        [Fact]
        public void Failures_AreDataAccessOrConnectionExceptions()
        {
            ProgramDomain.WithServer(Lime, () =>
            {
                var query = new Query("person");
                query.Fields.Add("shoesize");
                // An unknown field fails on the server and comes back as DataAccessException whose
                // message names the field.
                var e = Assert.Throws<DataAccessException>(() => query.Execute());
                Assert.Contains("shoesize", e.Message);
                Assert.Throws<ArgumentException>(() => Record.Open("person", 42, new[] { "name" }));
            });
            // A separate domain whose address the test expects no server to answer; the failure
            // must be ConnectionException, not DataAccessException.
            ProgramDomain.Run("http://127.0.0.1:9/", () =>
                Assert.Throws<ConnectionException>(() => new Query("person").Execute()));
        }
    }
}
