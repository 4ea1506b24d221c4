using System;
using System.Windows;
using System.Windows.Media.Animation;

namespace Antelope
{
    /// <summary>
    /// Class used to implements flasing effect for different UI components.
    /// </summary>
    internal static class FlashBehavior
    {
        /// <summary>
        /// Animation clock for all components marked as flashing. 
        /// </summary>
        private static AnimationClock clock;

        /// <summary>
        /// Enable or disable fleasing for certain UI element
        /// </summary>
        /// <param name="target">Target UI element</param>
        /// <param name="value">Flash behavior flag</param>
        public static void SetFlash(DependencyObject target, bool value)
        {
            target.SetValue(FlashProperty, value);
        }

        /// <summary>
        /// Get value of flahing state for some target UI element</summary>
        /// <param name="target">Target UI element</param>
        /// <returns>Value of flahing state for some target UI element</returns>
        public static bool GetFlash(DependencyObject target)
        {
            return (bool)target.GetValue(FlashProperty);
        }

        /// <summary>
        /// Dependency property for the Flash behavior.
        /// </summary>
        public static DependencyProperty FlashProperty =
            DependencyProperty.RegisterAttached("Flash", typeof(bool), typeof(FlashBehavior),
                new FrameworkPropertyMetadata(false, OnFlashChanged));

        /// <summary>
        /// Called when flash state is changed for some UI element.
        /// </summary>
        /// <param name="target">Target UI element</param>
        /// <param name="e">Arguments</param>
        private static void OnFlashChanged(DependencyObject target, DependencyPropertyChangedEventArgs e)
        {
            bool flag = (bool)e.NewValue;
            UIElement element = (UIElement)target;
            DoubleAnimation animation;

            // One clock is created lazily the first time flashing is enabled. All flashing
            // elements share it and blink in step.
            if (clock == null)
            {
                if (!flag)
                {
                    return;
                }

                // Opacity fades to 0 over 0.5 s and reverses, giving a 1 s cycle that repeats
                // without end.
                animation = new DoubleAnimation
                {
                    To = 0,
                    Duration = new Duration(TimeSpan.FromSeconds(0.5)),
                    AutoReverse = true,
                    RepeatBehavior = RepeatBehavior.Forever
                };

                clock = animation.CreateClock();
            }

            // Passing null removes the animation, so opacity returns to its base value.
            element.ApplyAnimationClock(UIElement.OpacityProperty, flag ? clock : null);
        }
    }
}
