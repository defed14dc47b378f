using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// A batch of new and changed records sent in one update call.
	/// </summary>
	internal sealed class DataUpdate
	{
		internal List<Record> Records { get; private set; }

		internal DataUpdate()
		{
			this.Records = new List<Record>();
		}

		internal DataUpdate(IEnumerable<Record> records)
		{
			this.Records = new List<Record>(records);
		}

		/// <summary>
		/// The update XML: one element per record, with its modified fields as attributes.
		/// </summary>
		public override string ToString()
		{
			return new XElement("data", from record in this.Records select record.GetXmlForUpdate())
				.ToString(SaveOptions.DisableFormatting);
		}
	}
}
