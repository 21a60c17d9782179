/*
 * Static data access over SQLite commands taken from a caller's DBSession. Retrieve and
 * RetrieveAll only build the SELECT and leave the row mapping to Read, where a NULL Name or Value
 * becomes a null string. Save writes one object keyed by its id. RetrieveVersion and
 * IncrementVersion keep a counter in MetadataVersion. No method opens or closes the session; the
 * caller owns it.
 */
using System;
using System.Collections.Generic;

using BrariVan.Core.DataAccess;
using BrariVan.Core.BOM.Metadata;
using Microsoft.Data.Sqlite;

namespace BrariVan.Core.Metadata
{
    /// <summary>
    /// Reads and writes the Metadata and MetadataVersion tables of Metadata.sql.
    /// </summary>
    public static class MetadataDAO
    {
        #region Public methods
        /// <summary>
        /// The object of that id, null where there is no row.
        /// </summary>
        public static BOM.Metadata.Metadata Retrieve(DBSession session, Object id)
        {
            // The id is passed as a parameter, so it is never spliced into the SQL text.
            SqliteCommand command = session.CreateCommand("SELECT Id, Name, Value FROM Metadata WHERE Id = @id");
            command.Parameters.AddWithValue("@id", id);
            List<BOM.Metadata.Metadata> found = Read(command);
            // If several rows match, only the first one read is returned.
            return found.Count == 0 ? null : found[0];
        }

        public static List<BOM.Metadata.Metadata> RetrieveAll(DBSession session)
        {
            // With no ORDER BY, rows come back in whatever order SQLite yields them.
            return Read(session.CreateCommand("SELECT Id, Name, Value FROM Metadata"));
        }

        /// <summary>
        /// Inserts the row, or updates it where its id is there already.
        /// </summary>
        public static void Save(DBSession session, BOM.Metadata.Metadata metadata)
        {
            // Every column takes the new values, so a null Name stores NULL instead of keeping the
            // old name.
            SqliteCommand command = session.CreateCommand("INSERT OR REPLACE INTO Metadata (Id, Name, Value) VALUES (@id, @name, @value)");
            command.Parameters.AddWithValue("@id", metadata.Id);
            // Microsoft.Data.Sqlite does not bind a null parameter value as SQL NULL, so null
            // strings are sent as DBNull.Value.
            command.Parameters.AddWithValue("@name", (object)metadata.Name ?? DBNull.Value);
            command.Parameters.AddWithValue("@value", (object)metadata.Value ?? DBNull.Value);
            command.ExecuteNonQuery();
        }

        /// <summary>
        /// The saved version, 0 where none is.
        /// </summary>
        public static int RetrieveVersion(DBSession session)
        {
            // ExecuteScalar reads the first row's Version and gives null when the table has no
            // row, which yields 0. SQLite returns integers as Int64, and Convert narrows them, for
            // example 2L to 2.
            object version = session.CreateCommand("SELECT Version FROM MetadataVersion").ExecuteScalar();
            return version == null ? 0 : Convert.ToInt32(version);
        }

        public static void IncrementVersion(DBSession session)
        {
            // The UPDATE runs first and raises any existing row. The INSERT adds Version 1 only
            // when the table is empty. Traced: empty goes to 1, then 1 goes to 2 with the insert
            // skipped. In the other order, an empty table would jump straight to 2.
            session.CreateCommand("UPDATE MetadataVersion SET Version = Version + 1; "
                + "INSERT INTO MetadataVersion (Version) SELECT 1 WHERE NOT EXISTS (SELECT 1 FROM MetadataVersion)").ExecuteNonQuery();
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Columns are read by position, so every SELECT passed here must list Id, Name and Value
        /// in that order.
        /// </summary>
        private static List<BOM.Metadata.Metadata> Read(SqliteCommand command)
        {
            List<BOM.Metadata.Metadata> found = new List<BOM.Metadata.Metadata>();
            using (SqliteDataReader reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    found.Add(new BOM.Metadata.Metadata
                    {
                        Id = reader.GetInt32(0),
                        Name = reader.IsDBNull(1) ? null : reader.GetString(1),
                        Value = reader.IsDBNull(2) ? null : reader.GetString(2)
                    });
                }
            }
            // No rows give an empty list, never null.
            return found;
        }
        #endregion
    }
}
