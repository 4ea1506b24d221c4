namespace Antelope
{
    using System.Windows;

    /// <summary>
    /// Interaction logic for SelectWindow.xaml. The window closes itself when its view model asks
    /// to (it opens the heads on its own), so the opener reads SelectWindowData.headsToOpen when
    /// ShowDialog returns true.
    /// </summary>
    public partial class SelectWindow : Window
    {
        public SelectWindow()
        {
            InitializeComponent();
            DataContextChanged += Window_DataContextChanged;
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            SelectWindowViewModel model = e.NewValue as SelectWindowViewModel;
            if (model != null)
            {
                model.CloseEvent += Model_CloseEvent;
            }
        }

        private void Model_CloseEvent(bool result)
        {
            DialogResult = result;
            this.Close();
        }

        /// <summary>
        /// The Open button's command, which runs after this handler and before ShowDialog returns,
        /// records the heads chosen.
        /// </summary>
        private void Open_Click(object sender, RoutedEventArgs e)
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
