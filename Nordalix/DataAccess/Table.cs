using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// Describes a table in the Lime database.
	/// </summary>
	public sealed class Table
	{
		#region Public properties
		/// <summary>
		/// Gets the icon of the table. Each table in Lime has an associated icon. This property
		/// is typically used to display tables together with their icon.
		/// </summary>
		public int? Icon { get; private set; }

		/// <summary>
		/// Gets the INTERNAL name of the table, which is used to address the table.
		/// For instance the contact table is named "contact". The external name is
		/// determined using the LocalName property instead.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets the local name of the table, which is the name that should typically be
		/// displayed to the user that this table belongs to. For instance the contact table
		/// will probably be displayed as "Contact", when the user is using the English
		/// version, and "Kontakt" when using the Swedish version of Lime.
		/// </summary>
		public string LocalName { get; private set; }

		/// <summary>
		/// Gets the local name in plural form of the table.
		/// </summary>
		public string LocalNamePlural { get; private set; }

		/// <summary>
		/// Gets the table's special label type, if it has one.
		/// </summary>
		public TableLabel Label { get; private set; }

		/// <summary>
		/// Gets all the fields in this table (except for fields that are excluded
		/// from the data model using the MV model filter).
		/// </summary>
		public FieldCollection Fields
		{
			get { return _fields; }
		}
		#endregion

		private FieldCollection _fields = new FieldCollection();
		/// <summary>
		/// These names are never exposed as fields; the ID field and the document parts for this
		/// table are added below.
		/// </summary>
		private HashSet<string> _ignoreFields = new HashSet<string>() {"status", "sys__access" };

		internal Table(XElement table)
		{
			Name = table.Attribute("name").Value;
			if (table.Attribute("localname") != null)
			{
				LocalName = table.Attribute("localname").Value;
			}
			if (table.Attribute("localnameplural") != null)
			{
				LocalNamePlural = table.Attribute("localnameplural").Value;
			}
			if (table.Attribute("label") != null)
			{
				// The integer is cast straight to TableLabel, so a value not defined in the enum
				// still passes.
				Label = (TableLabel)int.Parse(table.Attribute("label").Value, CultureInfo.InvariantCulture);
			}
			else
			{
				Label = TableLabel.None;
			}
			if (table.Attribute("icon") != null)
			{
				Icon = int.Parse(table.Attribute("icon").Value, CultureInfo.InvariantCulture);
			}

			// These are the same "id<table>" and "<table>__<part>" names that Record reads into
			// its ID and its Document.
			_ignoreFields.Add("id" + this.Name);
			_ignoreFields.Add(this.Name + "__data");
			_ignoreFields.Add(this.Name + "__fileextension");
			_ignoreFields.Add(this.Name + "__size");
			_ignoreFields.Add(this.Name + "__timestamp");
			_ignoreFields.Add(this.Name + "__lockedby");

			// Field elements with no "name" attribute are skipped rather than raising an error.
			var fields =
				from fieldElement in table.Elements("field")
				where
					fieldElement.Attribute("name") != null &&
					!this._ignoreFields.Contains(fieldElement.Attribute("name").Value)
				select new Field(this, fieldElement);

			// AddRange throws ArgumentException on a duplicate field name, because Add uses
			// Dictionary.Add.
			_fields.AddRange(fields);
		}

	}
}
