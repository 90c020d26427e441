using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Microsoft.Win32;

namespace d
{
	/// <summary>
	/// The recent-files list: the paths shown as menu entries, newest first, kept under a
	/// registry key of the current user between runs. A click on an entry hands its index and
	/// path to the owner, which then moves the entry to the top (SetMode) when the file opened or
	/// drops it (SetOption) when it did not. The index means the entry as the menu showed it at
	/// the click, though opening the file may have changed the list since.
	/// </summary>
	public class DocumentView
	{
		public delegate void FileSelectedHandler(int index, string fileName);

		private readonly FileSelectedHandler fileSelected;

		private readonly string registryKey;

		private readonly int maxEntries;

		protected readonly List<string> files = new List<string>();

		private List<string> shownAtClick;

		protected DocumentView(FileSelectedHandler handler, string registryKey, int maxEntries)
		{
			fileSelected = handler;
			this.registryKey = registryKey;
			this.maxEntries = maxEntries;
		}

		/// <summary>
		/// Reads the list from the registry and shows it.
		/// </summary>
		public void RefreshView()
		{
			files.Clear();
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(registryKey))
			{
				if (key?.GetValue(string.Empty) is string[] stored)
				{
					foreach (string file in stored)
					{
						if (files.Count < maxEntries && !string.IsNullOrEmpty(file))
						{
							files.Add(file);
						}
					}
				}
			}
			ShowEntries();
		}

		/// <summary>
		/// Writes the list to the registry.
		/// </summary>
		public void RefreshLayout()
		{
			using (RegistryKey key = Registry.CurrentUser.CreateSubKey(registryKey))
			{
				key.SetValue(string.Empty, files.ToArray(), RegistryValueKind.MultiString);
			}
		}

		/// <summary>
		/// Puts the path at the top of the list, once, dropping the oldest past the limit.
		/// </summary>
		public void SetName(string fileName)
		{
			files.RemoveAll(file => string.Equals(file, fileName, StringComparison.OrdinalIgnoreCase));
			files.Insert(0, fileName);
			if (files.Count > maxEntries)
			{
				files.RemoveRange(maxEntries, files.Count - maxEntries);
			}
			ShowEntries();
		}

		public void SetMode(int index)
		{
			SetName(shownAtClick[index]);
		}

		public void SetOption(int index)
		{
			files.Remove(shownAtClick[index]);
			ShowEntries();
		}

		protected ToolStripMenuItem CreateEntry(int index)
		{
			ToolStripMenuItem entry = new ToolStripMenuItem(string.Format("&{0} {1}", index + 1, files[index]));
			entry.Click += (sender, e) =>
			{
				shownAtClick = new List<string>(files);
				fileSelected(index, files[index]);
			};
			return entry;
		}

		protected virtual void ShowEntries()
		{
		}
	}
}
