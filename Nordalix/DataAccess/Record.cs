using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// A record consists of field values and possibly contains an associated <see cref="Document"/> object.
	/// A record is associated with a <see cref="Database"/> object after it has been created using either
	/// <see cref="Record.Create(string)"/> or <see cref="Record.Open(string,int,System.Collections.Generic.IEnumerable{string})"/>.
	/// </summary>
	/// <remarks>
	/// <example>
	/// This sample opens a contact record and modifies one field value.
	/// <code>
	/// using System;
	/// using Nordalix.DataAccess;
	///
	/// class RecordClassSample
	/// {
	///   static void Main()
	///   {
	///     int contactId = 13;
	///     string[] fieldNames = new[] { "companyid", "firstname", "lastname" };
	///     Record contact = Record.Open("contact", contactId, fieldNames);
	///
	///     contact["firstname"] = "Harry";
	///     contact.Update();
	///   }
	/// }
	/// </code>
	/// </example>
	/// </remarks>
	/// <seealso cref="Database"/>
	/// <seealso cref="Document"/>
	[DebuggerDisplay("Table = {Table}, Id = {Id}, Modified = {Modified}")]
	public sealed class Record
	{
		#region Private fields
		/// <summary>
		/// Fields read from the server and fields set by the caller share this collection; only
		/// entries marked modified are written back by GetXmlForUpdate.
		/// </summary>
		private FieldValueCollection _fields = new FieldValueCollection();
		private Document _document;
		private bool _modified;
		#endregion

		#region Private methods
		/// <summary>
		/// Constructor.
		/// </summary>
		private Record()
		{
		}

		/// <summary>
		/// Creates a new record based on a collection (for [Nx]1 relationships).
		/// </summary>
		/// <param name="parent"></param>
		internal Record(Records parent)
		{
			// A record made for a collection takes its table from the collection but leaves
			// Database unset, so Update falls back to Parent.Database.
			if (parent == null) throw new ArgumentNullException("parent");

			Table = parent.Table;
			Parent = parent;
		}

		/// <summary>
		/// Converts an XML element into a record.
		/// </summary>
		internal Record(XElement element, Records parent)
			: this(element)
		{
			Parent = parent;
			// Database is copied from the collection here, so a record read this way can be
			// updated without going through Parent.
			Database = parent.Database;
		}

		/// <summary>
		/// Converts an XML element into a record.
		/// </summary>
		internal Record(XElement element)
		{
			// The element name is the table name and the ID attribute is "id" plus that name, so a
			// "contact" element carries its ID in "idcontact".
			Table = element.Name.ToString();
			// Throws NullReferenceException if the ID attribute is absent, and FormatException if
			// it is not an integer.
			Id = Int32.Parse(element.Attribute("id" + Table).Value, NumberStyles.Integer, CultureInfo.InvariantCulture);

			// ToDictionary throws on duplicate names, but XML does not allow two attributes with
			// the same name on one element.
			var attributes = element.Attributes().ToDictionary(n => n.Name.ToString(), n => n.Value);

			foreach (string field in attributes.Keys)
			{
				// Ignore the ID attribute, we already fetched it.
				if (field == ("id" + Table))
					continue;

				// Document attributes, named "<table>__<part>", go into the Document and never
				// become field values.
				if (ExtractDocumentField(field, attributes[field])) continue;

				// Check for a descriptive value (for [Nx]1 relationships)
				if (attributes.ContainsKey(field + ".text"))
				{
					// For a relation the raw value is the related ID and the ".text" attribute
					// holds its display text; ".text" wins when both suffixes are present.
					_fields[field] = new FieldValue(attributes[field], attributes[field + ".text"]);
				}

				// Check for a descriptive value (sys_user.user)
				else if (attributes.ContainsKey(field + ".descriptive"))
				{
					_fields[field] = new FieldValue(attributes[field], attributes[field + ".descriptive"]);
				}
				else
				{
					_fields[field] = new FieldValue(attributes[field]);
				}
			}
		}

		/// <summary>
		/// Called after a successful update so that later calls to Update send only changes made
		/// since.
		/// </summary>
		internal void ClearModified()
		{
			_modified = false;
			_fields.ClearModified();

			if (_document != null)
			{
				_document.ClearModified();
			}
		}
		#endregion

		/// <summary>
		/// Returns true only when the attribute is a known document part of this table; any other
		/// "&lt;table&gt;__x" name is kept as an ordinary field.
		/// </summary>
		private bool ExtractDocumentField(string field, string value)
		{
			// Splits on the first "__" only, so "file__data" gives "file" and "data", and
			// "file__a__b" gives "file" and "a__b".
			var split = field.Split(new[]{"__"}, 2, StringSplitOptions.None);

			if (split.Length != 2 || split[0] != this.Table)
			{
				return false;
			}

			// The Document is created on the first matching attribute, even when that attribute
			// turns out to be an unknown part.
			if (this._document == null)
			{
				this._document = new Document();
			}

			switch (split[1])
			{
			case "fileextension":
				// Extension is lower-cased with the invariant culture, and the Extension setter
				// also strips a leading dot. Setting it marks the Document modified, which is
				// cleared again since the value comes from the server.
				this._document.Extension = value.ToLower(CultureInfo.InvariantCulture);
				this._document.ClearModified();
				return true;
			case "size":
				// Size is parsed as UInt32, so a negative value or one above 4294967295 throws,
				// although the property itself is a long.
				this._document.Size = UInt32.Parse(value, CultureInfo.InvariantCulture);
				return true;
			case "lockedby":
				this._document.LockedBy = Int32.Parse(value, CultureInfo.InvariantCulture);
				return true;
			case "timestamp":
				// The timestamp is parsed with the invariant culture, so a server date in a local
				// format may fail or be read the wrong way round.
				this._document.LastModified = DateTime.Parse(value, CultureInfo.InvariantCulture);
				return true;
			case "data":
				// Decodes at once; text that is not valid base64 throws FormatException here.
				this._document.Base64Data = value;
				return true;
			}

			return false;
		}

		#region Public properties
		/// <summary>
		/// Gets an integer value uniquely identifying the record. The association between the
		/// record ID and the other data in the record will not change.
		/// </summary>
		public int Id { get; internal set; }

		/// <summary>
		/// Gets the name of the table to which this record belongs.
		/// </summary>
		public string Table { get; internal set; }

		/// <summary>
		/// The Collection this record belongs to.
		/// </summary>
		internal Records Parent { get; set; }

		/// <summary>
		/// Gets the database on which this record object is operating.
		/// </summary>
		public Database Database { get; private set; }

		/// <summary>
		/// Gets and sets a specific field in this record.
		/// </summary>
		///
		/// <param name="field">The field name.</param>
		///
		/// <returns>The field data or <see langword="null"/>.</returns>
		///
		/// <exception cref="System.Collections.Generic.KeyNotFoundException">
		/// Trying to get a field that has not been loaded.
		/// </exception>
		public object this[string field]
		{
			// Only fields loaded or set on this object can be read; any other name throws with a
			// clearer message.
			get
			{
				try
				{
					return this._fields[field].Value;
				}
				catch (System.Collections.Generic.KeyNotFoundException)
				{
					throw new System.Collections.Generic.KeyNotFoundException("The field named \"" + field + "\" could not be found.");
				}
			}
			set
			{
				// Setting goes through SetValue so the entry can be marked modified; reading never
				// changes that state.
				_fields.SetValue(field, value);
			}
		}

		/// <summary>
		/// Gets all the fields in this record. If a field is not associated with a value, an
		/// empty message containing the field name but no value is returned.
		/// </summary>
		public FieldValueCollection Fields
		{
			get { return this._fields; }
		}

		/// <summary>
		/// Gets a value indicating whether this record has been modified and needs to be updated.
		/// </summary>
		public bool Modified
		{
			get
			{
				// A record counts as modified if any field or the document is, so setting one
				// field is enough for Update to send it.
				return (this._modified ||
				        this._fields.Any(n => n.Modified) ||
				        (this._document != null && this._document.Modified));
			}
			internal set { _modified = value; }
		}

		/// <summary>
		/// Gets and sets the document associated with this record (if any).
		/// </summary>
		public Document Document
		{
			get { return this._document; }
			set
			{
				this._document = value;
			}
		}
		#endregion

		#region Public methods
		/// <summary>
		/// Creates a new record in the specified table.
		/// </summary>
		///
		/// <param name="table">
		/// A string value containing the table name of the new record.
		/// </param>
		///
		/// <returns>
		/// The newly created record.
		/// </returns>
		public static Record Create(string table)
		{
			return Record.Create(Database.Default, table);
		}

		/// <summary>
		/// Creates a new record in the specified table.
		/// </summary>
		///
		/// <param name="database">
		/// A <see cref="Database"/> object representing the database on which to create the
		/// new record.
		/// </param>
		/// <param name="table">
		/// A string value containing the table name of the new record.
		/// </param>
		///
		/// <returns>
		/// The newly created record.
		/// </returns>
		public static Record Create(Database database, string table)
		{
			// The record has no ID (0) until Update, which sends it as -1 so the server assigns a
			// new one.
			return new Record {
				Database = database,
				Table = table,
			};
		}

		/// <summary>
		/// Opens a record from the specified table in the specified database.
		/// </summary>
		///
		/// <remarks>
		/// <para>
		/// If you don't need all the fields in a record, make sure not to include them in the
		/// <paramref name="fields"/> collection. On comparatively slow connections (like a
		/// client-server installation over dialup), fetching too many fields can have an
		/// extremely negative impact on performance.
		/// </para>
		/// <para>
		/// <paramref name="document"/> is most often used when you don't know whether or not
		/// the record actually has a document. If you know that it does have a document, you
		/// can refere it using a normal field name in the <see cref="Open(string,int,global::System.Collections.Generic.IEnumerable{string})"/>
		/// method:
		/// </para>
		/// <para>
		/// <c>rec = Record.Open("file", 123, new[] {"file"});</c>
		/// </para>
		/// <para>
		/// This is the same as calling the other overloaded method in this class of <see cref="Open(string,int,global::System.Collections.Generic.IEnumerable{string},Nordalix.DataAccess.Document)"/>
		/// with <paramref name="document"/> set to zero.
		/// </para>
		/// </remarks>
		///
		/// <param name="database">
		/// A <see cref="Database"/> object representing the domain server to retrieve the
		/// record from.
		/// </param>
		/// <param name="table">
		/// The name of the table containing the record to open.
		/// </param>
		/// <param name="id">
		/// The ID of the record in the <paramref name="table"/> to open.
		/// </param>
		/// <param name="fields">
		/// A collection containing the field names (<see cref="string"/> objects) of the
		/// fields to load together with the record.
		/// </param>
		/// <param name="document">
		/// A <see cref="Document"/> object containing the name of the field that the
		/// document resides in. If <see cref="Document.FetchFileData"/> is <see langword="true"/>
		/// the document will be downloaded at once.
		/// </param>
		///
		/// <returns>
		/// The record that was just opened.
		/// </returns>
		public static Record Open(Database database, string table, int id, System.Collections.Generic.IEnumerable<string> fields, Document document)
		{
			// The query filters on "id<table>" equal to id; the field list only controls which
			// values come back.
			var query = new Query(database, table);
			query.Conditions.Add("id" + table, ConditionOperator.Equal, id);
			if (fields != null)
			{
				query.Fields.AddRange(fields);
			}
			if (document != null)
			{
				// The document field is requested as a file field, so its data is downloaded only
				// when FetchFileData is true.
				query.Fields.Add(new QueryFileField(document.FieldName, document.FetchFileData));
			}
			var records = query.Execute();

			// A missing record raises ArgumentException, not KeyNotFoundException.
			if (records.Count == 0)
				throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "There is no record having id {0:D} in the \"{1}\" table.", id, table));

			// Single throws if the query returns more than one record for the ID.
			return records.Single();
		}

		/// <summary>
		/// Opens a record from the specified table in the default database.
		/// </summary>
		///
		/// <param name="table">
		/// The name of the table containing the record to open.
		/// </param>
		/// <param name="id">
		/// The ID of the record in the <paramref name="table"/> to open.
		/// </param>
		/// <param name="fields">
		/// A collection containing the field names (<see cref="string"/> objects) of the
		/// fields to load together with the record.
		/// </param>
		/// <param name="document">
		/// A <see cref="Document"/> object containing the name of the field that the
		/// document resides in. If <see cref="Document.FetchFileData"/> is <see langword="true"/>
		/// the document will be downloaded at once.
		/// </param>
		///
		/// <returns>
		/// The record that was just opened.
		/// </returns>
		public static Record Open(string table, int id, System.Collections.Generic.IEnumerable<string> fields, Document document)
		{
			return Record.Open(Database.Default, table, id, fields, document);
		}

		/// <summary>
		/// Opens a record from the specified table in the specified database.
		/// </summary>
		///
		/// <remarks>
		/// <para>
		/// If you don't need all the fields in a record, make sure not to include them in the
		/// <paramref name="fields"/> collection. On comparatively slow connections (like a
		/// client-server installation over dialup), fetching too many fields can have an
		/// extremely negative impact on performance.
		/// </para>
		/// <para>
		/// If you know that the record should have a document associated, you can refere it
		/// using a normal field name in the <paramref name="fields"/> collection:
		/// </para>
		/// <para>
		/// <c>rec = Record.Open("file", 123, new[] {"file"});</c>
		/// </para>
		/// <para>
		/// This is the same as calling the other overloaded method in this class of <see cref="Open(string,int,global::System.Collections.Generic.IEnumerable{string},Nordalix.DataAccess.Document)"/>
		/// with <paramref name="document"/> set to zero.
		/// </para>
		/// </remarks>
		///
		/// <param name="database">
		/// A <see cref="Database"/> object representing the domain server to retrieve the
		/// record from.
		/// </param>
		/// <param name="table">
		/// The name of the table containing the record to open.
		/// </param>
		/// <param name="id">
		/// The ID of the record in the <paramref name="table"/> to open.
		/// </param>
		/// <param name="fields">
		/// A collection containing the field names (<see cref="string"/> objects) of the
		/// fields to load together with the record.
		/// </param>
		///
		/// <returns>
		/// The record that was just opened.
		/// </returns>
		public static Record Open(Database database, string table, int id, System.Collections.Generic.IEnumerable<string> fields)
		{
			return Record.Open(database, table, id, fields, null);
		}

		/// <summary>
		/// Opens a record from the specified table in the default database.
		/// </summary>
		///
		/// <remarks>
		/// <para>
		/// If you don't need all the fields in a record, make sure not to include them in the
		/// <paramref name="fields"/> collection. On comparatively slow connections (like a
		/// client-server installation over dialup), fetching too many fields can have an
		/// extremely negative impact on performance.
		/// </para>
		/// <para>
		/// If you know that the record should have a document associated, you can refere it
		/// using a normal field name in the <paramref name="fields"/> collection:
		/// </para>
		/// <para>
		/// <c>rec = Record.Open("file", 123, new[] {"file"});</c>
		/// </para>
		/// <para>
		/// This is the same as calling the other overloaded method in this class of <see cref="Open(string,int,global::System.Collections.Generic.IEnumerable{string},Nordalix.DataAccess.Document)"/>
		/// with <paramref name="document"/> set to zero.
		/// </para>
		/// </remarks>
		///
		/// <param name="table">
		/// The name of the table containing the record to open.
		/// </param>
		/// <param name="id">
		/// The ID of the record in the <paramref name="table"/> to open.
		/// </param>
		/// <param name="fields">
		/// A collection containing the field names (<see cref="string"/> objects) of the
		/// fields to load together with the record.
		/// </param>
		///
		/// <returns>
		/// The record that was just opened.
		/// </returns>
		public static Record Open(string table, int id, System.Collections.Generic.IEnumerable<string> fields)
		{
			return Record.Open(Database.Default, table, id, fields, null);
		}

		/// <summary>
		/// Updates the record in the database.
		/// </summary>
		/// <remarks>
		/// Only the fields the value of which have been modified in this <see cref="Record"/>
		/// object will be updated.
		/// </remarks>
		public void Update()
		{
			// One DataUpdate carries this record only; the update XML comes from GetXmlForUpdate,
			// so only modified fields are sent.
			DataUpdate update = new DataUpdate();

			// Set ID to -1 (Lime will create a new/unique ID)
			if (this.Id == 0)
				this.Id = -1;

			update.Records.Add(this);
			DataUpdateResult result;
			if (this.Database == null)
			{
                // Records made through the collection constructor have no Database of their own;
                // with neither set this throws NullReferenceException.
                result = this.Parent.Database.Provider.UpdateData(update);

			}
			else
			{
                result = this.Database.Provider.UpdateData(update);
			}
            // if no rows have been updated (Id remains 0, referential integrity issue)
            // we dont touch it, simply pass that record further for Append
            if (result.GetUpdatedRowCount(this.Table) == 1)
            {
                // Set new ID
                this.Id = result.GetNewId(this.Table, this.Id);
            }
			// Modified flags are cleared even when no row was counted as updated, so a failed
			// insert is not retried by calling Update again.
			ClearModified();
		}

		/// <summary>
		/// Updates the record in the database.
		/// </summary>
		/// <remarks>
		/// Only the fields the value of which have been modified in this <see cref="Record"/>
		/// will be updated. This method will behave exactly as if you had called the overloaded
		/// <see cref="Update()"/> method, but with a record ID value set prior to the call.
		/// </remarks>
		///
		/// <param name="recordId">The record ID of the record just created on the database.
		/// A valid value will be a positive non-zero integer.</param>
		///
		/// <exception cref="ArgumentException">
		/// The value supplied for <paramref name="recordId"/> was invalid.
		/// </exception>
		/// <exception cref="InvalidOperationException">
		/// The record already has an ID associated with it.
		/// </exception>
		public void Update(int recordId)
		{
			// An explicit ID is only for a new record; a record that already has a positive ID is
			// rejected, but one still holding -1 is accepted.
			if (recordId <= 0)
				throw new ArgumentException("The record ID must be a positive integer.", "recordId");

			if (this.Id > 0)
				throw new InvalidOperationException("This record object already has an ID associated with it.");

			this.Id = recordId;
			this.Update();
		}

		/// <summary>
		/// Builds "&lt;table idtable=...&gt;" with one attribute per modified field; unmodified
		/// fields are left out so the server keeps their values.
		/// </summary>
		internal XElement GetXmlForUpdate()
		{
			// A null (cleared) field value is written as an empty attribute, since XAttribute
			// rejects null.
			var result = new XElement(Table, from fieldName in _fields.Names where _fields[fieldName].Modified select new XAttribute(fieldName, _fields[fieldName].Value ?? ""));
			result.Add(new XAttribute("id" + Table, Id));

			if (_document != null && _document.Modified)
			{
				// The document is written as a child element named after its field, so the field
				// name must be known before the update.
				if (string.IsNullOrEmpty(_document.FieldName))
				{
					throw new InvalidOperationException("The Document object's FieldName is empty.");
				}

				// The "dt" attribute in this namespace marks the element content as base64-encoded
				// binary.
				XNamespace dataTypesNamespace = "urn:schemas-microsoft-com:datatypes";
				// Base64Data fails if no data has been put into the Document yet.
				var element = new XElement(_document.FieldName,
					new XAttribute("fileextension", _document.Extension),
				new XAttribute(dataTypesNamespace + "dt", "bin.base64"),
				new XAttribute(XNamespace.Xmlns + "dt", "urn:schemas-microsoft-com:datatypes"),
					_document.Base64Data);
				result.Add(element);
			}

			return result;
		}
		#endregion
	}
}
