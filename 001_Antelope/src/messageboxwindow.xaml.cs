/*
 * Backs a modal message box whose buttons each report their choice to the
 * MessageBoxWindowViewModel in DataContext and then close with DialogResult true, while the view
 * model's DisallowWindowClosing flag can veto closing. Every handler reads DataContext as that
 * view model, so it must be set before the window is shown or used.
 */
namespace Antelope
{
    using System.Windows;
    using System.ComponentModel;

    /// <summary>
    /// Interaction logic for MessageBoxWindow.xaml
    /// </summary>
    public partial class MessageBoxWindow : Window
    {
        public MessageBoxWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// tries to handle closing of window.
        /// </summary>
        /// <param name="sender">the window</param>
        /// <param name="e">cancel arguments</param>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            MessageBoxWindowViewModel model = this.DataContext as MessageBoxWindowViewModel;
            // The Close calls in the button handlers also raise Closing, so while this flag is
            // true the window stays open even after a button is pressed.
            if (model.DisallowWindowClosing)
            {
                e.Cancel = true;
            }
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxWindowViewModel model = this.DataContext as MessageBoxWindowViewModel;
            model.Cancel();
            // Cancel also sets DialogResult true, so ShowDialog returns true for every button and
            // the caller learns which one was pressed only through the view model.
            this.DialogResult = true;
            this.Close();
        }
        private void Ok_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxWindowViewModel model = this.DataContext as MessageBoxWindowViewModel;
            model.Ok();
            this.DialogResult = true;
            this.Close();
        }

        private void Yes_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxWindowViewModel model = this.DataContext as MessageBoxWindowViewModel;
            model.Yes();
            this.DialogResult = true;   // makes ShowDialog() return true at caller.
            this.Close();
        }

        private void No_Click(object sender, RoutedEventArgs e)
        {
            MessageBoxWindowViewModel model = this.DataContext as MessageBoxWindowViewModel;
            model.No();
            this.DialogResult = true;   // makes ShowDialog() return true at caller.
            this.Close();
        }


    }
}
