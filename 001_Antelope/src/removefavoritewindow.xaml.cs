/*
 * Code-behind for a WPF confirmation dialog: OK closes it with DialogResult true, and Cancel
 * closes it with the result unset, so ShowDialog returns false.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Antelope
{
    public partial class RemoveFavoriteWindow : Window
    {
        public RemoveFavoriteWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
