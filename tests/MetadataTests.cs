/*
 * Tests the component end to end through MetadataFactory. Each test starts from the database that
 * TestDatabase.Reset returns and disposes that session afterwards. The tests cover persisting and
 * reading, reloading the cache when another instance raises the version, writing back objects
 * changed in place, refusing non-administrators, refusing bad ids and an empty database, observer
 * calls, and logging on release.
 */
using System;
using System.IO;

using BrariVan.Core.DataAccess;
using BrariVan.Core.BOM.Metadata;
using BrariVan.Framework.Component;
using Xunit;

namespace BrariVan.Core.Metadata.Tests
{
    public class MetadataTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so Reset runs before every test.
        /// </summary>
        private readonly DBSession _session = TestDatabase.Reset();

        public void Dispose()
        {
            _session.Dispose();
        }

        private static BOM.Metadata.Metadata Object(int id, string name, string value)
        {
            return new BOM.Metadata.Metadata { Id = id, Name = name, Value = value };
        }

        [Fact]
        public void AdministratorPersistsAndReads()
        {
            Metadata metadata = MetadataFactory.GetInstance(TestDatabase.Admin);
            metadata.Persist(_session, Object(1, "colour", "red"));
            // Each Persist raises the version by one: 1 here, then 2.
            Assert.Equal(1, metadata.GetMetadataVersion());
            metadata.Persist(_session, Object(2, "size", "large"));
            Assert.Equal(2, metadata.GetMetadataVersion());

            Assert.Equal("red", metadata.GetMetadata(1).Value);
            Assert.Equal("size", metadata.GetMetadata(2).Name);
            // Id 3 is valid but has no row, so the result is null rather than an exception.
            Assert.Null(metadata.GetMetadata(3));
            Assert.Equal("large", metadata.GetMetadataFromDatabase(_session, 2).Value);
            Assert.Null(metadata.GetMetadataFromDatabase(_session, 9));

            InstanceInformation information = MetadataFactory.GetInstanceInformation();
            Assert.Equal("Metadata", information.ComponentName);
            Assert.Equal(Environment.MachineName, information.MachineName);
        }

        [Fact]
        public void CacheFollowsTheDatabaseVersion()
        {
            Metadata first = MetadataFactory.GetInstance(TestDatabase.Admin);
            first.Persist(_session, Object(1, "colour", "red"));
            Assert.Equal("red", first.GetMetadata(1).Value);

            // The second instance's Persist raises the version to 2. The first instance's cache,
            // loaded at 1, no longer matches, and since the version file still holds "1" it
            // reloads from the database.
            MetadataFactory.GetInstance(TestDatabase.Admin).Persist(_session, Object(1, "colour", "blue"));
            Assert.Equal("blue", first.GetMetadata(1).Value);
            // After that reload the version file holds exactly "2", and the cache file was
            // rewritten with the new value.
            Assert.Equal("2", File.ReadAllText(MetadataConstants.MetadataVersionFilePath));
            Assert.Contains("blue", File.ReadAllText(MetadataConstants.MetadataCacheFilePath));
        }

        [Fact]
        public void PersistWritesBackObjectsChangedInPlace()
        {
            Metadata metadata = MetadataFactory.GetInstance(TestDatabase.Admin);
            metadata.Persist(_session, Object(1, "colour", "red"));
            // The returned object is the cached instance, so editing it is enough for
            // Persist(_session) to write it back, which raises version 1 to 2.
            metadata.GetMetadata(1).Value = "green";
            metadata.Persist(_session);

            Assert.Equal("green", metadata.GetMetadataFromDatabase(_session, 1).Value);
            Assert.Equal(2, metadata.GetMetadataVersion());
            // The new instance sees version 2 while the version file holds "1", so it reads the
            // database and finds "green"; null credentials are enough for reads.
            Assert.Equal("green", MetadataFactory.GetInstance(null).GetMetadata(1).Value);
        }

        [Fact]
        public void OnlyAdministratorsPersist()
        {
            MetadataFactory.GetInstance(TestDatabase.Admin).Persist(_session, Object(1, "colour", "red"));

            MetadataException e = Assert.Throws<MetadataException>(() => MetadataFactory.GetInstance(TestDatabase.User).Persist(_session, Object(1, "colour", "blue")));
            // The message carries the user name of TestDatabase.User.
            Assert.Equal("User bob is not an Admin and therefore cannot change metadata values.", e.Message);
            Assert.Throws<MetadataException>(() => MetadataFactory.GetInstance(null).Persist(_session));
            Assert.Equal("red", MetadataFactory.GetInstance(TestDatabase.User).GetMetadataFromDatabase(_session, 1).Value);
            // The refused calls wrote nothing, so the version stays at 1.
            Assert.Equal(1, MetadataFactory.GetInstance(TestDatabase.User).GetMetadataVersion());
        }

        [Fact]
        public void IdsAndAnEmptyDatabaseAreRefused()
        {
            Metadata metadata = MetadataFactory.GetInstance(TestDatabase.User);
            Assert.False(metadata.IsValidMetadataId(0));
            Assert.True(metadata.IsValidMetadataId(1));
            MetadataException e = Assert.Throws<MetadataException>(() => metadata.GetMetadata(0));
            Assert.Equal("0 is not a valid metadata id. The id for metadata must be greater than or equal to 1", e.Message);

            // The database is empty, so the version is 0 and GetMetadata fails with the
            // NoMetadataInfo message.
            Assert.Equal(0, metadata.GetMetadataVersion());
            e = Assert.Throws<MetadataException>(() => metadata.GetMetadata(1));
            Assert.Equal("Failure populating the metadata cache", e.Message);
        }

        [Fact]
        public void ObserverHearsPreAndPost()
        {
            // Calls is static and shared across tests, so it is cleared first.
            RecordingObserver.Calls.Clear();
            Assert.Throws<MetadataException>(() => MetadataFactory.GetInstance(TestDatabase.User).GetMetadata(4));
            MetadataFactory.GetInstance(TestDatabase.Admin).Persist(_session, Object(4, "colour", "red"));
            MetadataFactory.GetInstance(TestDatabase.User).GetMetadata(4);
            // The first GetMetadata fails on the empty database, so only its Pre call is recorded;
            // the second, after the write, records both Pre and Post.
            Assert.Equal(new[] { "PreGetMetadata 4", "PreGetMetadata 4", "PostGetMetadata 4" }, RecordingObserver.Calls);
        }

        [Fact]
        public void ReleaseAfterDisposeLogsOnce()
        {
            Metadata metadata = MetadataFactory.GetInstance(TestDatabase.Admin);
            metadata.Dispose();
            TextWriter error = Console.Error;
            StringWriter log = new StringWriter();
            // Console.Error is redirected to capture the log and restored in finally, so later
            // tests write to the real stream.
            Console.SetError(log);
            try
            {
                metadata.OnRelease();
                metadata.OnRelease();
            }
            finally
            {
                Console.SetError(error);
            }
            // After Dispose, the first OnRelease logs one line and the second logs nothing.
            Assert.Single(log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries));
            Assert.Contains("Problems releasing Secure Delegator", log.ToString());
        }
    }
}
