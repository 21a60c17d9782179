/*
 * Holds the static configuration and logging members of the Metadata component, all keyed by the
 * component name "BrariVan.Core.Metadata". The logging category, configuration manager and default
 * section are created on first read and then reused, while the current and remote sections are
 * fetched from RampComponentConfiguration on every read. The save methods write back under the
 * same key the getters read from.
 */
using System;

using BrariVan.Core.Configuration;
using BrariVan.Core.Credential;
using BrariVan.Core.DataAccess;
using BrariVan.Framework.ErrorHandling;
using BrariVan.Framework.Component;
using BrariVan.Utility.Common.Logging;
using BrariVan.Utility.CodeGeneration;
using BrariVan.Core.BOM.Metadata;

namespace BrariVan.Core.Metadata
{
    [ComponentName("Metadata")]
    [ComponentType("Component")]
    [DAOMethod("Metadata", "MetadataDAO.Retrieve(DBSession,Object)", "GetMetadataFromDatabase")]
    public partial class Metadata
    {

        #region Fields

        private static LoggingCategory _serviceLoggingCategory = null;

        private static MetadataConfigurationManager _configurationManager = null;

        private static ConfigurationSection _componentConfigurationDefault = null;

        #endregion

        #region Attributes

        /// <summary>
        /// Shared category for the trace, error and warning logs written by MetadataFactory and
        /// MetadataInterceptor.
        /// </summary>
        public static LoggingCategory ServiceLoggingCategory
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                if (_serviceLoggingCategory == null)
                {
                    _serviceLoggingCategory = new LoggingCategory("Metadata");
                }
                return _serviceLoggingCategory;
            }
        }

        /// <summary>
        /// Its DeploymentSpec supplies the implementation and observer class names that
        /// MetadataFactory reads during its one-time initialization.
        /// </summary>
        public static MetadataConfigurationManager ConfigurationManager
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                if (_configurationManager == null)
                {
                    _configurationManager = new MetadataConfigurationManager();
                }
                return _configurationManager;
            }
        }

        public static ConfigurationSection Configuration
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // Not cached: each read asks RampComponentConfiguration again, unlike
                // ConfigurationDefault below.
                return RampComponentConfiguration.GetComponentConfiguration("BrariVan.Core.Metadata");
            }
        }

        public static ConfigurationSection RemoteConfiguration
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return RampComponentConfiguration.GetComponentRemoteConfiguration("BrariVan.Core.Metadata");
            }
        }

        public static ConfigurationSection ConfigurationDefault
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                // Cached only once non-null; if the lookup returns null, the next read repeats it.
                if (_componentConfigurationDefault == null)
                {
                    _componentConfigurationDefault = RampComponentConfiguration.GetComponentConfigurationDefault("BrariVan.Core.Metadata");
                }
                return _componentConfigurationDefault;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Writes under the same component key that Configuration reads from;
        /// MetadataConfigurationManager.SaveConfiguration makes the identical call.
        /// </summary>
        public static void SaveConfiguration(ConfigurationSection componentConfiguration)
        {
            RampComponentConfiguration.SaveComponentConfiguration("BrariVan.Core.Metadata", componentConfiguration);
        }

        /// <summary>
        /// Counterpart of RemoteConfiguration, writing the remote section under the same component
        /// key.
        /// </summary>
        public static void SaveRemoteConfiguration(ConfigurationSection componentConfiguration)
        {
            RampComponentConfiguration.SaveComponentRemoteConfiguration("BrariVan.Core.Metadata", componentConfiguration);
        }

        #endregion

    }

}
