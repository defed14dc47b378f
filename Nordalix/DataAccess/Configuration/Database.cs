/*
 * Maps one database entry of the configuration file onto typed properties. Each property reads and
 * writes the base element's value table under the name held in a matching constant, so the
 * attribute names in the file and the lookups here always agree.
 */
namespace Nordalix.DataAccess.Configuration
{
	using System.Configuration;

	/// <summary>
	/// One configured database: its name, how it is reached and the options for that way.
	/// </summary>
	public class Database : ConfigurationElement
	{
		/// <summary>
		/// These strings are the attribute and element names looked up in the configuration file,
		/// so renaming one breaks existing files.
		/// </summary>
		internal const string NamePropertyName = "name";

		internal const string AccessMethodPropertyName = "accessMethod";

		internal const string DefaultPropertyName = "default";

		internal const string WebServiceOptionsPropertyName = "webServiceOptions";

		internal const string DcomOptionsPropertyName = "dcomOptions";

		/// <summary>
		/// Being the key, the name tells entries apart within a collection, and an entry without it
		/// fails to load.
		/// </summary>
		[ConfigurationProperty(NamePropertyName, IsRequired = true, IsKey = true)]
		public string Name
		{
			get { return ((string)(this[NamePropertyName])); }
			set { this[NamePropertyName] = value; }
		}

		/// <summary>
		/// When the attribute is absent, the value is Undefined.
		/// </summary>
		[ConfigurationProperty(AccessMethodPropertyName, DefaultValue = AccessMethod.Undefined)]
		public AccessMethod AccessMethod
		{
			get { return ((AccessMethod)(this[AccessMethodPropertyName])); }
			set { this[AccessMethodPropertyName] = value; }
		}

		[ConfigurationProperty(DefaultPropertyName, DefaultValue = false)]
		public bool Default
		{
			get { return ((bool)(this[DefaultPropertyName])); }
			set { this[DefaultPropertyName] = value; }
		}

		/// <summary>
		/// There is no setter here or for DcomOptions; the configuration system supplies the nested
		/// element.
		/// </summary>
		[ConfigurationProperty(WebServiceOptionsPropertyName)]
		public WebServiceOptions WebServiceOptions
		{
			get { return ((WebServiceOptions)(this[WebServiceOptionsPropertyName])); }
		}

		[ConfigurationProperty(DcomOptionsPropertyName)]
		public DcomOptions DcomOptions
		{
			get { return ((DcomOptions)(this[DcomOptionsPropertyName])); }
		}
	}
}
