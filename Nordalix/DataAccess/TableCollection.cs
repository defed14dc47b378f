using System.Collections.Generic;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// The tables of the data structure, by name.
	/// </summary>
	public sealed class TableCollection : IEnumerable<Table>
	{
		private Dictionary<string, Table> _nameMap = new Dictionary<string, Table>();

		/// <summary>
		/// Gets the table with the specified (internal) name, or null.
		/// </summary>
		public Table this[string name]
		{
			get
			{
				Table table;
				return _nameMap.TryGetValue(name, out table) ? table : null;
			}
		}

		public int Count
		{
			get { return _nameMap.Count; }
		}

		internal void Add(Table table)
		{
			_nameMap.Add(table.Name, table);
		}

		public IEnumerator<Table> GetEnumerator()
		{
			return _nameMap.Values.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _nameMap.Values.GetEnumerator();
		}
	}
}
