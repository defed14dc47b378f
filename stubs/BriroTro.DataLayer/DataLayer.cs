// Stand-in for the maker's BriroTro.DataLayer: an Access database can't be opened here, so MSAccess
// runs the caller's own SQL on a SQLite file at the given path (dates stored as 'yyyy-MM-dd').
// DBSettings is the panel that edits the database settings.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace BriroTro.DataLayer
{
    public interface IDataLayer : IDisposable
    {
        bool TryOpen();
        IEnumerable<DataRow> Iterate(string sql);
        string Escape(DateTime value);
        void Close();
    }

    public class MSAccess : IDataLayer
    {
        private readonly string _path;
        private SQLiteConnection _connection;

        // The user name and read-only flag of an Access file mean nothing to the SQLite file.
        public MSAccess(string path, string user, bool readOnly)
        {
            _path = path;
        }

        public bool TryOpen()
        {
            if (!File.Exists(_path))
                return false;
            try
            {
                // The native library gets the path as given: its separators are made this system's.
                _connection = new SQLiteConnection("Data Source=" + _path.Replace('\\', Path.DirectorySeparatorChar));
                _connection.Open();
                return true;
            }
            catch (SQLiteException)
            {
                return false;
            }
        }

        public IEnumerable<DataRow> Iterate(string sql)
        {
            var table = new DataTable();
            using (var adapter = new SQLiteDataAdapter(sql, _connection))
                adapter.Fill(table);
            return table.Rows.Cast<DataRow>();
        }

        public string Escape(DateTime value)
        {
            return "'" + value.ToString("yyyy-MM-dd") + "'";
        }

        public void Close()
        {
            if (_connection != null)
                _connection.Close();
        }

        public void Dispose()
        {
            Close();
        }
    }

    public class DBSettings : UserControl
    {
        private readonly TextBox _serverPath = new TextBox(), _accessDB = new TextBox(), _sqlHost = new TextBox(), _sqlDatabase = new TextBox();
        private readonly CheckBox _useSQL = new CheckBox { Text = "Använd SQL Server", AutoSize = true };

        public event EventHandler ServerPathChanged, AccessDBChanged, SQLHostChanged, SQLDatabaseChanged, UseSQLChanged;

        public DBSettings()
        {
            var table = new TableLayoutPanel { ColumnCount = 2, Dock = DockStyle.Fill, AutoSize = true };
            foreach (var row in new[] { Tuple.Create("Sökväg", (Control) _serverPath), Tuple.Create("Access-databas", (Control) _accessDB),
                Tuple.Create("", (Control) _useSQL), Tuple.Create("SQL-server", (Control) _sqlHost), Tuple.Create("SQL-databas", (Control) _sqlDatabase) })
            {
                table.Controls.Add(new Label { Text = row.Item1, AutoSize = true });
                row.Item2.Dock = DockStyle.Fill;
                table.Controls.Add(row.Item2);
            }
            Controls.Add(table);
            _serverPath.TextChanged += (s, e) => ServerPathChanged?.Invoke(this, e);
            _accessDB.TextChanged += (s, e) => AccessDBChanged?.Invoke(this, e);
            _sqlHost.TextChanged += (s, e) => SQLHostChanged?.Invoke(this, e);
            _sqlDatabase.TextChanged += (s, e) => SQLDatabaseChanged?.Invoke(this, e);
            _useSQL.CheckedChanged += (s, e) => UseSQLChanged?.Invoke(this, e);
        }

        public string ServerPath { get { return _serverPath.Text; } set { _serverPath.Text = value; } }
        public string AccessDB { get { return _accessDB.Text; } set { _accessDB.Text = value; } }
        public string SQLHost { get { return _sqlHost.Text; } set { _sqlHost.Text = value; } }
        public string SQLDatabase { get { return _sqlDatabase.Text; } set { _sqlDatabase.Text = value; } }
        public bool UseSQL { get { return _useSQL.Checked; } set { _useSQL.Checked = value; } }
    }
}
