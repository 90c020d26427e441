// Stand-in for the LogicNP.CryptoLicensing usage report (see CryptoLicense.cs): it records
// feature use in memory, saves it as XML, and sends a saved report to the licence service of its
// licence (which fails here, as the service address is a hidden string).
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Linq;

namespace LogicNP.CryptoLicensing
{
	public class UsageReportFeature
	{
		internal UsageReportFeature(string name)
		{
			this.Name = name;
		}

		public string Name { get; }

		public int Count { get; internal set; }

		internal DateTime? Started { get; set; }

		public TimeSpan TimeUsed { get; internal set; }

		public Dictionary<string, string> CustomData { get; } = new Dictionary<string, string>();
	}

	public class UsageReport
	{
		private readonly Dictionary<string, UsageReportFeature> features = new Dictionary<string, UsageReportFeature>();

		public string AppName { get; set; }

		public float AppVersion { get; set; }

		public CryptoLicense AssociatedLicense { get; set; }

		private UsageReportFeature GetFeature(string name)
		{
			UsageReportFeature feature;
			if (!this.features.TryGetValue(name, out feature))
			{
				feature = new UsageReportFeature(name);
				this.features.Add(name, feature);
			}
			return feature;
		}

		public UsageReportFeature RecordFeature(string name)
		{
			UsageReportFeature feature = this.GetFeature(name);
			feature.Count++;
			return feature;
		}

		public void RecordFeatureStart(string name)
		{
			this.RecordFeature(name).Started = DateTime.Now;
		}

		public void RecordFeatureEnd(string name)
		{
			UsageReportFeature feature = this.GetFeature(name);
			if (feature.Started.HasValue)
			{
				feature.TimeUsed += DateTime.Now - feature.Started.Value;
				feature.Started = null;
			}
		}

		private XElement ToXml()
		{
			XElement root = new XElement("UsageReport", new XAttribute("AppName", this.AppName ?? ""), new XAttribute("AppVersion", this.AppVersion));
			foreach (UsageReportFeature feature in this.features.Values)
			{
				XElement element = new XElement("Feature", new XAttribute("Name", feature.Name), new XAttribute("Count", feature.Count), new XAttribute("TimeUsed", feature.TimeUsed.Ticks));
				foreach (KeyValuePair<string, string> data in feature.CustomData)
				{
					element.Add(new XElement("Data", new XAttribute("Key", data.Key), new XAttribute("Value", data.Value ?? "")));
				}
				root.Add(element);
			}
			return root;
		}

		public void Save(Stream stream)
		{
			this.ToXml().Save(stream);
		}

		/// <summary>
		/// Sends a saved report to the licence service; true when the service took it.
		/// </summary>
		public bool SendToServiceFromFile(string path)
		{
			if (this.AssociatedLicense == null)
			{
				return false;
			}
			try
			{
				this.AssociatedLicense.QueryWebService("SendUsageReport", new string[] { "report" }, new string[] { File.ReadAllText(path) });
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}
	}
}
