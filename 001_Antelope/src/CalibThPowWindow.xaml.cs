/*
 * Asks whether to save a changed calibration factor and reports the choice through DialogResult:
 * true after any answer other than No, false when cancelled.
 */
using System.Windows;

namespace Antelope
{
    public partial class CalibThPowWindow : Window
    {
        public CalibThPowWindow()
        {
            InitializeComponent();
        }

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            var result = MsgBox.Show("Calibration Factor has changed.\nSave new settings ?", AppConsts.applicationCaption, MsgBoxButton.YesNo,
                                                   MsgBoxImage.Question, MsgBoxResult.No);
            if (result == MsgBoxResult.No)
            {
                return;
            }

            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Closing without setting DialogResult makes ShowDialog return false, so no save is
        /// signalled.
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
    }
}
