using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.Metadata
{
	/// <summary>
	/// Describes metadata related error codes
	/// </summary>
	public sealed class MetadataErrorCode : ErrorCode
	{
		/// <summary>
		/// NoMetadataInfo indicates cache of metadata in may have not been correctly 
		/// populated, more specifically there is no MetadataVersion data
		/// </summary>
		[DefaultErrorMessageAttribute("Failure populating the metadata cache")]
		public static readonly MetadataErrorCode NoMetadataInfo = new MetadataErrorCode("Core.Metadata.001");
		/// <summary>
		/// InvalidId indicates the metadata Id that was provided is not valid
		/// </summary>
		[DefaultErrorMessageAttribute("{0} is not a valid metadata id. The id for metadata must be greater than or equal to 1")]
		public static readonly MetadataErrorCode InvalidId = new MetadataErrorCode("Core.Metadata.002");
		/// <summary>
		/// NotAdminTryingToPersist indicates that someone has tried to persist (change) metadata
		/// fields without being an Administrator
		/// </summary>
		[DefaultErrorMessageAttribute("User {0} is not an Admin and therefore cannot change metadata values.")]
		public static readonly MetadataErrorCode NotAdminTryingToPersist = new MetadataErrorCode("Core.Metadata.003");
		/// <summary>
		/// The Metadata Cache might have not been initialized during startup.
		/// </summary>
		[DefaultErrorMessageAttribute("The Metadata cache is empty.")]
		public static readonly MetadataErrorCode EmptyMetadataCache = new MetadataErrorCode("Core.Metadata.004");
        /// <summary>
        /// Occurs when the the metadata cache is not up to date and the auto sync fails.
        /// </summary>
        [DefaultErrorMessageAttribute("Error updating metadata object of id: {0}.")]
        public static readonly MetadataErrorCode ErrorUpdatingMetadataObject = new MetadataErrorCode("Core.Metadata.005");
        /// <summary>
        /// The method GetMetadataVersion return the metadata version or the value 0 if is no version saved at the database (Be sure to see If the user have enough permission to get the metadata version)
        /// </summary>
        [DefaultErrorMessageAttribute("Could not retrive the metadata version.")]
        public static readonly MetadataErrorCode NoMetadataVersion = new MetadataErrorCode("Core.Metadata.006");
     	/// <summary>
     	/// The constructor is private, so the fixed set of codes declared above is the only set
     	/// that exists.
     	/// </summary>
     	private MetadataErrorCode(string code):base(code)
		{
		}
	}
}
