using System.Diagnostics;
using System.IO;
using System.Linq;

namespace FileScan
{
	/// <summary>
	/// Scans a folder for a leftover working file whose name carries the id of the process that
	/// wrote it.
	/// </summary>
	public abstract class FileFinder
	{
		static FileFinder()
		{
			Resources3.ResourceStrings.xhr();
		}

		public static string ReadDirectoryFile(object directoryPath)
		{
			DirectoryInfo directory = new DirectoryInfo((string)directoryPath);
			if (!directory.Exists)
			{
				return null;
			}
			foreach (FileInfo file in directory.GetFiles(Resources3.ResourceStrings.xhw(55504)).ToList())
			{
				// Names need at least three dash-separated parts: a prefix, a numeric process id,
				// then a tag.
				string[] parts = file.Name.Split(new char[] { '-' });
				if (parts.Length < 3)
				{
					continue;
				}
				if (!parts[0].StartsWith(Resources3.ResourceStrings.xhw(33286)))
				{
					continue;
				}
				int processId;
				if (!int.TryParse(parts[1], out processId))
				{
					continue;
				}
				if (!parts[2].StartsWith(Resources3.ResourceStrings.xhw(21072)))
				{
					continue;
				}
				string text;
				try
				{
					// A live process with the expected name still owns the file, so skip it.
					// GetProcessById throws when the id is gone, and the catch treats that as
					// abandoned.
					if (Process.GetProcessById(processId).ProcessName == Resources3.ResourceStrings.xhw(33286))
					{
						continue;
					}
					text = ResolveFilePath(file);
				}
				catch
				{
					text = ResolveFilePath(file);
				}
				if (text != null)
				{
					return text;
				}
			}
			return null;
		}

		private static string ResolveFilePath(FileInfo file)
		{
			// An empty file falls back to a companion file with a suffixed name.
			if (file.Length != 0L)
			{
				return file.FullName;
			}
			string text = file.FullName + Resources3.ResourceStrings.xhw(10266);
			if (Utilities.Utility.IsNonEmptyFile(text))
			{
				return text;
			}
			return null;
		}
	}
}
