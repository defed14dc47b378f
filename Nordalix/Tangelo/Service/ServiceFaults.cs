using System.CodeDom.Compiler;
using System.Runtime.Serialization;

namespace Nordalix.Tangelo.Service
{
	/// <summary>
	/// Fault detail the service sends when the service itself fails; its members are kept as
	/// extension data.
	/// </summary>
	[GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
	[DataContract(Name = "ServiceException", Namespace = "http://schemas.datacontract.org/2004/07/Nordalix.Tangelo.Service.")]
	public class ServiceException : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}

	/// <summary>
	/// Fault detail the service sends when a data call fails.
	/// </summary>
	[GeneratedCode("System.Runtime.Serialization", "3.0.0.0")]
	[DataContract(Name = "DataException", Namespace = "http://schemas.datacontract.org/2004/07/Nordalix.Tangelo.Service.")]
	public class DataException : IExtensibleDataObject
	{
		public ExtensionDataObject ExtensionData { get; set; }
	}
}
