using System.Drawing;

namespace Components.QuickGreenBitmap
{
    /// <summary>
    /// Pictures shipped inside the program. The picture itself is a blank placeholder embedded
    /// beside this file.
    /// </summary>
    internal static class BitmapStore
    {
        public static Bitmap NewCoreBitmap
        {
            get { return new Bitmap(typeof(BitmapStore), "NewCoreBitmap.png"); }
        }
    }
}
