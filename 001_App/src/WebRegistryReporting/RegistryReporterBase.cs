/*
 * Posts a form-encoded report to a URL taken from ReportSettings, with each field encrypted by
 * CryptoHelper under the settings' payload bytes, and records in the registry a per-kind attempt
 * count. Run reads the stored count and stops once the next attempt would exceed 3. It then takes
 * the primary or secondary path, chosen by IsEnabled. Each path sends a first request, maps the
 * reply to a status, and depending on that status sends a follow-up and stores the new count.
 * Subclasses supply the report kind and how the HttpWebRequest authenticates, and the kind also
 * names the registry value holding the count.
 */
using System;
using System.IO;
using System.Net;
using System.Runtime.CompilerServices;
using System.Text;
using System.Xml;
using Bootstrap;
using Microsoft.Win32;
using nu;
using Resources3;

namespace WebRegistryReporting
{
	/// <summary>
	/// Subclasses differ only in their kind number and request credentials, while the base class
	/// owns the send, retry and count logic.
	/// </summary>
	internal abstract class RegistryReporterBase
	{
		static RegistryReporterBase()
		{
			ResourceStrings.xhr();
		}

		/// <summary>
		/// The settings are kept for the object's lifetime and read on every request; nothing here
		/// checks them for null.
		/// </summary>
		internal RegistryReporterBase(RegistryReporterBase.ReportSettings reportSettings)
		{
			InitGuard.EnsureInitialized();
			this.settings = reportSettings;
		}

		/// <summary>
		/// The kind is sent in every request body and formatted into the registry value name, so
		/// subclasses returning the same number share one stored count.
		/// </summary>
		protected abstract int GetReportKind();

		/// <summary>
		/// This runs before PostRequest sets the timeout, method and content type, so those three
		/// always override anything set here.
		/// </summary>
		protected abstract void InitWebRequest(HttpWebRequest httpWebRequest);

		private string GetRegistryPath()
		{
			return this.settings.BasePath() + ResourceStrings.xhw(151716);
		}

		/// <summary>
		/// Example: a stored count of 3 gives attempt 4, which exceeds 3, so nothing is sent; a
		/// failed registry read yields 9999 and likewise stops the run.
		/// </summary>
		internal void Run()
		{
			int attempt = this.GetStoredAttempt() + 1;
			bool flag = attempt > 3;
			if (flag)
			{
				return;
			}
			bool flag2 = this.settings.IsEnabled();
			if (flag2)
			{
				this.SendSecondary(attempt);
			}
			else
			{
				this.SendPrimary(attempt);
			}
		}

		/// <summary>
		/// Status 1 returns without storing, so the next Run retries with the same attempt number.
		/// Any status other than 0 or 1 is resent through a DefaultCredentialsReporter: 2 becomes
		/// 7, 3 becomes 8, and an HTTP code such as 404 is sent as is, then the count is stored.
		/// </summary>
		private void SendPrimary(int attempt)
		{
			int status = this.SendRequest(1);
			if (status == 0)
			{
				this.SendRequest(2);
				this.StoreAttempt(attempt);
				return;
			}
			if (status == 1)
			{
				return;
			}
			// The fallback reports as kind 1 whatever this object's kind is, and its own result is
			// ignored.
			RegistryReporterBase reporter = new RegistryReporterBase.DefaultCredentialsReporter(this.settings);
			if (status == 2)
			{
				reporter.SendRequest(7);
			}
			else if (status == 3)
			{
				reporter.SendRequest(8);
			}
			else
			{
				reporter.SendRequest(status);
			}
			this.StoreAttempt(attempt);
		}

		/// <summary>
		/// This uses the same 0/1 handling as SendPrimary with codes 5 and 6, but any other status
		/// just stores the count with no fallback request.
		/// </summary>
		private void SendSecondary(int attempt)
		{
			int status = this.SendRequest(5);

			if (status == 0)
			{
				this.SendRequest(6);
				this.StoreAttempt(attempt);
			}
			else if (status == 1)
			{
				return;
			}
			else
			{
				this.StoreAttempt(attempt);
			}
		}

		/// <summary>
		/// The key is created if missing and the attempt is written as a DWORD. Exceptions are
		/// swallowed, so a failed write keeps the old count and a later Run may send again.
		/// </summary>
		private void StoreAttempt(int attempt)
		{
			try
			{
				using (RegistryKey registryKey = this.settings.RegistryRoot().CreateSubKey(this.GetRegistryPath()))
				{
					string name = string.Format(ResourceStrings.xhw(151754), this.GetReportKind());
					registryKey.SetValue(name, attempt, RegistryValueKind.DWord);
				}
			}
			catch (Exception)
			{
			}
		}

