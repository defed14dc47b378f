using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// Represents the conditions in a data query.
	/// </summary>
	public sealed class ConditionCollection : IEnumerable<Condition>, ICloneable
	{
		#region Public methods
		/// <summary>
		/// Constructor.
		/// </summary>
		public ConditionCollection()
		{
		}

		/// <summary>
		/// Clone depends on this constructor reading back exactly what the explicit conversion to
		/// XElement writes.
		/// </summary>
		internal ConditionCollection(XElement element)
		{
			if (element.Name != "conditions")
				throw
					new ArgumentException(
						"XML parsing failed, invalid element name \"" + element.Name.ToString() + "\", expected \"conditions\"."
						);

			this.AddRange(element);
		}

		/// <summary>
		/// A queue keeps conditions in the order they were added, which the server reads as the
		/// order of the expression.
		/// </summary>
		private Queue<Condition> _conditions = new Queue<Condition>();

		/// <summary>
		/// Clears all conditions in this collection.
		/// </summary>
		public void Clear()
		{
			_conditions.Clear();
		}

		/// <summary>
		/// Adds a new condition in this collection.
		/// </summary>
		///
		/// <param name="field">Field name of a field that should be taken out in the query.</param>
		/// <param name="op">The <see cref="ConditionOperator"/> for the condition.</param>
		/// <param name="value">Value as an <see cref="int"/> to this result part.</param>
		/// <param name="or">
		/// <see langword="true"/> if this condition should be combined with another condition as a "OR"-condition, otherwise set to <see langword="false"/>.
		/// </param>
		public void Add(string field, ConditionOperator op, int value, bool or)
		{
			// "or" joins this condition to the one before it with OR instead of AND.
			_conditions.Enqueue(new Condition(op,
				new Expression(ExpressionType.Field, field),
				new Expression(ExpressionType.Numeric, value),
				or));

		}

		/// <summary>
		/// Adds a new condition in this collection.
		/// </summary>
		///
		/// <param name="field">Field name of a field that should be taken out in the query.</param>
		/// <param name="op">The <see cref="ConditionOperator"/> for the condition.</param>
		/// <param name="value">Value as an <see cref="int"/> to this result part.</param>
		public void Add(string field, ConditionOperator op, int value)
		{
			_conditions.Enqueue(new Condition(op,
				new Expression(ExpressionType.Field, field),
				new Expression(ExpressionType.Numeric, value)));
		}

		/// <summary>
		/// Adds a new condition in this collection.
		/// </summary>
		///
		/// <param name="field">Field name of a field that should be taken out in the query.</param>
		/// <param name="op">The <see cref="ConditionOperator"/> for the condition.</param>
		/// <param name="value">Value as an <see cref="string"/> to this result part.</param>
		/// <param name="or">
		/// <see langword="true"/> if this condition should be combined with another condition as a "OR"-condition, otherwise set to <see langword="false"/>.
		/// </param>
		public void Add(string field, ConditionOperator op, string value, bool or)
		{
			_conditions.Enqueue(new Condition(op,
				new Expression(ExpressionType.Field, field),
				new Expression(ExpressionType.String, value),
				or));
		}

		/// <summary>
		/// Adds a new condition in this collection.
		/// </summary>
		///
		/// <param name="field">Field name of a field that should be taken out in the query.</param>
		/// <param name="op">The <see cref="ConditionOperator"/> for the condition.</param>
		/// <param name="value">Value as an <see cref="string"/> to this result part.</param>
		public void Add(string field, ConditionOperator op, string value)
		{
			_conditions.Enqueue(new Condition(op,
				new Expression(ExpressionType.Field, field),
				new Expression(ExpressionType.String, value)));
		}

		/// <summary>
		/// Adds a new condition in this collection.
		/// </summary>
		///
		/// <param name="field">Field name of a field that should be taken out in the query.</param>
		/// <param name="op">The <see cref="ConditionOperator"/> for the condition.</param>
		/// <param name="value">Value as an <see cref="DateTime"/> to this result part.</param>
		/// <param name="or">
		/// <see langword="true"/> if this condition should be combined with another condition as a "OR"-condition, otherwise set to <see langword="false"/>.
		/// </param>
		public void Add(string field, ConditionOperator op, DateTime value, bool or)
		{
			// Dates are sent to the minute in invariant format, e.g. 2010-03-05 14:07; seconds are
			// dropped.
			_conditions.Enqueue(new Condition(op,
				new Expression(ExpressionType.Field, field),
				new Expression(ExpressionType.Date, value.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture)),
				or));
		}

		/// <summary>
		/// Adds a new condition in this collection.
		/// </summary>
		///
		/// <param name="field">Field name of a field that should be taken out in the query.</param>
		/// <param name="op">The <see cref="ConditionOperator"/> for the condition.</param>
		/// <param name="value">Value as an <see cref="DateTime"/> to this result part.</param>
		public void Add(string field, ConditionOperator op, DateTime value)
		{
			_conditions.Enqueue(new Condition(op,
				new Expression(ExpressionType.Field, field),
				new Expression(ExpressionType.Date, value.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture))));
		}


		/// <summary>
		/// Adds a range of conditions to the condition collection, they will be placed sequentially in the collection.
		/// </summary>
		///
		/// <param name="element">A <see cref="XElement"/> that represents the conditions in XML form.</param>
		public void AddRange(XElement element)
		{
			// Only direct "condition" children are read; the element's own name is not checked
			// here.
			foreach (var element2 in element.Elements(@"condition"))
				this._conditions.Enqueue(new Condition(element2));
		}

		/// <summary>
		/// Adds a range of conditions to the condition collection.
		/// </summary>
		///
		/// <param name="conditions">
		/// An <see cref="IEnumerable{T}"/> that contain all the conditions that should be appended to the list.
		/// </param>
		public void AddRange(IEnumerable<Condition> conditions)
		{
			foreach (var item in conditions)
				this._conditions.Enqueue(item);
		}

		/// <summary>
		/// Adds a condition to the condition list.
		/// </summary>
		///
		/// <param name="condition">A <see cref="Condition"/> object that represents one condition.</param>
		public void Add(Condition condition)
		{
			this._conditions.Enqueue(condition);
		}

		/// <summary>
		/// Add a left parenthesis to the query language.
		/// </summary>
		public void AddLeftParenthesis()
		{
			// Parentheses are added as conditions of their own; the caller keeps them balanced,
			// since nothing here checks it.
			this._conditions.Enqueue(new Condition(new Expression(ExpressionType.LeftParenthesis)));
		}

		/// <summary>
		/// Add a left parenthesis to the query language.
		/// </summary>
		public void AddLeftParenthesis(bool or)
		{
			this._conditions.Enqueue(new Condition(new Expression(ExpressionType.LeftParenthesis), or));
		}

		/// <summary>
		/// Add a right parenthesis to the query language.
		/// </summary>
		public void AddRightParenthesis()
		{
			this._conditions.Enqueue(new Condition(new Expression(ExpressionType.RightParenthesis)));
		}

		/// <summary>
		/// Add a right parenthesis to the query language.
		/// </summary>
		public void AddRightParenthesis(bool or)
		{
			this._conditions.Enqueue(new Condition(new Expression(ExpressionType.RightParenthesis), or));
		}

		/// <summary>
		/// Casts a object of <see cref="ConditionCollection"/> to a <see cref="XElement"/>.
		/// </summary>
		/// <param name="conditions"></param>
		public static explicit operator XElement(ConditionCollection conditions)
		{
			return new XElement("conditions",
				from condition in conditions
				select (XElement)condition);
		}

		public override string ToString()
		{
			return ((XElement)this).ToString();
		}

		#region IEnumerable<Condition> Members
		public IEnumerator<Condition> GetEnumerator()
		{
			return _conditions.GetEnumerator();
		}
		#endregion

		#region IEnumerable Members
		IEnumerator IEnumerable.GetEnumerator()
		{
			return _conditions.GetEnumerator();
		}
		#endregion

		#endregion

		public ConditionCollection Clone()
		{
			// Cloning round-trips through XML, so the copy shares no Condition objects with this
			// collection.
			return new ConditionCollection((XElement)this);
		}

		#region ICloneable Members
		object ICloneable.Clone()
		{
			return Clone();
		}
		#endregion
	}
}
