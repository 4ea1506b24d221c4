namespace CrtImplementationDetails
{
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Raised when the module's native part fails to initialise.
    /// </summary>
    [Serializable]
    internal class ModuleLoadException : Exception
    {
        public ModuleLoadException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        protected ModuleLoadException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
        }
    }
}
