namespace Nordalix.DataAccess {
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Linq;
	using System.Xml.Linq;

	/// <summary>
	/// Represents a field option.
	/// </summary>
	public sealed class FieldOption : IComparable<FieldOption> {

		#region Properties

		/// <summary>
		/// The text value of an option in a text option or option field.
		/// </summary>
		public string Text {
			get;
			private set;
		}
		/// <summary>
		/// The order of the option.
		/// </summary>
		public int Order {
			get;
			private set;
		}
		/// <summary>
		/// The unique ID of the option.
		/// </summary>
		public int Id {
			get;
			private set;
		}

		#endregion Properties

		/// <summary>
		/// Initializes the field option.
		/// </summary>
		internal FieldOption(XElement element) {
			if (element.Attribute("text") != null) {
				this.Text = element.Attribute("text").Value;
			}

			// "idstring" is required. A missing attribute throws NullReferenceException, and a
			// non-numeric value throws FormatException.
			this.Id = Int32.Parse(element.Attribute("idstring").Value, CultureInfo.InvariantCulture);

			if (element.Attribute("stringorder") != null) {
				// Without "stringorder", Order stays 0, so such options sort together ahead of
				// positive orders.
				this.Order = Int32.Parse(element.Attribute("stringorder").Value, CultureInfo.InvariantCulture);
			}
		}
		#region IComparable Members
		/// <summary>
		/// Compares the current instance with another object of the same type.
		/// </summary>
		/// <param name="other">An object to compare with this instance.</param>
		/// <returns>A value indicating the relative order of the two options.</returns>
		public int CompareTo(FieldOption other) {
			// Ordering uses only Order; two options with equal Order compare as 0 whatever their
			// Id or Text.
			return this.Order.CompareTo(other.Order);
		}

		#endregion
	}

	/// <summary>
	/// Represents a field in a table in the <see cref="DataStructure"/>.
	/// </summary>
	public sealed class Field {

		#region Fields

		private List<FieldOption> _options;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Gets a reference to the destination field in the relationship
		/// for LINK or MULTILINK fields. Otherwise returns <c>null</c>.
		/// </summary>
		public Field Destination {
			get;
			internal set;
		}

		/// <summary>
		/// The maximum length of the field
		/// </summary>
		public int? Length {
			get;
			private set;
		}

		/// <summary>
		/// The unique ID (unique per table).
		/// </summary>
		public int Id {
			get;
			private set;
		}

		/// <summary>
		/// Application defined language type.
		/// </summary>
		public FieldLabel Label {
			get;
			private set;
		}

		/// <summary>
		/// The default value.
		/// </summary>
		public string DefaultValue {
			get;
			private set;
		}

		/// <summary>
		/// The list of options for text option and option fields.
		/// </summary>
		public ReadOnlyCollection<FieldOption> Options {
			get {
				// Fields that are not option types return null here rather than an empty list.
				if (this._options != null) {
					return new ReadOnlyCollection<FieldOption>(this._options);
				}

				return null;
			}
		}

