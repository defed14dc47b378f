using System;
using System.IO;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// Histic Lime supports associating a document with a <see cref="Record"/> object. This class
	/// acts like a value object and contains information about and also the actual data of
	/// the document.
	/// </summary>
	///
	/// <remarks>
	/// Histic Lime stores the document associated with a <see cref="Record"/> in a certain
	/// field, called the document's field. Typically this field will be named "file".
	/// When you associate a document with a record (that you are about to insert into a
	/// database) you need to set the document's field to the correct field name, using the
	/// <see cref="FieldName"/> property.
	///
	/// <para>When you change the associated document on an existing record, you need to call
	/// one of the <see cref="PutData(Byte[])"/> methods to insert new data into the document.</para>
	///
	/// <para>If you just want to download the associated document, without replacing it with new data,
	/// you will either need to retrieve the record using a field query (that selects the document's
	/// field, just like you would do with any other field) or set the <see cref="FetchFileData"/>
	/// property to true when calling <see cref="Record.Open(string,int,System.Collections.Generic.IEnumerable{string})"/>.</para>
	/// </remarks>
	///
	/// <example>
	/// This sample inserts a new contact into the database and also associates a document
	/// with the new <see cref="Record"/>:
	///
	/// <code>
	/// using System;
	/// using Nordalix.DataAccess;
	///
	/// class DocumentClassSample
	/// {
	///   static void Main()
	///   {
	///     // Create new record for contact
	///     Record rec = Record.Create("contact");
	///     rec["firstname"] = "Johan";
	///     rec["lastname"] = "Svensson";
	///     rec["telephonenumber"] = "08-555001";
	///
	///     // Create new document object that is associated with the contact
	///     Document doc = new Document("picture");
	///     doc.PutData("jpeg-picture-data");
	///
	///     // The document was just created and is not yet inserted into
	///     // the database, so this member returns 0.
	///     Console.WriteLine(doc.LockedBy);
	///
	///     // This is how you can associate a document with a record
	///     rec.Document = doc;
	///
	///     // Now save these new objects to the database
	///     rec.Update();
	///   }
	/// }
	/// </code>
	/// </example>
	public sealed class Document
	{
		/// <summary>
		/// Extension starts as an empty string, not null, so GetXmlForUpdate always has an
		/// attribute value to write.
		/// </summary>
		private string _extension = "";
		private long _size;
		private int _lockedBy;
		/// <summary>
		/// MinValue means no timestamp has been read from the server.
		/// </summary>
		private DateTime _timestamp = DateTime.MinValue;
		private byte[] _data;
		private bool _fetchFileData;
		private string _fieldName;
		private bool _modified;

		internal Document() { }

		/// <summary>
		/// Constructor. Acts exactly like the other overloaded constructor when the second
		/// parameter (<paramref name="fetchFileData"/>) is <see langword="false"/>.
		/// </summary>
		public Document(string fieldName)
		{
			_fieldName = fieldName;
		}

		/// <summary>
		/// Use this overloaded instead of the other this constructor when you want to download
		/// the document along with the other field values. This can dramatically improve performance
		/// when you are dealing with a lot of records with many small documents (like pictures).
		/// </summary>
		/// <param name="fieldName">Field name of the document.</param>
		/// <param name="fetchFileData">A value indicating whether the document should be downloaded
		/// along with other fields or not.</param>
		public Document(string fieldName, bool fetchFileData)
		{
			_fieldName = fieldName;
			_fetchFileData = fetchFileData;
		}

		/// <summary>
		/// Gets a value indicating whether the document has been modified.
		/// </summary>
		public bool Modified { get { return _modified; } }

		internal void ClearModified()
		{
			_modified = false;
		}

		/// <summary>
		/// Gets or sets the extension of the document.
		/// </summary>
		public string Extension
		{
			get { return _extension; }
			set
			{
				_extension = value;
				// A leading dot is removed, so ".PDF" becomes "PDF"; lower-casing happens only
				// when the value is read from the server.
				if (_extension.StartsWith(".", StringComparison.Ordinal))
					_extension = _extension.Substring(1);
				_modified = true;
			}
		}

		/// <summary>
		/// Gets the size (in bytes) of the document.
		/// </summary>
		public long Size
		{
			get { return _size; }
			internal set { _size = value; }
		}

		/// <summary>
		/// Gets a value indicating which user that has locked the document.
		/// Returns 0 if the document is not locked.
		/// </summary>
		public int LockedBy
		{
			get { return _lockedBy; }
			internal set { _lockedBy = value; }
		}

		/// <summary>
		/// Gets the timestamp when the document was last modified.
		/// </summary>
		public DateTime LastModified
		{
			get { return _timestamp; }
			internal set { _timestamp = value; }
		}

		/// <summary>
		/// Gets a <see cref="Stream"/> for reading the document data.
		/// </summary>
		public Stream DataStream
		{
			get
			{
				// Wraps the data read-only without copying it; throws if no data has been loaded.
				return new MemoryStream(_data, false);
			}
		}


		internal String Base64Data
		{
			get
			{
				// Throws ArgumentNullException while no data has been set.
				return Convert.ToBase64String(_data);
			}
			set
			{
				_data = Convert.FromBase64String(value);
			}
		}

		internal bool FetchFileData
		{
			get
			{
				return _fetchFileData;
			}
		}

		/// <summary>
		/// Gets or sets field name containing the document.
		/// </summary>
		public string FieldName
		{
			get { return _fieldName; }
			set { _fieldName = value; }
		}

		/// <summary>
		/// Puts a document into the document object, this is the same thing as copy a document onto a server.
		/// </summary>
		///
		/// <param name="data">Holds the document-data that should be stored.</param>
		public void PutData(Byte[] data)
		{
			// The caller's array is stored without a copy, so later changes to it alter the data
			// that is uploaded.
			_data = data;
			_modified = true;
		}

		/// <summary>
		/// Gets a document that is represented by this docment object.
		/// </summary>
		///
		/// <param name="data">
		/// A reference to the <see cref="Array"/> that will receive the document data.
		/// </param>
		public void GetData(out Byte[] data)
		{
			// Returns a copy so the caller cannot change the stored data.
			data = (Byte[])_data.Clone();
		}

		/// <summary>
		/// Saves the document to a file on disk.
		/// </summary>
		/// <param name="fileName">Full path and file name of the file to save</param>
		public void SaveToFile(string fileName)
		{
			System.IO.File.WriteAllBytes(fileName, _data);
		}

		/// <summary>
		/// Reads a file from disk into the document.
		/// </summary>
		/// <param name="fileName">Full path and file name of the file to read.</param>
		public void ReadFromFile(string fileName)
		{
			_data = System.IO.File.ReadAllBytes(fileName);
			_modified = true;
			// The extension is taken from the file path, so a file with no extension gives an
			// empty one.
			Extension = Path.GetExtension(fileName);
		}
	}
}
