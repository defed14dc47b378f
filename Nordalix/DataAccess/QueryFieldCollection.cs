namespace Nordalix.DataAccess {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Collections.Specialized;
	using System.Linq;
	using System.Xml.Linq;
	using System.Xml.XPath;

	/// <summary>
	/// Collection of <see cref="QueryField"/> objects.
	/// </summary>
	public sealed class QueryFieldCollection : IEnumerable<QueryField> {

		#region Fields

		private string _table;

		/// <summary>
		/// Keeps insertion order and allows lookup both by position and by name. Keys are field
		/// names, so adding a duplicate name throws ArgumentException.
		/// </summary>
		private OrderedDictionary _fields = new OrderedDictionary();

		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets the specific <see cref="QueryField"/> at given index.
		/// </summary>
		///
		/// <param name="index">Index of <see cref="QueryField"/> to get.</param>
		///
		/// <returns>The <see cref="QueryField"/> at the specified index.</returns>
		public QueryField this[int index] {
			get {
				// Index access throws ArgumentOutOfRangeException when the index is outside
				// 0..Count-1.
				return (QueryField)_fields[index];
			}
		}

		/// <summary>
		/// Gets the specific <see cref="QueryField"/> with given name.
		/// </summary>
		///
		/// <param name="name">Name of <see cref="QueryField"/> to get.</param>
		///
		/// <returns>The <see cref="QueryField"/> with the specified name.</returns>
		public QueryField this[string name] {
			get {
				// Name lookup returns null for an unknown name instead of throwing.
				return (QueryField)_fields[name];
			}
		}

		/// <summary>
		/// Gets the number of fields in the collection.
		/// </summary>
		public int Count {
			get {
				return _fields.Count;
			}
		}

		#endregion Properties

		#region Construction

		/// <summary>
		/// Initializes an empty collection.
		/// </summary>
		///
		/// <param name="table">Table that this collection (will) belongs to.</param>
		public QueryFieldCollection(string table)
		{
			this._table = table;
		}

		/// <summary>
		/// Initializes the collection using the data from a XML document.
		/// </summary>
		///
		/// <param name="element">XML document to initialize from.</param>
		///
		/// <exception cref="ArgumentException">When <paramref name="element"/> is
		/// not a valid "fields" element.</exception>
		internal QueryFieldCollection(string table, XElement element) :
			this(table)
		{
			// Only a "fields" element is accepted; any other name is rejected before any child is
			// read.
			if (element.Name != "fields")
				throw new ArgumentException("XML parsing failed, invalid element name \"" + element.Name + "\", expected \"fields\".");

			foreach (XElement e in element.Elements("field") ) {
				// Each field's element text is its key, so two field elements with the same text
				// make Add throw.
				this._fields.Add(e.Value, new QueryField(e));
			}
		}

		#endregion Construction

		#region Methods

		/// <summary>
		/// Add a field.
		/// </summary>
		///
		/// <param name="name">Name of field to add.</param>
		public void Add(string name) {
			this._fields.Add(name, new QueryField(name));
		}

		/// <summary>
		/// Add a range of fields from a collection of names.
		/// </summary>
		///
		/// <param name="names">Collection of the names of field to add.</param>
		public void AddRange(IEnumerable<String> names) {
			// When a name repeats partway through, the names already added stay in the collection.
			foreach (string name in names) {
				this._fields.Add(name, new QueryField(name));
			}
		}

		/// <summary>
		/// Add a field along with specified sort order.
		/// </summary>
		///
		/// <param name="name">Name of field to add.</param>
		/// <param name="sortOrder">Sort order for this field.</param>
		public void Add(string name, FieldSortOrder sortOrder) {
			this._fields.Add(name, new QueryField(name, sortOrder));
		}

		/// <summary>
		/// Add a field along with specified sort order and sort index.
		/// </summary>
		///
		/// <param name="name">Name of field to add.</param>
		/// <param name="sortOrder">Sort order for this field.</param>
		/// <param name="sortIndex">Sort index for this field.</param>
		public void Add(string name, FieldSortOrder sortOrder, int sortIndex) {
			this._fields.Add(name, new QueryField(name, sortOrder, sortIndex));
		}

		/// <summary>
		/// Adds a file query field.
		/// </summary>
		///
		/// <param name="field">The field to add.</param>
		internal void Add(QueryFileField field)
		{
			// Field.Name is the key here, so a name clash throws before the companion data field
			// is added.
			this._fields.Add(field.Name, field);
			if (field.GetFileData)
			{
				// Requesting file data adds a second field named the table name plus "__data"; for
				// table "doc" that is "doc__data". Adding two such file fields to one collection
				// throws on this second key.
				this._fields.Add(this._table + "__data", new QueryField(this._table + "__data"));
			}
		}

		/// <summary>
		/// Add an initialized <see cref="QueryField"/> to the collection.
		/// </summary>
		///
		/// <param name="field">The field to add.</param>
		public void Add(QueryField field) {
			this._fields.Add(field.Name, field);
		}

		/// <summary>
		/// Adds a range of initialized <see cref="QueryField"/>s to the collection.
		/// </summary>
		///
		///  <param name="fields">Collection of the fields to add.</param>
		public void AddRange(IEnumerable<QueryField> fields) {
			foreach (QueryField field in fields) {
				this._fields.Add(field.Name, field);
			}
		}

		/// <summary>
		/// Removes all of the fields in the collection.
		/// </summary>
		public void Clear() {
			this._fields.Clear();
		}

		/// <summary>
		/// Gets the names off all the fields in the collection.
		/// </summary>
		///
		/// <returns>Enumerable list of all the field names in collection.</returns>
		public IEnumerable<string> Names {
			get {
				// The keys are always strings because every Add path keys by a string name.
				return this._fields.Keys.Cast<string>();
			}
		}

		/// <summary>
		/// Gets whether a field is present in the collection.
		/// </summary>
		///
		/// <param name="name">Name of field to search for.</param>
		///
		/// <returns>True if field, with name <paramref name="name"/> was
		/// found in the collection, othwerwise false.</returns>
		public bool Contains(string name) {
			return this._fields.Contains(name);
		}
		#region Implementation of IEnumerable<QueryField>

		/// <summary>
		/// Get enumerator over collection.
		/// </summary>
		///
		/// <returns>Enumerator for QueryFields in collection.</returns>
		public IEnumerator<QueryField> GetEnumerator() {
			// Just return one of the dictionaries enumerator, there is no
			// way of telling the difference
			return this._fields.Values.OfType<QueryField>().GetEnumerator();
		}

		#endregion Implementation of IEnumerable<QueryField>

		#region Implementation of IEnumerable

		/// <summary>
		/// The non-generic enumerator returns the same values without the QueryField filter.
		/// </summary>
		IEnumerator IEnumerable.GetEnumerator() {
			return this._fields.Values.GetEnumerator();
		}

		#endregion Implementation of IEnumerable

		#endregion Methods
	}
}