		/// <summary>
		/// The unique, case sensitive name.
		/// </summary>
		public string Name {
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is not a
		/// user defined, but rather default by the Lime system.
		/// </summary>
		/// <value>
		///  <c>true</c> if this is not a user defined, but rather
		/// default by the Lime system; otherwise, <c>false</c>.
		/// </value>
		/// <remarks>
		/// This generally includes primary key, create date etc.
		/// </remarks>
		public bool IsSystemField {
			get;
			private set;
		}

		/// <summary>
		/// Local name of field.
		/// </summary>
		public string LocalName {
			get;
			private set;
		}

		/// <summary>
		/// The translated Lime field type.
		/// </summary>
		public FieldType FieldType {
			get;
			private set;
		}

		/// <summary>
		/// Gets data type for field, ie. what sort of
		/// data is stored in the database.
		/// </summary>
		public DataType DataType {
			get;
			private set;
		}

		/// <summary>
		/// Gets a value indicating whether this instance is required
		/// and must be entered when saving object.
		/// </summary>
		public bool Required {
			get;
			private set;
		}

		/// <summary>
		/// Returns the <see cref="Table"/> the field belongs to.
		/// </summary>
		public Table Table {
			get;
			private set;
		}

		#endregion Properties

		#region Construction

		internal Field(Table table, XElement field) {
			this.Table = table;

			if (field.Attribute("idfield") != null) {
				this.Id = Int32.Parse(field.Attribute("idfield").Value, CultureInfo.InvariantCulture);
			} else {
				// -1 marks a field that has no "idfield" attribute.
				this.Id = -1;
			}

			// "name" and "localname" are required; a missing one throws NullReferenceException.
			this.Name = field.Attribute("name").Value;
			this.LocalName = field.Attribute("localname").Value;
			this.Required = field.Attribute("required") != null && field.Attribute("required").Value == "1";

			int length;

			// A length that is not a number is ignored, leaving Length null rather than failing.
			if (field.Attribute("length") != null && int.TryParse(field.Attribute("length").Value, out length)) {
				this.Length = length;
			}

			if (field.Attribute("defaultvalue") != null) {
				this.DefaultValue = field.Attribute("defaultvalue").Value;
			}

			if (field.Attribute("label") != null) {
				// The label number is cast without checking that it is a defined FieldLabel value.
				this.Label = (FieldLabel)Int32.Parse(field.Attribute("label").Value, CultureInfo.InvariantCulture);
			}

			LdcFieldType ldcFieldType = LdcFieldType.Undefined;

			try {
				// A missing or non-numeric fieldtype is reported as InvalidCastException that
				// names the field.
				ldcFieldType = (LdcFieldType)Int32.Parse(field.Attribute("fieldtype").Value, CultureInfo.InvariantCulture);
			} catch (Exception e) {
				throw new InvalidCastException(
					"Invalid or unsupported field type for field named \"" + this.Name + "\".",
					e);
			}

			// Types must be set before options are read, because the option check below depends on
			// FieldType.
			SetTypes(ldcFieldType, field);

			if (this.FieldType == FieldType.TextOption || this.FieldType == FieldType.Option || this.FieldType == FieldType.Set)
			{
				// Set fields read their options here, although SetTypes for Set never looks at the
				// string elements.
				this._options = (from str in field.Elements("string")
								 select new FieldOption(str)).ToList();
			}
		}

		#region Privates

		private void SetTypes(LdcFieldType fieldType, XElement field) {
			// Gets all attributes in a key/value based Dictionary
			Dictionary<string, string> attributes =
				 field.Attributes()
				.ToDictionary(n => n.Name.ToString(), n => n.Value);
			// -1 means there is no "type" sub-type, which sends each sub-switch to its default
			// branch. A non-numeric "type" throws FormatException.
			int fieldSubType = attributes.ContainsKey("type") ? Int32.Parse(attributes["type"], CultureInfo.InvariantCulture) : -1;
			switch(fieldType) {
				case LdcFieldType.Automatic:
					this.FieldType = FieldType.Automatic;
					this.DataType = DataType.String;
					break;
				case LdcFieldType.Color:
					this.FieldType = FieldType.Color;
					this.DataType = DataType.Integer;
					break;
				case LdcFieldType.Decimal:
					switch(fieldSubType) {
						case 0:
							this.FieldType = FieldType.Decimal;
							break;
						case 1:
							this.FieldType = FieldType.Currency;
							break;
						case 2:
							this.FieldType = FieldType.Percent;
							break;
						default:
							// assume this to be the value type (whatever, right?)
							this.FieldType = FieldType.Decimal;
							break;
					}
					this.DataType = DataType.Float;
					break;
				case LdcFieldType.File:
					// File and Relation set no DataType, so it keeps its default value.
					this.FieldType = FieldType.Document;
					break;
				case LdcFieldType.FormatedString:
					switch(fieldSubType) {
						case 0:
							this.FieldType = FieldType.Text;
							break;
						case 1:
							this.FieldType = FieldType.Phone;
							break;
						case 2:
							this.FieldType = FieldType.Sms;
							break;
						case 3:
							this.FieldType = FieldType.Fax;
							break;
						case 4:
							this.FieldType = FieldType.Text;
							break; //unknown
						case 5:
							// HISTORY type, actually a string with formatting italics and font based on person assigned
							this.FieldType = FieldType.History;
							break;
						default:
							// assume to be of text type
							this.FieldType = FieldType.Text;
							break;
					}
					this.DataType = DataType.String;
					break;
				case LdcFieldType.HTML:
					this.FieldType = FieldType.Html;
					this.DataType = DataType.String;
					break;
				case LdcFieldType.Integer:
					switch(fieldSubType) {
						case 0:
							this.FieldType = FieldType.Integer;
							break;
						case 1:
							this.FieldType = FieldType.Grade;
							break;
						case 2:
							// counter? no idea, use int I guess.
							this.FieldType = FieldType.Integer;
							break;
						default:
							// again, assume value type
							this.FieldType = FieldType.Integer;
							break;
					}
					this.DataType = DataType.Integer;
					break;
				case LdcFieldType.Link:
					switch(fieldSubType) {
						case 0:
							this.FieldType = FieldType.Url;
							break;
						case 1:
							this.FieldType = FieldType.Email;
							break;
						case 2:
							this.FieldType = FieldType.LimeUrl;
							break;
						default:
							// again, assume value type
							this.FieldType = FieldType.Url;
							break;
					}
					this.DataType = DataType.String;
					break;
				case LdcFieldType.Relation:
					// single link, multilink or 1-n,n-1 link?
					if(attributes.ContainsKey("relationmaxcount")) {
						this.FieldType = FieldType.Multilink;
					}
					else {
						this.FieldType = FieldType.Link;
					}
					break;
				case LdcFieldType.Option:
					this.FieldType = FieldType.Option;
					this.DataType = DataType.String;
					break;
				case LdcFieldType.Set:
					this.FieldType = FieldType.Set;
					this.DataType = DataType.String;
					break;
				case LdcFieldType.SQL:
					this.FieldType = FieldType.Sql;
					this.DataType = DataType.String;
					break;
				case LdcFieldType.String:
					// A string field with option children becomes TextOption, which then makes the
					// constructor load those options.
					if (field.Elements("string").Count() != 0) {
						this.FieldType = FieldType.TextOption;
					} else {
						this.FieldType = FieldType.Text;
					}
					this.DataType = DataType.String;
					break;
				case LdcFieldType.System:
					string fieldName = attributes.ContainsKey("name") ? attributes["name"] : "";
					// Unmatched system names keep the FieldType and DataType defaults unless the
					// primary key check below matches.
					this.IsSystemField = true;
					switch(fieldName) {
						case "descriptive":
							this.FieldType = FieldType.Description;
							this.DataType = DataType.String;
							break;
						case "createduser":
							this.FieldType = FieldType.User;
							this.DataType = DataType.Integer;
							break;
						case "updateduser":
							this.FieldType = FieldType.User;
							this.DataType = DataType.Integer;
							break;
						case "createdtime":
							this.FieldType = FieldType.DateTime;
							this.DataType = DataType.DateTime;
							break;
						case "timestamp":
							this.FieldType = FieldType.Timestamp;
							this.DataType = DataType.DateTime;
							break;
						default:
							break;
					}
					// Primary key
					// This is a bit ugly but it works
					// Don't like that the table name (string)
					// still needs to be repeated here
					if (fieldName == ("id" + this.Table.Name)) {
						this.FieldType = FieldType.PrimaryKey;
						this.DataType = DataType.Integer;
					}
					break;
				case LdcFieldType.Text:
					this.FieldType = FieldType.Memo;
					this.DataType = DataType.String;
					break;
				case LdcFieldType.Time:
					// The sub-type is cast to DateType, so its numbers must match DateType's
					// values. -1 and unknown values fall back to DateTime.
					switch((DateType)fieldSubType) {
						case DateType.Date:
							this.FieldType = FieldType.Date;
							break;
						case DateType.DateTime:
							this.FieldType = FieldType.DateTime;
							break;
						case DateType.Time:
							this.FieldType = FieldType.Time;
							break;
						case DateType.Quarter:
							this.FieldType = FieldType.DateQuarter;
							break;
						case DateType.Week:
							this.FieldType = FieldType.DateWeek;
							break;
						case DateType.Year:
							this.FieldType = FieldType.DateYear;
							break;
						case DateType.Month:
							this.FieldType = FieldType.DateMonth;
							break;
						case DateType.FourMonths:
							this.FieldType = FieldType.DateFourMonths;
							break;
						case DateType.SixMonths:
							this.FieldType = FieldType.DateSixMonths;
							break;
						case DateType.DateTimeSeconds:
							this.FieldType = FieldType.DateTimeSeconds;
							break;
						default:
							// Assume there might be some new type in there, not sure
							// what the best fallback would be in such a case.
							this.FieldType = FieldType.DateTime;
							break;
					}
					this.DataType = DataType.DateTime;
					break;
				case LdcFieldType.Undefined:
					this.FieldType = FieldType.Unspecified;
					this.DataType = DataType.Unspecified;
					break;
				case LdcFieldType.User:
					this.FieldType = FieldType.User;
					this.DataType = DataType.Integer;
					break;
				case LdcFieldType.XML:
					this.FieldType = FieldType.Xml;
					this.DataType = DataType.String;
					break;
				case LdcFieldType.YesNo:
					this.FieldType = FieldType.YesNo;
					this.DataType = DataType.Integer;
					break;
				default:
					// Reached for LdcFieldType values that have no case here; the message includes
					// the raw number.
					throw new NotSupportedException("Unsupported field type (" + ((int)fieldType).ToString(CultureInfo.InvariantCulture) + ") for field named \"" + Name + "\".");
			}
		}

		#endregion Privates

		#endregion Construction
	}
}
