using System.Linq;
using System.Xml.Linq;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// A query on one table: the fields to return and the conditions the records must meet.
	/// </summary>
	public sealed class Query
	{
		/// <summary>
		/// Gets the <see cref="Database" /> the query runs on.
		/// </summary>
		public Database Database { get; private set; }

		/// <summary>
		/// Gets the name of the table the query reads.
		/// </summary>
		public string Table { get; private set; }

		/// <summary>
		/// Gets the fields returned for each record.
		/// </summary>
		public QueryFieldCollection Fields { get; private set; }

		/// <summary>
		/// Gets the conditions, in the order the server reads them.
		/// </summary>
		public ConditionCollection Conditions { get; private set; }

		/// <summary>
		/// Initializes a query on a table of <see cref="Database.Default" />.
		/// </summary>
		public Query(string table) : this(Database.Default, table)
		{
		}

		/// <summary>
		/// Initializes a query on a table of the specified database.
		/// </summary>
		public Query(Database database, string table)
		{
			this.Database = database;
			this.Table = table;
			this.Fields = new QueryFieldCollection(table);
			this.Conditions = new ConditionCollection();
		}

		/// <summary>
		/// Runs the query and returns the matching records.
		/// </summary>
		public Records Execute()
		{
			return this.Database.Provider.ExecuteQuery(this);
		}

		/// <summary>
		/// The query XML: the table, the conditions and the fields.
		/// </summary>
		public static explicit operator XElement(Query query)
		{
			return new XElement("query",
				new XElement("tables", new XElement("table", query.Table)),
				(XElement)query.Conditions,
				new XElement("fields", from field in query.Fields select (XElement)field));
		}

		/// <summary>
		/// Returns the query XML as the provider sends it.
		/// </summary>
		public override string ToString()
		{
			return ((XElement)this).ToString(SaveOptions.DisableFormatting);
		}
	}
}
