/*
 * Tab control that, outside design mode, swallows one window message by returning a zero result;
 * other messages reach the base tab control.
 */
using System;
using System.Windows.Forms;

namespace Controls
{
    public class DesignSafeTabControl : System.Windows.Forms.TabControl
    {
        protected override void WndProc(ref Message m)
        {
            if (m.Msg == 0x1328 && !DesignMode)
            {
                m.Result = System.IntPtr.Zero;
                return;
            }

            base.WndProc(ref m);
        }

        /// <summary>
        /// Left empty without calling the base, so key presses raise no KeyDown event.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
        }

        void InitializeComponent()
        {
            this.SuspendLayout();
            this.ResumeLayout(false);
        }

        public DesignSafeTabControl()
        {
        }
    }
}
