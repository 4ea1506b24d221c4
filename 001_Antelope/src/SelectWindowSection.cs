/*
 * Groups device rows under a title and keeps a section-level check box in step with them. The
 * three constructors fill Devices from a list of instruments, from placeholder names, or from the
 * non-instrument heads of one instrument. Each constructor recomputes the section's selection once
 * all rows exist. Setting IsSelected pushes the value to the selectable rows with their callbacks
 * suppressed, then recomputes the section's selection once. SelectedHeads and Heads expose the
 * heads chosen and the heads available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using Wrapper;
using System.Windows.Controls;
using System.Windows.Input;

namespace Antelope
{
    public class SelectWindowSection : ViewModelBase
    {
        public string Title { get; private set; }
        public string Subtitle { get; private set; }
        public string MoreInfo { get; private set; }
        public string TitleLinkText { get; private set; }
        public string TitleLinkInfo { get; private set; }
        public ICommand TitleLinkCommand { get; private set; }
        public ICommand Configure { get; private set; }

        /// <summary>
        /// True only while the IsSelected setter is pushing a value to the rows, so each row's
        /// callback returns early instead of recomputing in the middle of the loop.
        /// </summary>
        private bool _isSelecting = false;
        private bool _isSelected = false;
        public bool IsSelected
        {
            get { return _isSelected; }
            // Rows with CanSelect false keep their own value. The stored flag is then recomputed
            // rather than set to value, so checking a section that has no selectable rows leaves
            // it unchecked.
            set
            {
                _isSelecting = true;
                foreach (var d in Devices.Where(d => d.CanSelect))
                {
                    d.IsSelected = value;
                }
                _isSelecting = false;
                UpdateIsSelected();
            }
        }

        private string _calibrationDue;
        public string CalibrationDue
        {
            get { return _calibrationDue; }
            private set { _calibrationDue = value;
                          CalibrationNeeded = CalibrationDue != string.Empty;
            }
        }
        public bool CalibrationNeeded { get; private set; }

        public void UpdateIsSelected()
        {
            if (_isSelecting)
            {
                return;
            }
            // Selected when at least one selectable row is selected: three rows where only a
            // locked, already-open head is checked give false. The change notice fires only when
            // the result differs from the stored value.
            bool isSelected = Devices.Any(d=> d.CanSelect && d.IsSelected);
            if(_isSelected != isSelected)
            {
                _isSelected = isSelected;
                OnPropertyChanged("IsSelected");
            }
        }

        public ObservableCollection<SelectWindowDevice> Devices { get; private set; }

        public SelectWindowSection(string title,
            IEnumerable<InstrumentInfo> instruments,
            IList<HeadInfo.HeadPtr> selectedHeads,
            SelectWindowViewModel.SelectWindowActions actions)
        {
            // Created before any row is added because each row's constructor assigns IsSelected,
            // which calls UpdateIsSelected and reads Devices.
            this.Devices = new ObservableCollection<SelectWindowDevice>();
            this.Title = title;
            foreach (InstrumentInfo i in instruments)
            {
                Devices.Add(new SelectWindowDevice(this, i, selectedHeads, actions));
            }
            // Recomputes over the full list, since the callbacks made during construction saw only
            // the rows added so far.
            UpdateIsSelected();
        }

        public SelectWindowSection(string title,
            IEnumerable<string> instruments)
        {
            this.Devices = new ObservableCollection<SelectWindowDevice>();
            this.Title = title;
            foreach (string i in instruments)
            {
                Devices.Add(new SelectWindowDevice(this, i));
            }
            UpdateIsSelected();
        }

        /// <summary>
        /// An instrument that needs a load gets a Device Tools link, any other non-OK status gets
        /// the subtitle "Failed", and an OK instrument shows its serial number.
        /// </summary>
        public SelectWindowSection(InstrumentInfo instrument,
            IList<HeadInfo.HeadPtr> selectedHeads,
            SelectWindowViewModel.SelectWindowActions actions)
        {
            this.Devices = new ObservableCollection<SelectWindowDevice>();
            this.Title = instrument.TypeName;
            if (instrument.Status == HardwareStatus.NeedsLoad)
            {
                this.TitleLinkText = "Upgrade required";
                this.TitleLinkInfo = "Click for Device Tools";
                this.TitleLinkCommand = actions.DiagnosticsCommand;
            }
            else if (instrument.Status != HardwareStatus.OK)
            {
                this.Subtitle = "Failed";
            }
            else
            {
                this.Subtitle = "(s/n: " + instrument.DeviceSerialNumber + ")";
            }
            this.MoreInfo = instrument.Caption;

            // Heads of type Instrument are skipped, so only the other heads become rows.
            foreach (var h in instrument.Heads.Where(
                    h => h.Type != HeadType.Instrument))
            {
                Devices.Add(new SelectWindowDevice(this, h, selectedHeads, actions));
            }
            UpdateIsSelected();
            if ((instrument.NextCalibration != null) && (DateTime.Now > instrument.NextCalibration))
            {
                CalibrationDue = "Instrument calibration due: " + instrument.NextCalibration.Value.ToString("MMM/dd/yyyy");
            }
        }

        public IEnumerable<HeadInfo.HeadPtr> SelectedHeads
        {
            // Evaluated again on each enumeration; locked rows such as already-open heads are
            // excluded even though they appear selected.
            get { return Devices.Where(d => d.CanSelect && d.IsSelected).Select(d => d.Head); }
        }

        public IEnumerable<HeadInfo.HeadPtr> Heads
        {
            // Includes heads from unselectable rows too, and skips rows without a Head, such as
            // failed, placeholder and instrument rows.
            get { return Devices.Select(d => d.Head).Where(h => h != null); }
        }
    }
}
