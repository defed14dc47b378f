/*
 * Manages a login session on COM components created by ProgID, either locally or on a named
 * server. Reading Identifier logs on lazily when the id is empty or fails a validity probe. LogOn
 * creates a session object, calls Login, and for non-root users activates all of the user's
 * groups. The instance CreateObject stamps new components with Identifier, so creating a component
 * can itself trigger a logon. Every short-lived COM object created here is released with
 * FinalReleaseComObject.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Reflection;
using System.Runtime.InteropServices;


namespace Nordalix.DataAccess.Providers
{
	public class LdcSession
	{
		/// <summary>
		/// Built once per process and passed to Login, cut to at most 64 characters.
		/// </summary>
		private static readonly string _version;
		private string _identifier;

		public string Server { get; set; }
		public string Database { get; set; }
		public string UserName { get; set; }
		public string Password { get; set; }

		[SuppressMessage(
			"Microsoft.Design", "CA1065",
			Justification = "Exceptions shouldn't occur in the property, those " +
							"that do will be only be routing failures, " +
							"runtime or early bound binding failures etc.")]
		public string Identifier
		{
			get
			{
				// Each read with a non-empty id creates a remote probe object. The probe clears
				// the id on failure, which is what sends control to LogOn.
				if (string.IsNullOrEmpty(_identifier) || !IsSessionIdValid())
				{
					LogOn();
				}
				return _identifier;
			}
			set
			{
				_identifier = value;
			}
		}


		static LdcSession()
		{
			// must be the entry assembly (typically the exe) not this 
			// DataAccess assembly
			var entryAssembly = Assembly.GetEntryAssembly();
			if (entryAssembly != null)
			{
				// Format is "<entry assembly name> <entry version> via LDA <this assembly
				// version>". The entry assembly is null when hosted from unmanaged code, hence the
				// shorter fallback.
				_version = string.Format(
					CultureInfo.InvariantCulture,
					"{0} {1} via LDA {2}",
					entryAssembly.GetName().Name,
					entryAssembly.GetName().Version,
					Assembly.GetExecutingAssembly().GetName().Version);
			}
			else
			{
				_version = string.Format(
					CultureInfo.InvariantCulture,
					"LDA {0}",
					Assembly.GetExecutingAssembly().GetName().Version);
			}
		}

		public void LogOn()
		{
			object session = null;

			try
			{
				// Passes false so the new object is not stamped with Identifier; stamping would
				// read the property, which calls LogOn again and would recurse.
				session = CreateObject("LDC.Session", Server, false);
				try
				{
					// Arguments in order: user, password, database, machine name, a true flag, and
					// the truncated version string.
					_identifier = (string)session.GetType().InvokeMember(
						"Login",
						BindingFlags.InvokeMethod,
						null,
						session,
						new object[] { UserName, Password, Database, Environment.MachineName, true, _version.Substring(0, Math.Min(_version.Length, 64)) },
						CultureInfo.InvariantCulture);
				}
				catch (TargetInvocationException e)
				{
					// unwrap the inner exception to get the actual original exception
					throw new ConnectionException(
						"Failed to log on to the database using the specified credentials.",
						this,
						e.InnerException ?? e);
				}

				// Switch to all of the user's groups after the login, unless
				// logged on as the root user (id 1), who already has them.
				try
				{
					if ((int)session.GetType().InvokeMember(
						"UserID",
						BindingFlags.GetProperty,
						null,
						session,
						null,
						CultureInfo.InvariantCulture) != 1)
					{
						var groups = session.GetType().InvokeMember(
							"AllGroups",
							BindingFlags.GetProperty,
							null,
							session,
							null,
							CultureInfo.InvariantCulture);

						session.GetType().InvokeMember(
							"ActiveGroups",
							BindingFlags.SetProperty,
							null,
							session,
							new object[] { groups },
							CultureInfo.InvariantCulture);
					}
				}
				catch (TargetInvocationException e)
				{
					// unwrap the inner exception to get the actual original exception
					throw new ConnectionException(
						"Failed to set group memberships.",
						this,
						e.InnerException ?? e);
				}
			}
			finally
			{
				if (session != null)
				{
					// Runs whether or not login succeeded, so a failed logon does not hold the COM
					// object.
					Marshal.FinalReleaseComObject(session);
				}
			}
		}

		public void LogOff()
		{
			object session = null;
			try
			{
				// Uses a fresh session object and reads the field directly, so logging off never
				// triggers a logon. An empty id is sent as-is.
				session = CreateObject("LDC.Session", Server, false);
				if (session != null)
				{
					session.GetType().InvokeMember(
						"Logout",
						BindingFlags.InvokeMethod,
						null,
						session,
						new object[] { _identifier },
						CultureInfo.InvariantCulture);

					// Cleared so the next read of Identifier logs on again.
					_identifier = string.Empty;
				}
			}
			finally
			{
				if (session != null)
				{
					Marshal.FinalReleaseComObject(session);
				}
			}
		}

		/// <summary>
		/// Stamps the new component with Identifier, which may log on first.
		/// </summary>
		public object CreateObject(string typeName)
		{
			return CreateObject(typeName, Server, true);
		}

		/// <summary>
		/// An empty server means local creation. An unregistered ProgID becomes TypeLoadException,
		/// an unreachable server becomes ConnectionException, any other COMException from creation
		/// is rethrown unchanged, and any other exception is wrapped as ConnectionException.
		/// COMException must be caught before Exception for this split to hold.
		/// </summary>
		public static object CreateObject(string typeName, string server)
		{
			object component = null;
			Type componentType = null;

			try
			{
				if (server.Length == 0)
				{
					componentType = Type.GetTypeFromProgID(typeName, true);
				}
				else
				{
					componentType = Type.GetTypeFromProgID(typeName, server, true);
				}
			}
			catch (COMException e)
			{
				throw new TypeLoadException(
					"The requested type, \"" + typeName + "\", does not seem to " +
					"be registered. " +
					"Please verify that all required components have been " +
					"correctly installed.",
					e);
			}

			try
			{
				component = Activator.CreateInstance(componentType);
			}
			catch (COMException e)
			{
				// HRESULT for "The specified server could not be contacted"
				if (e.ErrorCode == unchecked((int)0x800706BA))
				{
					throw new ConnectionException(
						"The specified server could not be contacted.",
						server,
						string.Empty,
						string.Empty,
						e);
				}
				else
				{
					throw;
				}
			}
			catch (Exception e)
			{
				throw new ConnectionException(
					"Server connection failed. " +
					"Could not create COM object of type " + typeName + ".",
					server,
					string.Empty,
					string.Empty,
					e);
			}

			return component;
		}

		private object CreateObject(string typeName, string server, bool setSessionIdentifier)
		{
			object component = CreateObject(typeName, server);

			if (setSessionIdentifier)
			{
				try
				{
					// Reading Identifier here can run LogOn before the property is set.
					component.GetType().InvokeMember(
						"SessionIdentifier",
						BindingFlags.SetProperty,
						null,
						component,
						new object[] { Identifier },
						CultureInfo.InvariantCulture);
				}

				// Some object *may* not support this property
				catch (MissingMemberException)
				{
					// Leave this "empty" since it is not trivial
					// to figure what objects we are going to create
					// and which are supporting the SessionIdentifier
				}
				// A COM object reports an unknown property as DISP_E_UNKNOWNNAME
				catch (COMException e) when (e.ErrorCode == unchecked((int)0x80020006))
				{
				}
				catch
				{
					// release the component before the failure is passed on
					Marshal.FinalReleaseComObject(component);
					throw;
				}
			}

			return component;
		}

		/// <summary>
		/// Treats the session as valid exactly when a new "LDC.DataStructure" object accepts the
		/// id. Any failure, including failing to create the object, counts as invalid.
		/// </summary>
		private bool IsSessionIdValid()
		{
			var validSessionId = false;

			if (!string.IsNullOrEmpty(_identifier))
			{
				object dataStructure = null;
				try
				{
					dataStructure = CreateObject(
						"LDC.DataStructure",
						Server,
						false);

					dataStructure.GetType().InvokeMember(
						"SessionIdentifier",
						BindingFlags.SetProperty,
						null,
						dataStructure,
						new object[] { _identifier },
						CultureInfo.InvariantCulture);

					validSessionId = true;
				}
				catch
				{
					// Clearing the id here is what makes the Identifier getter log on again.
					_identifier = string.Empty;
				}
				finally
				{
					if (dataStructure != null)
					{
						Marshal.FinalReleaseComObject(dataStructure);
					}
				}
			}

			return validSessionId;
		}
	}
}
