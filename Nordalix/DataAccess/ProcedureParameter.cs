using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Xml.Linq;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// Represents a parameter of a stored procedure.
	/// </summary>
	public sealed class ProcedureParameter
	{
		/// <summary>
		/// Gets the name of the parameter.
		/// </summary>
		public string Name { get; private set; }

		/// <summary>
		/// Gets or sets the value of the parameter.
		/// </summary>
		public object Value { get; set; }

		/// <summary>
		/// Gets the type of the data.
		/// </summary>
		public VarEnum DataType { get; private set; }

		/// <summary>
		/// Gets or sets the direction of the parameter.
		/// </summary>
		public ParameterDirection Direction { get; set; }

		/// <summary>
		/// Gets the <see cref="VarEnum" /> associated with the given
		/// object, based on its type.
		/// </summary>
		private static VarEnum GetVarType(object value)
		{
			// Null is handled before GetType, which cannot be called on a null reference.
			if (value == null) {
				return VarEnum.VT_NULL;
			}

			Type type = value.GetType();

			// Types are compared exactly, so other numeric types such as short, and derived types,
			// fall through to the exception.
			if (type == typeof(Int32)) {
				return VarEnum.VT_I4;
			}
			if (type == typeof(Int64)) {
				return VarEnum.VT_I8;
			}
			if (type == typeof(float)) {
				return VarEnum.VT_R4;
			}
			if (type == typeof(Double)) {
				return VarEnum.VT_R8;
			}
			if (type == typeof(Decimal)) {
				return VarEnum.VT_DECIMAL;
			}
			if (type == typeof(DateTime)) {
				return VarEnum.VT_DATE;
			}
			if (type == typeof(bool)) {
				return VarEnum.VT_BOOL;
			}
			if (type == typeof(byte)) {
				return VarEnum.VT_UI1;
			}
			if (type == typeof(String)) {
				return VarEnum.VT_BSTR;
			}
			if (type == typeof(object)) {
				return VarEnum.VT_VARIANT;
			}
			throw new ArgumentException("Unsupported data type.", "value");
		}

		internal ProcedureParameter(string name, object value, VarEnum dataType, ParameterDirection direction)
		{
			this.Name = name;
			this.Value = value;
			this.DataType = dataType;
			this.Direction = direction;
		}

		internal ProcedureParameter(string name, object value, VarEnum dataType)
			: this(name, value, dataType, ParameterDirection.In)
		{
		}

		internal ProcedureParameter(string name, object value)
			: this(name, value, VarEnum.VT_EMPTY, ParameterDirection.In)
		{
			// The type is resolved after the chained constructor runs, so an unsupported value
			// makes construction throw ArgumentException.
			this.DataType = GetVarType(value);
		}

		internal ProcedureParameter(string name, object value, ParameterDirection direction)
			: this(name, value, VarEnum.VT_EMPTY, direction)
		{
			this.DataType = GetVarType(value);
		}

		/// <summary>
		/// Generates an XML element from the specified <see cref="ProcedureParameter" />.
		/// </summary>
		/// <param name="parameter">
		/// The procedure parameter.
		/// </param>
		/// <returns>
		/// The XML element created from the specified procedure parameter.
		/// </returns>
		public static explicit operator XElement(ProcedureParameter parameter)
		{
			XElement element = new XElement("parameter",
				new XAttribute("name", parameter.Name),
				new XAttribute("value", (parameter.Value != null? parameter.Value.ToString() : string.Empty)),
				new XAttribute("valuetype", ((int)parameter.DataType).ToString(CultureInfo.InvariantCulture)),
				new XAttribute("output", (parameter.Direction == ParameterDirection.InOut? "1" : "0")));
			return element;
		}

		/// <summary>
		/// Returns a string that represents the procedure parameter.
		/// </summary>
		public override string ToString()
		{
			return ((XElement)this).ToString(SaveOptions.DisableFormatting);
		}
	}
}
