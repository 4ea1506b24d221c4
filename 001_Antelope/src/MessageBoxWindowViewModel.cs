/*
 * Holds the state a message-box window binds to: title, text, which buttons show, which is the
 * default, the icon path and the result. The constructor sets all of this once from the button
 * set, image and optional default button, in that order. Ok, Yes, No and Cancel then record the
 * choice in Result, which the caller reads after the window closes. IsXCloseEnabled and
 * DisallowWindowClosing tell the window whether it may be closed without a button.
 */
using System.Windows;

namespace Antelope
{
    public class MessageBoxWindowViewModel : ViewModelBase
    {
        private string _windowTitle;
        private string _message;
        private MsgBoxButton _buttons;
        private bool _okButtonVisible;
        private bool _yesButtonVisible;
        private bool _noButtonVisible;
        private bool _cancelButtonVisible;
        private bool _isOkDefault;
        private bool _isYesDefault;
        private bool _isNoDefault;
        private bool _isCancelDefault;
        private string _iconPath;

        /// <summary>
        /// Starts from DefaultResult and is changed only by Ok, Yes, No and Cancel.
        /// </summary>
        private MsgBoxResult _result;

        public MessageBoxWindowViewModel(string message, string title, MsgBoxButton buttons, MsgBoxImage image, MsgBoxResult? defaultButton)
        {
            Message = message;
            WindowTitle = title;
            _buttons = buttons;

            DefaultResult();
            VisibleButtons();
            ImageIcon(image);
            DefaultButton(defaultButton);
        }

        /// <summary>
        /// Starting value of Result, kept if no button method is called: OK gives Ok, OKCancel and
        /// YesNoCancel give Cancel, and YesNo gives None.
        /// </summary>
        private void DefaultResult()
        {
            switch (_buttons)
            {
                case MsgBoxButton.OK:
                    _result = MsgBoxResult.Ok;
                    break;
                case MsgBoxButton.OKCancel:
                    _result = MsgBoxResult.Cancel;
                    break;
                case MsgBoxButton.YesNoCancel:
                    _result = MsgBoxResult.Cancel;
                    break;
                case MsgBoxButton.YesNo:
                    _result = MsgBoxResult.None;
                    break;
            }
        }

        /// <summary>
        /// Only sets flags to true; buttons not listed for a button set keep their default false.
        /// </summary>
        private void VisibleButtons()
        {
            switch (_buttons)
            {
                case MsgBoxButton.OK:
                    OkButtonVisible = true;
                    break;
                case MsgBoxButton.OKCancel:
                    OkButtonVisible = true;
                    CancelButtonVisible = true;
                    break;
                case MsgBoxButton.YesNoCancel:
                    YesButtonVisible = true;
                    NoButtonVisible = true;
                    CancelButtonVisible = true;
                    break;
                case MsgBoxButton.YesNo:
                    YesButtonVisible = true;
                    NoButtonVisible = true;
                    break;
            }
        }

        /// <summary>
        /// Error and Stop share one icon, as do Exclamation and Warning; any other value leaves
        /// IconPath null.
        /// </summary>
        private void ImageIcon(MsgBoxImage image)
        {
            switch (image)
            {
                case MsgBoxImage.Error:
                    IconPath = @"/Icons/dialog-close-2.ico";
                    break;
                case MsgBoxImage.Question:
                    IconPath = @"/Icons/dialog-question-2.ico";
                    break;
                case MsgBoxImage.Exclamation:
                    IconPath = @"/Icons/dialog-warning-3.ico";
                    break;
                case MsgBoxImage.Stop:
                    IconPath = @"/Icons/dialog-close-2.ico";
                    break;
                case MsgBoxImage.Warning:
                    IconPath = @"/Icons/dialog-warning-3.ico";
                    break;
                case MsgBoxImage.Information:
                    IconPath = @"/Icons/dialog-information-3.ico";
                    break;
            }
        }

