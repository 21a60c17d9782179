/*
 * Defines the serializable exception for the Metadata component; its constructors pass error
 * codes, message parameters and inner exceptions on to BaseException, and MetadataFactory uses it
 * to wrap unexpected initialization failures.
 */
using System;
using System.Runtime.Serialization;
using System.Diagnostics;

using BrariVan.Framework.ErrorHandling;

namespace BrariVan.Core.Metadata 
{
    [DebuggerNonUserCode()]
    [Serializable()]
    public class MetadataException : BaseException 
	{
		#region Constructors
		public MetadataException() 
		{
		}

        public MetadataException(ErrorCode code, params object[] parameters)
            : base(code, parameters) 
		{
        }

		public MetadataException(Exception wrappedException, ErrorCode code, params object[] parameters) 
			: base(wrappedException, code, parameters) 
		{
		}
        
		public MetadataException(Exception wrappedException ) : base(wrappedException) 
		{
		}

		/// <summary>
		/// Lets the exception be rebuilt after serialization, as a [Serializable] exception type
		/// requires.
		/// </summary>
		protected MetadataException(SerializationInfo info,StreamingContext context) : base (info,context) 
		{        
		}
		#endregion
	}
}
