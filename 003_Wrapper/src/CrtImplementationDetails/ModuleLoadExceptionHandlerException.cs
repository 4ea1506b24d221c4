/*
 * Holds two exceptions at once: the primary one as InnerException and a second one in
 * NestedException. The second one is saved and restored with the serialized exception under the
 * key "NestedException". ToString prints both in framed sections after the type name and message.
 */
namespace CrtImplementationDetails
{
    using System;
    using System.Runtime.Serialization;
    using System.Security;

    [Serializable]
    internal class ModuleLoadExceptionHandlerException : ModuleLoadException
    {
        private const string formatString = "\n{0}: {1}\n--- Start of primary exception ---\n{2}\n--- End of primary exception ---\n\n--- Start of nested exception ---\n{3}\n--- End of nested exception ---\n";
        private Exception m_nestedException;

        protected ModuleLoadExceptionHandlerException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            // Reads the value that GetObjectData stores under the same key, so both keys must
            // match for a serialized exception to keep its second exception.
            NestedException = (Exception)info.GetValue("NestedException", typeof(Exception));
        }

        public ModuleLoadExceptionHandlerException(string message, Exception innerException, Exception nestedException)
            : base(message, innerException)
        {
            NestedException = nestedException;
        }

        public Exception NestedException
        {
            get { return m_nestedException; }
            set { m_nestedException = value; }
        }

        public override string ToString()
        {
            // A missing exception prints as an empty section, so the four format slots are always
            // filled.
            string inner = InnerException != null ? InnerException.ToString() : string.Empty;
            string nested = NestedException != null ? NestedException.ToString() : string.Empty;
            return string.Format(formatString,
                GetType(),
                Message ?? string.Empty,
                inner ?? string.Empty,
                nested ?? string.Empty);
        }

        [SecurityCritical]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // The base call comes first so that the message and inner exception are saved along
            // with the extra value.
            base.GetObjectData(info, context);
            info.AddValue("NestedException", NestedException, typeof(Exception));
        }
    }
}
