namespace Wrapper
{
    public static class AppTrace
    {
        /// <summary>
        /// Writes one line to the trace listeners, prefixed with the module and level.
        /// </summary>
        public static void Trace(Module module, Level level, string message)
        {
            System.Diagnostics.Trace.WriteLine(module + " " + level + ": " + message);
        }
    }
}
