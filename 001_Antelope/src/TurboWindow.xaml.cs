/*
 * Code-behind for the turbo window that keeps it open while a run is active. It learns the running
 * state from its TurboWindowViewModel's _setIsRunning event, subscribed on load. While that flag
 * is true, closing is cancelled and the Cancel and Exit buttons do nothing; otherwise ExitTurbo is
 * called before the window closes.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using System.ComponentModel;

namespace Antelope
{
    public partial class TurboWindow : Window
    {
        private bool _isRunning;

        public TurboWindow()
        {
            try
            {
                InitializeComponent();
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// The DataContext must already be a TurboWindowViewModel here.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            TurboWindowViewModel vm = this.DataContext as TurboWindowViewModel;
            vm._setIsRunning += new Action<bool>(vm__setIsRunning);
        }
        
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_isRunning)
            {
                e.Cancel = true;
                return;
            }
            TurboWindowViewModel vm = this.DataContext as TurboWindowViewModel;
            vm.ExitTurbo();
        }

        private void vm__setIsRunning(bool isRunning)
        {
            _isRunning = isRunning;
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            if (_isRunning)
            {
                return;
            }
            
            // Close raises Window_Closing, which calls ExitTurbo a second time.
            TurboWindowViewModel vm = this.DataContext as TurboWindowViewModel;
            vm.ExitTurbo();
            this.Close();
        }

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            if (_isRunning)
            {
                return;
            }
            TurboWindowViewModel vm = this.DataContext as TurboWindowViewModel;
            vm.ExitTurbo();
            this.Close();
        }
    }
}
