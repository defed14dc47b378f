using System.Linq;
using System.Xml.Linq;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// Represents a stored procedure.
	/// </summary>
	public sealed class StoredProcedure
	{
		ProcedureParameterCollection _parameters;

		/// <summary>
		/// Gets or sets the name of the procedure.
		/// </summary>
		public string Name { get; set; }

		/// <summary>
		/// Gets or sets the execution timeout of the procedure.
		/// </summary>
		public int? Timeout { get; set; }

		/// <summary>
		/// Gets or sets whether execution events should be logged.
		/// </summary>
		public bool Log { get; set; }

		/// <summary>
		/// Gets or sets whether the procedure should be run
		/// asynchronously by the service.
		/// </summary>
		public bool Async { get; set; }

		/// <summary>
		/// Gets the <see cref="Database" /> against which the procedure is defined.
		/// </summary>
		public Database Database { get; private set; }

		/// <summary>
		/// Gets a <see cref="ProcedureParameter" /> collection containing all parameters of the procedure.
		/// </summary>
		public ProcedureParameterCollection Parameters {
			get {
				// Created on first access, so the XML conversion, which reads through this getter,
				// always gets a collection and never null.
				if (_parameters == null) {
					_parameters = new ProcedureParameterCollection();
				}
				return _parameters;
			}
		}

		/// <summary>
		/// Initializes a new <see cref="StoredProcedure" /> instance.
		/// </summary>
		/// <param name="database">
		/// The <see cref="Database" /> against which the procedure is defined.
		/// </param>
		/// <param name="name">
		/// The name of the procedure.
		/// </param>
		public StoredProcedure(Database database, string name)
		{
			this.Database = database;
			this.Name = name;
		}

		/// <summary>
		/// Initializes a new <see cref="StoredProcedure" /> instance and attaches it to the database defined in <see cref="Database.Default" />.
		/// </summary>
		/// <param name="name">
		/// The name of the procedure.
		/// </param>
		public StoredProcedure(string name) : this(Database.Default, name)
		{
		}

		/// <summary>
		/// Executes the procedure.
		/// </summary>
		/// <returns>
		/// A <see cref="ProcedureResult" /> containing information returned by the stored procedure.
		/// </returns>
		public ProcedureResult Execute()
		{
			return this.Database.Provider.ExecuteProcedure(this);
		}

		/// <summary>
		/// Generates an XML element from the specified <see cref="StoredProcedure" />.
		/// </summary>
		/// <param name="procedure">
		/// The stored procedure.
		/// </param>
		/// <returns>
		/// The XML element created from the specified stored procedure.
		/// </returns>
		public static explicit operator XElement(StoredProcedure procedure)
		{
			// Log is sent as "1" or "0". Async is not part of the XML; the provider passes it as a
			// separate argument.
			XElement element = new XElement("procedure",
				new XAttribute("name", procedure.Name),
				new XAttribute("log", (procedure.Log? "1" : "0")),
				from parameter in procedure.Parameters
				select (XElement)parameter);

			// The timeout attribute is left out when no timeout is set, so an unset value and an
			// explicit one differ in the XML.
			if (procedure.Timeout != null) {
				element.Add(new XAttribute("timeout", procedure.Timeout.Value));
			}

			return element;
		}

		/// <summary>
		/// Returns a string that represents the stored procedure.
		/// </summary>
		public override string ToString()
		{
			// Written without formatting so the procedure text is a single line, which the
			// provider sends as is.
			return ((XElement)this).ToString(SaveOptions.DisableFormatting);
		}
	}
}
