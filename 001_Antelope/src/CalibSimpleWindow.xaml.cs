/*
 * Confirmation dialog for a changed calibration factor that returns true to its caller only after
 * the user agrees to save.
 */
using System.Windows;

namespace Antelope
{
    public partial class CalibSimpleWindow : Window
    {
        #region Constructor

        public CalibSimpleWindow()
        {
            InitializeComponent();
        }

        #endregion

        #region Event's Handlers

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            var result = MsgBox.Show("Calibration Factor has changed.\nSave new settings ?", AppConsts.applicationCaption, MsgBoxButton.YesNo,
                                                   MsgBoxImage.Question, MsgBoxResult.No);
            if (result == MsgBoxResult.No)
            {
                return;
            }

            // DialogResult can be set only on a window opened with ShowDialog, and it becomes that
            // call's return value. Cancel leaves it unset, so ShowDialog returns false.
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }
        #endregion

    }
}
