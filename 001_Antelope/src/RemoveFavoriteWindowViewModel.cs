using System.Collections.Generic;
using System.Windows.Input;

namespace Antelope
{
    class RemoveFavoriteWindowViewModel : ViewModelBase
    {
        private RemoveFavoriteData _removefavoriteData;
        private string _title;
        private string _actionLabel;
        private ICommand _removeCommand;

        public RemoveFavoriteWindowViewModel(RemoveFavoriteData removefavoriteData)
        {
            _removefavoriteData = removefavoriteData;
            _actionLabel = "Select " + removefavoriteData._name
                + " within the list and press Remove";
            _title = "Remove " + _removefavoriteData._name
                + " " + _removefavoriteData._captionHeadInfo;

        }

        public string Title
        {
            get
            {
                return _title;
            }
        }

        public string ActionLabel
        {
            get
            {
                return _actionLabel;
            }
        }

        /// <summary>
        /// Retrieves a collection of values to show in the ListView
        /// </summary>
        public IEnumerable<string> Values
        {
            get
            {
                return _removefavoriteData._values;
            }

        }

        /// <summary>
        /// -1 means no selection and disables RemoveCommand.
        /// </summary>
        public int RemoveIndex
        {
            get
            {
                return _removefavoriteData._removeIndex;
            }
            set
            {
                _removefavoriteData._removeIndex = value;
                OnPropertyChanged("RemoveIndex");
            }
        }

        /// <summary>
        /// Returns an object that represents the RemoveCommand.
        /// </summary>
        public ICommand RemoveCommand
        {
            get
            {
                if (_removeCommand == null)
                {
                    _removeCommand = new RelayCommand(
                            param => this.Remove(),
                            param => this.CanRemove()
                        );
                }

                return _removeCommand;
            }
        }

        private void Remove()
        {

        }

        /// <summary>
        /// Returns true if the RemoveCommand can be executed.  The
        /// Command will be disabled if nothing is selecte in the list
        /// </summary>
        /// <returns></returns>
        private bool CanRemove()
        {
            // RelayCommand queries this to enable the Remove button; -1 is the no-selection index.
            return this.RemoveIndex != -1;
        }
    }
}
