using System;
using System.Diagnostics;
using System.Globalization;

namespace Nordalix.DataAccess {
	/// <summary>
	/// Represents a field value.
	/// </summary>
	/// <remarks>
	/// This strongly typed class is used for strongly typed access to fields
	/// and parameters in data objects. <see cref="FieldValue.ToString()" /> returns a string representation of the value.
	/// </remarks>
	[DebuggerDisplay ("Value = {Value}, Text = {Text}, Modified = {Modified}")]
	public sealed class FieldValue {
		string _value;
		bool _modified;

		/// <summary>
		/// Gets the user-readable version of the value, if it is different from the raw value.
		/// </summary>
		public string Text { get; private set; }
		
		/// <summary>
		/// Gets or sets the state of the value.
		/// </summary>
		public string Value {
			get { return _value; }
			// Any assignment replaces the text, which described the old value, and marks the value
			// modified, even one that stores the same string again.
			set { _value = value; Text = value; _modified = true; }
		}

		/// <summary>
		/// Gets whether the value has changed since the creation of the <see cref="FieldValue" /> instance.
		/// </summary>
		public bool Modified {
			get { return _modified; }
		}

		/// <summary>
		/// None of the constructors set the modified flag, so values loaded from data start
		/// unmodified.
		/// </summary>
		internal FieldValue () {}

		internal FieldValue (string value) {
			_value = value;
			Text = value;
		}
		
		internal FieldValue (string value, string text) {
			_value = value;
			Text = text;
		}

		internal void ClearModified () {
			_modified = false;
		}

		internal void SetValue (object value) {
			if (value is DateTime) {
				// Dates are written in a culture-independent format with minute precision, so
				// seconds are dropped.
				Value = ((DateTime)value).ToString ("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
				return;
			}
			// Other types use their own ToString, which follows the current culture. A null value
			// clears the field.
			Value = value == null ? null : value.ToString ();
		}

		/// <summary>
		/// Returns a string that represents the value.
		/// </summary>
		/// <returns>
		/// The <see cref="Text" /> property if it is not <see langword="null" /> or empty; otherwise the string is <see cref="Value" />.
		/// </returns>
		public override string ToString ()
		{
			// Display text is preferred over the raw value; the raw value is returned only when
			// the text is null or empty.
			if (!String.IsNullOrEmpty (Text))
				return Text;
			return _value;
		}
	}
}
