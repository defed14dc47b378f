/*
 * Carries out data-provider calls against remote data and metadata services. Every service call
 * builds a fresh client from the endpoint name fixed at construction, makes one request, then
 * closes the client on success or aborts it on any failure. Service faults become
 * DataAccessException, communication errors and timeouts become ConnectionException, and other
 * exceptions are rethrown as they are. Returned XML is turned into result objects, and the file
 * operations always throw NotSupportedException.
 */
using System;
using System.Collections.Generic;
using System.Configuration;


namespace Nordalix.DataAccess.Providers {
	#region WebServiceProvider

	/// <summary>
	/// Data interface class.
	/// </summary>
	internal class WebServiceProvider : DataProvider {

		#region Fields

		/// <summary>
		/// An empty value makes both client factories use the client's default endpoint
		/// configuration; otherwise it names one. It is set only in the constructors.
		/// </summary>
		private string _endpointName;

		#endregion Fields

		#region Properties

		/// <summary>
		/// Builds a client only to read the host of its configured endpoint. Any exception is
		/// swallowed, so a missing or broken configuration gives an empty string instead of
		/// throwing.
		/// </summary>
		internal override string Server {
			get {
				string server = "";
				try
				{
					Tangelo.Service.DataServiceClient dsc = GetDataServiceClient();
					if (dsc.Endpoint != null && dsc.Endpoint.Address != null)
					{
						server = dsc.Endpoint.Address.Uri.Host;
					}
					// The client is never opened, so Abort releases it without a call.
					dsc.Abort();
				}
				catch
				{
				}
				return server;
			}
		}

		#endregion Properties

		#region Construction

		internal WebServiceProvider()
			: base()
		{
			this._endpointName = string.Empty;
		}

		internal WebServiceProvider(Configuration.WebServiceOptions options) :
			base()
		{
			// Null options fall back to an empty name, which means the default endpoint.
			this._endpointName = options != null ? options.EndpointName : string.Empty;
		}

		#endregion Construction

		#region Methods

		private Tangelo.Service.MetaDataServiceClient GetMetaDataServiceClient()
		{
			// An empty name uses the parameterless client constructor; any other value is passed
			// on as the endpoint configuration name.
			if (this._endpointName.Length == 0)
			{
				return new Nordalix.Tangelo.Service.MetaDataServiceClient();
			}

			return new Nordalix.Tangelo.Service.MetaDataServiceClient(this._endpointName);
		}

		private Tangelo.Service.DataServiceClient GetDataServiceClient()
		{
			if (this._endpointName.Length == 0)
			{
				return new Nordalix.Tangelo.Service.DataServiceClient();
			}

			return new Nordalix.Tangelo.Service.DataServiceClient(this._endpointName);
		}

		internal override string GetDataStructure() {
			Tangelo.Service.MetaDataServiceClient mdsc = GetMetaDataServiceClient();
			string xml = "";
			try
			{
				xml = mdsc.GetDataStructure();
				// Close is reached only after a successful call. Each catch block aborts instead.
				// FaultException must be caught before CommunicationException because it derives
				// from it; in the other order, service faults would surface as
				// ConnectionException.
				mdsc.Close();
			}
			catch (System.ServiceModel.FaultException ex)
			{
				mdsc.Abort();
				throw new DataAccessException(ex);
			}
			catch (System.ServiceModel.CommunicationException ex)
			{
				mdsc.Abort();
				throw new ConnectionException(ex);
			}
			catch (TimeoutException ex)
			{
				mdsc.Abort();
				throw new ConnectionException(ex);
			}
			catch
			{
				mdsc.Abort();
				throw;
			}
			return xml;
		}

		internal override Records ExecuteQuery(Query query) {
			string xml = ExecuteQueryXml(query.ToString());
			// The query is sent as its string form, and the query object is passed on to help
			// interpret the returned XML.
			return Records.Create(xml, query);
		}

		internal override string ExecuteQueryXml(string query) {
			Tangelo.Service.DataServiceClient dsc = GetDataServiceClient();
			string xml;
			try
			{
				xml = dsc.GetXmlQueryData(query);
				dsc.Close();
			}
			catch (System.ServiceModel.FaultException ex)
			{
				dsc.Abort();
				// The query text is attached to the exception so that a service fault can be
				// traced to its request.
				throw new DataAccessException(ex, query);
			}
			catch (System.ServiceModel.CommunicationException ex)
			{
				dsc.Abort();
				throw new ConnectionException(ex);
			}
			catch (System.TimeoutException ex)
			{
				dsc.Abort();
				throw new ConnectionException(ex);
			}
			catch
			{
				dsc.Abort();
				throw;
			}
			return xml;
		}

		internal override DataUpdateResult UpdateData(DataUpdate update) {
			Tangelo.Service.DataServiceClient dsc = GetDataServiceClient();
			string xml;
			try
			{
				xml = dsc.UpdateData(update.ToString());
				dsc.Close();
			}
			catch (System.ServiceModel.FaultException ex)
			{
				dsc.Abort();
				throw new DataAccessException(ex, update.ToString());
			}
			catch (System.ServiceModel.CommunicationException ex)
			{
				dsc.Abort();
				throw new ConnectionException(ex);
			}
			catch (System.TimeoutException ex)
			{
				dsc.Abort();
				throw new ConnectionException(ex);
			}
			catch
			{
				dsc.Abort();
				throw;
			}
			// Parsing happens after the client is closed, so a parse error escapes unwrapped.
			return DataUpdateResult.Parse(xml);
		}

		internal override ProcedureResult ExecuteProcedure(StoredProcedure procedure) {
			Tangelo.Service.DataServiceClient dsc = GetDataServiceClient();
			ProcedureResult pr = null;
			try
			{
				string procedureXml = procedure.ToString();
				// The procedure XML is passed by reference. After a synchronous call, the value it
				// then holds is combined with the return value to build the result.
				string returnValue  = dsc.ExecuteProcedure(ref procedureXml, procedure.Async);
				dsc.Close();
				// The WS only returns XML on non-async method calls
				if (!procedure.Async)
				{
					pr = new ProcedureResult(procedureXml, returnValue);
				}
			}
			catch (System.ServiceModel.FaultException ex)
			{
				dsc.Abort();
				throw new DataAccessException(ex, procedure.ToString());
			}
			catch (System.ServiceModel.CommunicationException ex)
			{
				dsc.Abort();
				throw new ConnectionException(ex);
			}
			catch (System.TimeoutException ex)
			{
				dsc.Abort();
				throw new ConnectionException(ex);
			}
			catch
			{
				dsc.Abort();
				throw;
			}
			// Stays null for asynchronous procedures.
			return pr;
		}

		#endregion Methods

		#region File methods

		internal override string GetFileDataStructure()
		{
			// File operations are not offered through this provider.
			throw new NotSupportedException("This method is not supported by the Lime Web Service provider.");
		}

		internal override File GetFile(int fileId)
		{
			throw new NotSupportedException("This method is not supported by the Lime Web Service provider.");
		}

		internal override File AddNewFile(FileType filetype, byte[] data, Dictionary<String, String> attributes)
		{
			throw new NotSupportedException("This method is not supported by the Lime Web Service provider.");
		}

		internal override File UpdateFile(FileMetadata fmd, byte[] data)
		{
			throw new NotSupportedException("This method is not supported by the Lime Web Service provider.");
		}

		#endregion File methods
	}

	#endregion WebServiceProvider
}
