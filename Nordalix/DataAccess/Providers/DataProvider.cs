/*
 * Declares the operations a concrete data backend must supply: reading the data and file
 * structure, running queries, updates and stored procedures, and fetching, adding and updating
 * files. It holds no state and implements nothing itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Security;
using System.Security.Cryptography;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Security.Authentication;

namespace Nordalix.DataAccess.Providers
{
	internal abstract class DataProvider
	{
		protected DataProvider() { }

		internal abstract string Server { get; }

		internal abstract string GetDataStructure();

		internal abstract Records ExecuteQuery(Query query);

		internal abstract string ExecuteQueryXml(string query);

		/// <summary>
		/// The returned result's mappings let Record.Update swap its negative placeholder ID for
		/// the ID the database assigned.
		/// </summary>
		internal abstract DataUpdateResult UpdateData(DataUpdate update);

		internal abstract ProcedureResult ExecuteProcedure(StoredProcedure procedure);

		internal abstract File GetFile(int fileId);

		internal abstract File AddNewFile(FileType filetype, Byte[] data, Dictionary<String, String> attributes);

		internal abstract File UpdateFile(FileMetadata fmd, Byte[] data);

		internal abstract string GetFileDataStructure();
	}
}
