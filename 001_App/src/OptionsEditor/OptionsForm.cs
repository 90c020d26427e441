using System;
using System.Drawing;
using System.Windows.Forms;
using Configuration;
using Host;
using Resources3;

namespace OptionsEditor
{
	/// <summary>
	/// The program options (autosave and drawing method) in a property grid. The grid edits a
	/// copy; OK writes it back and saves the options to the registry, Cancel drops it.
	/// </summary>
	public class OptionsForm : Form
	{
		private readonly AppSettings targetSettings;

		private readonly AppSettings editedSettings;

		public OptionsForm(AppSettings settings)
		{
			targetSettings = settings;
			editedSettings = new AppSettings(settings);

			LayOutGrid(this, editedSettings, OkButton_Click);
		}

		/// <summary>
		/// Lays a property grid over the edited object with OK and Cancel below it; the new-file
		/// defaults dialog is laid out the same way.
		/// </summary>
		internal static void LayOutGrid(Form form, object editedObject, EventHandler okClick)
		{
			PropertyGrid grid = new PropertyGrid();
			grid.ToolbarVisible = false;
			grid.SelectedObject = editedObject;
			LayOut(form, grid, okClick);
		}

		/// <summary>
		/// Fills the dialog with the content above OK and Cancel, and returns the button row for
		/// any other control that belongs beside them.
		/// </summary>
		internal static FlowLayoutPanel LayOut(Form form, Control content, EventHandler okClick)
		{
			content.Dock = DockStyle.Fill;
			Button okButton = new Button();
			okButton.Text = ResourceStrings.xhw(288);
			okButton.DialogResult = DialogResult.OK;
			okButton.Click += okClick;
			Button cancelButton = new Button();
			cancelButton.Text = ResourceStrings.xhw(1862);
			cancelButton.DialogResult = DialogResult.Cancel;

			FlowLayoutPanel buttonPanel = new FlowLayoutPanel();
			buttonPanel.Dock = DockStyle.Bottom;
			buttonPanel.FlowDirection = FlowDirection.RightToLeft;
			buttonPanel.AutoSize = true;
			buttonPanel.Controls.Add(cancelButton);
			buttonPanel.Controls.Add(okButton);

			form.Controls.Add(content);
			form.Controls.Add(buttonPanel);
			form.AcceptButton = okButton;
			form.CancelButton = cancelButton;
			form.StartPosition = FormStartPosition.CenterParent;
			form.ClientSize = new Size(480, 360);
			return buttonPanel;
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			targetSettings.CopyFrom(editedSettings);
			AppSettingsStore.SaveProgramSettingsToRegistry();
		}
	}
}
