using System;
using System.Windows.Forms;
using Host;
using JunctionDefaults;
using Resources3;

namespace aw
{
	/// <summary>
	/// The defaults for new project files in a property grid. The grid edits a copy; OK writes
	/// it back and saves the defaults to the registry, Cancel drops it.
	/// </summary>
	public class DataUpdateArgs : Form
	{
		private readonly NewFileDefaults targetDefaults;

		private readonly NewFileDefaults editedDefaults;

		public DataUpdateArgs(NewFileDefaults defaults)
		{
			targetDefaults = defaults;
			editedDefaults = new NewFileDefaults(defaults);

			OptionsEditor.OptionsForm.LayOutGrid(this, editedDefaults, OkButton_Click);
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			targetDefaults.CopyFrom(editedDefaults);
			AppSettingsStore.SaveDefaultSettingsAndDefaultJunctionInformationForNewFilesToRegistry();
		}
	}
}
