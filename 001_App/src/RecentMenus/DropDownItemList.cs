using System.Windows.Forms;
using d;

namespace RecentMenus
{
	/// <summary>
	/// The recent-files list shown in a submenu of the File menu; the submenu is enabled only
	/// while the list holds an entry. The File menu itself is left as it is.
	/// </summary>
	public class DropDownItemList : DocumentView
	{
		private readonly ToolStripMenuItem recentMenu;

		public DropDownItemList(ToolStripMenuItem fileMenu, ToolStripMenuItem recentMenu, FileSelectedHandler handler, string registryKey, int maxEntries)
			: base(handler, registryKey, maxEntries)
		{
			this.recentMenu = recentMenu;
		}

		protected override void ShowEntries()
		{
			recentMenu.DropDownItems.Clear();
			for (int index = 0; index < files.Count; index++)
			{
				recentMenu.DropDownItems.Add(CreateEntry(index));
			}
			recentMenu.Enabled = files.Count > 0;
		}
	}
}
