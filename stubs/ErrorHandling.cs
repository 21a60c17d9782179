// Stand-in for the platform's framework (BrariVan.Framework.ErrorHandling), which can't be had here.
using System;
using System.Reflection;
using System.Runtime.Serialization;

namespace BrariVan.Framework.ErrorHandling
{
    /// <summary>
    /// Names the message of the error code held by the static field it marks.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class DefaultErrorMessageAttribute : Attribute
    {
        private readonly string _message;

        public DefaultErrorMessageAttribute(string message)
        {
            _message = message;
        }

        public string Message
        {
            get
            {
                return _message;
            }
        }
    }

    /// <summary>
    /// An error code; its message is the DefaultErrorMessage of the static field that holds it.
    /// </summary>
    public class ErrorCode
    {
        [DefaultErrorMessage("The component could not be initialized.")]
        public static readonly ErrorCode ComponentInitializationError = new ErrorCode("Framework.001");

        private readonly string _code;

        protected ErrorCode(string code)
        {
            _code = code;
        }

        /// <summary>
        /// The default message, formatted with the parameters; the code itself where no field holds it.
        /// </summary>
        internal string FormatMessage(object[] parameters)
        {
            for (Type type = GetType(); type != null; type = type.BaseType)
            {
                foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly))
                {
                    DefaultErrorMessageAttribute attribute = field.GetCustomAttribute<DefaultErrorMessageAttribute>();
                    if (attribute != null && ReferenceEquals(field.GetValue(null), this))
                    {
                        return String.Format(attribute.Message, parameters ?? new object[0]);
                    }
                }
            }
            return _code;
        }
    }

    /// <summary>
    /// The platform's exception: its Message is the message of its error code.
    /// </summary>
    [Serializable]
    public class BaseException : Exception
    {
        public BaseException()
        {
        }

        public BaseException(ErrorCode code, params object[] parameters)
            : base(code.FormatMessage(parameters))
        {
        }

        public BaseException(Exception wrappedException, ErrorCode code, params object[] parameters)
            : base(code.FormatMessage(parameters), wrappedException)
        {
        }

        public BaseException(Exception wrappedException)
            : base(wrappedException.Message, wrappedException)
        {
        }

#pragma warning disable SYSLIB0051
        protected BaseException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
#pragma warning restore SYSLIB0051
    }
}