		/// <summary>
		/// Returns 0 when the key or value is absent. A value that is not a DWORD makes the int
		/// cast throw, and the catch turns that into 9999, which Run treats as exhausted.
		/// </summary>
		private int GetStoredAttempt()
		{
			try
			{
				using (RegistryKey registryKey = this.settings.RegistryRoot().OpenSubKey(this.GetRegistryPath()))
				{
					bool flag = registryKey != null;
					if (flag)
					{
						string name = string.Format(ResourceStrings.xhw(151754), this.GetReportKind());
						object value = registryKey.GetValue(name, 0);
						bool flag2 = value != null;
						if (flag2)
						{
							return (int)value;
						}
					}
				}
				return 0;
			}
			catch (Exception)
			{
				return 9999;
			}
		}

		/// <summary>
		/// Status 0 and 1 mean the two expected reply texts; 2 means any other text, including the
		/// empty string PostRequest returns for unparseable XML; an HTTP error returns its status
		/// code; any other failure returns 3.
		/// </summary>
		private int SendRequest(int flag)
		{
			int num;
			try
			{
				string text = this.PostRequest(flag);
				bool flag1 = text == ResourceStrings.xhw(47272);
				if (flag1)
				{
					num = 0;
				}
				else
				{
					bool flag2 = text == ResourceStrings.xhw(75044);
					if (flag2)
					{
						num = 1;
					}
					else
					{
						num = 2;
					}
				}
			}
			catch (WebException ex)
			{
				// This stays 3 for web failures without an HTTP response, such as a timeout or
				// name resolution failure.
				num = 3;
				bool flag3 = ex.Status == WebExceptionStatus.ProtocolError;
				if (flag3)
				{
					HttpWebResponse httpWebResponse = ex.Response as HttpWebResponse;
					bool flag4 = httpWebResponse != null;
					if (flag4)
					{
						num = (int)httpWebResponse.StatusCode;
					}
				}
			}
			catch (Exception)
			{
				num = 3;
			}
			return num;
		}

		/// <summary>
		/// Sends five fields, each encrypted then URL-escaped: product name, revision, machine
		/// code, report kind and the caller's flag.
		/// </summary>
		private string PostRequest(int flag)
		{
			HttpWebRequest httpWebRequest = (HttpWebRequest)WebRequest.Create(this.settings.Url() + ResourceStrings.xhw(151784));
			this.InitWebRequest(httpWebRequest);
			// With a 10000 ms timeout, a stalled server makes GetResponse throw a WebException,
			// which SendRequest maps to 3.
			httpWebRequest.Timeout = 10000;
			httpWebRequest.Method = ResourceStrings.xhw(116496);
			httpWebRequest.ContentType = ResourceStrings.xhw(151834);

			string body = string.Format(ResourceStrings.xhw(151904),
				Uri.EscapeDataString(CryptoHelper.Encrypt(this.settings.ProductName(), this.settings.Payload())),
				Uri.EscapeDataString(CryptoHelper.Encrypt(this.settings.Revision(), this.settings.Payload())),
				Uri.EscapeDataString(CryptoHelper.Encrypt(this.settings.MachineCode, this.settings.Payload())),
				Uri.EscapeDataString(CryptoHelper.Encrypt(this.GetReportKind().ToString(), this.settings.Payload())),
				Uri.EscapeDataString(CryptoHelper.Encrypt(flag.ToString(), this.settings.Payload())));

			// Each escaped field holds only ASCII characters, so ASCII encoding does not alter
			// them.
			byte[] array = Encoding.ASCII.GetBytes(body);
			httpWebRequest.ContentLength = (long)array.Length;
			bool flag1 = array.Length != 0;
			if (flag1)
			{
				Stream requestStream = httpWebRequest.GetRequestStream();
				requestStream.Write(array, 0, array.Length);
				requestStream.Close();
			}

			// The reply is read whole; a non-empty reply must be XML, and only the root element's
			// InnerText is returned for comparison.
			string text = new StreamReader(httpWebRequest.GetResponse().GetResponseStream()).ReadToEnd();
			bool flag2 = text.Length > 0;
			if (flag2)
			{
				try
				{
					XmlDocument xmlDocument = new XmlDocument();
					// A null resolver keeps LoadXml from fetching external DTDs or entities.
					xmlDocument.XmlResolver = null;
					xmlDocument.LoadXml(text);
					text = xmlDocument.DocumentElement.InnerText;
				}
				catch
				{
					// An unparseable reply becomes the empty string, which SendRequest counts as
					// status 2.
					return "";
				}
			}
			return text;
		}

		private RegistryReporterBase.ReportSettings settings;

		/// <summary>
		/// Values are set once in the constructor and never changed. The registry root key is
		/// opened elsewhere, and the reporters never dispose it.
		/// </summary>
		internal class ReportSettings
		{
			static ReportSettings()
			{
				ResourceStrings.xhr();
			}

