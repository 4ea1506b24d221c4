/*
 * Shows the about dialog, whose text comes from the view model its opener sets as DataContext; OK
 * only closes it.
 */
namespace Antelope
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for AboutWindow.xaml
    /// </summary>
    public partial class AboutWindow : Window
    {
        public AboutWindow()
        {
            InitializeComponent();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
