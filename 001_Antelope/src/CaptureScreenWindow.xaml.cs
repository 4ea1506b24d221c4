namespace Antelope
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for CaptureScreenWindow.xaml
    /// </summary>
    public partial class CaptureScreenWindow : Window
    {
        public CaptureScreenWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Save and Print: the button's command, which runs after this handler and before
        /// ShowDialog returns, records the choice in the capture settings.
        /// </summary>
        private void Choice_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            this.Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }
    }
}
