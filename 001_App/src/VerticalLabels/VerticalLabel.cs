/*
 * Draws its text rotated a quarter turn so it reads from bottom to top, on a background filled
 * with BackColor. The Text and TextAlignment setters store into fields and invalidate the control,
 * as a resize does, so OnPaint redraws it. Only the left, center or right part of the alignment
 * has any effect.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace VerticalLabels
{
    public class VerticalLabel : Control
    {
        private object _Text;

        private ContentAlignment _TextAlign;

        public VerticalLabel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Sets the default size of 24 by 100 pixels; DebuggerStepThrough makes the debugger step
        /// over it.
        /// </summary>
        [System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            this.Size = new Size(24, 100);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Color _BackColor = this.BackColor;

            Pen _BorderPen = new Pen(_BackColor, 0);
            SolidBrush _BackBrush = new SolidBrush(_BackColor);
            SolidBrush _ForeBrush = new SolidBrush(this.ForeColor);

            base.OnPaint(e);

            float i = this.Size.Width;
            float k = this.Size.Height;
            float l = 0;
            float o = k;
            float p;

            e.Graphics.DrawRectangle(_BorderPen, 0, 0, i, k);
            e.Graphics.FillRectangle(_BackBrush, 0, 0, i, k);

            // Moving the origin to the bottom-left corner and rotating 270 degrees makes the
            // drawing x axis run up the control and y run right, so the x offset p is measured
            // from the bottom edge.
            e.Graphics.TranslateTransform(l, o);
            e.Graphics.RotateTransform(270);

            if (_TextAlign == System.Drawing.ContentAlignment.BottomRight || _TextAlign == ContentAlignment.MiddleRight || _TextAlign == ContentAlignment.TopRight)
            {
                SizeF s = e.Graphics.MeasureString((string)_Text, this.Font);

                // Right alignment ends the text at the top: with height 100 and text 40 wide, p is
                // 60, while centering gives (100 - 40) / 2 = 30.
                p = this.Size.Height - s.Width;
            }
            else if (_TextAlign == System.Drawing.ContentAlignment.BottomCenter || _TextAlign == System.Drawing.ContentAlignment.MiddleCenter || _TextAlign == System.Drawing.ContentAlignment.TopCenter)
            {
                SizeF t = e.Graphics.MeasureString((string)_Text, this.Font);
                Size s = this.Size;

                p = (s.Height - t.Width) / 2.0f;
            }
            else
            {
                p = 0;
            }

            e.Graphics.DrawString((string)_Text, this.Font, _ForeBrush, p, 0);
        }

        protected override void OnResize(EventArgs e)
        {
            Invalidate();

            base.OnResize(e);
        }

        #region Public properties

        [System.ComponentModel.Category("VerticalLabel")]
        [System.ComponentModel.Description("Text is displayed vertically in container")]
        public override string Text
        {
            get { return (string)_Text; }
            set
            {
                _Text = value;
                Invalidate();
            }
        }

        [System.ComponentModel.Category("VerticalLabel")]
        [System.ComponentModel.Description("Text Alignment")]
        public ContentAlignment TextAlignment
        {
            get { return _TextAlign; }
            set
            {
                _TextAlign = value;
                Invalidate();
            }
        }

        #endregion
    }
}
