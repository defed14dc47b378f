// Stand-in for the LIME web service that Nordalix.DataAccess reaches through its WCF clients
// (basicHttpBinding, SOAP 1.1, namespace http://nordalix.se/Tangelo/). It keeps the tables of a data
// file in memory and answers GetXmlQueryData, UpdateData, ExecuteProcedure and GetDataStructure.
// Run by hand: mono LimeWebService.exe <data file> [port]
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Xml.Linq;

namespace Stubs.LimeWebService
{
	/// <summary>
	/// The data file holds &lt;table name=".." descriptive=".."&gt; elements with &lt;field&gt;
	/// definitions (as GetDataStructure returns them; a relation field names its table in
	/// "relatedtable") and &lt;record&gt; rows, and &lt;procedure name=".." table=".."/&gt;
	/// elements. A procedure matches the rows whose fields equal its input parameters, returns
	/// their count, writes the first row's fields into its output parameters and the rows as data.
	/// </summary>
	public sealed class LimeServer : IDisposable
	{
		/// <summary>
		/// Serves one request at a time on a background thread: the SOAP body's first element names
		/// the operation, Dispatch runs it under a lock against the tables held in memory, and the
		/// result string goes back inside the operation's Result element, while any exception
		/// becomes an s:Client fault with status 500. Changes made by UpdateData stay in memory and
		/// are never written back to the data file, so each new server starts from the file again;
		/// with port 0 the constructor first asks the system for a free loopback port.
		/// </summary>
		static readonly XNamespace Soap = "http://schemas.xmlsoap.org/soap/envelope/";
		static readonly XNamespace Tangelo = "http://nordalix.se/Tangelo/";

		readonly XElement _data;
		readonly HttpListener _listener = new HttpListener();
		readonly object _lock = new object();

		public string Url { get; private set; }

