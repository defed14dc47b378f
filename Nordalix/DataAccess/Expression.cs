/*
 * Represents one query-expression token: a field, a string, numeric or date literal, or a
 * parenthesis. It is built either in code or from an "exp" XML element. When written back to XML,
 * the type is always emitted as its invariant integer value, so the numeric branch of ParseType
 * can read it back. ToString gives that XML on one unformatted line.
 */
using System;
using System.Globalization;
using System.Xml.Linq;


namespace Nordalix.DataAccess
{
	public sealed class Expression
	{
		public ExpressionType ExpressionType { get; private set; }
		public object Value { get; set; }

		internal Expression(ExpressionType type)
		{
			this.ExpressionType = type;
		}

		internal Expression(ExpressionType type, object value)
			: this(type)
		{
			this.Value = value;
		}

		internal Expression(XElement element)
		{
			if (element.Name != "exp")
			{
				throw new ArgumentException("XML parsing failed, invalid element name \"" + element.Name + "\", expected \"exp\".");
			}

			try
			{
				// A missing "type" attribute makes Value throw, and that error is rewrapped below
				// as an ArgumentException like any unrecognised type.
				this.ExpressionType = ParseType(element.Attribute("type").Value, element.Value);
			}
			catch (Exception e)
			{
				throw new ArgumentException("XML parsing failed, the value specified for attribute \"type\" is invalid or not supported.", e);
			}

			// The element text is kept as a string whatever the type, so numeric and date values
			// are not converted here.
			this.Value = element.Value;
		}

		private ExpressionType ParseType(string type, string value)
		{
			int result;
			// Numeric types are cast without a range check, so any integer is accepted as an
			// ExpressionType.
			if ((Int32.TryParse(type, out result)))
			{
				return (ExpressionType)result;
			}
			else
			{
				// Names are matched case-insensitively. For "parenthesis", the element text
				// decides the side: text "(" resolves to LeftParenthesis.
				switch (type.ToUpperInvariant())
				{
					case "FIELD": return ExpressionType.Field;
					case "STRING": return ExpressionType.String;
					case "NUMERIC": return ExpressionType.Numeric;
					case "DATE": return ExpressionType.Date;
					case "(":
					case "LEFT":
					case "LEFTPARENTHESIS": return ExpressionType.LeftParenthesis;
					case ")":
					case "RIGHT":
					case "RIGHTPARENTHESIS": return ExpressionType.RightParenthesis;
					case "PARENTHESIS": return ParseType(value, null);
					default: throw new NotSupportedException("Expression type \"" + type + "\" not supported.");
				}
			}
		}

		public static explicit operator XElement(Expression expr)
		{
			string exprType = ((int)expr.ExpressionType).ToString(CultureInfo.InvariantCulture);
			XElement result = new XElement("exp", new XAttribute("type", exprType));

			if (expr.Value != null)
			{
				result.SetValue(expr.Value.ToString());
			}

			return result;
		}

		public override string ToString()
		{
			return ((XElement)this).ToString(SaveOptions.DisableFormatting);
		}
	}
}
