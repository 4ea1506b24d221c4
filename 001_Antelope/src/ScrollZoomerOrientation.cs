/*
 * Lists the four directions a scroll zoomer can be oriented in.
 */
using System.Windows;

namespace Antelope
{
    public enum ScrollZoomerOrientation
    {
        BottomToTop,
        TopToBottom,
        LeftToRight,
        RightToLeft
    }
}
