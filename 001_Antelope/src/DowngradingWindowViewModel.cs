namespace Antelope
{
    /// <summary>
    /// Tells that the chosen file is older than what the hardware holds and that downgrades are
    /// not allowed by the preferences.
    /// </summary>
    public class DowngradingWindowViewModel : ViewModelBase
    {
        public DowngradingWindowViewModel(string hardwareName)
        {
            HardwareName = hardwareName;
        }

        public string HardwareName { get; private set; }
    }
}
