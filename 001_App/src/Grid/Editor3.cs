using System.Windows.Forms;

namespace oo
{
    /// <summary>
    /// The text box that GridControl lays over the selected cell while a value is typed in.
    /// </summary>
    public class Editor3 : TextBox
    {
        /// <summary>
        /// Puts the caret after the text, so typing goes on from the character that started the
        /// edit.
        /// </summary>
        public void Flush()
        {
            this.SelectionStart = this.TextLength;
            this.SelectionLength = 0;
        }

        /// <summary>
        /// Tab reaches the grid's key handler instead of moving the focus.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            if ((keyData & Keys.KeyCode) == Keys.Tab)
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }
    }
}
