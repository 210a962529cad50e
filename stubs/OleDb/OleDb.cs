// Stands in for the Jet OLE DB provider (System.Data.OleDb on Windows), which can't be had here:
// hands the SQL, as written, to SQLite on the file that the connection string names as Data Source.
using System.Data;
using Microsoft.Data.Sqlite;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        internal SqliteConnection _connection;

        public OleDbConnection(string connectionString)
        {
            string dataSource = null;
            foreach (string part in connectionString.Split(';'))
            {
                string[] keyValue = part.Split('=');
                if (keyValue[0].Trim() == "Data Source") dataSource = keyValue[1].Trim();
            }
            // Mode=ReadOnly: a missing file is an error, not a new empty database.
            _connection = new SqliteConnection("Data Source=" + dataSource + ";Mode=ReadOnly");
        }

        public void Open()
        {
            _connection.Open();
        }

        public void Close()
        {
            _connection.Close();
        }
    }

    public class OleDbCommand
    {
        private SqliteCommand _command;

        public OleDbCommand(string sql, OleDbConnection connection)
        {
            _command = new SqliteCommand(sql, connection._connection);
        }

        /// <summary>
        /// The CommandType set here is never passed on, so the SQL always runs as text, unlike
        /// OleDb, which honours StoredProcedure and TableDirect.
        /// </summary>
        public CommandType CommandType { get; set; }

        // Jet binds @names in the SQL in the order that the callers add them; SQLite binds them by name.
        public SqliteParameterCollection Parameters
        {
            get { return _command.Parameters; }
        }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(_command.ExecuteReader());
        }
    }

    public class OleDbDataReader
    {
        private SqliteDataReader _reader;

        internal OleDbDataReader(SqliteDataReader reader)
        {
            _reader = reader;
        }

        public bool Read()
        {
            return _reader.Read();
        }

        public object this[string name]
        {
            get { return _reader[name]; }
        }
    }
}
