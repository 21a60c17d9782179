/*
 * Provides the deployment specification and the extra configuration object for the Metadata
 * component, each built on first read and then kept by the manager instance. Both constructors are
 * internal, so code outside this assembly obtains the manager through
 * Metadata.ConfigurationManager rather than constructing one.
 */
using BrariVan.Core.Configuration;

namespace BrariVan.Core.Metadata
{
    [System.Diagnostics.DebuggerNonUserCode()]
    public class OtherMetadataConfiguration : OtherComponentConfiguration
    {
        #region Constructors
        /// <summary>
        /// Binds the base configuration to the component key shared by every other configuration
        /// member of this component.
        /// </summary>
        internal OtherMetadataConfiguration() :
            base("BrariVan.Core.Metadata")
        {
        }
        #endregion
    }

    [System.Diagnostics.DebuggerNonUserCode()]
    public class MetadataConfigurationManager
    {
        #region Fields
        private ComponentDeploymentSpec _componentDeploymentSpec;
        private OtherMetadataConfiguration _otherMetadataConfiguration;
        #endregion

        #region Constructors
        internal MetadataConfigurationManager()
        {
        }
        #endregion

        #region Attributes
        /// <summary>
        /// MetadataFactory reads ImplementationClass and ObserverClass from this spec while it
        /// initializes, to decide which wrapper and observer types to load.
        /// </summary>
        public virtual ComponentDeploymentSpec DeploymentSpec
        {
            get
            {
                if (_componentDeploymentSpec == null)
                {
                    _componentDeploymentSpec = new ComponentDeploymentSpec("BrariVan.Core.Metadata");
                }
                return _componentDeploymentSpec;
            }
        }

        /// <summary>
        /// Gets the Other Component configuration within the configuration.
        /// </summary>
        public virtual OtherMetadataConfiguration OtherConfiguration
        {
            get
            {
                // Created on first access; every later read through this manager returns the same
                // object.
                if (_otherMetadataConfiguration == null)
                {
                    _otherMetadataConfiguration = new OtherMetadataConfiguration();
                }
                return _otherMetadataConfiguration;
            }
        }
        #endregion

        #region Public methods
        /// <summary>
        /// Writes the configuration within the ConfigurationSection to the component's configuration file.
        /// </summary>
        /// <param name="componentRootSection">Component Configuration Section</param>
        public void SaveConfiguration(ConfigurationSection componentRootSection)
        {
            // Same write as Metadata.SaveConfiguration, under the same component key, so either
            // entry point updates one stored section.
            RampComponentConfiguration.SaveComponentConfiguration("BrariVan.Core.Metadata", componentRootSection);
        }
        #endregion
    }
}
