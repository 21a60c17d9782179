using BrariVan.Core.DataAccess;
using BrariVan.Core.BOM.Metadata;

namespace BrariVan.Core.Metadata 
{
    /// <summary>
    /// Metadata observer
    /// </summary>
    [System.Diagnostics.DebuggerNonUserCode()]
    public abstract class AbstractMetadataObserver
    {
        /// <summary>
        /// Pre-method of <see cref="Metadata.GetMetadata"/>.
        /// </summary>
        public abstract void PreGetMetadata(int metadataId);

        /// <summary>
        /// Post-method of <see cref="Metadata.GetMetadata"/>.
        /// </summary>
        public abstract void PostGetMetadata(int metadataId);

        /// <summary>
        /// Pre-method of <see cref="Metadata.IsValidMetadataId"/>.
        /// </summary>
        public abstract void PreIsValidMetadataId(int metadataId);

        /// <summary>
        /// Post-method of <see cref="Metadata.IsValidMetadataId"/>.
        /// </summary>
        public abstract void PostIsValidMetadataId(int metadataId);

        /// <summary>
        /// Pre-method of <see cref="Metadata.Persist(DBSession)"/>.
        /// </summary>
        public abstract void PrePersist(DBSession dbSession);

        /// <summary>
        /// Post-method of <see cref="Metadata.Persist(DBSession)"/>.
        /// </summary>
        public abstract void PostPersist(DBSession dbSession);

        /// <summary>
        /// Pre-method of <see cref="Metadata.Persist(DBSession,BOM.Metadata.Metadata)"/>.
        /// </summary>
        public abstract void PrePersist(DBSession dbSession, BOM.Metadata.Metadata metadata);

        /// <summary>
        /// Post-method of <see cref="Metadata.Persist(DBSession,BOM.Metadata.Metadata)"/>.
        /// </summary>
        public abstract void PostPersist(DBSession dbSession, BOM.Metadata.Metadata metadata);

        /// <summary>
        /// Pre-method of <see cref="Metadata.GetMetadataVersion"/>.
        /// </summary>
        public abstract void PreGetMetadataVersion();

        /// <summary>
        /// Post-method of <see cref="Metadata.GetMetadataVersion"/>.
        /// </summary>
        public abstract void PostGetMetadataVersion();

        /// <summary>
        /// Pre-method of <see cref="Metadata.GetMetadataFromDatabase(DBSession,object)"/>.
        /// </summary>
        public abstract void PreGetMetadataFromDatabase(DBSession session, object id);

        /// <summary>
        /// Post-method of <see cref="Metadata.GetMetadataFromDatabase(DBSession,object)"/>.
        /// </summary>
        public abstract void PostGetMetadataFromDatabase(DBSession session, object id);
    }
}
