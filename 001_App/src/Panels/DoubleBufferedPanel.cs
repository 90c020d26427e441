/*
 * A panel that paints through an off-screen buffer and never erases its background, so Paint
 * handlers must cover the whole surface.
 */
using System.Windows.Forms;

namespace Panels
{
	internal class DoubleBufferedPanel : Panel
	{
		public DoubleBufferedPanel()
		{
            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			UpdateStyles();
        }

        #region Message passing

        protected override void OnPaintBackground(PaintEventArgs e) { }

        #endregion
    }
}
