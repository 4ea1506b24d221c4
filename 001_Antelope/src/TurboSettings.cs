/*
 * Holds the saved turbo settings of one head: expected frequency, pulse count to stop after, and
 * whether it is selected. The view model treats a zero frequency or count as unset, and a default
 * instance starts selected.
 */
namespace Antelope
{
    public class TurboSettings
    {
        public int ExpectedFrequency;
        public int StopAfterCount;
        public bool Enabled;

        public TurboSettings()
        {
            ExpectedFrequency = 0;
            StopAfterCount = 0;
            Enabled = true;
        }

        public TurboSettings(TurboSettings source)
        {
            ExpectedFrequency = source.ExpectedFrequency;
            StopAfterCount = source.StopAfterCount;
            Enabled = source.Enabled;
        }

        public TurboSettings(int expectedFrequency, int stopAfterCount, bool enabled)
        {
            this.ExpectedFrequency = expectedFrequency;
            this.StopAfterCount = stopAfterCount;
            this.Enabled = enabled;
        }
    }
}
