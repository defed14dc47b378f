/*
 * Builds the application's single NHibernate session factory for a SQLite database file under the
 * user's application data path, and hands out sessions from it. The session context class "call"
 * lets code retrieve, through GetCurrentSession, a session that was bound with
 * CurrentSessionContext.Bind.
 */
using NHibernate;
using NHibernate.Cfg;
using RalneRo.Domain.Model;

namespace RalneRo.Util
{
    public class SessionUtil
    {
        public static readonly ISessionFactory SessionFactory;

        /// <summary>
        /// Runs once on first use. Any configuration failure is wrapped, and because it comes from
        /// a static constructor, callers see it as a TypeInitializationException.
        /// </summary>
        static SessionUtil()
        {
            try {
                Configuration cfg = new Configuration();
                cfg.SetProperty("connection.driver_class", "NHibernate.Driver.SQLite20Driver");
                cfg.SetProperty("connection.connection_string",
                                "Data Source=" + GlobalPaths.UserAppDataPath + "\\ralnero.db;Version=3");
                cfg.SetProperty("adonet.batch_size", "10");
                cfg.SetProperty("show_sql", "false");
                cfg.SetProperty("dialect", "NHibernate.Dialect.SQLiteDialect");
                cfg.SetProperty("max_fetch_depth", "3");
                cfg.SetProperty("command_timeout", "60");
                // Creates or updates the database schema to match the mappings when the factory is
                // built.
                cfg.SetProperty("hbm2ddl.auto", "update");
                cfg.SetProperty("query.substitutions", "true=1;false=0");
                cfg.SetProperty("current_session_context_class", "call");

                cfg.SetDefaultAssembly(typeof(Call).Assembly.FullName);
                // ... we must add the mapping document to NHibernate via the assembly that is configured in the line above!!
                cfg.AddAssembly(typeof(Call).Assembly);

                SessionFactory = cfg.BuildSessionFactory();
            } catch (System.Exception ex) {
                throw new System.Exception("NHibernate initialization failed", ex);
            }
        }

        public static ISession OpenSession()
        {
            return SessionFactory.OpenSession();
        }

        public static ISession GetCurrentSession()
        {
            return SessionFactory.GetCurrentSession();
        }
    }
}