			internal ReportSettings(string url, byte[] payload, string productName, string revision, string machineCode, RegistryKey registryRoot, string basePath, bool enabled)
			{
				this.url = url;
				this.payload = payload;
				this.productName = productName;
				this.revision = revision;
				this.machineCode = machineCode;
				this.registryRoot = registryRoot;
				this.basePath = basePath;
				this.enabled = enabled;
			}

			[SpecialName]
			internal string Url()
			{
				return this.url;
			}

			[SpecialName]
			internal byte[] Payload()
			{
				return this.payload;
			}

			[SpecialName]
			internal string ProductName()
			{
				return this.productName;
			}

			[SpecialName]
			internal string Revision()
			{
				return this.revision;
			}

			internal string MachineCode
			{
				get
				{
					return this.machineCode;
				}
			}

			[SpecialName]
			internal string BasePath()
			{
				return this.basePath;
			}

			[SpecialName]
			internal RegistryKey RegistryRoot()
			{
				return this.registryRoot;
			}

			[SpecialName]
			internal bool IsEnabled()
			{
				return this.enabled;
			}

			private string url;

			private byte[] payload;

			private string productName;

			private string revision;

			private string machineCode;

			private RegistryKey registryRoot;

			private string basePath;

			private bool enabled;
		}

		/// <summary>
		/// This is the private fallback used by SendPrimary. It sends default credentials and, when
		/// a system proxy exists, default network credentials on that proxy.
		/// </summary>
		private class DefaultCredentialsReporter : RegistryReporterBase
		{
			static DefaultCredentialsReporter()
			{
				ResourceStrings.xhr();
			}

			internal DefaultCredentialsReporter(RegistryReporterBase.ReportSettings reportSettings) : base(reportSettings)
			{
				InitGuard.EnsureInitialized();
			}

			protected override int GetReportKind()
			{
				return 1;
			}

			protected override void InitWebRequest(HttpWebRequest httpWebRequest)
			{
				httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
				if (WebRequest.DefaultWebProxy == null)
				{
					return;
				}
				httpWebRequest.Proxy = WebRequest.DefaultWebProxy;
				httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
				httpWebRequest.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
			}
		}

		/// <summary>
		/// It shares kind 1 with the fallback, so both use one registry count; it only asks the
		/// framework to send the current user's credentials.
		/// </summary>
		internal class UseDefaultCredentialsReporter : RegistryReporterBase
		{
			static UseDefaultCredentialsReporter()
			{
				ResourceStrings.xhr();
			}

			internal UseDefaultCredentialsReporter(RegistryReporterBase.ReportSettings reportSettings) : base(reportSettings)
			{
				InitGuard.EnsureInitialized();
			}

			protected override int GetReportKind()
			{
				return 1;
			}

			protected override void InitWebRequest(HttpWebRequest httpWebRequest)
			{
				httpWebRequest.UseDefaultCredentials = true;
			}
		}

		/// <summary>
		/// This is kind 2. PreAuthenticate lets later requests to the same URI carry credentials
		/// without waiting for a 401 challenge.
		/// </summary>
		internal class PreAuthReporter : RegistryReporterBase
		{
			static PreAuthReporter()
			{
				ResourceStrings.xhr();
			}

			internal PreAuthReporter(RegistryReporterBase.ReportSettings reportSettings) : base(reportSettings)
			{
				InitGuard.EnsureInitialized();
			}

			protected override int GetReportKind()
			{
				return 2;
			}

			protected override void InitWebRequest(HttpWebRequest httpWebRequest)
			{
				httpWebRequest.UseDefaultCredentials = true;
				httpWebRequest.PreAuthenticate = true;
			}
		}

		/// <summary>
		/// This is kind 3 and matches the fallback's setup, except that PreAuthenticate is set
		/// before the proxy check, so it applies even without a system proxy.
		/// </summary>
		internal class ProxyCredentialsReporter : RegistryReporterBase
		{
			static ProxyCredentialsReporter()
			{
				ResourceStrings.xhr();
			}

			internal ProxyCredentialsReporter(RegistryReporterBase.ReportSettings reportSettings) : base(reportSettings)
			{
				InitGuard.EnsureInitialized();
			}

			protected override int GetReportKind()
			{
				return 3;
			}

			protected override void InitWebRequest(HttpWebRequest httpWebRequest)
			{
				httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
				httpWebRequest.PreAuthenticate = true;
				if (WebRequest.DefaultWebProxy == null)
				{
					return;
				}
				httpWebRequest.Proxy = WebRequest.DefaultWebProxy;
				httpWebRequest.Credentials = CredentialCache.DefaultCredentials;
				httpWebRequest.Proxy.Credentials = CredentialCache.DefaultNetworkCredentials;
			}
		}
	}
}
