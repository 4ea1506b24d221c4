/*
 * Callbacks an implementer receives during instrument detection: preload progress and failure,
 * per-system and per-device steps, each instrument found, and completion.
 */
namespace Wrapper
{
    public interface IInstrumentsDetectCallback
    {
        void PreloadBegin();
        void PreloadEnd();
        void PreloadFailure(string errorMessage);
        void InitialisationFailed(string systemName, string errorMessage);
        void SystemsDone();
        void BeginSystem(bool searchIndividually);
        void BeginDevice(string name);
        void InstrumentFound(InstrumentInfo instrument);
        void DeviceNotFound();
        void PairingRetry();

        /// <summary>
        /// Because Result is nested, code outside the interface names it
        /// IInstrumentsDetectCallback.Result.
        /// </summary>
        public enum Result
        {
            ok = 0,
            failed = 1,
            needConfigure = 2,
            canceled = 3,
        }
    }
}
