using System.Globalization;
using System.Xml.Linq;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// A field returned by a <see cref="Query" />, optionally sorted on.
	/// </summary>
	public class QueryField
	{
		/// <summary>
		/// Gets the field name.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the sort order; Undefined means the field is not sorted on.
		/// </summary>
		public FieldSortOrder SortOrder { get; private set; }

		/// <summary>
		/// Gets the place of this field among the sorted fields.
		/// </summary>
		public int SortIndex { get; private set; }

		public QueryField(string name) : this(name, FieldSortOrder.Undefined, 0)
		{
		}

		public QueryField(string name, FieldSortOrder sortOrder) : this(name, sortOrder, 0)
		{
		}

		public QueryField(string name, FieldSortOrder sortOrder, int sortIndex)
		{
			this.Name = name;
			this.SortOrder = sortOrder;
			this.SortIndex = sortIndex;
		}

		/// <summary>
		/// Reads a "field" element: its text is the name, "sortorder" and "sortindex" are numbers.
		/// </summary>
		internal QueryField(XElement element)
		{
			this.Name = element.Value;
			if (element.Attribute("sortorder") != null)
				this.SortOrder = (FieldSortOrder)int.Parse(element.Attribute("sortorder").Value, CultureInfo.InvariantCulture);
			if (element.Attribute("sortindex") != null)
				this.SortIndex = int.Parse(element.Attribute("sortindex").Value, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Writes the field element that the QueryFieldCollection constructor reads back.
		/// </summary>
		public static explicit operator XElement(QueryField field)
		{
			var element = new XElement("field", field.Name);
			if (field.SortOrder != FieldSortOrder.Undefined)
			{
				element.Add(new XAttribute("sortorder", (int)field.SortOrder),
					new XAttribute("sortindex", field.SortIndex));
			}
			return element;
		}
	}

	/// <summary>
	/// A document field; with <see cref="GetFileData" /> the document data is fetched as well.
	/// </summary>
	public sealed class QueryFileField : QueryField
	{
		/// <summary>
		/// Gets whether the document data is returned with the record.
		/// </summary>
		public bool GetFileData { get; private set; }

		public QueryFileField(string name, bool getFileData) : base(name)
		{
			this.GetFileData = getFileData;
		}
	}
}
