/*
 * Holds a stored procedure's parameters in a list kept in insertion order. Every public Add
 * overload builds a ProcedureParameter with the matching constructor, appends it through the
 * private Add and returns it, so the caller keeps a handle on it. Enumeration walks the same list,
 * so parameters come back in the order they were added.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// The parameters of a <see cref="StoredProcedure" />, in the order they are added.
	/// </summary>
	public sealed class ProcedureParameterCollection : IEnumerable<ProcedureParameter>
	{
		private List<ProcedureParameter> _parameters = new List<ProcedureParameter>();

		/// <summary>
		/// The constructor is internal, so only code in this assembly can create a collection.
		/// </summary>
		internal ProcedureParameterCollection()
		{
		}

		public int Count
		{
			get { return _parameters.Count; }
		}

		/// <summary>
		/// Adds an input parameter whose data type follows from the value.
		/// </summary>
		public ProcedureParameter Add(string name, object value)
		{
			return Add(new ProcedureParameter(name, value));
		}

		public ProcedureParameter Add(string name, object value, ParameterDirection direction)
		{
			return Add(new ProcedureParameter(name, value, direction));
		}

		public ProcedureParameter Add(string name, object value, VarEnum dataType)
		{
			return Add(new ProcedureParameter(name, value, dataType));
		}

		public ProcedureParameter Add(string name, object value, VarEnum dataType, ParameterDirection direction)
		{
			return Add(new ProcedureParameter(name, value, dataType, direction));
		}

		/// <summary>
		/// Names are not checked, so adding the same name twice stores two entries.
		/// </summary>
		private ProcedureParameter Add(ProcedureParameter parameter)
		{
			_parameters.Add(parameter);
			return parameter;
		}

		public IEnumerator<ProcedureParameter> GetEnumerator()
		{
			return _parameters.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return _parameters.GetEnumerator();
		}
	}
}
