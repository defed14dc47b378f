// Stand-in for the Pervasive PSQL dialect of NHibernate: the stand-in driver runs the queries on
// SQLite, so the SQL is SQLite's.
namespace Nhibernate.Dialect
{
    public class PsqlDialect : NHibernate.Dialect.SQLiteDialect
    {
    }
}
