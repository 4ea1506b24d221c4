/*
 * Flattens the instruments given into one list of rows for the diagnostics view to bind, with each
 * instrument's row followed by the rows of its heads. Each row carries the upgrade handle taken
 * from its instrument or head. UpgradeCommand is enabled only for a row that has such a handle.
 * Running it opens a modal upgrading window, owned by the window passed to the constructor.
 */
namespace Antelope
{
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Wrapper;

    /// <summary>
    /// The detected instruments and their heads with their hardware status; a row whose hardware
    /// offers an upgrade opens the upgrading window for it.
    /// </summary>
    public class DiagnosticsWindowViewModel : ViewModelBase
    {
        public class DiagnosticsItem
        {
            public string Caption { get; set; }
            public string SerialNumber { get; set; }
            public string Version { get; set; }
            public HardwareStatus Status { get; set; }
            public WInternalUpgrading Upgrading { get; set; }
        }

        private readonly Window _appWindow;

        public DiagnosticsWindowViewModel(Window window, List<InstrumentInfo> instruments)
        {
            _appWindow = window;
            Items = new List<DiagnosticsItem>();
            foreach (InstrumentInfo i in instruments)
            {
                // The cast uses "as", so an instrument upgrade object of any other type leaves the
                // row's Upgrading null and its upgrade disabled.
                Items.Add(new DiagnosticsItem() { Caption = i.TypeName, SerialNumber = i.DeviceSerialNumber, Version = i.DeviceVersion, Status = i.Status, Upgrading = i.Upgrading as WInternalUpgrading });
                // Heads of type Instrument stand for the instrument itself, as in the select window.
                foreach (HeadInfo h in i.Heads.Where(h => h.Type != HeadType.Instrument))
                {
                    Items.Add(new DiagnosticsItem() { Caption = h.Name, SerialNumber = h.SerialNumber, Status = h.Status, Upgrading = h.Upgrading });
                }
            }
            // A null or non-row parameter disables the command instead of failing the cast in the
            // execute action.
            UpgradeCommand = new RelayCommand(p => upgrade((DiagnosticsItem)p), p => p is DiagnosticsItem && ((DiagnosticsItem)p).Upgrading != null);
        }

        public List<DiagnosticsItem> Items { get; private set; }

        public ICommand UpgradeCommand { get; private set; }

        /// <summary>
        /// Run through the command, item.Upgrading is never null, because CanExecute checks it
        /// first.
        /// </summary>
        private void upgrade(DiagnosticsItem item)
        {
            UpgradingWindow dialog = new UpgradingWindow();
            dialog.Owner = _appWindow;
            dialog.DataContext = new UpgradingWindowViewModel(_appWindow, item.Upgrading);
            dialog.ShowDialog();
        }
    }
}
