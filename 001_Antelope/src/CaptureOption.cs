/*
 * Lists the two ways a capture is delivered: saved as an image, or printed.
 */
using System.Windows.Controls;
using System.Windows;
using System.Printing;

namespace Antelope
{
    public enum CaptureOption
    {
        SaveToImage,
        Print
    }
}
