namespace Wrapper
{
    /// <summary>
    /// Managed face of a native comm system (USB, RS232, Ethernet, wireless) that detection runs on.
    /// </summary>
    public class WCommSystem
    {
        private unsafe CCommSystem* m_native;

        public unsafe WCommSystem(CCommSystem* native)
        {
            m_native = native;
        }

        public unsafe CCommSystem* GetNative()
        {
            return m_native;
        }
    }
}
