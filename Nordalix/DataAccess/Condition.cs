namespace Nordalix.DataAccess {
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Globalization;
	using System.Linq;
	using System.Xml.Linq;

	/// <summary>
	/// Contains an query condition, which contains one or more expressions.
	/// </summary>
	/// <remarks>
	/// If there is only one expression in the condition,
	/// it is either an parenthesis to be prepended or appended to the query.
	/// </remarks>
	public sealed class Condition {

		#region Properties

		/// <summary>
		/// Gets the condition operator to use.
		/// </summary>
		public ConditionOperator Operator { get; private set; }

		/// <summary>
		/// Gets the collection of expressions in the condition.
		/// </summary>
		public Collection<Expression> Expressions {
			get {
				// Returns a copy, so changes made to the returned collection never reach this
				// condition.
				return new Collection<Expression>(this._expressions);
			}
		}

		/// <summary>
		/// Gets a value indicating whether the conditions in
		/// the expression are to be separated in a disjunctive (OR) manner.
		/// </summary>
		public bool Or { get; private set; }

		#endregion Properties

		#region Fields

		private List<Expression> _expressions = new List<Expression>();

		#endregion Fields

		#region Construction

		internal Condition(Expression expr1)
		{
			// A single-expression condition may only hold a parenthesis; comparisons need two
			// expressions.
			if (expr1.ExpressionType != ExpressionType.LeftParenthesis && expr1.ExpressionType != ExpressionType.RightParenthesis)
			{
				throw new ArgumentException("Only expressions of parenthesis type are allowed in conditions having only a single expression.", "expr1");
			}
			this._expressions.Add(expr1);
		}

		internal Condition(Expression expr1, bool or) : this(expr1)
		{
			Or = or;
		}

		internal Condition(ConditionOperator op, Expression expr1, Expression expr2)
		{
			Operator = op;
			this._expressions.Add(expr1);
			this._expressions.Add(expr2);
		}

		internal Condition(ConditionOperator op, Expression expr1, Expression expr2, bool or) :
			this(op, expr1, expr2)
		{
			Or = or;
		}

		/// <summary>
		/// Create a Condition object from XML.
		/// </summary>
		///
		/// <param name="element">XML element initialized as a condition.</param>
		///
		/// <exception cref="ArgumentException">If <paramref name="element"/> doesn't contain a valid condition.</exception>
		public Condition(XElement element) {
			if (element.Name != "condition") {
				throw new ArgumentException("XML parsing failed, invalid element name \"" + element.Name + "\", expected \"condition\".");
			}

			try {
				if (element.Attribute("operator") != null) {
					// Without an operator attribute, Operator keeps its default of 0, which is
					// Undefined.
					this.Operator = ParseOperator(element.Attribute("operator").Value);
				}
			} catch(Exception ex) {
				throw new ArgumentException(
					"XML parsing failed, the value specified for attribute \"operator\" is invalid or not supported.",
					ex);
			}

			if (element.Attribute("or") != null) {
				// Only the exact value "1" means OR; any other value, or a missing attribute,
				// means AND.
				this.Or = element.Attribute("or").Value == "1";
			}

			this._expressions.AddRange (from exprElement in element.Elements ("exp")
				select new Expression (exprElement));
		}

		private static ConditionOperator ParseOperator(string op) {
			int opInt;
			if (int.TryParse(op, out opInt)) {
				// Numeric text is cast directly without range checking, so "99" yields an
				// undefined operator value and does not fail.
				return (ConditionOperator)opInt;
			}
			else {
				// Names are matched case-insensitively. "IS" and "IS NOT" are treated as null
				// tests.
				switch (op.ToUpperInvariant()) {
					case "=":
					case "EQUAL":
					case "EQUALTO":
						return ConditionOperator.Equal;
					case ">":
					case "GREATER":
					case "GREATERTHAN":
						return ConditionOperator.Greater;
					case "<":
					case "LESS":
					case "LESSTHAN":
						return ConditionOperator.Less;
					case ">=":
					case "GREATEROREQUAL":
					case "GREATERTHANOREQUALTO":
						return ConditionOperator.GreaterOrEqual;
					case "<=":
					case "LESSOREQUAL":
					case "LESSTHANOREQUALTO":
						return ConditionOperator.LessOrEqual;
					case "!=":
					case "NOTEQUAL":
					case "NOTEQUALTO":
						return ConditionOperator.NotEqual;
					case "LIKE":
					case "%LIKE%":
						return ConditionOperator.Like;
					case "IN":
						return ConditionOperator.In;
					case "ANY":
						return ConditionOperator.Any;
					case "ALL":
						return ConditionOperator.All;
					case "LIKE%":
					case "STARTSWITH":
						return ConditionOperator.StartsWith;
					case "%LIKE":
					case "ENDSWITH":
						return ConditionOperator.EndsWith;
					case "NOT LIKE":
					case "NOTLIKE":
					case "NOT %LIKE%":
						return ConditionOperator.NotLike;
					case "NOT LIKE%":
					case "NOTSTARTSWITH":
						return ConditionOperator.NotStartsWith;
					case "NOT %LIKE":
					case "NOTENDSWITH":
						return ConditionOperator.NotEndsWith;
					case "NOT IN":
					case "NOTIN":
						return ConditionOperator.NotIn;
					case "IS":
					case "ISNULL":
					case "IS NULL":
						return ConditionOperator.IsNull;
					case "IS NOT":
					case "ISNOT":
					case "ISNOTNULL":
					case "IS NOT NULL":
						return ConditionOperator.IsNotNull;
					default:
						throw new NotSupportedException("The specified condition operator \"" + op + "\" is not supported.");
				}
			}
		}

		#endregion Construction

		#region XML Output

		/// <summary>
		/// XML element representation of the condition.
		/// </summary>
		///
		/// <param name="cond">Condition to convert to XML.</param>
		///
		/// <returns>XML element represrentation of the condition.</returns>
		public static explicit operator XElement(Condition cond) {
			XElement c = new XElement(
				"condition",
				new XAttribute("or", cond.Or ? "1" : "0"),
				from expr in cond.Expressions
				select (XElement)expr
			);

			// Operator 0 (Undefined) is left out of the XML. This matches parsing, where a missing
			// attribute reads back as 0, so round trips keep the value.
			if (cond.Operator != ConditionOperator.Undefined) {
				// Written as its number, e.g. GreaterOrEqual as "4", which ParseOperator accepts
				// back through its numeric path.
				c.Add(new XAttribute("operator", ((int)cond.Operator).ToString(CultureInfo.InvariantCulture)));
			}

			return c;
		}

		#endregion XML Output

		#region object overrides

		/// <summary>
		/// Produces the XML representation of the object as a string.
		/// </summary>
		public override string ToString() {
			// Unformatted, so the string has no added whitespace when it is sent as a query.
			return ((XElement)this).ToString(SaveOptions.DisableFormatting);
		}
		#endregion
	}
}
