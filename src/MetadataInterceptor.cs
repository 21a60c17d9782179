/*
 * Implements Metadata by forwarding each data operation to an IMetadataSecureDelegator together
 * with the credentials saved in OnInit, calling the attached observer's Pre method before and Post
 * method after each call. Host and Port are fixed placeholders. Dispose notifies the delegator and
 * then clears the delegator, credentials and observer, so later data calls find no delegator.
 */
using System;

using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.Component;
using BrariVan.Utility.Common.Logging;
using BrariVan.Core.BOM.Metadata;

namespace BrariVan.Core.Metadata 
{
    [System.Diagnostics.DebuggerNonUserCode()]
    public class MetadataInterceptor : Metadata
    {
        #region Fields
        /// <summary>
        /// Static, so shared by all instances: after one release failure is logged, further release
        /// failures from any instance stay silent until a release succeeds.
        /// </summary>
        private static bool _logOnReleaseError = true;
        private static bool _logOnDisposeError = true;
        private SecurityCredentials _credentials = null;
        private IMetadataSecureDelegator _secureDelegator = null;
        private AbstractMetadataObserver _observer = null;
        #endregion

        #region Attributes
        /// <summary>
        /// Must be assigned before any data call, which uses it without a null check; OnInit,
        /// OnReinit, OnRegister and Dispose skip a missing delegator.
        /// </summary>
        public IMetadataSecureDelegator SecureDelegator
        {
            get
            {
                return _secureDelegator;
            }
            set
            {
                _secureDelegator = value;
            }
        }

        /// <summary>
        /// Always reports "N/A" and ignores writes, so a host passed to MetadataFactory has no
        /// effect here; Port likewise always reports -1.
        /// </summary>
        public override string Host
        {
            get
            {
                return "N/A";
            }

            set
            {
            }
        }

        public override int Port
        {
            get
            {
                return -1;
            }

            set
            {
            }
        }
        #endregion

        #region Public methods
        public override BOM.Metadata.Metadata GetMetadata(int metadataId)
        {
            // If the delegator throws, the Post callback is skipped; the same holds for every
            // forwarded method below.
            _observer?.PreGetMetadata(metadataId);
            BOM.Metadata.Metadata metadata = SecureDelegator.GetMetadata(_credentials, metadataId);
            _observer?.PostGetMetadata(metadataId);
            return metadata;
        }

    	public override bool IsValidMetadataId(int metadataId)
    	{
			_observer?.PreIsValidMetadataId(metadataId);
			bool result = SecureDelegator.IsValidMetadataId(_credentials, metadataId);
			_observer?.PostIsValidMetadataId(metadataId);
			return result;
    	}

        public override void Persist(DBSession dbSession)
        {
            _observer?.PrePersist(dbSession);
            SecureDelegator.Persist(_credentials, dbSession);
            _observer?.PostPersist(dbSession);
        }

        public override void Persist(DBSession dbSession, BOM.Metadata.Metadata metadata)
        {
            _observer?.PrePersist(dbSession, metadata);
            SecureDelegator.Persist(_credentials, dbSession, metadata);
            _observer?.PostPersist(dbSession, metadata);
        }

        public override int GetMetadataVersion()
        {
            _observer?.PreGetMetadataVersion();
            int version = SecureDelegator.GetMetadataVersion(_credentials);
            _observer?.PostGetMetadataVersion();
            return version;
        }

        public override BOM.Metadata.Metadata GetMetadataFromDatabase(DBSession session, object id)
        {
            _observer?.PreGetMetadataFromDatabase(session, id);
            BOM.Metadata.Metadata metadata = SecureDelegator.GetMetadataFromDatabase(_credentials,session, id);
            _observer?.PostGetMetadataFromDatabase(session, id);
            return metadata;
        }

        #region Lifecycle method implementations
        public override void OnInit(object initData)
        {
            // The cast throws for initData that is not SecurityCredentials; null passes and is
            // stored as null credentials, as MetadataFactory.GetInstanceInformation supplies.
            _credentials = (SecurityCredentials)initData;
            SecureDelegator?.OnInit(initData);
        }

        public override void OnReinit(object initData)
        {
            if (SecureDelegator != null)
            {
                SecureDelegator.OnReinit(initData);
            }
        }

        public override void OnDispose()
        {
            // Disposal goes through Dispose, so both paths release the delegator the same way.
            Dispose();
        }

        public override void OnRegister()
        {
            if (SecureDelegator != null)
            {
                SecureDelegator.OnRegister();
            }
        }

        public override void OnRelease()
        {
            try
            {
                // Without a delegator this throws, and the catch below turns that into a logged
                // warning like any other release failure.
                SecureDelegator.OnRelease();
                // A success re-enables the warning for the next failure.
                _logOnReleaseError = true;
            }
            catch (Exception e)
            {
                if (_logOnReleaseError)
                {
                    Log.Warn(Metadata.ServiceLoggingCategory, "Problems releasing Secure Delegator. Details: " + e.Message);
                    _logOnReleaseError = false;
                }
            }
        }

        public override void Dispose()
        {
        	try
        	{
                if (SecureDelegator != null)
                {
                    // Notifies the delegator through OnDispose rather than its
                    // IDisposable.Dispose.
                    SecureDelegator.OnDispose();
                    _logOnDisposeError = true;
                }
            }
            catch (Exception e)
            {
                if (_logOnDisposeError)
                {
                    Log.Warn(Metadata.ServiceLoggingCategory, "Problems disposing Secure Delegator. Details: " + e.Message);
                    _logOnDisposeError = false;
                }
            }
        	finally
        	{
            	// Runs even when OnDispose throws, so the instance drops its delegator,
            	// credentials and observer either way; a second Dispose only finds nulls.
            	SecureDelegator = null;
                _credentials = null;
                _observer = null;
        	}
        }

        public override InstanceInformation GetInstanceInformation()
        {
            return SecureDelegator.GetInstanceInformation();
        }
        #endregion

        public override AbstractMetadataObserver Observer
        {
            get
            {
                return _observer;
            }
            set
            {
                _observer = value;
            }
        }
        #endregion
    }
}
