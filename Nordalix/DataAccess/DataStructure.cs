using System.Xml.Linq;

namespace Nordalix.DataAccess
{
	internal class DataStructure
	{
		internal TableCollection Tables { get; private set; }

		/// <summary>
		/// Parses the "table" elements of the data structure into tables and their fields.
		/// </summary>
		internal DataStructure(string xml)
		{
			TableCollection tables = new TableCollection();

			foreach (XElement element in XElement.Parse(xml).Elements("table"))
			{
				tables.Add(new Table(element));
			}

			Tables = tables;
		}
	}
}
