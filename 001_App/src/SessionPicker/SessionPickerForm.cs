using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using ComboItems;
using Records;

namespace SessionPicker
{
	/// <summary>
	/// Lists the snapshots of a saved undo history so that one can be picked. The check box
	/// chooses between restoring the picked snapshot and reverting the new project to it.
	/// </summary>
	public class SessionPickerForm : Form
	{
		private readonly ListBox snapshotList;

		private readonly CheckBox confirmCheckBox;

		public SessionPickerForm(List<LogEntry> snapshots)
		{
			snapshotList = new ListBox();
			foreach (LogEntry snapshot in snapshots)
			{
				snapshotList.Items.Add(new ComboItem<int>(snapshot.GetNumber(), string.Format(CultureInfo.CurrentCulture, "{0}  {1:g}  {2}", snapshot.GetNumber(), snapshot.GetCreated(), snapshot.GetLabel())));
			}
			if (snapshotList.Items.Count > 0)
			{
				snapshotList.SelectedIndex = snapshotList.Items.Count - 1;
			}

			confirmCheckBox = new CheckBox();
			confirmCheckBox.AutoSize = true;
			OptionsEditor.OptionsForm.LayOut(this, snapshotList, null).Controls.Add(confirmCheckBox);
		}

		public bool IsConfirmChecked()
		{
			return confirmCheckBox.Checked;
		}

		/// <summary>
		/// The number of the picked snapshot, counted from 1 as SnapshotStore numbers them; 0 when
		/// none is picked.
		/// </summary>
		public int GetSelectedValue()
		{
			ComboItem<int> item = snapshotList.SelectedItem as ComboItem<int>;
			return item == null ? 0 : item.ItemValue;
		}
	}
}
