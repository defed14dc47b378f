using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Linq;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// Represents the result from a call to a stored procedure.
	/// </summary>
	///
	/// <remarks>
	/// <example>
	/// This sample calls the "cp_Test" stored procedure with a couple of input parameters
	/// and gets the result in a <see cref="ProcedureResult"/> object.
	/// <code>
	/// using System;
	/// using Nordalix.DataAccess;
	///
	/// class ProcedureResultClassSample
	/// {
	///   static void Main()
	///   {
	///     var proc = new StoredProcedure("cp_Test");
	///     proc.AddParameter("a", "hello");
	///     proc.AddParameter("b", "world");
	///
	///     ProcedureResult procResult = Database.Default.Execute(proc);
	///
	///     Console.WriteLine("Result from SQL procedure call:");
	///
	///     Console.WriteLine("Return value: {0}", procResult.ReturnValue);
	///
	///     Console.WriteLine("Output parameters:");
	///     foreach (string para in procResult.OutputParameters.Keys)
	///     {
	///       Console.WriteLine("  {0} = {1}", para, procResult.OutputParameters[para]);
	///     }
	///   }
	/// }
	/// </code>
	/// </example>
	/// </remarks>
	public sealed class ProcedureResult
	{
		#region Public properties

		/// <summary>
		/// Gets any optional data returned from a call to a stored procedure.
		/// </summary>
		public XElement Data { get; private set; }

		/// <summary>
		/// Gets the return value from stored procedures.
		/// </summary>
		public int ReturnValue { get; private set; }
		#endregion

		#region Public fields

		/// <summary>
		/// Only parameters marked output="1" are kept, keyed by name; a repeated name throws
		/// ArgumentException.
		/// </summary>
		private Dictionary<string, string> _outputParameters = new Dictionary<string, string>();

		/// <summary>
		/// Gets the collections of output parameters and their values.
		/// </summary>
		public Dictionary<string, string> OutputParameters
		{
			get { return _outputParameters; }
		}
		#endregion

		#region Private constructors
		internal ProcedureResult(string xml, string data)
		{
			var metaDataElement = XElement.Parse(xml, LoadOptions.None);

			// A missing "returnvalue" attribute throws NullReferenceException; a value that is not
			// an integer throws FormatException.
			ReturnValue = Int32.Parse(metaDataElement.Attribute("returnvalue").Value, CultureInfo.InvariantCulture);
			foreach (var element in metaDataElement.Elements("parameter"))
			{
				if (element.Attribute("output") != null && element.Attribute("output").Value == "1")
				{
					_outputParameters.Add(element.Attribute("name").Value, element.Attribute("value").Value);
				}
			}

			// The data must be one well-formed XML element; an empty string throws XmlException.
			Data = XElement.Parse(data);
		}
		#endregion
	}
}
