// Stand-in for System.Data.SqlServerCe (SQL Server Compact, which runs on Windows alone): the
// members that Database and util call, handing the SQL on to SQLite through Mono.Data.Sqlite.
// SQLite's errors are raised as SqlCeException, as SQL Server Compact raises its own.
using System;
using Mono.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeException : Exception
    {
        public SqlCeException(SqliteException inner) : base(inner.Message, inner)
        {
        }

        internal static T Wrap<T>(Func<T> action)
        {
            try
            {
                return action();
            }
            catch (SqliteException e)
            {
                throw new SqlCeException(e);
            }
        }
    }

    public class SqlCeEngine
    {
        private readonly string connectionString;

        public SqlCeEngine(string connectionString)
        {
            this.connectionString = connectionString;
        }

        // SQLite makes the file when it is first opened.
        public void CreateDatabase()
        {
            // Opening an existing file succeeds here, so this stub gives no error for a database
            // that is already there. SQL Server Compact's CreateDatabase throws when the file
            // already exists.
            using (SqliteConnection conn = new SqliteConnection(connectionString))
            {
                SqlCeException.Wrap(() => { conn.Open(); return 0; });
            }
        }
    }

    public class SqlCeConnection
    {
        internal readonly SqliteConnection Connection;

        public SqlCeConnection(string connectionString)
        {
            Connection = new SqliteConnection(connectionString);
        }

        public void Open()
        {
            SqlCeException.Wrap(() => { Connection.Open(); return 0; });
        }

        public ConnectionState State
        {
            get { return Connection.State; }
        }

        public void Close()
        {
            Connection.Close();
        }

        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(null, this);
        }
    }

    public class SqlCeCommand : IDisposable
    {
        private readonly SqliteCommand command;

        public SqlCeCommand(string commandText, SqlCeConnection connection)
        {
            command = new SqliteCommand(commandText, connection.Connection);
        }

        public string CommandText
        {
            get { return command.CommandText; }
            set { command.CommandText = value; }
        }

        public int ExecuteNonQuery()
        {
            return SqlCeException.Wrap(command.ExecuteNonQuery);
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(SqlCeException.Wrap(command.ExecuteReader));
        }

        public void Dispose()
        {
            command.Dispose();
        }
    }

    public class SqlCeDataReader
    {
        private readonly SqliteDataReader reader;

        internal SqlCeDataReader(SqliteDataReader reader)
        {
            this.reader = reader;
        }

        public bool Read()
        {
            return SqlCeException.Wrap(reader.Read);
        }

        public object this[int ordinal]
        {
            get { return reader[ordinal]; }
        }

        public void Close()
        {
            reader.Close();
        }
    }

    public class SqlCeDataAdapter : IDisposable
    {
        private readonly SqliteDataAdapter adapter;

        public SqlCeDataAdapter(string selectCommandText, SqlCeConnection connection)
        {
            adapter = new SqliteDataAdapter(selectCommandText, connection.Connection);
        }

        public int Fill(DataSet dataSet, string srcTable)
        {
            return SqlCeException.Wrap(() => adapter.Fill(dataSet, srcTable));
        }

        public void Dispose()
        {
            adapter.Dispose();
        }
    }
}
