using System.IO;

using ay;

namespace App.Paths
{ 
	public abstract class LogPaths
	{
		private static object filePath;

		/// <summary>
		/// Creates the parent folder if needed. A bare file name has an empty directory part, which
		/// is skipped, so it never reaches Directory.Exists.
		/// </summary>
		public static void Initialize(object path) {
			string directory = System.IO.Path.GetDirectoryName((string)path);
			if (!string.IsNullOrEmpty(directory) && !System.IO.Directory.Exists(directory)) {
				System.IO.Directory.CreateDirectory(directory);
			}

			filePath = path;
		}

		public static string GetFilePath() {
			return (string)filePath;
		}

		static LogPaths() {
			ResourceStrings.Initialize();
		}
	}
}
