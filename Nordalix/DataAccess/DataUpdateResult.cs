using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// Represents a result from a call to update the database. It supports
	/// fetching new ID's of newly created records. It also contains data from
	/// stored procedure and streaming calls.
	/// </summary>
	///
	/// <seealso cref="DataProvider.UpdateData"/>
	internal class DataUpdateResult
	{
		/// <summary>
		/// Gets the dictionary containing the new ID's for specified tables.
		/// </summary>
		internal Dictionary<string, Dictionary<int, int>> Mappings
		{
			get { return _mappings; }
		}

		/// <summary>
		/// Counts the number of updated rows, useful when for instance deleting a number of records.
		/// </summary>
		/// <param name="table">Table to check update count for.</param>
		/// <returns>An integer representing the number of records in a specific table that were
		/// updated with the recent call to <see cref="DataProvider.UpdateData"/>.</returns>
		public int GetUpdatedRowCount(string table)
		{
			if (_mappings.ContainsKey(table))
			{
				return _mappings[table].Count;
			}
			return 0;
		}

		private Dictionary<string, Dictionary<int, int>> _mappings = new Dictionary<string, Dictionary<int, int>>();

		private DataUpdateResult() { }

		/// <summary>
		/// Gets a new ID that may have been assigned by the database.
		/// </summary>
		///
		/// <param name="table">The name of the table containing the record.</param>
		/// <param name="oldId">The old ID.</param>
		///
		/// <returns>The new ID of the record.</returns>
		/// <seealso cref="Record"/>
		/// <seealso cref="Database.UpdateData"/>
		public int GetNewId(string table, int oldId)
		{
			// Only the negative temporary IDs used for new records (-1) can be looked up; 0 or
			// positive throws.
			if (oldId >= 0)
			{
				throw new ArgumentOutOfRangeException("oldId", "The old ID must be a positive integer.");
			}
			if (table.Length == 0)
			{
				throw new ArgumentException("Table name must not be empty.", "table");
			}

			// Throws KeyNotFoundException if the table or the ID is missing from the result.
			return Mappings[table][oldId];
		}

		public static DataUpdateResult Parse(String xml)
		{
			var result = new DataUpdateResult();
			// An empty reply means nothing was mapped, so GetUpdatedRowCount returns 0 for every
			// table.
			if (xml.Length == 0)
				return result;

			XElement root = XElement.Parse(xml);

			foreach (XElement element in root.Elements("record"))
			{
				// Somewhat arbitrary condition
				if (element.Attribute("idold") != null && element.Attribute("idnew") != null)
				{
					string table = element.Attribute("table").Value;
					if (!result.Mappings.ContainsKey(table))
					{
						result.Mappings.Add(table, new Dictionary<int, int>());
					}

					int oldId = Int32.Parse(element.Attribute("idold").Value, CultureInfo.InvariantCulture);
					int newId = Int32.Parse(element.Attribute("idnew").Value, CultureInfo.InvariantCulture);

					// Add throws if the same old ID appears twice for one table.
					result.Mappings[table].Add(oldId, newId);
				}
			}
			return result;
		}
	}
}
