/*
 * Defines the backend that MetadataInterceptor forwards each metadata call to, with the caller's
 * SecurityCredentials as the first argument of every data operation, plus the lifecycle hooks the
 * interceptor relays.
 */
using System;

using BrariVan.Core.Credential;
using BrariVan.Framework.Component;
using BrariVan.Core.DataAccess;
using BrariVan.Core.BOM.Metadata;

namespace BrariVan.Core.Metadata 
{
    /// <summary>
    /// Disposable so its owner can release it, though MetadataInterceptor notifies it through
    /// OnDispose rather than Dispose when the interceptor is disposed.
    /// </summary>
    public interface IMetadataSecureDelegator : IDisposable
    {
        InstanceInformation GetInstanceInformation();
        BOM.Metadata.Metadata GetMetadata(SecurityCredentials credentials, int metadataId);
        bool IsValidMetadataId(SecurityCredentials credentials, int metadataId);
        void Persist(SecurityCredentials credentials, DBSession dbSession);
        void Persist(SecurityCredentials credentials, DBSession dbSession, BOM.Metadata.Metadata metadata);
        int GetMetadataVersion(SecurityCredentials credentials);
        BOM.Metadata.Metadata GetMetadataFromDatabase(SecurityCredentials credentials, DBSession session, Object id);
        void OnInit(Object initData);
        void OnReinit(Object initData);
        void OnRegister();
        void OnDispose();
        void OnRelease();
    }
}
