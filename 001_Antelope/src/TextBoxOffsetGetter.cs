/*
 * Attached properties for a TextBox. Setting CharacterIndex to zero or more makes the box publish,
 * in the read-only Offset property, the pixel distance from its left edge to that character,
 * clamped to the box width. The value is recomputed when the index changes and on every
 * SelectionChanged while an index is set. Setting the index back to -1 stops the tracking.
 */
using System.Windows;
using System.Windows.Controls;

namespace Antelope
{
    public class TextBoxOffsetGetter : DependencyObject
    {
        /// <summary>
        /// The default of -1 means no tracking; onSetIndex reacts to every change of this value.
        /// </summary>
        public static DependencyProperty CharacterIndexProperty =
            DependencyProperty.RegisterAttached("CharacterIndex", typeof(int), typeof(TextBoxOffsetGetter),
            new PropertyMetadata(-1, onSetIndex));

        /// <summary>
        /// The key stays private so only this class can write Offset; outside code reads it through
        /// OffsetProperty.
        /// </summary>
        private static readonly DependencyPropertyKey _offsetPropertyKey =
            DependencyProperty.RegisterAttachedReadOnly("Offset", typeof(double), typeof(TextBoxOffsetGetter), new PropertyMetadata());

        public static readonly DependencyProperty OffsetProperty = _offsetPropertyKey.DependencyProperty;

        public static int GetCharacterIndex(TextBox textBox)
        {
            return (int)textBox.GetValue(CharacterIndexProperty);
        }

        public static void SetCharacterIndex(TextBox textBox, int value)
        {
            textBox.SetValue(CharacterIndexProperty, value);
        }

        public static double GetOffset(TextBox textBox)
        {
            return (double)textBox.GetValue(OffsetProperty);
        }

        private static void SetOffset(TextBox textBox, double value)
        {
            textBox.SetValue(_offsetPropertyKey, value);
        }

        private static void updateOffset(TextBox textBox)
        {
            var characterIndex = GetCharacterIndex(textBox);

            // An index past the end is clamped to the text length, the position after the last
            // character, so index 10 on "abc" measures at 3.
            if (characterIndex > textBox.Text.Length)
                characterIndex = textBox.Text.Length;

            var offset =
                textBox.GetRectFromCharacterIndex(characterIndex).Left;

            // Keeps the offset between 0 and ActualWidth, so a character scrolled out of view pins
            // to an edge.
            offset = System.Math.Min(System.Math.Max(offset, 0), textBox.ActualWidth);

            // Skips writing when the value is unchanged, avoiding needless change notifications.
            if (offset != GetOffset(textBox))
            {
                SetOffset(textBox, offset);
            }
        }

        private static void onSetIndex(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var oldIndex = (int)e.OldValue;
            var newIndex = (int)e.NewValue;
            var textBox = (TextBox)d;

            // From a tracked index to -1, unhook; from -1 to a tracked index, hook and measure at
            // once; between two tracked indices, just remeasure.
            if (oldIndex >= 0 && newIndex == -1)
            {
                textBox.SelectionChanged -= onSelectionChanged;
            }
            else if (oldIndex == -1 && newIndex >= 0)
            {
                textBox.SelectionChanged += onSelectionChanged;
                updateOffset(textBox);
            }
            else if (newIndex >= 0)
            {
                updateOffset(textBox);
            }
        }

        private static void onSelectionChanged(object sender, RoutedEventArgs e)
        {
            updateOffset((TextBox)sender);
        }
    }
}
