using System.CodeDom.Compiler;
using System.ServiceModel;

namespace Nordalix.Tangelo.Service
{
	[ServiceContractAttribute(Namespace="http://nordalix.se/Tangelo/", ConfigurationName="Nordalix.Tangelo.Service.IDataService")]
	[GeneratedCode("System.ServiceModel", "3.0.0.0")]
	public interface IDataService
	{
		[OperationContract(Action="http://nordalix.se/Tangelo/IDataService/ExecuteProcedure", ReplyAction="http://nordalix.se/Tangelo/IDataService/ExecuteProcedureResponse")]
		[FaultContract(typeof(ServiceException), Action="http://nordalix.se/Tangelo/IDataService/ExecuteProcedureServiceExceptionFault", Name="ServiceException", Namespace="http://schemas.datacontract.org/2004/07/Nordalix.Tangelo.Service.")]
		[FaultContract(typeof(DataException), Action="http://nordalix.se/Tangelo/IDataService/ExecuteProcedureDataExceptionFault", Name="DataException", Namespace="http://schemas.datacontract.org/2004/07/Nordalix.Tangelo.Service.")]
		string ExecuteProcedure(ref string procedureXml, bool async);
		
		[OperationContract(AsyncPattern=true, Action="http://nordalix.se/Tangelo/IDataService/ExecuteProcedure", ReplyAction="http://nordalix.se/Tangelo/IDataService/ExecuteProcedureResponse")]
		System.IAsyncResult BeginExecuteProcedure(ref string procedureXml, bool async, System.AsyncCallback callback, object asyncState);
		
		string EndExecuteProcedure(ref string procedureXml, System.IAsyncResult result);
		
		[OperationContract(Action="http://nordalix.se/Tangelo/IDataService/GetXmlQueryData", ReplyAction="http://nordalix.se/Tangelo/IDataService/GetXmlQueryDataResponse")]
		[FaultContract(typeof(ServiceException), Action="http://nordalix.se/Tangelo/IDataService/GetXmlQueryDataServiceExceptionFault", Name="ServiceException", Namespace="http://schemas.datacontract.org/2004/07/Nordalix.Tangelo.Service.")]
		[FaultContract(typeof(DataException), Action="http://nordalix.se/Tangelo/IDataService/GetXmlQueryDataDataExceptionFault", Name="DataException", Namespace="http://schemas.datacontract.org/2004/07/Nordalix.Tangelo.Service.")]
		string GetXmlQueryData(string query);
		
		[OperationContract(AsyncPattern=true, Action="http://nordalix.se/Tangelo/IDataService/GetXmlQueryData", ReplyAction="http://nordalix.se/Tangelo/IDataService/GetXmlQueryDataResponse")]
		System.IAsyncResult BeginGetXmlQueryData(string query, System.AsyncCallback callback, object asyncState);
		
		string EndGetXmlQueryData(System.IAsyncResult result);
		
		[OperationContract(Action="http://nordalix.se/Tangelo/IDataService/UpdateData", ReplyAction="http://nordalix.se/Tangelo/IDataService/UpdateDataResponse")]
		[FaultContract(typeof(ServiceException), Action="http://nordalix.se/Tangelo/IDataService/UpdateDataServiceExceptionFault", Name="ServiceException", Namespace="http://schemas.datacontract.org/2004/07/Nordalix.Tangelo.Service.")]
		[FaultContract(typeof(DataException), Action="http://nordalix.se/Tangelo/IDataService/UpdateDataDataExceptionFault", Name="DataException", Namespace="http://schemas.datacontract.org/2004/07/Nordalix.Tangelo.Service.")]
		string UpdateData(string data);
		
		[OperationContract(AsyncPattern=true, Action="http://nordalix.se/Tangelo/IDataService/UpdateData", ReplyAction="http://nordalix.se/Tangelo/IDataService/UpdateDataResponse")]
		System.IAsyncResult BeginUpdateData(string data, System.AsyncCallback callback, object asyncState);
		
		string EndUpdateData(System.IAsyncResult result);
	}
}
