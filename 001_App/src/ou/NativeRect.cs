using System.Drawing;
using System.Runtime.InteropServices;

namespace ou
{
    /// <summary>
    /// The native RECT: left, top, right and bottom edges, in that order in memory.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct NativeRect
    {
        public int wtc;

        public int wte;

        public int wtd;

        public int wtf;

        public int Width
        {
            get
            {
                return wtd - wtc;
            }
        }

        public int Height
        {
            get
            {
                return wtf - wte;
            }
        }

        public Size Size
        {
            get
            {
                return new Size(Width, Height);
            }
        }

        public Rectangle ToRectangle()
        {
            return Rectangle.FromLTRB(wtc, wte, wtd, wtf);
        }
    }
}
