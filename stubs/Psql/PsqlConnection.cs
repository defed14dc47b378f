// Stand-in for the Pervasive PSQL ADO.NET connection and command. There is no database engine
// here: "Database Name" is the path of a SQLite file, which must exist (an unknown database fails
// to open, as on the engine). "Server Name" names the engine's machine; the file is read on this
// one, so it is not used, nor is "Encoding" (SQLite keeps text as UTF-8).
using System.Data;
using System.Data.Common;
using System.Data.SQLite;

namespace Nhibernate.Dialect
{
    /// <summary>
    /// Passes each call on to a System.Data.SQLite connection or command, so statements run under
    /// SQLite's SQL rules and column types rather than the PSQL engine's.
    /// </summary>
    public class PsqlConnection : DbConnection
    {
        private string _connectionString;

        internal SQLiteConnection Inner { get; } = new SQLiteConnection();

        public override string ConnectionString
        {
            get { return _connectionString; }
            set
            {
                _connectionString = value;
                var given = new DbConnectionStringBuilder { ConnectionString = value };
                object database;
                given.TryGetValue("Database Name", out database);
                Inner.ConnectionString = new SQLiteConnectionStringBuilder
                    { DataSource = (string)database, FailIfMissing = true }.ToString();
            }
        }

        /// <summary>
        /// These report the SQLite connection's own values, such as SQLite's version, where the
        /// Pervasive provider reports the PSQL engine's.
        /// </summary>
        public override string Database => Inner.Database;
        public override string DataSource => Inner.DataSource;
        public override string ServerVersion => Inner.ServerVersion;
        public override ConnectionState State => Inner.State;
        public override void ChangeDatabase(string databaseName) => Inner.ChangeDatabase(databaseName);
        public override void Open() => Inner.Open();
        public override void Close() => Inner.Close();
        public override DataTable GetSchema() => Inner.GetSchema();
        public override DataTable GetSchema(string collectionName) => Inner.GetSchema(collectionName);
        public override DataTable GetSchema(string collectionName, string[] restrictionValues) => Inner.GetSchema(collectionName, restrictionValues);
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel) => Inner.BeginTransaction(isolationLevel);
        protected override DbCommand CreateDbCommand() => new PsqlCommand { Connection = this };

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }

    public class PsqlCommand : DbCommand
    {
        private readonly SQLiteCommand _inner = new SQLiteCommand();
        private PsqlConnection _connection;

        public override string CommandText { get => _inner.CommandText; set => _inner.CommandText = value; }
        public override int CommandTimeout { get => _inner.CommandTimeout; set => _inner.CommandTimeout = value; }
        public override CommandType CommandType { get => _inner.CommandType; set => _inner.CommandType = value; }
        public override bool DesignTimeVisible { get => _inner.DesignTimeVisible; set => _inner.DesignTimeVisible = value; }
        public override UpdateRowSource UpdatedRowSource { get => _inner.UpdatedRowSource; set => _inner.UpdatedRowSource = value; }
        protected override DbParameterCollection DbParameterCollection => _inner.Parameters;
        protected override DbTransaction DbTransaction { get => _inner.Transaction; set => _inner.Transaction = (SQLiteTransaction)value; }

        protected override DbConnection DbConnection
        {
            get { return _connection; }
            set
            {
                _connection = (PsqlConnection)value;
                _inner.Connection = _connection?.Inner;
            }
        }

        public override void Cancel() => _inner.Cancel();
        public override int ExecuteNonQuery() => _inner.ExecuteNonQuery();
        public override object ExecuteScalar() => _inner.ExecuteScalar();
        public override void Prepare() => _inner.Prepare();
        /// <summary>
        /// Parameters here are SQLiteParameter objects, and a transaction must be a
        /// SQLiteTransaction, unlike the Pervasive provider's own parameter and transaction types.
        /// </summary>
        protected override DbParameter CreateDbParameter() => _inner.CreateParameter();
        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior) => _inner.ExecuteReader(behavior);

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _inner.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
