/*
 * Code-behind for a WPF dialog. The OK button closes it with a true result and Cancel closes it
 * without one. Scroll events from a horizontal scroll bar are passed to the view model held in
 * DataContext. Typed characters other than digits, commas, periods and leading minus signs are
 * rejected.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Text.RegularExpressions;

namespace Antelope
{
    public partial class AddModifyFavoriteWindow : Window
    {
        public AddModifyFavoriteWindow()
        {
            InitializeComponent();
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Setting DialogResult makes ShowDialog return true; Cancel_Click leaves it unset, so
            // ShowDialog returns false there.
            DialogResult = true;
            Close();
        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
           Close();
        }

        private void HScrollBar_Scroll(object sender, ScrollEventArgs e)
        {
            // Each listed scroll type is mapped to the ScrollRequest of the same name and marked
            // handled; other types such as EndScroll or ThumbPosition reach no branch and stay
            // unhandled.
            AddModifyFavoriteWindowViewModel vm = this.DataContext as AddModifyFavoriteWindowViewModel;

            if (e.ScrollEventType == ScrollEventType.SmallDecrement)
            {
                vm.HScroll(ScrollRequest.SmallDecrement, e.NewValue);
                e.Handled = true;
            }
            else if (e.ScrollEventType == ScrollEventType.SmallIncrement)
            {
                vm.HScroll(ScrollRequest.SmallIncrement, e.NewValue);
                e.Handled = true;
            }
            else if (e.ScrollEventType == ScrollEventType.LargeDecrement)
            {
                vm.HScroll(ScrollRequest.LargeDecrement, e.NewValue);
                e.Handled = true;
            }
            else if (e.ScrollEventType == ScrollEventType.LargeIncrement)
            {
                vm.HScroll(ScrollRequest.LargeIncrement, e.NewValue);
                e.Handled = true;
            }
            else if (e.ScrollEventType == ScrollEventType.ThumbTrack)
            {
                vm.HScroll(ScrollRequest.ThumbTrack, e.NewValue);
                e.Handled = true;
            }
        }

        private void AddModifyPreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Only the newly typed text is checked, not the whole box content: "-", "3" or ","
            // pass, while "a" is blocked by setting Handled.
            Regex r = new Regex("^-*[0-9,.]*$");
            if (!r.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }
    }
}
