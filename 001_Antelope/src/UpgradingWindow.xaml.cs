namespace Antelope
{
    using System;
    using System.ComponentModel;
    using System.Windows;

    /// <summary>
    /// Interaction logic for UpgradingWindow.xaml
    /// </summary>
    public partial class UpgradingWindow : Window
    {
        private bool _isRunning;

        public UpgradingWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Subscribes to the running state so the window cannot close while the hardware is being
        /// programmed.
        /// </summary>
        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            UpgradingWindowViewModel vm = this.DataContext as UpgradingWindowViewModel;
            vm._setIsRunning += new Action<bool>(vm__setIsRunning);
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            if (_isRunning)
            {
                e.Cancel = true;
            }
        }

        private void vm__setIsRunning(bool isRunning)
        {
            _isRunning = isRunning;
        }

        private void Done_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
