using System.Collections.Generic;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// The field values of a <see cref="Record" />, by field name.
	/// </summary>
	public sealed class FieldValueCollection : IEnumerable<FieldValue>
	{
		private Dictionary<string, FieldValue> _values = new Dictionary<string, FieldValue>();

		/// <summary>
		/// Gets the value of a field; an unknown name throws KeyNotFoundException.
		/// </summary>
		public FieldValue this[string name]
		{
			get { return _values[name]; }
			internal set { _values[name] = value; }
		}

		/// <summary>
		/// Gets the names of the fields that have a value.
		/// </summary>
		public IEnumerable<string> Names
		{
			get { return _values.Keys; }
		}

		public int Count
		{
			get { return _values.Count; }
		}

		/// <summary>
		/// Sets a field's value, adding the field if it has none yet; the value is marked modified.
		/// </summary>
		internal void SetValue(string name, object value)
		{
			FieldValue fieldValue;
			if (!_values.TryGetValue(name, out fieldValue))
			{
				fieldValue = new FieldValue();
				_values[name] = fieldValue;
			}
			fieldValue.SetValue(value);
		}

		internal void ClearModified()
		{
			foreach (FieldValue value in _values.Values)
			{
				value.ClearModified();
			}
		}

		public IEnumerator<FieldValue> GetEnumerator()
		{
			return _values.Values.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _values.Values.GetEnumerator();
		}
	}
}
