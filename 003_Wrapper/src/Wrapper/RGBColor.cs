namespace Wrapper
{
    /// <summary>
    /// Channel colour; a COLORREF holds red in the low byte, then green, then blue.
    /// </summary>
    public class RGBColor
    {
        public byte r;
        public byte g;
        public byte b;

        public RGBColor(uint colorRef)
        {
            r = (byte)colorRef;
            g = (byte)(colorRef >> 8);
            b = (byte)(colorRef >> 16);
        }

        public RGBColor(byte r, byte g, byte b)
        {
            this.r = r;
            this.g = g;
            this.b = b;
        }

        public uint ToColorRef()
        {
            return (uint)(r | g << 8 | b << 16);
        }
    }
}
