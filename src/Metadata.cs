/*
 * Declares the abstract metadata component contract: lookup, id validation, persistence and
 * version queries, component lifecycle hooks, and the Observer, Host and Port settings. Static
 * configuration and logging members are in the other part of this partial class. MetadataFactory
 * creates a configured subclass, sets Host, Port and Observer, and calls OnInit;
 * MetadataInterceptor implements the contract by forwarding to a secure delegator.
 */
using System;

using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.Component;
using BrariVan.Utility.CodeGeneration;
using BrariVan.Core.BOM.Metadata;

namespace BrariVan.Core.Metadata
{
    public abstract partial class Metadata : IComponent, IFrameworkComponent, IDisposable
    {

        #region Abstract methods

        /// <summary>
        /// Executes GetMetadata for Metadata
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract BOM.Metadata.Metadata GetMetadata(int metadataId);

        /// <summary>
        /// Checks to see if the metadataId is valid.
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract bool IsValidMetadataId(int metadataId);
        
        /// <summary>
        /// Executes Persist for Metadata
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract void Persist(DBSession dbSession);

        /// <summary>
        /// Override for persisting a metadata object
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract void Persist(DBSession dbSession, BOM.Metadata.Metadata metadata);
            
        /// <summary>
        /// Executes GetMetadataVersion for Metadata
        /// </summary>
        [ComponentMethodType("visible")]
        public abstract int GetMetadataVersion();

        /// <summary>
        /// Lifecycle hooks relayed to the backing implementation; in MetadataInterceptor, OnDispose
        /// simply runs Dispose, so both end the same way.
        /// </summary>
        public abstract void OnDispose();

        public abstract void OnInit(object initData);

        public abstract void OnReinit(object initData);

        public abstract void OnRegister();

        public abstract void OnRelease();

        public abstract InstanceInformation GetInstanceInformation();

        public abstract void Dispose();

        /// <summary>
        /// Receives a Pre and a Post callback around each data operation; MetadataFactory assigns
        /// one shared instance, after OnInit, only when an observer class is configured.
        /// </summary>
        public abstract AbstractMetadataObserver Observer
        {
            get;
            set;
        }

        /// <summary>
        /// MetadataFactory sets Host only for a non-empty value and Port only for a value above
        /// zero, so otherwise the subclass default stays in place.
        /// </summary>
        public abstract string Host
        {
            get;
            set;
        }

        public abstract int Port
        {
            get;
            set;
        }

        #endregion

        #region Other abstract methods

        /// <summary>
        /// Executes GetMetadataFromDatabase for Metadata
        /// </summary>
        public abstract BOM.Metadata.Metadata GetMetadataFromDatabase(DBSession session, object id);

        #endregion
    }
}
