using System;
using System.Security;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace Nordalix.DataAccess
{
	/// <summary>
	/// Represents exceptions thrown when a client connection could not be
	/// established.
	/// </summary>
	public class ConnectionException : Exception
	{
		/// <summary>
		/// Gets the server name (network address) of the target server.
		/// </summary>
		public string Server { get; private set; }

		/// <summary>
		/// Gets the database name.
		/// </summary>
		public string Database { get; private set; }

		/// <summary>
		/// Gets the user name that was used to connect to the database.
		/// </summary>
		/// <remarks>Will be <c>null</c> if integrated security was used.</remarks>
		public string UserName { get; private set; }

		/// <summary>
		/// Server, Database and UserName stay null here; only the fixed text and the inner
		/// exception are kept.
		/// </summary>
		internal ConnectionException(CommunicationException innerException)
			: base(
				"Connection failed since the remote endpoint could not be found either because the remote server is down or unreachable.",
				innerException)
		{
		}

		internal ConnectionException(TimeoutException innerException)
			: base(
				"The requested operation timed out.",
				innerException)
		{
		}

		internal ConnectionException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		internal ConnectionException(
			string message, Nordalix.DataAccess.Providers.LdcSession session,
			Exception innerException)
			: base(message, innerException)
		{
			// A null session leaves all three details null, so Message ends in "Server = ?".
			if (session != null)
			{
				Server = session.Server;
				Database = session.Database;
				UserName = session.UserName;
			}
		}

		internal ConnectionException(
			string message,
			string server,
			string database,
			string userName,
			Exception innerException)
			: base(message, innerException)
		{
			Server = server;
			Database = database;
			UserName = userName;
		}

        protected ConnectionException(
                SerializationInfo info,
                StreamingContext context)
                : base(info, context)
        {
            if (info == null)
                throw new ArgumentNullException("info");

            // Each key must be present in info, since GetString throws SerializationException when
            // an entry is absent.
            Server = info.GetString("Server");
            Database = info.GetString("Database");
            UserName = info.GetString("UserName");
        }

		/// <summary>
		/// Gets a message that describes the current exception.
		/// </summary>
		public override string Message
		{
			get
			{
				// Knowing the database or the user name selects the long form, and each missing
				// value prints as "?". With integrated security UserName is null, so a known
				// database still gives "... Database = Sales, User Name = ?".
				if (Database != null || UserName != null)
				{
					return string.Format(
						"{0} Server = {1}, Database = {2}, User Name = {3}",
						base.Message,
						Server ?? "?",
						Database ?? "?",
						UserName ?? "?");
				}

				return string.Format(
					"{0} Server = {1}",
					base.Message,
					Server ?? "?");
			}
		}
	}
}
