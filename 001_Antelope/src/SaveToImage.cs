/*
 * Captures a WPF window as a PNG file by rendering it into a bitmap at the requested DPI and
 * encoding the result.
 */
using System.IO;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Antelope
{
    class SaveToImage
    {
        public static void SaveWindow(Window window, int dpi, string filename)
        {
            // WPF sizes are in 96-DPI units, so pixel counts scale by dpi/96; a window 500 units
            // wide becomes 1000 pixels at 192 DPI.
            var rtb = new RenderTargetBitmap((int)(window.ActualWidth * dpi / 96.0), (int)(window.ActualHeight * dpi / 96.0), dpi, dpi, PixelFormats.Pbgra32);
            rtb.Render(window);
            SaveRTBAsPNG(rtb, filename);
        }

        // Encode the document as a PNG file. 
        static void SaveRTBAsPNG(RenderTargetBitmap bmp, string filename)
        {
            var enc = new PngBitmapEncoder();
            enc.Frames.Add(BitmapFrame.Create(bmp));

            // File.Create overwrites any existing file.
            using (var stm = File.Create(filename))
            {
                enc.Save(stm);
            }
        }
    }
}
