/*
 * Window that keeps its own copy of a view model's running flag and refuses to close while that
 * flag is set. On load it subscribes to the view model's _setIsRunning callback, which is the only
 * writer of that copy. Every close route checks the flag, and when idle calls ExitTurbo on the
 * view model before the window goes away.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace Antelope
{
    /// <summary>
    /// Interaction logic for TurboFastWindow.xaml
    /// </summary>
    public partial class TurboFastWindow : Window
    {
        #region PRIVATE FIELDS

        /// <summary>
        /// Starts false, so the window can close before the view model ever reports running.
        /// </summary>
        private bool _isRunning = false;

        #endregion

        #region PUBLIC CONSTRUCTOR

        public TurboFastWindow()
        {
            InitializeComponent();
        }

        #endregion

        #region LOCAL EVENTS

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            TurboFastWindowViewModel vm = this.DataContext as TurboFastWindowViewModel;
            // The DataContext must already be a TurboFastWindowViewModel here; otherwise vm is
            // null and this line throws.
            vm._setIsRunning += new Action<bool>(vm__setIsRunning);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling in Closing blocks every close route, including the title-bar button.
            if (_isRunning)
            {
                // Cannot close the window if Turbo is running
                e.Cancel = true;
            }
            else
            {
                // Exits turbo program
                TurboFastWindowViewModel vm = this.DataContext as TurboFastWindowViewModel;
                vm.ExitTurbo();
            }
        }

        private void vm__setIsRunning(bool isRunning)
        {
            _isRunning = isRunning;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // While running, the click does nothing and the window stays open.
            if (_isRunning == false)
            {
                // Exits turbo program
                TurboFastWindowViewModel vm = this.DataContext as TurboFastWindowViewModel;
                vm.ExitTurbo();

                // Closes the window
                this.Close();
            }
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            if (_isRunning == false)
            {
                // Exits turbo program
                TurboFastWindowViewModel vm = this.DataContext as TurboFastWindowViewModel;
                vm.ExitTurbo();

                // Closes the window
                this.Close();
            }
        }

        #endregion
        
    }
}
