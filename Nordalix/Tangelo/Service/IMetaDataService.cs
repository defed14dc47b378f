using System.CodeDom.Compiler;
using System.ServiceModel;

namespace Nordalix.Tangelo.Service
{
	[ServiceContractAttribute(Namespace="http://nordalix.se/Tangelo/", ConfigurationName="Nordalix.Tangelo.Service.IMetaDataService")]
	[GeneratedCode("System.ServiceModel", "3.0.0.0")]
	public interface IMetaDataService
	{
		[OperationContract(Action="http://nordalix.se/Tangelo/IMetaDataService/GetDatabaseSchema", ReplyAction="http://nordalix.se/Tangelo/IMetaDataService/GetDatabaseSchemaResponse")]
		[FaultContract(typeof(ServiceException), Action="http://nordalix.se/Tangelo/IMetaDataService/GetDatabaseSchemaServiceExceptionFault", Name="ServiceException", Namespace="http://schemas.datacontract.org/2004/07/Nordalix.Tangelo.Service.")]
		[FaultContract(typeof(DataException), Action="http://nordalix.se/Tangelo/IMetaDataService/GetDatabaseSchemaDataExceptionFault", Name="DataException", Namespace="http://schemas.datacontract.org/2004/07/Nordalix.Tangelo.Service.")]
		string GetDatabaseSchema();
		
		[OperationContract(AsyncPattern=true, Action="http://nordalix.se/Tangelo/IMetaDataService/GetDatabaseSchema", ReplyAction="http://nordalix.se/Tangelo/IMetaDataService/GetDatabaseSchemaResponse")]
		System.IAsyncResult BeginGetDatabaseSchema(System.AsyncCallback callback, object asyncState);
		
		string EndGetDatabaseSchema(System.IAsyncResult result);
		
		[OperationContract(Action="http://nordalix.se/Tangelo/IMetaDataService/GetDataStructure", ReplyAction="http://nordalix.se/Tangelo/IMetaDataService/GetDataStructureResponse")]
		[FaultContract(typeof(ServiceException), Action="http://nordalix.se/Tangelo/IMetaDataService/GetDataStructureServiceExceptionFault", Name="ServiceException", Namespace="http://schemas.datacontract.org/2004/07/Nordalix.Tangelo.Service.")]
		[FaultContract(typeof(DataException), Action="http://nordalix.se/Tangelo/IMetaDataService/GetDataStructureDataExceptionFault", Name="DataException", Namespace="http://schemas.datacontract.org/2004/07/Nordalix.Tangelo.Service.")]
		string GetDataStructure();
		
		[OperationContract(AsyncPattern=true, Action="http://nordalix.se/Tangelo/IMetaDataService/GetDataStructure", ReplyAction="http://nordalix.se/Tangelo/IMetaDataService/GetDataStructureResponse")]
		System.IAsyncResult BeginGetDataStructure(System.AsyncCallback callback, object asyncState);
		
		string EndGetDataStructure(System.IAsyncResult result);
		
		[OperationContract(Action="http://nordalix.se/Tangelo/IMetaDataService/GetTableSchema", ReplyAction="http://nordalix.se/Tangelo/IMetaDataService/GetTableSchemaResponse")]
		[FaultContract(typeof(ServiceException), Action="http://nordalix.se/Tangelo/IMetaDataService/GetTableSchemaServiceExceptionFault", Name="ServiceException", Namespace="http://schemas.datacontract.org/2004/07/Nordalix.Tangelo.Service.")]
		[FaultContract(typeof(DataException), Action="http://nordalix.se/Tangelo/IMetaDataService/GetTableSchemaDataExceptionFault", Name="DataException", Namespace="http://schemas.datacontract.org/2004/07/Nordalix.Tangelo.Service.")]
		string GetTableSchema(string table);
		
		[OperationContract(AsyncPattern=true, Action="http://nordalix.se/Tangelo/IMetaDataService/GetTableSchema", ReplyAction="http://nordalix.se/Tangelo/IMetaDataService/GetTableSchemaResponse")]
		System.IAsyncResult BeginGetTableSchema(string table, System.AsyncCallback callback, object asyncState);
		
		string EndGetTableSchema(System.IAsyncResult result);
	}
}
