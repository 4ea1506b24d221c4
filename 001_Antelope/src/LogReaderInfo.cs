using Wrapper;

namespace Antelope
{
    /// <summary>
    /// One report of the log reader: its state, with a count (lines read so far, or the line in
    /// error) and a text where the state needs them.
    /// </summary>
    public class LogReaderInfo
    {
        public LogReaderInfo(LogError enumVal)
        {
            EnumVal = enumVal;
        }

        public LogReaderInfo(LogError enumVal, int intVal, string stringVal)
            : this(enumVal)
        {
            IntVal = intVal;
            StringVal = stringVal;
        }

        public LogError EnumVal { get; private set; }
        public int IntVal { get; private set; }
        public string StringVal { get; private set; }
    }
}
