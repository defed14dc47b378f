using System;
using System.CodeDom.Compiler;
using System.ComponentModel;

namespace Nordalix.Tangelo.Service
{
	/// <summary>
	/// Results of the clients' *Async calls; each Result is the string the operation returned.
	/// </summary>
	[GeneratedCode("System.ServiceModel", "3.0.0.0")]
	public class ExecuteProcedureCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		public ExecuteProcedureCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState) { this.results = results; }

		public string procedureXml { get { base.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); } }

		public string Result { get { base.RaiseExceptionIfNecessary(); return ((string)(this.results[1])); } }
	}

	[GeneratedCode("System.ServiceModel", "3.0.0.0")]
	public class GetXmlQueryDataCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		public GetXmlQueryDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState) { this.results = results; }

		public string Result { get { base.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); } }
	}

	[GeneratedCode("System.ServiceModel", "3.0.0.0")]
	public class UpdateDataCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		public UpdateDataCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState) { this.results = results; }

		public string Result { get { base.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); } }
	}

	[GeneratedCode("System.ServiceModel", "3.0.0.0")]
	public class GetDatabaseSchemaCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		public GetDatabaseSchemaCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState) { this.results = results; }

		public string Result { get { base.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); } }
	}

	[GeneratedCode("System.ServiceModel", "3.0.0.0")]
	public class GetDataStructureCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		public GetDataStructureCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState) { this.results = results; }

		public string Result { get { base.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); } }
	}

	[GeneratedCode("System.ServiceModel", "3.0.0.0")]
	public class GetTableSchemaCompletedEventArgs : AsyncCompletedEventArgs
	{
		private object[] results;

		public GetTableSchemaCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) :
				base(exception, cancelled, userState) { this.results = results; }

		public string Result { get { base.RaiseExceptionIfNecessary(); return ((string)(this.results[0])); } }
	}
}
