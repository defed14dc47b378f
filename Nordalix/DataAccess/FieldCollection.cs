using System.Collections.Generic;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// Represents a collection of <see cref="Field"/> objects for a specific table.
	/// </summary>
	public sealed class FieldCollection : System.Collections.Generic.IEnumerable<Field>
	{
		/// <summary>
		/// Fields are found by name or by label; each label maps to at most one field.
		/// </summary>
		private Dictionary<string, Field> _nameMap = new Dictionary<string, Field>();
		private Dictionary<FieldLabel, Field> _labelMap = new Dictionary<FieldLabel, Field>();

		/// <summary>
		/// Gets the field object representing the field with the specified (internal) name.
		/// </summary>
		public Field this[string name]
		{
			get
			{
				try
				{
					// An unknown name returns null rather than throwing, unlike the Record
					// indexer.
					return this._nameMap[name];
				}
				catch (KeyNotFoundException)
				{
					return null;
				}
			}
		}

		/// <summary>
		/// If the table that this collection object represents has one or more fields with
		/// a special label, they can be accessed using this indexer. This way, you can ask
		/// for the "status" field in the "contact" table, even if the field name in the database
		/// is named "priority". See <see cref="FieldLabel"/> for a table of supported field labels.
		/// </summary>
		public Field this[FieldLabel label]
		{
			get
			{
				try
				{
					return this._labelMap[label];
				}
				catch (KeyNotFoundException)
				{
					return null;
				}
			}
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		internal FieldCollection()
		{
		}

		/// <summary>
		/// Adds a <see cref="Field"/> to this collection.
		/// </summary>
		internal void Add(Field field)
		{
			this._nameMap.Add(field.Name, field);
			// Only the first field with a given label is mapped; later fields with the same label
			// are still found by name.
			if (field.Label != FieldLabel.None && !this._labelMap.ContainsKey(field.Label))
			{
				_labelMap.Add(field.Label, field);
			}
		}

		/// <summary>
		/// Adds a range of fields to this collection.
		/// </summary>
		/// <param name="fields">The fields to add to the collection.</param>
		internal void AddRange(IEnumerable<Field> fields)
		{
			foreach (var field in fields)
				this.Add(field);
		}

		/// <summary>
		/// Determines whether a specified field exists in the collection.
		/// </summary>
		/// <param name="name">The name to look for.</param>
		/// <returns>
		/// If the field exists in the collection, <see langword="true"/> is returned;
		/// otherwise <see langword="false"/> is returned.
		/// </returns>
		public bool Contains(string name)
		{
			return this._nameMap.ContainsKey(name);
		}

		/// <summary>
		/// Determines whether a specified field exists in the collection.
		/// </summary>
		/// <param name="label">The label to look for.</param>
		/// <returns>
		/// If the field exists in the collection, <see langword="true"/> is returned;
		/// otherwise <see langword="false"/> is returned.
		/// </returns>
		public bool Contains(FieldLabel label)
		{
			return this._labelMap.ContainsKey(label);
		}

		/// <summary>
		/// Retrieves the field with the specified label. If the field exists, <see langword="true"/>
		/// is returned and the <paramref name="field"/> output argument will contain a reference
		/// to the <see cref="Field"/> object. If the field does not exist, <see langword="false"/>
		/// is returned and no object is returned in the <paramref name="field"/> argument.
		/// </summary>
		/// <param name="label">The <see cref="FieldLabel"/> that identifies a field.</param>
		/// <param name="field">A reference to a <see cref="Field"/> object.</param>
		/// <returns>
		/// If <see langword="true"/> a reference to a <see cref="Field"/> object is returned
		/// in the <paramref name="field"/> argument. Otherwise no value is stored in the
		/// <paramref name="field"/> argument.
		/// </returns>
		public bool TryGetValue(FieldLabel label, out Field field)
		{
			return this._labelMap.TryGetValue(label, out field);
		}

		/// <summary>
		/// Retrieves the field with the specified name. If the field exists, <see langword="true"/>
		/// is returned and the <paramref name="field"/> output argument will contain a reference
		/// to the <see cref="Field"/> object. If the field does not exist, <see langword="false"/>
		/// is returned and no object is returned in the <paramref name="field"/> argument.
		/// </summary>
		/// <param name="name">The name that identifies a field.</param>
		/// <param name="field">A reference to a <see cref="Field"/> object.</param>
		/// <returns>
		/// If <see langword="true"/> a reference to a <see cref="Field"/> object is returned
		/// in the <paramref name="field"/> argument. Otherwise no value is stored in the
		/// <paramref name="field"/> argument.
		/// </returns>
		public bool TryGetValue(string name, out Field field)
		{
			return this._nameMap.TryGetValue(name, out field);
		}

		/// <summary>
		/// Returns the number of fields in this collection.
		/// </summary>
		public int Count
		{
			get
			{
				return this._nameMap.Count;
			}
		}

		/// <summary>
		/// Returns an enumerator that iterates through the fields in this collection.
		/// </summary>
		public IEnumerator<Field> GetEnumerator()
		{
			// Enumeration follows Dictionary value order, which is not guaranteed to match the
			// order in which fields were added.
			return this._nameMap.Values.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this._nameMap.Values.GetEnumerator();
		}
	}
}
