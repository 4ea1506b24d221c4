/*
 * Wraps a SciChart update suspender so that disposing the guard disposes the suspender. A null
 * suspender is simply ignored.
 */
namespace msclr
{
    using Abt.Controls.SciChart.Visuals;
    using System;

    internal class UpdateSuspenderGuard : IDisposable
    {
        private IUpdateSuspender m_handle;

        public UpdateSuspenderGuard(IUpdateSuspender _ptr)
        {
            m_handle = _ptr;
        }

        private void ReleaseHandle()
        {
            IUpdateSuspender handle = m_handle;
            if (handle != null)
            {
                ((IDisposable)handle).Dispose();
            }
        }

        private bool valid()
        {
            return m_handle != null;
        }

        protected virtual void Dispose(bool disposing)
        {
            // The suspender is released only on an explicit Dispose call, not from a finalizer.
            if (disposing)
            {
                ReleaseHandle();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
