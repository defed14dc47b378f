/*
 * Wraps reflection-invocation failures and service faults in one exception type; overloads taking
 * xml add that text to the message after a blank line.
 */
using System;
using System.ServiceModel;

namespace Nordalix.DataAccess
{
	public class DataAccessException : Exception
	{
		/// <summary>
		/// Unwraps the invocation wrapper: when ex has an inner exception, that exception supplies
		/// the message and becomes the cause; otherwise ex itself does.
		/// </summary>
		internal DataAccessException(System.Reflection.TargetInvocationException ex) :
			base (ex.InnerException != null ? ex.InnerException.Message : ex.Message,
			      ex.InnerException != null ? ex.InnerException : ex)
		{
		}
		internal DataAccessException(System.Reflection.TargetInvocationException ex, string xml) :
			base (
			      ex.InnerException != null ? ex.InnerException.Message + "\n\n" + xml : ex.Message + "\n\n" + xml,
			      ex.InnerException != null ? ex.InnerException : ex)
		{
		}

		internal DataAccessException(FaultException ex) :
			base(ex.Message, ex)
		{
		}

		internal DataAccessException(FaultException ex, string xml) :
			base(ex.Message + "\n\n" + xml, ex)
		{
		}

		internal DataAccessException(string message, Exception innerException) :
			base(message, innerException)
		{
		}
	}
}
