/*
 * Builds one row of a device-selection list from an instrument, from a single head, from a name
 * that is still being searched for, or from caller-supplied text. Hardware status is turned into a
 * private Failure (which level failed, and why), and prepareFailureInfo turns that into captions,
 * a Device Tools link and a State. Healthy rows get serial-number captions, their open and
 * selected state, and any overdue calibration text. Each row holds its parent section and asks it
 * to recompute the section's selection whenever IsSelected is assigned. Only rows with CanSelect
 * true and a Head contribute to the section's SelectedHeads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Wrapper;
using System.Windows.Controls;
using System.Windows.Input;

namespace Antelope
{
    public class SelectWindowDevice : ViewModelBase
    {
        /// <summary>
        /// Found marks healthy rows and Searching is set only by the name-only constructor. Failed
        /// covers unsupported, load-needed and general failures, while upgrade-only failures get
        /// Unknown.
        /// </summary>
        public enum DeviceState { Found, Searching, NotFound, Failed, Unknown };

        /// <summary>
        /// Starts with "Sensor" or "Instrument", then a type name and, for heads, the head name;
        /// the placeholder constructor leaves the type entry empty.
        /// </summary>
        public IList<string> DeviceType { get; private set; }
        public string Caption1 { get; private set; }
        public string SubCaption1 { get; private set; }
        public string Caption2 { get; private set; }
        public string SubCaption2 { get; private set; }
        public string CaptionLinkText { get; private set; }
        public string CaptionLinkInfo { get; private set; }
        public ICommand CaptionLinkCommand { get; private set; }
        private string _calibrationDue;
        /// <summary>
        /// Holds one overdue notice or two separated by a newline. Assigning any non-empty text
        /// sets CalibrationNeeded; a row that never calls the setter keeps null here and
        /// CalibrationNeeded stays false.
        /// </summary>
        public string CalibrationDue
        {
            get { return _calibrationDue; }
            private set
            {
                _calibrationDue = value;
                CalibrationNeeded = CalibrationDue != string.Empty;
            }
        }
        public bool CalibrationNeeded { get; private set; }
        public string MoreInfo { get; private set; }
        public bool CanSelect { get; private set; }
        public DeviceState State { get; private set; }
        private bool _isSelected;
        public bool IsSelected
        {
            get { return _isSelected; }
            // Every assignment, including those made in constructors, calls back into the parent
            // section, so _parent must be assigned before this setter runs.
            set
            {
                _isSelected = value;
                OnPropertyChanged("IsSelected");
                _parent.UpdateIsSelected();
            }
        }
        public bool IsFailed { get { return State == DeviceState.Failed; } }

        /// <summary>
        /// Set only for healthy head rows; instrument rows, failed rows and placeholders leave it
        /// null, which SelectWindowSection.Heads filters out.
        /// </summary>
        public HeadInfo.HeadPtr Head { get; private set; }
        private SelectWindowSection _parent;

        /// <summary>
        /// Checks the instrument's own status first. Its head is examined only when the instrument
        /// reports exactly one head that is not itself of type Instrument; any other head count,
        /// zero included, yields a non-selectable Instrument row.
        /// </summary>
        public SelectWindowDevice(SelectWindowSection parent,
            InstrumentInfo instrument,
            IList<HeadInfo.HeadPtr> selectedHeads,
            SelectWindowViewModel.SelectWindowActions actions)
        {
            // Assigned first because the IsSelected assignments below call
            // _parent.UpdateIsSelected.
            _parent = parent;
            Failure? failure = null;
            if (instrument.Status == HardwareStatus.NeedsLoad)
            {
                failure = new Failure(Where.inInstrument, Why.needLoad);
            }
            else if (instrument.Status == HardwareStatus.Unsupported)
            {
                failure = new Failure(Where.inInstrument, Why.unsupported);
            }
            else if (instrument.Status == HardwareStatus.UpgradeOnly)
            {
                failure = new Failure(Where.inInstrument, Why.upgradeOnly);
            }
            else if (instrument.Status != HardwareStatus.OK)
            {
                failure = new Failure(Where.inInstrument, Why.failed);
            }
            else
            {
                if ((instrument.Heads.Length == 1)
                    &&
                    (instrument.Heads[0].Type != HeadType.Instrument))
                {
                    HeadInfo h = instrument.Heads[0];
                    if (h.Status == HardwareStatus.NeedsLoad)
                    {
                        failure = new Failure(Where.inHead, Why.needLoad);
                    }
                    else if (
                        (h.Type == HeadType.Unknown)
                        || (h.Status == HardwareStatus.Unsupported))
                    {
                        // An Unknown head type is treated the same as an unsupported status.
                        failure = new Failure(Where.inHead, Why.unsupported);
                    }
                    else if (h.Status == HardwareStatus.UpgradeOnly)
                    {
                        failure = new Failure(Where.inHead, Why.upgradeOnly);
                    }
                    else if (h.Status != HardwareStatus.OK)
                    {
                        failure = new Failure(Where.inHead, Why.failed);
                    }
                    else
                    {
                        if (h.IsIntegratedHead)
                        {
                            // integrated head has the confusing naming, try to fix it up
                            this.DeviceType = new List<string>() { "Sensor", instrument.TypeName, h.Name };
                        }
                        else
                        {
                            // normal head has a normal naming
                            this.DeviceType = new List<string>() { "Sensor", h.TypeName, h.Name };
                        }
                        this.Caption1 = h.Name;
                        this.SubCaption1 = "(s/n: " + h.SerialNumber + ")";
                        if (!instrument.HasIntegratedHead)
                        {
                            this.Caption2 = instrument.TypeName;
                            this.SubCaption2 = "(s/n: " + instrument.DeviceSerialNumber + ")";
                        }
                        this.MoreInfo = h.FullCaption;

                        // A head that is already open is shown checked but locked: for an open
                        // head with CanBeOpened true, CanSelect is false and IsSelected is true,
                        // so the head is kept out of SelectedHeads.
                        bool isOpen = AppMain.Instance.IsHeadOpen(h.Head);
                        this.CanSelect = h.CanBeOpened && !isOpen;
                        this.IsSelected = isOpen || selectedHeads.Contains(h.Head);
                        this.State = DeviceState.Found;

                        this.Head = h.Head;
                        // Resetting to empty makes CalibrationNeeded false. sep adds a newline
                        // only after a sensor notice, so if both dates are past there are two
                        // lines, and if only the instrument date is past there is one line with no
                        // leading newline.
                        this.CalibrationDue = string.Empty;
                        string sep = string.Empty;
                        // A null NextCalibration gives no notice; only a date earlier than now
                        // counts as overdue.
                        if ((h.NextCalibration != null) && (DateTime.Now > h.NextCalibration))
                        {
                            CalibrationDue = "Sensor calibration due: " + h.NextCalibration.Value.ToString("MMM/dd/yyyy");
                            sep = "\n";
                        }
                        if ((instrument.NextCalibration != null) && (DateTime.Now > instrument.NextCalibration))
                        {
                            CalibrationDue += sep + "Instrument calibration due: " + instrument.NextCalibration.Value.ToString("MMM/dd/yyyy");
                        }
                    }
                }
                else
                {
                    this.DeviceType = new List<string>() { "Instrument", instrument.TypeName };
                    this.Caption1 = instrument.TypeName;
                    this.SubCaption1 = "(s/n: " + instrument.DeviceSerialNumber + ")";
                    this.MoreInfo = instrument.Caption;

                    this.CanSelect = false;
                    this.IsSelected = false;
                    this.State = DeviceState.Found;
                }
            }

            // An inHead failure is created only in the single-head branch, so Heads[0] exists
            // here. This branch overrides the captions, leaves Head null and forces the row to be
            // unselectable.
            if (failure != null)
            {
                if (failure.Value.where == Where.inHead)
                {
                    HeadInfo h = instrument.Heads[0];
                    if (h.IsIntegratedHead)
                    {
                        // integrated head has the confusing naming, try to fix it up
                        this.DeviceType = new List<string>() { "Sensor", instrument.TypeName, h.Name };
                    }
                    else
                    {
                        // normal head has a normal naming
                        this.DeviceType = new List<string>() { "Sensor", h.TypeName, h.Name };
                    }
                    prepareFailureInfo(failure.Value, "Sensor", h.Name, actions.DiagnosticsCommand);
                    if (!instrument.HasIntegratedHead)
                    {
                        this.Caption2 = instrument.TypeName;
                        this.SubCaption2 = "(s/n: " + instrument.DeviceSerialNumber + ")";
                    }
                }
                else
                {
                    this.DeviceType = new List<string>() { "Instrument", instrument.TypeName };
                    prepareFailureInfo(failure.Value, "Instrument", instrument.TypeName, actions.DiagnosticsCommand);
                }
                this.MoreInfo = failure.Value.where == Where.inHead ? instrument.Heads[0].FullCaption : instrument.Caption;
                this.CanSelect = false;
                this.IsSelected = false;
            }
        }

        /// <summary>
        /// Placeholder row for a device that is still being looked for, showing only the given
        /// name; it is never selectable and has no Head.
        /// </summary>
        public SelectWindowDevice(SelectWindowSection parent, string instrument)
        {
            _parent = parent;
            this.DeviceType = new List<string>() { "Sensor", "", instrument };
            this.Caption1 = instrument;
            this.CanSelect = false;
            this.IsSelected = false;
            this.State = DeviceState.Searching;
        }

        /// <summary>
        /// Builds a row for one head listed under an instrument section. The status checks mirror
        /// the single-head branch above, but only the sensor's own calibration date is considered.
        /// </summary>
        public SelectWindowDevice(SelectWindowSection parent,
            HeadInfo head, IList<HeadInfo.HeadPtr> selectedHeads,
            SelectWindowViewModel.SelectWindowActions actions)
        {
            _parent = parent;
            Failure? failure = null;
            if      (head.Status == HardwareStatus.NeedsLoad) { failure = new Failure(Where.inHead,               Why.needLoad); }
            else if ((head.Type == HeadType.Unknown) || (head.Status == HardwareStatus.Unsupported)) {failure = new Failure(Where.inHead,Why.unsupported); }
            else if (head.Status == HardwareStatus.UpgradeOnly) { failure = new Failure(Where.inHead,      Why.upgradeOnly); }
            else if (head.Status != HardwareStatus.OK)          { failure = new Failure(Where.inHead,                 Why.failed); }
            else
            {
                this.DeviceType = new List<string>() { "Sensor", head.TypeName, head.Name };
                this.Caption1 = head.Name;
                this.SubCaption1 = "(s/n: " + head.SerialNumber + ")";
                this.MoreInfo = head.FullCaption;

                bool isOpen = AppMain.Instance.IsHeadOpen(head.Head);
                this.CanSelect = head.CanBeOpened && !isOpen;
                this.IsSelected = isOpen || selectedHeads.Contains(head.Head);
                this.State = DeviceState.Found;

                this.Head = head.Head;
                // Unlike the instrument constructor, this one does not reset CalibrationDue, so
                // without an overdue date it stays null and CalibrationNeeded stays false.
                if ((head.NextCalibration != null) && (DateTime.Now > head.NextCalibration))
                {
                    CalibrationDue = "Sensor calibration due: " + head.NextCalibration.Value.ToString("MMM/dd/yyyy");
                }
            }

            if (failure != null)
            {
                this.DeviceType = new List<string>() { "Sensor", head.TypeName, head.Name };
                prepareFailureInfo(failure.Value, "Sensor", head.Name, actions.DiagnosticsCommand);
                this.MoreInfo = head.FullCaption;
                this.CanSelect = false;
                this.IsSelected = false;
            }
        }

        /// <summary>
        /// An unsupported failure blanks Caption1 and shows "Unsupported" plus the device kind.
        /// Load-needed and upgrade-only failures keep the name and add a link that runs the
        /// diagnostics command; any other failure shows "Failed". For example, a head that needs a
        /// load gets its name as Caption1, the link text "Upgrade required" and State Failed.
        /// </summary>
        private void prepareFailureInfo(Failure failure, string strDevType, string strDevName, ICommand diagnosticsCommand)
        {
            if (failure.why == Why.unsupported)
            {
                this.Caption1 = string.Empty;
                this.SubCaption1 = "Unsupported " + strDevType;
                this.State = DeviceState.Failed;
            }
            else
            {
                this.Caption1 = strDevName;
                if (failure.why == Why.needLoad)
                {
                    this.CaptionLinkText = "Upgrade required";
                    this.CaptionLinkInfo = "Click for Device Tools";
                    this.CaptionLinkCommand = diagnosticsCommand;
                    this.State = DeviceState.Failed;
                }
                else if (failure.why == Why.upgradeOnly)
                {
                    this.CaptionLinkText = "Upgrade only";
                    this.CaptionLinkInfo = "Click for Device Tools";
                    this.CaptionLinkCommand = diagnosticsCommand;
                    // Upgrade-only is the one failure not marked Failed, so IsFailed is false for
                    // it.
                    this.State = DeviceState.Unknown;
                }
                else
                {
                    this.SubCaption1 = "Failed";
                    this.State = DeviceState.Failed;
                }
            }
        }

        /// <summary>
        /// Records which level failed and why; it is held as a nullable value, so null means no
        /// failure was found.
        /// </summary>
        private struct Failure
        {
            public Where where;
            public Why why;
            public Failure(Where where, Why why)
            {
                this.where = where;
                this.why = why;
            }
        }
        private enum Where { inInstrument, inHead }
        private enum Why { needLoad, unsupported, failed, upgradeOnly }


        /// <summary>
        /// Row built entirely from caller-supplied text. CanSelect is always false, so even when
        /// isSelected is true the row never counts toward the section's selection or its
        /// SelectedHeads.
        /// </summary>
        public SelectWindowDevice(SelectWindowSection parent,
            string deviceType,
            string caption1, string subcaption1,
            string caption2, string subcaption2,
            string moreInfo, bool isSelected, DeviceState state)
        {
            _parent = parent;
            this.DeviceType = new List<string>() { "Sensor", deviceType };
            this.Caption1 = caption1;
            this.SubCaption1 = subcaption1;
            this.Caption2 = caption2;
            this.SubCaption2 = subcaption2;
            this.MoreInfo = moreInfo;
            this.CanSelect = false;
            this.IsSelected = isSelected;
            this.State = state;
        }
    }
}
