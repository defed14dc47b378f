namespace Nordalix.DataAccess.Configuration
{
	using System.Configuration;

	/// <summary>
	/// The "dataAccess" section of the program's configuration file: the databases to connect to.
	/// </summary>
	public class DataAccessConfiguration : ConfigurationSection
	{
		internal const string SectionName = "dataAccess";

		internal const string DatabasesPropertyName = "databases";

		/// <summary>
		/// Gets the section from the configuration file, or null when the file has none.
		/// </summary>
		public static DataAccessConfiguration Instance
		{
			get
			{
				return (DataAccessConfiguration)ConfigurationManager.GetSection(SectionName);
			}
		}

		/// <summary>
		/// Gets the configured databases.
		/// </summary>
		[ConfigurationProperty(DatabasesPropertyName)]
		public DatabaseCollection Databases
		{
			get
			{
				return ((DatabaseCollection)(this[DatabasesPropertyName]));
			}
		}
	}
}
