/*
 * Loads and saves project settings, either as a plain XML file or as a password-protected zip
 * holding a single named XML entry. On load, the file's version number is read or derived from its
 * parsed Version. Version 2 is used as is, versions 0 and 1 are converted in the plain-file path,
 * and anything else is rejected before ReadAndConvertXML fills the data root and form settings.
 * Each load returns a status, a LoadFailure kind and the parsed version.
 */
using System;
using System.IO;
using System.Xml.Linq;
using App.Logging.Engine;
using jq;
using App.Preprocessing;
using Document.Transforms;
using FormSettingsXml;
using FormSettingsXmlWriting;
using Ionic.Zip;
using Resources3;

namespace Persistence
{
	public abstract class ProjectFile
	{
		public enum LoadStatus
		{
			OK = 0,
			OtherFailure = 1
		}

		/// <summary>
		/// Despite its name, this enum also carries success kinds: CurrentVersion and both
		/// ConvertedFrom values are returned together with LoadStatus.OK.
		/// </summary>
		public enum LoadFailure
		{
			IncorrectVersion = 0,
			CurrentVersion = 1,
			FutureVersionFormat = 2,
			ConvertedFromFirstVersion = 3,
			ConvertedFromSecondVersion = 4
		}

		public static (LoadStatus Section_Path_Result, LoadFailure Section_Result, Version oXMLVersion) LoadXMLFile(object strOpenFilePathName, object dataRoot, object formSettingsMainForm)
		{
			Logger.Log(ResourceStrings.GetString(46776) + Path.GetFullPath((string)strOpenFilePathName) + ResourceStrings.GetString(10780), DatabaseAppender.GetPrimarySettings(), Logger.LogLevel.Information, ResourceStrings.GetString(46870), ResourceStrings.GetString(47020), 34);
			XElement oXMLInData = XElement.Load((string)strOpenFilePathName);
			Version oXMLVersion = SettingsXmlLoader.ParseFileVersion(oXMLInData);
			int currentXMLVersionInt = SettingsXmlLoader.ReadDescendantInt(oXMLInData);
			// A negative result makes the code fall back to classifying the parsed Version.
			if (currentXMLVersionInt < 0)
			{
				currentXMLVersionInt = SettingsXmlLoader.ClassifyVersion(oXMLVersion);
			}
			LoadFailure cM_Version;
			XElement data;
			if (currentXMLVersionInt == 2)
			{
				cM_Version = LoadFailure.CurrentVersion;
				data = oXMLInData;
			}
			else if (currentXMLVersionInt == 0)
			{
				cM_Version = LoadFailure.ConvertedFromFirstVersion;
				// Version 0 goes through the preprocessor first and is then transformed, while
				// version 1 below is only transformed.
				data = XmlDocumentProcessor.TransformDocument(XmlPreprocessor.ProcessElement(oXMLInData));
			}
			else if (currentXMLVersionInt == 1)
			{
				cM_Version = LoadFailure.ConvertedFromSecondVersion;
				data = XmlDocumentProcessor.TransformDocument(oXMLInData);
			}
			else
			{
				// For example, 3 yields FutureVersionFormat, and a negative classifier result
				// yields IncorrectVersion.
				if (currentXMLVersionInt > 2)
				{
					return (LoadStatus.OtherFailure, LoadFailure.FutureVersionFormat, oXMLVersion);
				}
				return (LoadStatus.OtherFailure, LoadFailure.IncorrectVersion, oXMLVersion);
			}
			// Reached only after a version check passes, so a rejected file leaves the data root
			// and form settings untouched.
			SettingsXmlLoader.ReadAndConvertXML(data, dataRoot, formSettingsMainForm);
			return (LoadStatus.OK, cM_Version, oXMLVersion);
		}

