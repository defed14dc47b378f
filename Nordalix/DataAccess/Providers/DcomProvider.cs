/*
 * Carries out data-provider operations through a COM session object. Each method asks the session
 * for a COM object by name, calls one of its members by late binding with InvokeMember, and
 * releases the object in a finally block with FinalReleaseComObject, so the reference is freed
 * even when the call throws. Requests and replies are XML strings; queries, updates and procedures
 * also pass the session Identifier. Replies are turned into Records, DataUpdateResult,
 * ProcedureResult or File objects. Most methods wrap a TargetInvocationException in
 * DataAccessException, adding the request text where there is one.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Nordalix.DataAccess.Providers
{
	class DcomProvider : DataProvider
	{
		/// <summary>
		/// The one session shared by every method. The constructor fills in its server, database
		/// and credentials, and the calls below pass its Identifier.
		/// </summary>
		LdcSession _session;

		internal override string Server {
			get { return _session.Server; }
		}

		internal DcomProvider(string database, Configuration.DcomOptions options)
		{
			_session = new LdcSession();
			_session.Server = options.Server;
			_session.Database = database;
			_session.UserName = options.UserName;
			_session.Password = options.Password;
		}

		internal override string GetDataStructure()
		{
			object obj = null;

			try {
				obj = _session.CreateObject("LDC.Database");
				// XML is read as a property that takes one argument, an empty string.
				return (string)obj.GetType().InvokeMember("XML",
					BindingFlags.GetProperty, null, obj, new object[] { "" }, CultureInfo.InvariantCulture);
			}
			catch (TargetInvocationException e) {
				// Only TargetInvocationException is wrapped; any other exception passes out
				// unchanged.
				throw new DataAccessException(e);	
			}
			finally {
				if (obj != null) {
					Marshal.FinalReleaseComObject(obj);
				}
			}
		}

		internal override Records ExecuteQuery(Query query)
		{
			string xml = ExecuteQueryXml(query.ToString());

			// The query goes along so Records.Create can take its Database, and its Table when the
			// reply has no elements.
			return Records.Create(xml, query);
		}

		internal override string ExecuteQueryXml(string query)
		{
			object obj = null;

			try {
				obj = _session.CreateObject("LDC.DataAccess");
				return (string)obj.GetType().InvokeMember("GetXMLQueryData",
					BindingFlags.InvokeMethod, null, obj, new object[] { query, _session.Identifier });
			}
			catch (TargetInvocationException e) {
				throw new DataAccessException(e, query);
			}
			finally {
				if (obj != null) {
					Marshal.FinalReleaseComObject(obj);
				}
			}
		}

		internal override DataUpdateResult UpdateData(DataUpdate update)
		{
			object obj = null;
			string result;

			try {
				obj = _session.CreateObject("LDC.DataUpdate");
				result = (string)obj.GetType().InvokeMember("UpdateXML",
					BindingFlags.InvokeMethod, null, obj, new object[] {
						update.ToString(), _session.Identifier, 0 }, CultureInfo.InvariantCulture);

				// A null reply becomes an empty string, so Parse always receives a string.
				if (result == null) {
					result = string.Empty;
				}
			}
			catch (TargetInvocationException e) {
				throw new DataAccessException(e, update.ToString());
			}
			finally {
				if (obj != null) {
					Marshal.FinalReleaseComObject(obj);
				}
			}

			return DataUpdateResult.Parse(result);
		}

		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification="The object references have final release invoked")]
		internal override ProcedureResult ExecuteProcedure(StoredProcedure procedure)
		{
			object obj = null;
			string result;
			object[] parameters;

			try {
				obj = _session.CreateObject("LDC.DataUpdate");
				parameters = new object[] {
					procedure.ToString(), _session.Identifier, procedure.Async };
				// The modifier marks the first argument as passed by reference, so the COM method
				// can write back into parameters[0]. The other two are passed by value. That
				// written-back value becomes the first argument of ProcedureResult below.
				result = (string)obj.GetType().InvokeMember("ExecuteProcedure",
					BindingFlags.InvokeMethod, null, obj, parameters,
					new ParameterModifier[] { new ParameterModifier(3) { [0] = true, [1] = false, [2] = false } },
					CultureInfo.InvariantCulture, null);

			}
			catch (TargetInvocationException e) {
				throw new DataAccessException(e, procedure.ToString());
			}
			finally {
				if (obj != null) {
					Marshal.FinalReleaseComObject(obj);
				}
			}
			return new ProcedureResult((string)parameters[0], result);
		}

		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification="The object references have final release invoked")]
		internal override File GetFile(int fileId)
		{
			object obj = null;
			File file = null;

			try {
				obj = _session.CreateObject("LDC.File");
				Type type = obj.GetType();
				// The byte array goes to File.PutData as it is; File.GetData clones it when read.
				byte[] data = (byte[])type.InvokeMember("GetFile",
					BindingFlags.InvokeMethod, null, obj, new object[] { fileId }, CultureInfo.InvariantCulture);

				string extension = "";
				// Any failure while reading the extension is ignored and leaves it empty, so a
				// file whose data loaded is still returned. Its extension is then lowercased.
				try {
					extension = (string)type.InvokeMember("GetFileAttribute",
						BindingFlags.InvokeMethod, null, obj, new object[] { fileId, "fileextension" }, CultureInfo.InvariantCulture);
				}
				catch (Exception) {
				}

				file = new File(fileId, extension.ToLowerInvariant());
				file.PutData(data);
			}
			catch (TargetInvocationException e) {
				throw new DataAccessException(e);
			}
			finally {
				if (obj != null) {
					Marshal.FinalReleaseComObject(obj);
				}
			}

			return file;
		}

		internal override string GetFileDataStructure()
		{
			object obj = null;

			try {
				obj = _session.CreateObject("LDC.File");
				return (string)obj.GetType().InvokeMember("XML",
					BindingFlags.GetProperty, null, obj, new object[] { "" }, CultureInfo.InvariantCulture);
			}
			catch (TargetInvocationException e) {
				throw new DataAccessException(e);
			}
			finally {
				if (obj != null) {
					Marshal.FinalReleaseComObject(obj);
				}
			}
		}

		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification="The object references have final release invoked")]
		[SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes", Justification="If the method fails for some reason the COM object must be released at the caller.")]
		internal override File AddNewFile(FileType filetype, byte[] data, System.Collections.Generic.Dictionary<string, string> attributes)
		{
			object obj = null;
			try {
				obj = _session.CreateObject("LDC.File");
				XNamespace nstype = "urn:schemas-microsoft-com:datatypes";
				XElement fileElement = new XElement("file",
					new XAttribute(XNamespace.Xmlns + "dt", nstype.NamespaceName),
					new XAttribute(nstype + "dt", "bin.base64"),
					Convert.ToBase64String(data, Base64FormattingOptions.InsertLineBreaks));
				fileElement.SetAttributeValue("idfile", -2); // service will provide new fileid
				fileElement.SetAttributeValue("filetype", (int)filetype); // corresponds to FileType enum
				// These attributes are set after idfile and filetype. SetAttributeValue replaces
				// an existing attribute, so a key named idfile or filetype overrides those values.
				foreach (var attribute in attributes) {
					fileElement.SetAttributeValue(attribute.Key, attribute.Value);
				}
				XElement element = new XElement("xml", fileElement);

				obj.GetType().InvokeMember("AddFile",
					BindingFlags.InvokeMethod, null, obj, new object[] { element.ToString(SaveOptions.DisableFormatting) });
			} catch (Exception e) {
				throw e;
			}
			finally {
				if (obj != null) {
					Marshal.FinalReleaseComObject(obj);
				}
			}

			// No File is built from the service's reply, so callers always receive null.
			return null;
		}

		[SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope", Justification = "The object references have final release invoked")]
		internal override File UpdateFile(FileMetadata fmd, byte[] data)
		{
			object obj = null;
			try {
				obj = _session.CreateObject("LDC.File");
				XNamespace nstype = "urn:schemas-microsoft-com:datatypes";
				XElement fileElement = new XElement("file",
					new XAttribute(XNamespace.Xmlns + "dt", nstype.NamespaceName),
					new XAttribute(nstype + "dt", "bin.base64"),
					Convert.ToBase64String(data, Base64FormattingOptions.InsertLineBreaks));
				// Only the metadata attributes are added here; no idfile or filetype is set unless
				// fmd.Attributes holds them. This method has no catch, so a
				// TargetInvocationException reaches the caller unwrapped.
				foreach (var attribute in fmd.Attributes) {
					fileElement.SetAttributeValue(attribute.Key, attribute.Value);
				}
				XElement element = new XElement("xml", fileElement);

				obj.GetType().InvokeMember("UpdateFile",
					BindingFlags.InvokeMethod, null, obj, new object[] { element.ToString(SaveOptions.DisableFormatting) });
			}
			finally
			{
				if (obj != null)
				{
					Marshal.FinalReleaseComObject(obj);
				}
			}
			// As in AddNewFile, callers always receive null.
			return null;
		}

	}
}
