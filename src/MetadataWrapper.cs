using System;

namespace BrariVan.Core.Metadata
{
    /// <summary>
    /// The instance that MetadataFactory creates: the interceptor, forwarding to a new instance of
    /// the configured ImplementationClass.
    /// </summary>
    public class MetadataWrapper : MetadataInterceptor
    {
        #region Constructors
        public MetadataWrapper()
        {
            SecureDelegator = (IMetadataSecureDelegator)Activator.CreateInstance(Type.GetType(Metadata.ConfigurationManager.DeploymentSpec.ImplementationClass, true));
        }
        #endregion
    }
}
