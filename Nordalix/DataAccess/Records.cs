using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// Represents a collection of <see cref="Record" />s.
	/// </summary>
	[DebuggerDisplay("Table = {Table}, Count = {Count}")]
	public sealed class Records : IEnumerable<Record>
	{
		/// <summary>
		/// Gets the <see cref="Database" /> object to which this collection belongs.
		/// </summary>
		public Database Database { get; private set; }

		/// <summary>
		/// Gets the name of the table to which this data collection belongs.
		/// </summary>
		public string Table { get; private set; }

		//The record container
		List<Record> _records = new List<Record>();
		//For keeping track of records from this table, ordered by ID
		Dictionary<int, Record> _idMap = new Dictionary<int, Record>();
		//For generating unique IDs
		int _idCounter = -1;

		private Records()
		{
		}

		/// <summary>
		/// Builds a collection from service XML. Each child element of the root becomes one record,
		/// and the table name is read from the first child's element name.
		/// </summary>
		internal static Records Create(string xml, Query query)
		{
			Records records = new Records();

			//Keep line breaks in the parsed values
			XElement document = XElement.Parse(xml.Replace("\n", "&#xA;"));

			//Lookup database and table
			records.Database = query.Database;
			// An empty result has no element to take the name from, so the query's table is used
			// instead.
			if (document.HasElements) {
				records.Table = document.Elements().First().Name.LocalName;
			}
			else {
				records.Table = query.Table;
			}

			//Add all records
			records._records = (from element in document.Elements()
				select new Record(element, records)).ToList();

			//Update ID map
			records._idMap.Clear();
			// Dictionary.Add throws on a duplicate key, so two elements with the same ID make
			// Create fail rather than silently keeping one.
			foreach (Record record in records._records) {
				records._idMap.Add(record.Id, record);
			}

			return records;
		}

		/// <summary>
		/// Initializes a new <see cref="Records" /> instance.
		/// </summary>
		/// <param name="table">
		/// Name of the table the records belongs to.
		/// </param>
		public Records(string table)
		{
			this.Table = table;
		}

		/// <summary>
		/// Retrieves the <see cref="Record" /> stored in the specified index.
		/// </summary>
		/// <param name="index">
		/// Location of the record.
		/// </param>
		public Record this[int index]
		{
			get { return _records[index]; }
		}

		/// <summary>
		/// Gets the number of records in the collection.
		/// </summary>
		public int Count {
			get { return _records.Count; }
		}

		/// <summary>
		/// Creates and adds a new <see cref="Record" /> to the collection.
		/// </summary>
		/// <remarks>
		/// The new record will automatically get a temporary ID.
		/// </remarks>
		public Record Add()
		{
			// New records get negative temporary IDs so they stay apart from IDs assigned by the
			// data store. The first call moves the counter from -1 and returns -2, the next
			// returns -3.
			Record record = new Record(this);
			record.Id = GetNewId();
			// Marked modified at once so the next Update sends the new record even if no field is
			// set.
			record.Modified = true;

			_idMap[record.Id] = record;
			_records.Add(record);
			return record;
		}

		/// <summary>
		/// Adds the specified record to the collection.
		/// </summary>
		/// <param name="record">
		/// The <see cref="Record" /> to add.
		/// </param>
		/// <exception cref="InvalidOperationException">
		/// The specified record already belongs to another <see cref="Records" /> collection.
		/// </exception>
		public void Add(Record record)
		{
			// A record may belong to only one collection.
			if (record.Parent != null)
				throw new InvalidOperationException("The specified record already belongs to another Records collection.");
			// An ID of 0 means the record has none yet, so it gets a temporary one. Any other ID
			// is kept as given.
			if (record.Id == 0)
				record.Id = GetNewId();
			record.Parent = this;
			_idMap[record.Id] = record;
			_records.Add(record);
		}

		/// <summary>
		/// Adds each record from the specified collection.
		/// </summary>
		/// <param name="records">
		/// The <see cref="IEnumerable`1" /> collection to add the records from.
		/// </param>
		public void Add(IEnumerable<Record> records)
		{
			foreach (Record record in records) {
				Add(record);
			}
		}

		/// <summary>
		/// Removes all records from the collection.
		/// </summary>
		/// <seealso cref="Record.Remove" />
		public void Clear()
		{
			// The list and the ID map are cleared together so TryLookup never returns a record
			// that is no longer enumerated.
			_records.Clear();
			_idMap.Clear();
		}

		/// <summary>
		/// Retrieves a record from the collection with a certain ID.
		/// </summary>
		/// <param name="id">
		/// The ID of the record.
		/// </param>
		/// <param name="record">
		/// When this method returns, contains the requested record, if it exists; otherwise <see langword="null" />.
		/// </param>
		public bool TryLookup(int id, out Record record)
		{
			return _idMap.TryGetValue(id, out record);
		}

		internal void ClearModified()
		{
			foreach (Record record in _records) {
				record.ClearModified();
			}
		}

		int GetNewId()
		{
			try {
				_idCounter--;
			}
			catch (OverflowException) {
				_idCounter = -1;
			}
			return _idCounter;
		}

		/// <summary>
		/// Updates modified records in the collection with the attached database.
		/// </summary>
		public void Update()
		{
			// The modified records are captured before the provider call, so the batch sent is
			// fixed.
			List<Record> modifiedRecords = (from rec in _records where rec.Modified select rec).ToList();

			//Don't bother if there are nothing to update
			if (modifiedRecords.Count == 0) {
				return;
			}

			DataUpdate update = new DataUpdate(modifiedRecords);
			DataUpdateResult result = this.Database.Provider.UpdateData(update);

			//Update IDs
			if (result.Mappings.ContainsKey(this.Table)) {
				Dictionary<int, int> mappings = result.Mappings[this.Table];
				int[] keys = mappings.Keys.ToArray();

				Record record;
				foreach (int oldId in keys) {
					if (_idMap.TryGetValue(oldId, out record)) {
						record.Id = mappings[record.Id];
						_idMap.Remove(oldId);
						_idMap.Add(record.Id, record);
					}
				}
			}

			// Reached only when UpdateData returns normally. If it throws, the records keep their
			// modified flags and can be sent again.
			ClearModified();
		}

		public IEnumerator<Record> GetEnumerator()
		{
			return _records.GetEnumerator();
		}

		#region IEnumerable Members

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _records.GetEnumerator();
		}

		#endregion

	}
}
