namespace Wrapper
{
    /// <summary>
    /// Holds the channel pointer it was given; nothing here frees it.
    /// </summary>
    public class WCalculationSettings
    {
        unsafe private CChannel* m_channel;

        public unsafe WCalculationSettings(CChannel* channel)
        {
            m_channel = channel;
        }
    }
}