        /// <summary>
        /// Without an explicit default, OK and OKCancel choose Ok and the Yes/No sets choose Yes;
        /// for YesNoCancel with null this marks Yes. An explicit default is applied even if that
        /// button is hidden, and None marks no button.
        /// </summary>
        private void DefaultButton(MsgBoxResult? defaultButton)
        {
            var button = defaultButton ?? 
                (_buttons == MsgBoxButton.OK || _buttons == MsgBoxButton.OKCancel ? MsgBoxResult.Ok 
                                : _buttons == MsgBoxButton.YesNoCancel || _buttons == MsgBoxButton.YesNo ? MsgBoxResult.Yes 
                                : MsgBoxResult.None);
            switch (button)
            {
                case MsgBoxResult.Ok:
                    IsOkDefault = true;
                    break;
                case MsgBoxResult.Yes:
                    IsYesDefault = true;
                    break;
                case MsgBoxResult.No:
                    IsNoDefault = true;
                    break;
                case MsgBoxResult.Cancel:
                    IsCancelDefault = true;
                    break;
            }
        }

        public string WindowTitle
        {
            get
            {
                return _windowTitle;
            }
            set
            {
                _windowTitle = value;
                OnPropertyChanged("WindowTitle");
            }
        }

        public string Message
        {
            get
            {
                return _message;
            }
            set
            {
                _message = value;
                OnPropertyChanged("Message");
            }
        }

        public bool OkButtonVisible
        {
            get
            {
                return _okButtonVisible;
            }
            set
            {
                _okButtonVisible = value;
                OnPropertyChanged("OkButtonVisible");
            }
        }

        public bool YesButtonVisible
        {
            get
            {
                return _yesButtonVisible;
            }
            set
            {
                _yesButtonVisible = value;
                OnPropertyChanged("YesButtonVisible");
            }
        }

        public bool NoButtonVisible
        {
            get
            {
                return _noButtonVisible;
            }
            set
            {
                _noButtonVisible = value;
                OnPropertyChanged("NoButtonVisible");
            }
        }

        public bool CancelButtonVisible
        {
            get
            {
                return _cancelButtonVisible;
            }
            set
            {
                _cancelButtonVisible = value;
                OnPropertyChanged("CancelButtonVisible");
            }
        }

        public string IconPath
        {
            get
            {
                return _iconPath;
            }
            set
            {
                _iconPath = value;
                OnPropertyChanged("IconPath");
            }
        }

        public MsgBoxResult Result
        {
            get
            {
                return _result;
            }
        }

        public bool IsOkDefault
        {
            get
            {
                return _isOkDefault;
            }
            set
            {
                _isOkDefault = value;
                OnPropertyChanged("IsOkDefault");
            }
        }

        public bool IsYesDefault
        {
            get
            {
                return _isYesDefault;
            }
            set
            {
                _isYesDefault = value;
                OnPropertyChanged("IsYesDefault");
            }
        }

        public bool IsNoDefault
        {
            get
            {
                return _isNoDefault;
            }
            set
            {
                _isNoDefault = value;
                OnPropertyChanged("IsNoDefault");
            }
        }

        /// <summary>
        /// Only the YesNo set disables the close box, as it has no Cancel result to fall back on.
        /// </summary>
        public bool IsXCloseEnabled
        {
            get
            {
                return _buttons != MsgBoxButton.YesNo;
            }
        }

        public bool IsCancelDefault
        {
            get
            {
                return _isCancelDefault;
            }
            set
            {
                _isCancelDefault = value;
                OnPropertyChanged("IsCancelDefault");
            }
        }

        /// <summary>
        /// True while Result is None, which for YesNo lasts until Yes or No is called.
        /// </summary>
        public bool DisallowWindowClosing
        {
            get
            {
                return _result == MsgBoxResult.None;
            }
        }

        public void Ok()
        {
            _result = MsgBoxResult.Ok;
        }

        public void Yes()
        {
            _result = MsgBoxResult.Yes;
        }

        public void No()
        {
            _result = MsgBoxResult.No;
        }

        /// <summary>
        /// For OK the result becomes Ok and for OKCancel it becomes Cancel; for YesNo and
        /// YesNoCancel it is left as it was, so YesNoCancel keeps its initial Cancel.
        /// </summary>
        public void Cancel()
        {
            switch (_buttons)
            {
                case MsgBoxButton.OK:
                    _result = MsgBoxResult.Ok;
                    break;
                case MsgBoxButton.OKCancel:
                    _result = MsgBoxResult.Cancel;
                    break;
            }
        }
    }
}
