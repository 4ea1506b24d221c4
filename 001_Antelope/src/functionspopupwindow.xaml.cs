/*
 * Code-behind for the functions popup, which reports a fixed width of 265.
 */
using System.Windows;
using System.Windows.Input;

namespace Antelope
{
    public partial class FunctionsPopUpWindow
    {
        public double PopupWidth
        {
            get { return 265; }
        }

        public FunctionsPopUpWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Closes the popup.
            IsOpen = false; 
        }

        private void Border_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the press handled stops it from bubbling beyond the border.
            e.Handled = true;
        }
    }
}
