/*
 * Hosts the zeroing dialog and passes each button to the ZeroingWindowViewModel held in
 * DataContext. Save stores through the view model and reports success to the caller, while Exit
 * and Cancel leave without saving.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace Antelope
{
    /// <summary>
    /// Interaction logic for ZeroingWindow.xaml
    /// </summary>
    public partial class ZeroingWindow : Window
    {
        public ZeroingWindow()
        {
            InitializeComponent();
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// Runs on every close, including the ones the buttons start, so ExitZeroing runs however
        /// the window is dismissed.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            ZeroingWindowViewModel ZeroingWindowViewModel = this.DataContext as ZeroingWindowViewModel;

            ZeroingWindowViewModel.ExitZeroing();

        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            ZeroingWindowViewModel ZeroingWindowViewModel = this.DataContext as ZeroingWindowViewModel;

            ZeroingWindowViewModel.Save();

            // Set before Close so ShowDialog returns true; Exit and Cancel leave it unset, which a
            // modal caller sees as false.
            this.DialogResult = true;
            this.Close();

        } 

        private void Exit_Click(object sender, RoutedEventArgs e)
        {
            ZeroingWindowViewModel ZeroingWindowViewModel = this.DataContext as ZeroingWindowViewModel;

            // Close below raises Closing, which calls ExitZeroing a second time.
            ZeroingWindowViewModel.ExitZeroing();

            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            ZeroingWindowViewModel ZeroingWindowViewModel = this.DataContext as ZeroingWindowViewModel;

            ZeroingWindowViewModel.ExitZeroing();

            this.Close();
        }
    }
}
