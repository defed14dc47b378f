// Stand-in for the Pervasive PSQL driver of NHibernate. It takes the same connection string
// ("Server Name=...;Database Name=...") and runs the queries on a SQLite file: see PsqlConnection.
using System.Data.Common;
using NHibernate.Driver;

namespace Nhibernate.Dialect
{
    public class PsqlDriver : DriverBase
    {
        public override DbConnection CreateConnection()
        {
            return new PsqlConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new PsqlCommand();
        }

        public override bool UseNamedPrefixInSql
        {
            get { return true; }
        }

        public override bool UseNamedPrefixInParameter
        {
            get { return true; }
        }

        public override string NamedPrefix
        {
            get { return "@"; }
        }

        public override bool SupportsMultipleOpenReaders
        {
            get { return false; }
        }
    }
}
