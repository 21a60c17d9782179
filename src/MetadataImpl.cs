/*
 * Implements the component's operations over a dictionary of objects keyed by id. GetMetadata
 * first asks the database for its version. When that differs from _cacheVersion, UpdateCache
 * rebuilds the dictionary, either from the JSON cache file when the version file holds the same
 * number, or from every row, after which it rewrites both files. Writes go through Save, which
 * refuses non-administrators and raises the database version after writing, so every instance
 * reloads on its next GetMetadata. Objects that GetMetadata returns are remembered in _handedOut,
 * so Persist without an object writes back changes made to them in place. The lifecycle methods
 * only drop the dictionary, which forces a reload on next use; they keep _handedOut.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.Component;
using BrariVan.Core.BOM.Metadata;

namespace BrariVan.Core.Metadata
{
    /// <summary>
    /// The component's logic, behind the interceptor. Objects are read through a cache that
    /// follows the database's version and is kept in the files of MetadataConstants.
    /// </summary>
    public class MetadataImpl : IMetadataSecureDelegator
    {
        #region Fields
        /// <summary>
        /// Null means nothing is loaded yet. _cacheVersion counts only while this is non-null.
        /// </summary>
        private Dictionary<int, BOM.Metadata.Metadata> _cache = null;
        private int _cacheVersion = 0;
        /// <summary>
        /// Every object the cache handed out, by id; Persist(DBSession) writes them back.
        /// </summary>
        private Dictionary<int, BOM.Metadata.Metadata> _handedOut = new Dictionary<int, BOM.Metadata.Metadata>();
        #endregion

        #region Public methods
        public InstanceInformation GetInstanceInformation()
        {
            // The component name is fixed to "Metadata"; only the machine name varies.
            return new InstanceInformation("Metadata", Environment.MachineName);
        }

        public BOM.Metadata.Metadata GetMetadata(SecurityCredentials credentials, int metadataId)
        {
            // Ids below 1 are refused before the database is touched.
            if (!IsValidMetadataId(credentials, metadataId))
            {
                throw new MetadataException(MetadataErrorCode.InvalidId, metadataId);
            }
            // This opens its own session each time, so every GetMetadata queries the version even
            // when the cache is current.
            int version = GetMetadataVersion(credentials);
            if (version == 0)
            {
                // A version of 0 means MetadataVersion has no row, so nothing has ever been
                // persisted.
                throw new MetadataException(MetadataErrorCode.NoMetadataInfo);
            }
            try
            {
                UpdateCache(version);
            }
            catch (Exception e)
            {
                // Any file or database failure while loading is reported with the requested id.
                throw new MetadataException(e, MetadataErrorCode.ErrorUpdatingMetadataObject, metadataId);
            }
            // This is reached when a version exists but no rows were loaded.
            if (_cache.Count == 0)
            {
                throw new MetadataException(MetadataErrorCode.EmptyMetadataCache);
            }
            BOM.Metadata.Metadata metadata;
            // A missing id returns null, not an exception, and nothing is recorded for it.
            if (_cache.TryGetValue(metadataId, out metadata))
            {
                // The cache's own instance is stored, so a caller's edits to it also change the
                // cache, and Persist(credentials, session) later writes them.
                _handedOut[metadataId] = metadata;
            }
            return metadata;
        }

        public bool IsValidMetadataId(SecurityCredentials credentials, int metadataId)
        {
            // Only the lower bound is checked; the credentials are not used.
            return metadataId >= 1;
        }

        public void Persist(SecurityCredentials credentials, DBSession dbSession)
        {
            // This writes every object handed out since the instance was created, changed or not,
            // and it raises the version even when there are none.
            Save(credentials, dbSession, _handedOut.Values);
        }

        public void Persist(SecurityCredentials credentials, DBSession dbSession, BOM.Metadata.Metadata metadata)
        {
            // This object is not added to _handedOut.
            Save(credentials, dbSession, new BOM.Metadata.Metadata[] { metadata });
        }

        public int GetMetadataVersion(SecurityCredentials credentials)
        {
            try
            {
                // The version is always read on a session of its own, never on a caller's.
                using (DBSession session = OpenSession())
                {
                    return MetadataDAO.RetrieveVersion(session);
                }
            }
            catch (Exception e)
            {
                throw new MetadataException(e, MetadataErrorCode.NoMetadataVersion);
            }
        }

        public BOM.Metadata.Metadata GetMetadataFromDatabase(SecurityCredentials credentials, DBSession session, Object id)
        {
            // A using block with null is allowed, so ownSession is opened and disposed only when
            // the caller passes no session; a caller's session stays open.
            using (DBSession ownSession = session == null ? OpenSession() : null)
            {
                return MetadataDAO.Retrieve(session ?? ownSession, id);
            }
        }
        #endregion

        #region Lifecycle method implementations
        public void OnInit(Object initData)
        {
            // Dropping the dictionary makes the next GetMetadata reload it from the cache file or
            // the database.
            _cache = null;
        }

        public void OnReinit(Object initData)
        {
            _cache = null;
        }

        /// <summary>
        /// Brings the cache up to date, as at start-up; an empty database leaves it empty.
        /// </summary>
        public void OnRegister()
        {
            // A failure here surfaces as NoMetadataVersion from GetMetadataVersion, outside the
            // try below, so it is not rewrapped.
            int version = GetMetadataVersion(null);
            try
            {
                // Version 0 skips loading, which leaves _cache null.
                if (version > 0)
                {
                    UpdateCache(version);
                }
            }
            catch (Exception e)
            {
                throw new MetadataException(e, MetadataErrorCode.NoMetadataInfo);
            }
        }

        public void OnDispose()
        {
            _cache = null;
        }

        public void OnRelease()
        {
            _cache = null;
        }

        public void Dispose()
        {
            _cache = null;
        }
        #endregion

        #region Private methods
        private static DBSession OpenSession()
        {
            return new DBSession(Metadata.Configuration["ConnectionString"]);
        }

        /// <summary>
        /// Administrators only: writes the objects and raises the database's version by one.
        /// </summary>
        private static void Save(SecurityCredentials credentials, DBSession dbSession, IEnumerable<BOM.Metadata.Metadata> objects)
        {
            // Null credentials count as a non-administrator; the message is then given a null user
            // name.
            if (credentials == null || !credentials.IsAdministrator)
            {
                throw new MetadataException(MetadataErrorCode.NotAdminTryingToPersist, credentials == null ? null : credentials.UserName);
            }
            using (DBSession ownSession = dbSession == null ? OpenSession() : null)
            {
                DBSession session = dbSession ?? ownSession;
                foreach (BOM.Metadata.Metadata metadata in objects)
                {
                    MetadataDAO.Save(session, metadata);
                }
                // The version is raised once per Save, after all objects, on the same session. For
                // example, one Persist at version 1 leaves version 2.
                MetadataDAO.IncrementVersion(session);
            }
        }

        /// <summary>
        /// Where the cache held is not of that version, loads the cache file if the version file
        /// holds it, else reads every row from the database and writes both files.
        /// </summary>
        private void UpdateCache(int version)
        {
            // A loaded dictionary of the same version is reused with no file or database access.
            if (_cache != null && _cacheVersion == version)
            {
                return;
            }
            List<BOM.Metadata.Metadata> objects;
            // The version file is compared as trimmed text, so a file holding "2" followed by a
            // newline matches version 2.
            if (File.Exists(MetadataConstants.MetadataVersionFilePath)
                && File.ReadAllText(MetadataConstants.MetadataVersionFilePath).Trim() == version.ToString())
            {
                // The cache file is read only when the version file names this version.
                objects = JsonSerializer.Deserialize<List<BOM.Metadata.Metadata>>(File.ReadAllText(MetadataConstants.MetadataCacheFilePath));
            }
            else
            {
                using (DBSession session = OpenSession())
                {
                    objects = MetadataDAO.RetrieveAll(session);
                }
                // The cache file is written before the version file, so the version file names a
                // version only after its cache data is on disk.
                File.WriteAllText(MetadataConstants.MetadataCacheFilePath, JsonSerializer.Serialize(objects));
                File.WriteAllText(MetadataConstants.MetadataVersionFilePath, version.ToString());
            }
            // A new dictionary replaces the old one, so objects already in _handedOut may no
            // longer be the cache's instances. If an id appears twice, the last one wins.
            _cache = new Dictionary<int, BOM.Metadata.Metadata>();
            foreach (BOM.Metadata.Metadata metadata in objects)
            {
                _cache[metadata.Id] = metadata;
            }
            _cacheVersion = version;
        }
        #endregion
    }
}
