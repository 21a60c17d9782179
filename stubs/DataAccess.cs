// Stand-in for the platform's framework (BrariVan.Core.DataAccess), which can't be had here.
// The database is SQLite, through Microsoft.Data.Sqlite.
using System;

using Microsoft.Data.Sqlite;

namespace BrariVan.Core.DataAccess
{
    /// <summary>
    /// One open connection to the database that a connection string names; closes on Dispose.
    /// </summary>
    public class DBSession : IDisposable
    {
        private readonly SqliteConnection _connection;

        public DBSession(string connectionString)
        {
            _connection = new SqliteConnection(connectionString);
            _connection.Open();
        }

        public SqliteCommand CreateCommand(string commandText)
        {
            SqliteCommand command = _connection.CreateCommand();
            command.CommandText = commandText;
            return command;
        }

        public void Dispose()
        {
            _connection.Dispose();
        }
    }
}
