/*
 * Owns a native time stamper through a raw pointer and tears it down on Dispose. The native
 * destroy call runs first, then the memory is released through NativeFunctions.Delete. Only
 * Dispose(true) does this; Dispose(false) frees nothing.
 */
using System;
using System.Runtime.CompilerServices;

namespace CliUtil
{
    internal class NativeTimeStamper : IDisposable
    {
        private unsafe CTimeStamper* m_native;

        [SpecialName]
        public unsafe CTimeStamper* op_MemberSelection()
        {
            return this.m_native;
        }

        private unsafe void DisposeNative()
        {
            CTimeStamper* native = this.m_native;
            if (native != null)
            {
                NativeFunctions.DestroyTimeStamper(native);
                NativeFunctions.Delete((void*)native, 16u);
            }
            // Nulling the field makes a second Dispose skip both native calls.
            this.m_native = null;
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                this.DisposeNative();
            }
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
            this.Dispose(true);
        }

        private void InitializeNative()
        {
        }
    }
}