		public LimeServer(string dataFile, int port = 0)
		{
			_data = XElement.Load(dataFile);
			if (port == 0)
			{
				var probe = new TcpListener(IPAddress.Loopback, 0);
				probe.Start();
				port = ((IPEndPoint)probe.LocalEndpoint).Port;
				probe.Stop();
			}
			Url = "http://127.0.0.1:" + port + "/";
			_listener.Prefixes.Add(Url);
			_listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		public static void Main(string[] args)
		{
			using (var server = new LimeServer(args[0], args.Length > 1 ? int.Parse(args[1]) : 0))
			{
				Console.WriteLine("Listening on " + server.Url + " (Enter ends)");
				Console.ReadLine();
			}
		}

		public void Dispose()
		{
			_listener.Close();
		}

		void Serve()
		{
			while (_listener.IsListening)
			{
				HttpListenerContext context;
				try { context = _listener.GetContext(); }
				catch (Exception) { return; }
				string body = new StreamReader(context.Request.InputStream, Encoding.UTF8).ReadToEnd();
				XElement reply;
				int status = 200;
				try
				{
					lock (_lock)
					{
						reply = Dispatch(XElement.Parse(body).Element(Soap + "Body").Elements().First());
					}
				}
				catch (Exception e)
				{
					status = 500;
					reply = new XElement(Soap + "Fault", new XElement("faultcode", "s:Client"), new XElement("faultstring", e.Message));
				}
				byte[] bytes = Encoding.UTF8.GetBytes(new XElement(Soap + "Envelope", new XAttribute(XNamespace.Xmlns + "s", Soap),
					new XElement(Soap + "Body", reply)).ToString(SaveOptions.DisableFormatting));
				context.Response.StatusCode = status;
				context.Response.ContentType = "text/xml; charset=utf-8";
				context.Response.ContentLength64 = bytes.Length;
				context.Response.OutputStream.Write(bytes, 0, bytes.Length);
				context.Response.Close();
			}
		}

		XElement Dispatch(XElement call)
		{
			string operation = call.Name.LocalName;
			Func<string, string> arg = name => (string)call.Element(Tangelo + name);
			string result;
			XElement procedureXml = null;
			switch (operation)
			{
				case "GetXmlQueryData": result = Query(XElement.Parse(arg("query"))); break;
				case "UpdateData": result = Update(XElement.Parse(arg("data"))); break;
				case "GetDataStructure": result = Structure(); break;
				case "ExecuteProcedure":
					procedureXml = XElement.Parse(arg("procedureXml"));
					result = Procedure(procedureXml);
					break;
				default: throw new NotSupportedException("The operation " + operation + " is not supported.");
			}
			var response = new XElement(Tangelo + (operation + "Response"), new XElement(Tangelo + (operation + "Result"), result));
			if (procedureXml != null)
				response.Add(new XElement(Tangelo + "procedureXml", procedureXml.ToString(SaveOptions.DisableFormatting)));
			return response;
		}

		XElement Table(string name)
		{
			var table = _data.Elements("table").FirstOrDefault(t => string.Equals((string)t.Attribute("name"), name, StringComparison.OrdinalIgnoreCase));
			if (table == null) throw new ArgumentException("There is no table named \"" + name + "\".");
			return table;
		}

		static XElement FieldDefinition(XElement table, string field)
		{
			var definition = table.Elements("field").FirstOrDefault(f => (string)f.Attribute("name") == field);
			if (definition == null && field != "id" + (string)table.Attribute("name"))
				throw new ArgumentException("There is no field named \"" + field + "\" in table \"" + (string)table.Attribute("name") + "\".");
			return definition;
		}

		static string Value(XElement record, string field)
		{
			return (string)record.Attribute(field) ?? "";
		}

		/// <summary>A row as the client reads it: id, the asked fields, and the text of relation fields.</summary>
		XElement Row(XElement table, XElement record, IEnumerable<string> fields)
		{
			string name = (string)table.Attribute("name");
			var row = new XElement(name, new XAttribute("id" + name, Value(record, "id" + name)));
			foreach (string field in fields.Where(f => f != "id" + name))
			{
				var definition = FieldDefinition(table, field);
				row.SetAttributeValue(field, Value(record, field));
				string related = (string)definition.Attribute("relatedtable");
				if (related != null)
				{
					var relatedTable = Table(related);
					var target = relatedTable.Elements("record").FirstOrDefault(r => Value(r, "id" + related) == Value(record, field));
					row.SetAttributeValue(field + ".text", target == null ? "" : Value(target, (string)relatedTable.Attribute("descriptive")));
				}
			}
			return row;
		}

		string Query(XElement query)
		{
			var table = Table((string)query.Element("tables").Element("table"));
			var tokens = query.Element("conditions").Elements("condition").ToList();
			int position = 0;
			var match = tokens.Count == 0 ? (r => true) : Or(table, tokens, ref position);
			if (position != tokens.Count) throw new ArgumentException("Unbalanced parentheses in the conditions.");
			var fields = query.Element("fields").Elements("field").Select(f => f.Value).ToList();
			return new XElement("data", table.Elements("record").Where(match).Select(r => Row(table, r, fields)))
				.ToString(SaveOptions.DisableFormatting);
		}

		static int ExpType(XElement condition, int index)
		{
			var exp = condition.Elements("exp").ElementAtOrDefault(index);
			return exp == null ? 0 : (int)exp.Attribute("type");
		}

		static bool IsOr(XElement condition) { return (string)condition.Attribute("or") == "1"; }

		// Conditions form a flat list: each joins the one before it with AND, or with OR when its
		// "or" is 1; AND binds tighter, and parenthesis conditions (types 8 and 9) group.
		Func<XElement, bool> Or(XElement table, List<XElement> tokens, ref int position)
		{
			var left = And(table, tokens, ref position);
			while (position < tokens.Count && ExpType(tokens[position], 0) != 9 && IsOr(tokens[position]))
			{
				var l = left; var right = And(table, tokens, ref position);
				left = r => l(r) || right(r);
			}
			return left;
		}

		Func<XElement, bool> And(XElement table, List<XElement> tokens, ref int position)
		{
			var left = Primary(table, tokens, ref position);
			while (position < tokens.Count && ExpType(tokens[position], 0) != 9 && !IsOr(tokens[position]))
			{
				var l = left; var right = Primary(table, tokens, ref position);
				left = r => l(r) && right(r);
			}
			return left;
		}

		Func<XElement, bool> Primary(XElement table, List<XElement> tokens, ref int position)
		{
			if (position >= tokens.Count) throw new ArgumentException("A condition is missing.");
			var condition = tokens[position++];
			if (ExpType(condition, 0) == 8)
			{
				var inner = Or(table, tokens, ref position);
				if (position >= tokens.Count || ExpType(tokens[position], 0) != 9) throw new ArgumentException("Unbalanced parentheses in the conditions.");
				position++;
				return inner;
			}
			var exps = condition.Elements("exp").ToList();
			if (exps.Count != 2 || ExpType(condition, 0) != 1) throw new ArgumentException("A condition must compare a field with a value.");
			string field = exps[0].Value, value = exps[1].Value;
			FieldDefinition(table, field);
			int op = (int?)condition.Attribute("operator") ?? 0;
			return r => Compare(op, Value(r, field), value);
		}

		// Operator codes as the client sends them.
		static bool Compare(int op, string actual, string value)
		{
			decimal a, v;
			int order = decimal.TryParse(actual, NumberStyles.Number, CultureInfo.InvariantCulture, out a) && decimal.TryParse(value, NumberStyles.Number, CultureInfo.InvariantCulture, out v)
				? a.CompareTo(v) : string.Compare(actual, value, StringComparison.OrdinalIgnoreCase);
			Func<string, string, bool> like = (s, part) => s.IndexOf(part, StringComparison.OrdinalIgnoreCase) >= 0;
			switch (op)
			{
				case 1: return order == 0;
				case 2: return order > 0;
				case 3: return order < 0;
				case 4: return order >= 0;
				case 5: return order <= 0;
				case 6: return order != 0;
				case 13: return like(actual, value);
				case 14: return value.Split(',').Any(x => Compare(1, actual, x.Trim()));
				case 18: return actual.StartsWith(value, StringComparison.OrdinalIgnoreCase);
				case 19: return actual.EndsWith(value, StringComparison.OrdinalIgnoreCase);
				case 20: return !like(actual, value);
				case 21: return !actual.StartsWith(value, StringComparison.OrdinalIgnoreCase);
				case 22: return !actual.EndsWith(value, StringComparison.OrdinalIgnoreCase);
				case 23: return !Compare(14, actual, value);
				case 25: return actual.Length == 0;
				case 26: return actual.Length != 0;
				default: throw new NotSupportedException("The condition operator " + op + " is not supported.");
			}
		}

		string Update(XElement data)
		{
			var result = new XElement("result");
			foreach (var element in data.Elements())
			{
				string sent = element.Name.LocalName;
				var table = Table(sent);
				string name = (string)table.Attribute("name");
				int id = (int)element.Attribute("id" + sent);
				XElement record;
				if (id < 0)
				{
					int newId = table.Elements("record").Select(r => (int)r.Attribute("id" + name)).DefaultIfEmpty(0).Max() + 1;
					record = new XElement("record", new XAttribute("id" + name, newId));
					table.Add(record);
					result.Add(new XElement("record", new XAttribute("table", sent), new XAttribute("idold", id), new XAttribute("idnew", newId)));
				}
				else
				{
					record = table.Elements("record").FirstOrDefault(r => (int)r.Attribute("id" + name) == id);
					if (record == null) throw new ArgumentException("There is no record " + id + " in table \"" + name + "\".");
				}
				foreach (var attribute in element.Attributes().Where(a => a.Name.LocalName != "id" + sent))
				{
					FieldDefinition(table, attribute.Name.LocalName);
					record.SetAttributeValue(attribute.Name.LocalName, attribute.Value);
				}
			}
			return result.ToString(SaveOptions.DisableFormatting);
		}

		string Structure()
		{
			return new XElement("database", _data.Elements("table").Select(t => new XElement("table", t.Attributes(), t.Elements("field"))))
				.ToString(SaveOptions.DisableFormatting);
		}

		string Procedure(XElement procedure)
		{
			string procedureName = (string)procedure.Attribute("name");
			var definition = _data.Elements("procedure").FirstOrDefault(p => (string)p.Attribute("name") == procedureName);
			if (definition == null) throw new ArgumentException("There is no procedure named \"" + procedureName + "\".");
			var table = Table((string)definition.Attribute("table"));
			Func<XElement, string> field = p => ((string)p.Attribute("name")).TrimStart('@');
			var inputs = procedure.Elements("parameter").Where(p => (string)p.Attribute("output") != "1").ToList();
			var outputs = procedure.Elements("parameter").Where(p => (string)p.Attribute("output") == "1").ToList();
			inputs.ForEach(p => FieldDefinition(table, field(p)));
			var rows = table.Elements("record").Where(r => inputs.All(p => Compare(1, Value(r, field(p)), (string)p.Attribute("value")))).ToList();
			foreach (var output in outputs)
			{
				FieldDefinition(table, field(output));
				output.SetAttributeValue("value", rows.Count == 0 ? "" : Value(rows[0], field(output)));
			}
			procedure.SetAttributeValue("returnvalue", rows.Count);
			var fields = table.Elements("field").Select(f => (string)f.Attribute("name")).ToList();
			return new XElement("data", rows.Select(r => Row(table, r, fields))).ToString(SaveOptions.DisableFormatting);
		}
	}
}
