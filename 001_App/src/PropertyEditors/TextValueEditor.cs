/*
 * Property-grid editor that opens a modal text input dialog seeded with the current value and
 * returns the edited text.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
namespace PropertyEditors
{
  using System.ComponentModel;
  internal class TextValueEditor : System.Drawing.Design.UITypeEditor
  {
    public override System.Drawing.Design.UITypeEditorEditStyle GetEditStyle(
    System.ComponentModel.ITypeDescriptorContext a)
    {
      return System.Drawing.Design.UITypeEditorEditStyle.Modal;
    }
    public override object EditValue(
    System.ComponentModel.ITypeDescriptorContext a,
    System.IServiceProvider b,
    object c)
    {
      System.Windows.Forms.Design.IWindowsFormsEditorService e =
      (System.Windows.Forms.Design.IWindowsFormsEditorService)
      b.GetService(typeof(System.Windows.Forms.Design.IWindowsFormsEditorService));
      // Without an editor service no dialog is shown, and the value comes back unchanged.
      if (e != null)
      {
        // A null value starts the dialog with empty text.
        Dialogs2.InputDialog k = new Dialogs2.InputDialog(c?.ToString() ?? string.Empty);
        e.ShowDialog(k);
        // Any result other than OK keeps the original value.
        if (k.DialogResult == System.Windows.Forms.DialogResult.OK)
        {
          c = k.GetResultText();
        }
      }
      return c;
    }
  }
}
