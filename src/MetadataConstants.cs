using System.IO;

using BrariVan.Utility.Common;
using BrariVan.Core.Configuration;
using BrariVan.Core.BOM.Metadata;

namespace BrariVan.Core.Metadata
{
    /// <summary>
    /// Configuration information exposed to other applications and components.
    /// </summary>
    public static class MetadataConstants
    {
        #region Constants
        /// <summary>
        /// The directory, under the client data cache root, that holds the metadata cache files.
        /// </summary>
        private const string MetadataCacheDirectory = "MetadataCache";
        private const string MetadataCacheFileName = "MetadataCache.dat";
        private const string MetadataVersionFileName = "MetadataVersion.dat";
        #endregion

        #region Fields
        private static string _metadataCacheFilePath;
        private static string _metadataVersionFilePath;
        #endregion

        #region Constructor
        /// <summary>
        /// Runs once, on first use of the class; it creates the cache directory if it is missing,
        /// so a failure here surfaces as a type initialization error.
        /// </summary>
        static MetadataConstants()
        {
            // Every path depends on ClientDataCacheRootPath, so that value must be set before any
            // member of this class is touched.
            string metadataCachePath = Path.Combine(CacheConfigurationValues.ClientDataCacheRootPath, MetadataCacheDirectory);
            if (!Directory.Exists(metadataCachePath))
            {
                Directory.CreateDirectory(metadataCachePath);
            }
            // Both files share one directory; for example, with a root of C:\Data the cache file
            // becomes C:\Data\MetadataCache\MetadataCache.dat.
            _metadataCacheFilePath = Path.Combine(metadataCachePath, MetadataCacheFileName);
            _metadataVersionFilePath = Path.Combine(metadataCachePath, MetadataVersionFileName);
        }
        #endregion

        #region Attributes
        /// <summary>
        /// The path where metadata cache file should be stored.
        /// </summary>
        public static string MetadataCacheFilePath
        {
            get
            {
                return _metadataCacheFilePath;
            }
        }

        /// <summary>
        /// The path where metadata version file should be stored.
        /// </summary>
        public static string MetadataVersionFilePath
        {
            get
            {
                return _metadataVersionFilePath;
            }
        }
        #endregion
    }
}
