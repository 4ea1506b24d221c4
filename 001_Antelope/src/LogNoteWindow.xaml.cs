/*
 * Code-behind for a modal note dialog. Focus starts in the note box. OK sets DialogResult to true
 * before closing; Cancel closes without it, so ShowDialog returns false.
 */
using System.Windows;

namespace Antelope
{
    /// <summary>
    /// Interaction logic for LogNoteWindow.xaml
    /// </summary>
    public partial class LogNoteWindow : Window
    {
        public LogNoteWindow()
        {
            InitializeComponent();
            NoteBox.Focus();
        }

        private void OK_Click(object sender, RoutedEventArgs e)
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
