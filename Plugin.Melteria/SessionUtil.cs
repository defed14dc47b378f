/*
 * Builds the NHibernate session factory from the user settings, choosing driver, connection string
 * and dialect by DatabaseType. Melteria.Initialize and SettingsForm.TestConnection both call it
 * and catch what it throws.
 */
using System;
using NHibernate;
using NHibernate.Cfg;
using NHibernate.Connection;
using NHibernate.Dialect;
using NHibernate.Driver;
using Nhibernate.Dialect;

namespace Plugin.Melteria
{
    internal static class SessionUtil
    {
        public static ISessionFactory CreateSessionFactory()
        {
            // Enum.Parse throws on the empty default or any name outside DbConnectionType, so an
            // unset database type reaches the caller as an exception.
            var dbConnectionType =
                (DbConnectionType) Enum.Parse(typeof (DbConnectionType), Properties.Settings.Default.DatabaseType);

            var config = new Configuration();
            // Any value other than PervasiveSql falls through to SQL Server.
            if (dbConnectionType == DbConnectionType.PervasiveSql)
            {
                config.SetProperty("connection.driver_class", typeof(PsqlDriver).AssemblyQualifiedName);
                // The Pervasive connection string fixes the character encoding to CP850 for text
                // columns.
                config.SetProperty("connection.connection_string",
                                   String.Format("Server Name={0};Database Name={1};Encoding=CP850",
                                                 Properties.Settings.Default.ServerHost,
                                                 Properties.Settings.Default.DatabaseName));
                config.SetProperty("dialect", typeof(PsqlDialect).AssemblyQualifiedName);
            }
            else
            {
                config.SetProperty("connection.driver_class", typeof(SqlClientDriver).AssemblyQualifiedName);
                // SQL Server logs in with the Windows account running the program, since no user
                // or password is stored.
                config.SetProperty("connection.connection_string",
                                   String.Format("Server={0};Database={1};Trusted_Connection=True;",
                                                 Properties.Settings.Default.ServerHost,
                                                 Properties.Settings.Default.DatabaseName));
                config.SetProperty("dialect", typeof(MsSql2005Dialect).AssemblyQualifiedName);
                // Lets queries write true and false, which SQL Server receives as 1 and 0.
                config.SetProperty("query.substitutions", "true=1;false=0");
            }
            config.SetProperty("connection.provider", typeof (DriverConnectionProvider).AssemblyQualifiedName);
            config.SetProperty("adonet.batch_size", "10");
            config.SetProperty("show_sql", "false");
            config.SetProperty("max_fetch_depth", "3");
            config.SetProperty("command_timeout", "60");
            // Schema generation is off, so building the factory leaves the database schema as it
            // is.
            config.SetProperty("hbm2ddl.auto", "none");
            // Mapping files are taken from the assembly that holds the Model classes.
            config.AddAssembly(typeof (Model.Kund).Assembly);
            return config.BuildSessionFactory();
        }
    }
}