		public static (LoadStatus Section_Path_Result, LoadFailure Section_Result, Version oXMLVersion) ReadZipXML(object strOpenFilePathName, object dataRoot, object formSettingsMainForm)
		{
			(LoadStatus Section_Path_Result, LoadFailure Section_Result, Version oXMLVersion) result = (LoadStatus.OtherFailure, LoadFailure.IncorrectVersion, null);
			using (ZipFile zipFile = ZipFile.Read((string)strOpenFilePathName))
			{
				zipFile.Password = ResourceStrings.GetString(16982);
				// The loop does not stop at the first match, so if several entries share the name,
				// the last one's result wins.
				foreach (ZipEntry item in zipFile)
				{
					if (item.FileName == ResourceStrings.GetString(17020))
					{
						using (MemoryStream memoryStream = new MemoryStream())
						{
							// Extract leaves the stream at its end; LoadExtractedXMLFromStream
							// rewinds it before parsing.
							item.Extract(memoryStream);
							result = LoadExtractedXMLFromStream(memoryStream, dataRoot, formSettingsMainForm);
						}
					}
				}
			}
			return result;
		}

		public static void WriteXMLFile(object strSaveFilePathName, object strSaveFileNameNoEXT, object oXMLOutData, bool indentIt = false)
		{
			SaveOptions saveOptions = SaveOptions.None;
			// Without indentation, the XML is saved with no added whitespace.
			if (!indentIt)
			{
				saveOptions = SaveOptions.DisableFormatting;
			}
			object obj = FormSettingsXmlWriter.BuildFormSettingsXml(strSaveFileNameNoEXT, oXMLOutData);
			((XElement)obj).Save((string)strSaveFilePathName, saveOptions);
		}

		public static void WriteZipXMLFile(object strSaveFilePathName, object strSaveFileNameNoEXT, object oXMLOutData, bool indentIt = false)
		{
			XElement xElement = (XElement)FormSettingsXmlWriter.BuildFormSettingsXml(strSaveFileNameNoEXT, oXMLOutData);
			SaveOptions saveOptions = ((!indentIt) ? SaveOptions.DisableFormatting : SaveOptions.None);
			ZipFile zipFile = new ZipFile();
			zipFile.Password = ResourceStrings.GetString(16982);
			zipFile.Name = (string)strSaveFilePathName;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				xElement.Save(memoryStream, saveOptions);
				// Rewound so AddEntry reads the whole document. The memory stream must stay open
				// until zipFile.Save, which is why the save happens inside the using block.
				memoryStream.Position = 0L;
				zipFile.AddEntry(ResourceStrings.GetString(17020), memoryStream);
				zipFile.Save((string)strSaveFilePathName);
			}
		}

		private static (LoadStatus Section_Path_Result, LoadFailure Section_Result, Version oXMLVersion) LoadExtractedXMLFromStream(object stream, object dataRoot, object formSettingsMainForm)
		{
			Logger.Log(ResourceStrings.GetString(47046), DatabaseAppender.GetPrimarySettings(), Logger.LogLevel.Information, ResourceStrings.GetString(46870), ResourceStrings.GetString(47150), 148);
			((Stream)stream).Position = 0L;
			XElement oXMLInData = XElement.Load((Stream)stream);
			Version oXMLVersion = SettingsXmlLoader.ParseFileVersion(oXMLInData);
			int num = SettingsXmlLoader.ReadDescendantInt(oXMLInData);
			if (num < 0)
			{
				num = SettingsXmlLoader.ClassifyVersion(oXMLVersion);
			}
			LoadFailure oXMLResult;
			XElement data;
			// Unlike LoadXMLFile, this path has no conversion branches, so versions 0 and 1 are
			// rejected here as IncorrectVersion.
			if (num == 2)
			{
				oXMLResult = LoadFailure.CurrentVersion;
				data = oXMLInData;
			}
			else
			{
				if (num > 2)
				{
					return (LoadStatus.OtherFailure, LoadFailure.FutureVersionFormat, oXMLVersion);
				}
				return (LoadStatus.OtherFailure, LoadFailure.IncorrectVersion, oXMLVersion);
			}
			SettingsXmlLoader.ReadAndConvertXML(data, dataRoot, formSettingsMainForm);
			return (LoadStatus.OK, oXMLResult, oXMLVersion);
		}

		static ProjectFile()
		{
			ResourceStrings.Initialize();
		}
	}
}
