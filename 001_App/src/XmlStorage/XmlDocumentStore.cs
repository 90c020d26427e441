using System.IO;
using System.Xml;

namespace XmlStorage
{
	public class XmlDocumentStore
	{
		private readonly string filePath;

		static XmlDocumentStore()
		{
			Resources3.ResourceStrings.xhr();
		}

		public XmlDocumentStore(string path)
		{
			Bootstrap.InitGuard.EnsureInitialized();
			filePath = path;
		}

		/// <summary>
		/// Any existing file is deleted first, so a shorter document leaves no stale tail behind.
		/// </summary>
		public void SaveDocument(XmlDocument document)
		{
			if (System.IO.File.Exists(filePath))
			{
				System.IO.File.Delete(filePath);
			}
			FileStream fileStream = default(FileStream);
			try
			{
				fileStream = System.IO.File.Create(filePath);
				document.Save(fileStream);
			}
			finally
			{
				if (fileStream != null)
				{
					fileStream.Dispose();
				}
			}
		}

		/// <summary>
		/// Returns null when no file exists. Malformed XML still throws.
		/// </summary>
		public XmlDocument LoadDocument()
		{
			if (!System.IO.File.Exists(filePath))
			{
				return null;
			}
			XmlDocument xmlDocument = new XmlDocument();
			xmlDocument.Load(filePath);
			return xmlDocument;
		}
	}
}
