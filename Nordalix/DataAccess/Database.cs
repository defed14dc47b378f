/*
 * Keeps a static registry of named databases, built from configuration the first time the class is
 * used, with each entry wrapping a provider chosen by its access method. Each instance caches two
 * structures parsed from provider XML: the table structure and the file-metadata structure. Each
 * structure has its own reader-writer lock. Tables and FileMetadatas stay null until
 * LoadDataStructure or LoadFileMetadataStructure has run. The file operations go straight to the
 * provider with no caching or locking.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;


namespace Nordalix.DataAccess
{
	public sealed class Database
	{
		/// <summary>
		/// Keyed by configured name. A repeated name makes Add throw inside the static constructor,
		/// which surfaces as a TypeInitializationException on first use of the class.
		/// </summary>
		private static Dictionary<string, Database> _databases;
		private DataStructure _dataStructure;
		private FileStructure _fileMetadataStructure;
		/// <summary>
		/// Separate locks let one structure be reloaded while readers of the other carry on.
		/// </summary>
		private ReaderWriterLockSlim _dataStructureLock = new ReaderWriterLockSlim();
		private ReaderWriterLockSlim _fileMetadataStructureLock = new ReaderWriterLockSlim();

		public static Database Default { get; private set; }
		public string Name { get; internal set; }
		public string Server { get; internal set; }
		internal Providers.DataProvider Provider { get; private set; }
		public TableCollection Tables
		{
			get
			{
				_dataStructureLock.EnterReadLock();
				try
				{
					// The lock covers only reading the field; the returned collection is used by
					// the caller after the lock is released.
					return (_dataStructure == null) ? null : _dataStructure.Tables;
				}
				finally
				{
					_dataStructureLock.ExitReadLock();
				}
			}
		}
		public FileMetadataCollection FileMetadatas
		{
			get
			{
				_fileMetadataStructureLock.EnterReadLock();
				try
				{
					return (_fileMetadataStructure == null) ? null : _fileMetadataStructure.Files;
				}
				finally
				{
					_fileMetadataStructureLock.ExitReadLock();
				}
			}
		}

		static Database()
		{
			_databases = new Dictionary<string, Database>();
			ReadConfiguration();

			// With no usable configured databases, a built-in web service entry named "Default" is
			// used. With exactly one and none flagged, that one becomes Default. With two or more
			// and none flagged, Default stays null.
			if (_databases.Count == 0)
			{
				// Server is never assigned on this path, so it stays null for the fallback
				// database.
				Default = new Database("Default", new Providers.WebServiceProvider());
				_databases.Add("Default", Default);
			}
			else if ((_databases.Count == 1) && (Default == null))
			{
				Default = _databases.Values.First();
			}
		}

		internal Database(string name, Providers.DataProvider provider)
		{
			this.Name = name;
			this.Provider = provider;
		}

		private static void ReadConfiguration()
		{
			var databaseConfiguration = Configuration.DataAccessConfiguration.Instance;

			if (databaseConfiguration != null)
			{
				if (databaseConfiguration.Databases != null)
				{
					foreach (Configuration.Database d in databaseConfiguration.Databases)
					{
						Providers.DataProvider provider;

						switch (d.AccessMethod)
						{
							case Configuration.AccessMethod.WebService:
								provider = new Providers.WebServiceProvider(d.WebServiceOptions);
								break;

							case Configuration.AccessMethod.Dcom:
								provider = new Providers.DcomProvider(d.Name, d.DcomOptions);
								break;

							default:
								// don't know what to do with this database configuration, skip it
								continue;
						}

						var database = new Database(d.Name, provider);
						// Assigned inside the loop, so if several entries are flagged default, the
						// last one read wins.
						if (d.Default)
						{
							Default = database;
						}

						database.Server = provider.Server;

						_databases.Add(d.Name, database);
					}
				}
			}
		}

		public static Database Get(string identifier)
		{
			// An unknown identifier throws KeyNotFoundException rather than returning null.
			return _databases[identifier];
		}

		public void LoadDataStructure()
		{
			// The write lock is held across the provider call, so readers wait for the whole fetch
			// and parse. If either step throws, the field is left unchanged and the previous
			// structure stays visible.
			_dataStructureLock.EnterWriteLock();
			try
			{
				string xml = Provider.GetDataStructure();
				_dataStructure = new DataStructure(xml);
			}
			finally
			{
				_dataStructureLock.ExitWriteLock();
			}
		}

		public void LoadFileMetadataStructure()
		{
			_fileMetadataStructureLock.EnterWriteLock();
			try
			{
				string xml = Provider.GetFileDataStructure();
				_fileMetadataStructure = new FileStructure(xml);
			}
			finally
			{
				_fileMetadataStructureLock.ExitWriteLock();
			}
		}

		public File GetFile(int fileId)
		{
			return Provider.GetFile(fileId);
		}

		public File AddNewFile(FileType filetype, byte[] data, Dictionary<string, string> attributes)
		{
			return Provider.AddNewFile(filetype, data, attributes);
		}

		public File UpdateFile(FileMetadata fmd, byte[] data)
		{
			return Provider.UpdateFile(fmd, data);
		}
	}
}
