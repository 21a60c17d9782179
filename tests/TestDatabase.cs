/*
 * Sets up an isolated metadata store for the tests and records which observer hooks fire. The
 * static constructor of TestDatabase runs once, on first use of any of its members. It makes a
 * uniquely named temporary directory, points the cache root and the connection string there, and
 * saves the configuration with RecordingObserver as the observer. Reset then rebuilds the database
 * from Metadata.sql and deletes the cache files, so each test can start from an empty store.
 */
using System;
using System.Collections.Generic;
using System.IO;

using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Core.BOM.Metadata;

namespace BrariVan.Core.Metadata.Tests
{
    /// <summary>
    /// Points the component, once for the test assembly, at a temporary database made from
    /// Metadata.sql, a temporary cache root and the recording observer.
    /// </summary>
    internal static class TestDatabase
    {
        internal static readonly SecurityCredentials Admin = new SecurityCredentials { UserName = "ana", IsAdministrator = true };

        /// <summary>
        /// Unlike Admin, IsAdministrator is left at its default.
        /// </summary>
        internal static readonly SecurityCredentials User = new SecurityCredentials { UserName = "bob" };

        static TestDatabase()
        {
            // The Guid makes each test run use its own directory and database file.
            string root = Path.Combine(Path.GetTempPath(), "metadata-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(root);
            CacheConfigurationValues.ClientDataCacheRootPath = root;
            ConfigurationSection section = Metadata.Configuration;
            section["ConnectionString"] = "Data Source=" + Path.Combine(root, "Metadata.db");
            // The observer is named by assembly-qualified type name so it can be resolved from the
            // saved setting.
            section["ObserverClass"] = typeof(RecordingObserver).AssemblyQualifiedName;
            Metadata.SaveConfiguration(section);
        }

        /// <summary>
        /// An empty database at version 0, and no cache files.
        /// </summary>
        internal static DBSession Reset()
        {
            DBSession session = new DBSession(Metadata.Configuration["ConnectionString"]);
            // The schema script and the DELETE statements run as one command text, so the tables
            // exist before they are emptied.
            session.CreateCommand(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Metadata.sql"))
                + "DELETE FROM Metadata; DELETE FROM MetadataVersion;").ExecuteNonQuery();
            // File.Delete does not throw when the file is already absent.
            File.Delete(MetadataConstants.MetadataCacheFilePath);
            File.Delete(MetadataConstants.MetadataVersionFilePath);
            return session;
        }
    }

    public class RecordingObserver : AbstractMetadataObserver
    {
        /// <summary>
        /// Static, so entries from every observer instance collect in one list, in call order.
        /// </summary>
        internal static readonly List<string> Calls = new List<string>();

        public override void PreGetMetadata(int metadataId) { Calls.Add("PreGetMetadata " + metadataId); }
        public override void PostGetMetadata(int metadataId) { Calls.Add("PostGetMetadata " + metadataId); }
        public override void PreIsValidMetadataId(int metadataId) { }
        public override void PostIsValidMetadataId(int metadataId) { }
        public override void PrePersist(DBSession dbSession) { }
        public override void PostPersist(DBSession dbSession) { }
        public override void PrePersist(DBSession dbSession, BOM.Metadata.Metadata metadata) { }
        public override void PostPersist(DBSession dbSession, BOM.Metadata.Metadata metadata) { }
        public override void PreGetMetadataVersion() { }
        public override void PostGetMetadataVersion() { }
        public override void PreGetMetadataFromDatabase(DBSession session, object id) { }
        public override void PostGetMetadataFromDatabase(DBSession session, object id) { }
    }
}
