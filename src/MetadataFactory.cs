/*
 * Creates Metadata component instances from deployment configuration. The first GetInstance call
 * reads the implementation and optional observer class names, derives the wrapper type name and
 * loads both types under a lock; later calls skip that work. Each call then instantiates the
 * wrapper, applies host and port, runs OnInit with the credentials and attaches one observer
 * shared across all instances. BaseException errors pass through; any other failure is logged and
 * wrapped in MetadataException.
 */
using System;
using System.Diagnostics;
using System.Resources;

using BrariVan.Framework.Component;
using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Utility.Common.Logging;
using BrariVan.Utility.Common;
using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.Metadata
{
    [DebuggerNonUserCode()]
    public static class MetadataFactory
    {
        /// <summary>
        /// Set only after both types have loaded; a failed initialization leaves it false, so the
        /// next call tries again.
        /// </summary>
        private static bool _isInitialized = false;
        private static string _wrapperImplementationClass = null;
        private static Type _wrapperImplementationClassType = null;
        /// <summary>
        /// Created once, for the first instance that needs it, and handed to every later instance.
        /// </summary>
        private static AbstractMetadataObserver _observer = null;
        private static string _observerClass = null;
        private static Type _observerClassType = null;
        /// <summary>
        /// Guards the one-time type loading and the creation of the shared observer in GetInstance.
        /// </summary>
        private static object FactoryInitializationLock = new object();

        private static AbstractMetadataObserver Observer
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

        #region Initialization
        private static void InitializeDeploymentInformation()
        {
            _wrapperImplementationClass = Metadata.ConfigurationManager.DeploymentSpec.ImplementationClass;
            _observerClass = Metadata.ConfigurationManager.DeploymentSpec.ObserverClass;
        }

        /// <summary>
        /// Builds a new instance with null credentials just to ask it for its instance information.
        /// </summary>
        public static InstanceInformation GetInstanceInformation()
        {
            return GetInstance(null).GetInstanceInformation();
        }
        #endregion

        #region GetInstance
        public static Metadata GetInstance(SecurityCredentials credentials)
        {
            return GetInstance(ComponentInstanceType.Default, credentials, null, 0);
        }

        public static Metadata GetInstance(SecurityCredentials credentials, string host, int port)
        {
            return GetInstance(ComponentInstanceType.Default, credentials, host, port);
        }

        private static Metadata GetInstance(ComponentInstanceType requestedInstanceType, SecurityCredentials credentials, string host, int port)
        {
            try
            {
                #region Factory initialization
                // Double-checked: the outer test skips the lock once initialized, and the inner
                // one stops two threads that both passed it from loading the types twice.
                if (!_isInitialized)
                {
                    lock (FactoryInitializationLock)
                    {
                        if (!_isInitialized)
                        {
                            InitializeDeploymentInformation();

                            // Checked first because the split and substring below need a non-empty
                            // class name.
                            if (ValueUtility.IsEmptyOrNullString(_wrapperImplementationClass))
                            {
                                throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, "Implementation class not specified in configuration.");
                            }

                            string proxyProtocol = ComponentInstanceType.Wrapper.ToString();

                            BrariVan.Utility.Common.Stopwatch trackId = Log.TraceIn(Metadata.ServiceLoggingCategory);

                            string[] assemblyInfo = _wrapperImplementationClass.Split(',');
                            // Keeps the namespace of the configured class and only the assembly
                            // part after the first comma; e.g. "A.B.MetadataImpl, A.B" gives
                            // "A.B.Metadata" + proxyProtocol + ", A.B", dropping any parts after a
                            // second comma. A value with no comma or no dot throws here and is
                            // wrapped as a MetadataException below.
                            string assemblyName = String.Concat(assemblyInfo[0].Substring(0, assemblyInfo[0].LastIndexOf(".")), ".Metadata", proxyProtocol, ",", assemblyInfo[1]);
                            _wrapperImplementationClassType = Type.GetType(assemblyName);
                            if (_wrapperImplementationClassType == null)
                            {
                                throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, "Cannot load type: " + assemblyName);
                            }

                            // The observer class is optional; with no name configured, instances
                            // are created without an observer.
                            if (ValueUtility.IsNotEmptyOrNullString(_observerClass))
                            {
                                _observerClassType = Type.GetType(_observerClass);
                                if (_observerClassType == null)
                                {
                                    throw new ConfigurationException(ConfigurationErrorCode.ConfigurationBoostrapError, "Cannot load type: " + _observerClass);
                                }
                            }

                            // Reached only on success; a configuration error thrown above skips
                            // the trace-out.
                            Log.TraceOut(Metadata.ServiceLoggingCategory, trackId);

                            _isInitialized = true;
                        }
                    }
                }
                #endregion

                Metadata metadata = null;
                if (_wrapperImplementationClassType != null)
                {
                    #region Create instance
                    metadata = (Metadata)Activator.CreateInstance(_wrapperImplementationClassType);
                    // Host and port are applied only when given, so GetInstance(credentials),
                    // which passes null and 0, keeps the implementation's defaults.
                    if (ValueUtility.IsNotEmptyOrNullString(host))
                    {
                        metadata.Host = host;
                    }
                    if (port > 0)
                    {
                        metadata.Port = port;
                    }
                    // Runs after host and port are set and before the observer is attached; the
                    // credentials become OnInit's initData.
                    metadata.OnInit(credentials);
                    if (_observerClassType != null)
                    {
                        // One observer is created lazily and shared by all instances; the lock
                        // keeps concurrent first calls from each creating their own.
                        lock (FactoryInitializationLock)
                        {
                            if (Observer == null)
                            {
                                Observer = (AbstractMetadataObserver)Activator.CreateInstance(_observerClassType);
                            }
                        }
                        metadata.Observer = Observer;
                    }
                    #endregion
                }
                return metadata;
            }
            catch (BaseException)
            {
                // BaseException errors keep their own error code instead of being wrapped.
                throw;
            }
            catch (Exception e)
            {
                // Any other failure, such as a failed constructor in Activator.CreateInstance, is
                // logged here and rethrown as MetadataException with
                // ErrorCode.ComponentInitializationError.
                Log.Error(Metadata.ServiceLoggingCategory, e);
                throw new MetadataException(e, ErrorCode.ComponentInitializationError);
            }
        }
        #endregion
    }
}
