/*
 * Backs a dialog whose text input goes through NumbersOnly, which keeps a keystroke only if the
 * resulting text parses as an int no larger than readingLimit; OK closes with DialogResult true,
 * Cancel without it.
 */
namespace Antelope
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for LogSetupWindow.xaml
    /// </summary>
    public partial class LogSetupWindow : Window
    {
        private const int readingLimit = 10000000;

        public LogSetupWindow()
        {
            InitializeComponent();
        }

        // Check whether user tries to enter only numbers.
        private void NumbersOnly(Object sender, TextCompositionEventArgs e)
        {
            int intValue = 0;

            // Forcing a numeric only input policy on the text box.
            e.Handled = true;
            // The candidate is the trimmed current text with the typed characters appended, e.g.
            // "1000000" plus "0" gives 10000000, equal to the limit and kept, while a further "0"
            // gives 100000000 and is dropped.
            string fullText = ((TextBox)sender).Text.Trim() + e.Text;

            // Text that fails to parse, including values past int range, leaves Handled true, so
            // the keystroke is discarded.
            if (int.TryParse(fullText, out intValue))
            {
                if (intValue <= readingLimit)
                {
                    e.Handled = false;
                }
                else
                {
                    e.Handled = true;
                }
            }
        }

        private void OK_Click(object sender, RoutedEventArgs e)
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
