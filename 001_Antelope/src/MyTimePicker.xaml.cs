/*
 * A user control that edits a duration held as a whole number of seconds in the Value dependency
 * property and shown in Hours, Minutes and Seconds text boxes. One box at a time is selected and
 * highlighted, and it decides whether the up and down buttons change Value by 3600, 60 or 1. Typed
 * text is filtered to digits with a length limit and is folded back into Value when a box loses
 * focus. Every change is clamped to MinValue and MaxValue. The buttons' IsEnabled bindings use
 * converters that read Value and SelectedTextBox from the control, so the code calls
 * UpdateBindingTarget after each change to make them run again.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;

namespace Antelope
{
    /// <summary>
    /// Interaction logic for MyTimePicker.xaml
    /// </summary>
    public partial class MyTimePicker : UserControl
    {
        /// <summary>
        /// When true, the Hours box accepts up to three typed digits instead of two; it affects
        /// only the text input filter.
        /// </summary>
        private bool threeDigitsHours;

        public bool ThreeDigitsHours
        {
            get
            {
                return threeDigitsHours;
            }
            set
            {
                threeDigitsHours = value;
            }
        }

        /// <summary>
        /// Total seconds. Every change, including one made by a binding, reaches
        /// OnCurrentValueChanged, which refreshes the button enablement.
        /// </summary>
        public static readonly DependencyProperty ValueProperty =
        DependencyProperty.Register("Value", typeof(int), typeof(UserControl),
        new PropertyMetadata(OnCurrentValuePropertyChanged)
        );

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public static readonly DependencyProperty SelectedTextBoxProperty =
          DependencyProperty.Register("SelectedTextBox", typeof(TextBox), typeof(UserControl)
              );

        public TextBox SelectedTextBox
        {
            get { return (TextBox)GetValue(SelectedTextBoxProperty); }
            // ChangeBackground must run before SetValue because it reads the old SelectedTextBox
            // to clear its highlight.
            set { ChangeBackground(value); SetValue(SelectedTextBoxProperty, value); }
        }

        /// <summary>
        /// Both default to 0 until they are set, and ValidateMinMax clamps to them, so a picker
        /// with no range set keeps Value at 0.
        /// </summary>
        public int MaxValue { get; set; }
        public int MinValue { get; set; }

        private static void OnCurrentValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            MyTimePicker pageLoadingUserControl = (d as MyTimePicker);
            pageLoadingUserControl.OnCurrentValueChanged(e);
        }

        public virtual void OnCurrentValueChanged(DependencyPropertyChangedEventArgs e)
        {
            UpdateBindingTarget();

        }

        public MyTimePicker()
        {
            InitializeComponent();
            // Seconds starts selected, so the buttons step by one second until another box is
            // clicked.
            SelectedTextBox = Seconds;
        }

        /// <summary>
        /// Adds the selected box's unit and then clamps; for example 3590 with Minutes selected
        /// becomes 3650 (01:00:50), or 3600 if MaxValue is 3600.
        /// </summary>
        private void ButtonUp_Click(object sender, RoutedEventArgs e)
        {
            if (SelectedTextBox == Hours)
            {
                Value += 3600;
            }
            else if (SelectedTextBox == Minutes)
            {
                Value += 60;
            }
            else
            {
                Value += 1;
            }
            Value = ValidateMinMax(Value);
            UpdateBindingTarget();
        }

        /// <summary>
        /// Subtracts into a local and clamps before assigning, so Value is set only once, already
        /// within range.
        /// </summary>
        private void ButtonDown_Click(object sender, RoutedEventArgs e)
        {
            int nTmp = Value;
            if (SelectedTextBox == Hours)
            {
                nTmp -= 3600;
            }
            else if (SelectedTextBox == Minutes)
            {
                nTmp -= 60;
            }
            else
            {
                nTmp -= 1;
            }
            Value = ValidateMinMax(nTmp);
            UpdateBindingTarget();
        }

        /// <summary>
        /// Makes the Up and Down IsEnabled bindings run their converters again against the current
        /// Value and selected box; it is called after each change to either.
        /// </summary>
        private void UpdateBindingTarget()
        {
            BindingExpression be = DownButton.GetBindingExpression(UserControl.IsEnabledProperty);
            be.UpdateTarget();

            be = UpButton.GetBindingExpression(UserControl.IsEnabledProperty);
            be.UpdateTarget();
        }

        #region SelectedTextBoxChange

        /// <summary>
        /// Clears the previous box's background and highlights the new one.
        /// </summary>
        private void ChangeBackground(TextBox NewSelectedTextBox)
        {
            if (SelectedTextBox != null) { SelectedTextBox.Background = null; }
            NewSelectedTextBox.Background = System.Windows.Media.Brushes.WhiteSmoke;
        }

        private void Hours_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Selecting a box changes the step size and, through the down-button converter,
            // whether Down is enabled.
            SelectedTextBox = Hours;
            UpdateBindingTarget();
        }

        private void Minutes_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            SelectedTextBox = Minutes;
            UpdateBindingTarget();
        }

        private void Seconds_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            SelectedTextBox = Seconds;
            UpdateBindingTarget();
        }

        #endregion

        #region Nummeric Only

        /// <summary>
        /// Setting Handled rejects the keystroke. Input is rejected when it contains a non-digit
        /// (IsTextNumeric returns true in that case) or when the box already holds its limit: three
        /// characters for Hours with ThreeDigitsHours, two otherwise. Any selected text lifts the
        /// length limit, since typing replaces it.
        /// </summary>
        private void _PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender.Equals(Hours) && threeDigitsHours)
            {
                e.Handled = IsTextNumeric(e.Text) || IsThreeDigits(sender as TextBox, (sender as TextBox).Text);
                return;
            }
            e.Handled = IsTextNumeric(e.Text) || IsTwoDigits(sender as TextBox, (sender as TextBox).Text);
        }

        private bool IsTwoDigits(TextBox sender, string text)
        {
            if (sender.SelectedText.Count() > 0)
            {
                return false;
            }
            return text.Length >= 2;
        }


        private bool IsThreeDigits(TextBox sender, string text)
        {
            if (sender.SelectedText.Count() > 0)
            {
                return false;
            }
            return text.Length >= 3;
        }

        private static bool IsTextNumeric(string str)
        {
            // Matches any character outside 0-9, so the method returns true for text that is not
            // purely digits.
            Regex reg = new Regex("[^0-9]");

            return reg.IsMatch(str);
        }

        #endregion

        #region TextBoxChanged

        private void Hours_LostFocus(object sender, RoutedEventArgs e)
        {
            CalcValue(sender);
        }

        private void Minutes_LostFocus(object sender, RoutedEventArgs e)
        {
            CalcValue(sender);
        }

        private void Seconds_LostFocus(object sender, RoutedEventArgs e)
        {
            CalcValue(sender);
        }

        /// <summary>
        /// Rebuilds Value from all three boxes, not only the one that lost focus, and text that
        /// does not parse counts as 0. For example "01", "75", "10" gives 3600 + 4500 + 10 = 8110
        /// before clamping. The sender's Text binding is then read again so the box shows the
        /// clamped value.
        /// </summary>
        private void CalcValue(object sender)
        {
            int nTmp = 0;
            int nTmpVal = 0;

            if (int.TryParse(Hours.Text, out nTmp))
            {
                nTmpVal += nTmp * 3600;
            }

            if (int.TryParse(Minutes.Text, out nTmp))
            {
                nTmpVal += nTmp * 60;
            }

            if (int.TryParse(Seconds.Text, out nTmp))
            {
                nTmpVal += nTmp;
            }

            Value = ValidateMinMax(nTmpVal);
            (sender as TextBox).GetBindingExpression(TextBox.TextProperty).UpdateTarget();
        }

        #endregion

        /// <summary>
        /// Returns val limited to MinValue and MaxValue, with the upper bound tested first.
        /// </summary>
        private int ValidateMinMax(int val)
        {
            if (val > MaxValue)
            {
                return MaxValue;
            }
            if (val < MinValue)
            {
                return MinValue;
            }
            return val;
        }

        private int ValidateMinMax()
        {
            return ValidateMinMax(Value);
        }

        /// <summary>
        /// On Enter, climbs the logical Parent chain from the text box to the element whose Parent
        /// is a MyTimePicker. It then focuses that control without a focus rectangle, which takes
        /// focus off the box so its LostFocus handler runs CalcValue. The loop expects such an
        /// ancestor to exist.
        /// </summary>
        private void Hours_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                bool isTimePickerFound = false;
                DependencyObject parent =(sender as TextBox).Parent;
                while (isTimePickerFound == false)
                {


                    if ((parent as  System.Windows.FrameworkElement).Parent is MyTimePicker)
                    {

                        ((parent as FrameworkElement).Parent as MyTimePicker).FocusVisualStyle = null;
                        ((parent as FrameworkElement).Parent as MyTimePicker).Focus();
                        isTimePickerFound = true; UpdateBindingTarget();

                    }

                    else
                    {
                        parent = (parent as FrameworkElement).Parent;
                    }
                }
             }
        }

        private void DockPanel_MouseEnter(object sender, MouseEventArgs e)
        {
            // Runs the enablement converters again on hover, so the buttons reflect the current
            // Value and selected box before the user clicks.
            UpdateBindingTarget();
        }



    }
}
