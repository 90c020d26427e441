/*
 * Gives the licence class a text log buffer, a way to start background reporting, and many small
 * static wrappers that take object arguments, cast them to the real type and make one framework or
 * library call. ResetState clears the buffer, AppendToState and WriteLog grow it, and LogException
 * writes an exception chain into it. StartWorkers builds one shared ReportSettings and runs three
 * reporters on the thread pool, each through RunWorker, which keeps their exceptions inside the
 * worker. The nested ActivationWebClient copies its millisecond timeout onto each WebRequest it
 * creates. Wrappers that cast throw InvalidCastException when given a non-null argument of another
 * type.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Management;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Catalog;
using Core;
using HexParsing;
using InputDialogs;
using Licensing3;
using Licensing6;
using LogicNP.CryptoLicensing;
using Logging;
using Microsoft.Win32;
using Networking;
using Platform;
using WebRegistryReporting;

namespace Licensing4
{
	internal partial class ActivationLicense : CryptoLicense
	{
		/// <summary>
		/// Clears the text that AppendToState and WriteLog build up, so later entries start a fresh
		/// buffer instead of adding to earlier output.
		/// </summary>
		internal void ResetState()
		{
			this.serviceLocation = "";
		}

		internal void AppendToState(string a)
		{
			// A null a is replaced by resource string 125584, so each call adds some text to the
			// buffer.
			this.serviceLocation = ConcatStrings(this.serviceLocation, a ?? (string)GetResourceString(125584));
		}

		internal void WriteLog(string a)
		{
			// Each entry is the message followed by resource string 53078, so entries are divided
			// only by that string.
			AppendToState(a);
			AppendToState(Resources3.ResourceStrings.GetString(53078));
		}

		internal void LogException(Exception a)
		{
			// Walks the InnerException chain from outermost to innermost and writes one entry per
			// exception, with its type name and message. A null argument writes nothing. Example:
			// a WebException wrapping an IOException writes two entries, with the WebException
			// first.
			while (a != null)
			{
				WriteLog(string.Format(Resources3.ResourceStrings.GetString(71740), a.GetType().ToString(), a.Message));
				a = a.InnerException;
			}
		}

		internal void StartWorkers()
		{
			// Any exception while gathering the settings or queueing the work is caught and
			// dropped, so the caller carries on whether or not the reporters started.
			try
			{
				// One settings object is shared by all three reporters. The licence code and
				// machine code are read from this instance at this moment, so they must already
				// hold the values to report.
				RegistryReporterBase.ReportSettings activationRequest = new RegistryReporterBase.ReportSettings((string)defaultServiceUrl, (byte[])GetRequestKey(), GetServiceEndpoint(), base.LicenseCode, (string)GetLocalMachineCodeText(this), (RegistryKey)registryRoot, GetProductCode(), GetIsActivated());
				RegistryReporterBase.UseDefaultCredentialsReporter activationHandlerRunnable = new RegistryReporterBase.UseDefaultCredentialsReporter(activationRequest);
				RegistryReporterBase.PreAuthReporter distributionHandlerRunnable = new RegistryReporterBase.PreAuthReporter(activationRequest);
				RegistryReporterBase.ProxyCredentialsReporter offlineHandlerRunnable = new RegistryReporterBase.ProxyCredentialsReporter(activationRequest);
				// Each reporter runs on its own thread-pool thread. The three are independent and
				// may finish in any order, and StartWorkers returns without waiting for them.
				ThreadPool.QueueUserWorkItem(new WaitCallback(this.RunWorker), activationHandlerRunnable);
				ThreadPool.QueueUserWorkItem(new WaitCallback(this.RunWorker), distributionHandlerRunnable);
				ThreadPool.QueueUserWorkItem(new WaitCallback(this.RunWorker), offlineHandlerRunnable);
			}
			catch (Exception)
			{
			}
		}

		private void RunWorker(object a)
		{
			// Exceptions from Run are caught here because an unhandled exception on a thread-pool
			// thread ends the process. A state object that is not a RegistryReporterBase becomes
			// null in the as-cast, and the resulting NullReferenceException is caught the same
			// way.
			try
			{
				(a as RegistryReporterBase).Run();
			}
			catch (Exception)
			{
			}
		}

		internal static bool HasNoInstance()
		{
			// True while defaultCache is unassigned; GetInstance returns null in that case.
			return defaultCache == null;
		}

		internal static ActivationLicense GetInstance()
		{
			// Casts the shared defaultCache object. A non-null value of another type throws
			// InvalidCastException.
			return (ActivationLicense)defaultCache;
		}

		internal static void InitLicenseResources()
		{
			Resources3.ResourceStrings.Initialize();
		}

		internal static void InitProtection()
		{
			Bootstrap.InitGuard.EnsureInitialized();
		}

		internal static object GetResourceString(int a)
		{
			return Resources3.ResourceStrings.GetString(a);
		}

		internal static void SetExpect100Continue(bool a)
		{
			// ServicePointManager.Expect100Continue is process-wide, so the change applies to
			// every later HttpWebRequest in the process, not only to the licensing calls.
			ServicePointManager.Expect100Continue = a;
		}

		internal static void InitNetwork()
		{
			CollectHardwareInfo();
		}

		internal static void InitFallback()
		{
			CollectHardwareIds();
		}

		/// <summary>
		/// string.Concat treats a null string as empty, so ConcatStrings(null, "x") returns "x".
		/// </summary>
		internal static object ConcatStrings(object a, object b)
		{
			return string.Concat((string)a, (string)b);
		}

		internal static object GetDefaultCredentials()
		{
			return CredentialCache.DefaultCredentials;
		}

		internal static object GetDefaultProxy()
		{
			return WebRequest.DefaultWebProxy;
		}

		/// <summary>
		/// The proxy must be assigned before the request is sent, because HttpWebRequest refuses
		/// proxy changes once the request has started.
		/// </summary>
		internal static void SetProxy(object a, object b)
		{
			((WebRequest)a).Proxy = (IWebProxy)b;
		}

		internal static void SetCredentials(object a, object b)
		{
			((WebRequest)a).Credentials = (ICredentials)b;
		}

		internal static object GetProxy(object a)
		{
			return ((WebRequest)a).Proxy;
		}

		/// <summary>
		/// Works only on an ActivationWebClient. The value is stored and applied by GetWebRequest
		/// to requests created afterwards.
		/// </summary>
		internal static void SetClientTimeout(object a, int b)
		{
			((ActivationWebClient)a).SetTimeout(b);
		}

		/// <summary>
		/// Synchronous: blocks until the response arrives or the client's timeout expires, and
		/// throws WebException on failure.
		/// </summary>
		internal static object DownloadString2(object a, object b)
		{
			return ((WebClient)a).DownloadString((string)b);
		}

		internal static object TrimString(object a)
		{
			return ((string)a).Trim();
		}

		internal static void DisposeObject(object a)
		{
			((IDisposable)a).Dispose();
		}

		internal static bool CheckSerialFormat(object a)
		{
			return IsValidHost(a);
		}

		internal static bool NotEqualStrings(object a, object b)
		{
			return (string)a != (string)b;
		}

		internal static bool IsNullOrEmptyString(object a)
		{
			return string.IsNullOrEmpty((string)a);
		}

		internal static bool StartsWithText(object a, object b, StringComparison c)
		{
			return ((string)a).StartsWith((string)b, c);
		}

		internal static bool EndsWithText(object a, object b, StringComparison c)
		{
			return ((string)a).EndsWith((string)b, c);
		}

		internal static void SetLicenseServiceUrl(object a, object b)
		{
			((CryptoLicense)a).LicenseServiceURL = (string)b;
		}

		internal static int GetStatusCode(Bootstrap2.Stage a)
		{
			return Bootstrap2.Successor(a);
		}

		internal static bool IsFeatureEnabled(object a, int b)
		{
			return ((CryptoLicense)a).IsFeaturePresentEx(b);
		}

		internal static bool IsInUseByGenerator(object a)
		{
			return ((ActivationLicense)a).IsInUseByActivationGenerator;
		}

		/// <summary>
		/// Opens the subkey read-only and returns null when it does not exist, so callers must
		/// check the result before reading from it.
		/// </summary>
		internal static object OpenRegistrySubKey(object a, object b)
		{
			return ((RegistryKey)a).OpenSubKey((string)b);
		}

		internal static object ToStringValue(object a)
		{
			return Convert.ToString(a);
		}

		internal static void SetRegistryValue(object a, object b, object c, RegistryValueKind e)
		{
			((RegistryKey)a).SetValue((string)b, c, e);
		}

		/// <summary>
		/// Opens the subkey if it exists or creates it, and returns a writable key. The caller owns
		/// the key and can release it with DisposeObject.
		/// </summary>
		internal static object CreateRegistrySubKey(object a, object b)
		{
			return ((RegistryKey)a).CreateSubKey((string)b);
		}

		/// <summary>
		/// When c is true a missing value throws ArgumentException; when c is false a missing value
		/// is ignored.
		/// </summary>
		internal static void DeleteRegistryValue(object a, object b, bool c)
		{
			((RegistryKey)a).DeleteValue((string)b, c);
		}

		internal static object GetRegistryValueDefault(object a, object b, object c)
		{
			// Returns c when the value name is absent, so the default can serve as a not-found
			// marker.
			return ((RegistryKey)a).GetValue((string)b, c);
		}

		/// <summary>
		/// Throws ArgumentException when the value is absent, unlike DeleteRegistryValue with c set
		/// to false.
		/// </summary>
		internal static void DeleteRegistryValueByName(object a, object b)
		{
			((RegistryKey)a).DeleteValue((string)b);
		}

		internal static object GetStoredLicenseA()
		{
			return ReadMachineKey();
		}

		internal static object GetStoredLicenseB()
		{
			return ReadRegistryKey();
		}

		/// <summary>
		/// Convert.ToBoolean returns false for null and parses text such as "True". Other text
		/// throws FormatException.
		/// </summary>
		internal static bool ToBool(object a)
		{
			return Convert.ToBoolean(a);
		}

		/// <summary>
		/// Null gives 0, a boxed int converts directly, and text such as "12" is parsed. Text that
		/// is not a number throws FormatException.
		/// </summary>
		internal static int ToInt(object a)
		{
			return Convert.ToInt32(a);
		}

		internal static bool SaveLicense(object a)
		{
			return ((CryptoLicense)a).Save();
		}

		internal static void SetStorageMode(object a, LicenseStorageMode b)
		{
			((CryptoLicense)a).StorageMode = b;
		}

		internal static object GetExceptionMessage(object a)
		{
			return ((Exception)a).Message;
		}

		/// <summary>
		/// a may use only placeholder {0}; a format that refers to {1} throws FormatException.
		/// </summary>
		internal static object FormatString(object a, object b)
		{
			return string.Format((string)a, b);
		}

		internal static DialogResult ShowMessageBox(object a, object b)
		{
			// Modal with a as the owner window: the calling thread waits until the user closes the
			// box.
			return MessageBox.Show((IWin32Window)a, (string)b);
		}

		internal static bool LoadLicense(object a)
		{
			return ((CryptoLicense)a).Load();
		}

		internal static bool RemoveLicense(object a)
		{
			return ((CryptoLicense)a).Remove();
		}

		internal static object OpenRegistrySubKeyWritable(object a, object b, bool c)
		{
			// c selects write access. If c is false, a later SetRegistryValue or
			// DeleteRegistryValue on the returned key throws UnauthorizedAccessException.
			return ((RegistryKey)a).OpenSubKey((string)b, c);
		}

		internal static object GetRegistryValue(object a, object b)
		{
			return ((RegistryKey)a).GetValue((string)b);
		}

		internal static object ReplaceChars(object a, char b, char c)
		{
			return ((string)a).Replace(b, c);
		}

		internal static object AppendText(object a, object b)
		{
			return ((StringBuilder)a).Append((string)b);
		}

		internal static object GetUtf8Bytes(object a, object b)
		{
			return ((Encoding)a).GetBytes((string)b);
		}

		internal static object SplitString(object a, object b)
		{
			// Empty pieces are kept, so splitting "a,,b" on ',' gives three items, the middle one
			// empty.
			return ((string)a).Split((char[])b);
		}

		internal static object CreateMd5()
		{
			// Returns a new hash object. The caller owns it and disposes it, for example with
			// DisposeObject.
			return System.Security.Cryptography.MD5.Create();
		}

		internal static object GetUtf8Encoding()
		{
			return Encoding.UTF8;
		}

		/// <summary>
		/// Runs the searcher's WMI query. GetWmiEnumerator, MoveNextWmi and GetWmiPropertyValue
		/// then step through the results one object at a time.
		/// </summary>
		internal static object ExecuteWmiQuery(object a)
		{
			return ((ManagementObjectSearcher)a).Get();
		}

		internal static object GetWmiEnumerator(object a)
		{
			return ((ManagementObjectCollection)a).GetEnumerator();
		}

		internal static int GetStringLength(object a)
		{
			return ((string)a).Length;
		}

		internal static object GetWmiPropertyValue(object a, object b)
		{
			return ((ManagementBaseObject)a).GetPropertyValue((string)b);
		}

		internal static bool MoveNextWmi(object a)
		{
			return ((ManagementObjectCollection.ManagementObjectEnumerator)a).MoveNext();
		}

		/// <summary>
		/// Binds the ManagementObject to its WMI instance so that later property reads return its
		/// data.
		/// </summary>
		internal static void GetWmiObject(object a)
		{
			((ManagementObject)a).Get();
		}

		internal static object GetMachineName2()
		{
			return Environment.MachineName;
		}

		internal static object GetUserName()
		{
			return Environment.UserName;
		}

		internal static object GetLocalMachineCodeRaw(object a)
		{
			return ((CryptoLicense)a).GetLocalMachineCode();
		}

		internal static object EncodeBase32(object a, object b)
		{
			return ((CryptoLicense)a).EncodeToBase32String((byte[])b);
		}

		internal static object GetHardwareId(object a)
		{
			return FormatKey(a);
		}

		internal static object InsertText(object a, int b, object c)
		{
			return ((string)a).Insert(b, (string)c);
		}

		internal static object ReplaceText(object a, object b, object c)
		{
			return ((string)a).Replace((string)b, (string)c);
		}

		internal static int GetNetworkInfoMajor(object a)
		{
			return ((LicenseDetails)a).GetQuantity();
		}

		internal static int GetVersionMajor(object a)
		{
			return ((Version)a).Major;
		}

		internal static int GetNetworkInfoMinor(object a)
		{
			return ((LicenseDetails)a).GetSeats();
		}

		internal static int GetVersionMinor(object a)
		{
			return ((Version)a).Minor;
		}

		internal static object GetRequestKey()
		{
			return GetFirstKeyBlock();
		}

		internal static object CombineKeys(object a, object b)
		{
			return nu.CryptoHelper.Encrypt(a, b);
		}

		internal static object GetLicenseCode(object a)
		{
			return ((CryptoLicense)a).LicenseCode;
		}

		internal static object GetLocalMachineCodeText(object a)
		{
			return ((CryptoLicense)a).GetLocalMachineCodeAsString();
		}

		internal static object GetPlatformInfo()
		{
			return HostInfo.GetOsDescription();
		}

		internal static object QueryWebService2(object a, object b, object c, object e)
		{
			return ((CryptoLicense)a).QueryWebService((string)b, (string[])c, (string[])e);
		}

		internal static object DecryptString2(object a, object b)
		{
			return ((CryptoLicense)a).DecryptString((string)b);
		}

		internal static LogEntry.LogLevel GetCatalogItem(object a)
		{
			return ((LogEntry)a).Level;
		}

		internal static object GetCatalogValue(object a)
		{
			return ((LogEntry)a).Text;
		}

		internal static void SetLicenseCode(object a, object b)
		{
			((CryptoLicense)a).LicenseCode = (string)b;
		}

		internal static bool CheckMaxActivations(object a)
		{
			return ((CryptoLicense)a).HasMaxActivations;
		}

		internal static LicenseStatus GetLicenseStatus(object a)
		{
			return ((CryptoLicense)a).Status;
		}

		/// <summary>
		/// Resolves a numeric metadata token to a runtime type handle through
		/// Metadata.ModuleContext.
		/// </summary>
		internal static RuntimeTypeHandle GetTypeHandle(int token)
		{
			return Metadata.ModuleContext.GetRuntimeTypeHandle(token);
		}

		internal static object GetEnumValues(Type a)
		{
			return Enum.GetValues(a);
		}

		internal static object FormatMessage(object a, object b, object c)
		{
			return string.Format((string)a, b, c);
		}

		internal static void SetStateEvent(object a, LicenceManager.LicenceStatus b)
		{
			((LicenceManager)a).SetCurrentStatus(b);
		}

		internal static bool CheckDateExpires(object a)
		{
			return ((CryptoLicense)a).HasDateExpires;
		}

		internal static DateTime GetNow()
		{
			return DateTime.Now;
		}

		/// <summary>
		/// Strict comparison, so equal times return false. DateTime comparison uses ticks only and
		/// ignores Kind, so a value from GetNow and one from GetUtcNow are compared as raw clock
		/// readings.
		/// </summary>
		internal static bool IsAfter(DateTime a, DateTime b)
		{
			return a > b;
		}

		internal static object DeactivateLocally2(object a)
		{
			return ((CryptoLicense)a).DeactivateLocally();
		}

		internal static object ComputeChecksum(object a, object b)
		{
			return ComputeSignature(a, b);
		}

		internal static DateTime GetUtcNow()
		{
			return DateTime.UtcNow;
		}

		internal static object Base64ToBase32(object a, object b)
		{
			return ((CryptoLicense)a).Base64StringToBase32String((string)b);
		}

		internal static object GetSystemInfo(object a)
		{
			return CleanKey(a);
		}

		internal static object Base32ToBase64(object a, object b)
		{
			return ((CryptoLicense)a).Base32StringToBase64String((string)b);
		}

		internal static object CombineStrings(object a, object b)
		{
			return nu.CryptoHelper.Decrypt(a, b);
		}

		internal static void SetRetryLimit(object a, int b)
		{
			((BroadcastService)a).BroadcastPort = b;
		}

		internal static void SetRetryTimeout(object a, int b)
		{
			((BroadcastService)a).ListenPort = b;
		}

		internal static void SetHostName(object a, object b)
		{
			((BroadcastService)a).StartBroadcasting((string)b);
		}

		internal static object GetRetryValue(object a)
		{
			return ((BroadcastService)a).RemoteAddress;
		}

		internal static int GetRetryCount(object a)
		{
			return ((BroadcastService)a).ClientPort;
		}

		internal static object GetWaitCursor()
		{
			return System.Windows.Forms.Cursors.WaitCursor;
		}

		internal static void SetCursor(object a)
		{
			// Changes the application's mouse cursor. A later call with GetDefaultCursor's result
			// restores the normal cursor.
			Cursor.Current = (Cursor)a;
		}

		internal static object GetNetworkText(object a)
		{
			return ((LicenseDetails)a).GetModules();
		}

		internal static void SetResultCount(object a, int b)
		{
			((InputDialog)a).Number = b;
		}

		internal static void SetResultText(object a, object b)
		{
			((InputDialog)a).EntryName = (string)b;
		}

		internal static void SetResultFlag(object a, bool b)
		{
			((InputDialog)a).IsOptionChecked = b;
		}

		internal static void SetResultIndex(object a, int b)
		{
			((InputDialog)a).Limit = b;
		}

		internal static DialogResult ShowFormDialog(object a, object b)
		{
			// Blocks until the dialog closes. The getters below then read the values the user left
			// in it.
			return ((Form)a).ShowDialog((IWin32Window)b);
		}

		internal static int GetResultCount(object a)
		{
			return ((InputDialog)a).Number;
		}

		internal static object GetResultValue(object a)
		{
			return ((InputDialog)a).EntryName;
		}

		internal static bool IsResultEnabled(object a)
		{
			return ((InputDialog)a).IsOptionChecked;
		}

		internal static object ResolveHost(object a)
		{
			// Synchronous DNS lookup that throws SocketException when the name cannot be resolved.
			// The returned array is the address input for BeginConnect2.
			return Dns.GetHostAddresses((string)a);
		}

		internal static object BeginConnect2(object a, object b, int c, object e, object i)
		{
			// Starts an asynchronous connect that tries the addresses in order on port c. A caller
			// can bound the wait on the result's handle with WaitOneHandle and SecondsToTimeSpan,
			// and must then call EndConnect2 to complete the connect and see any error.
			return ((TcpClient)a).BeginConnect((IPAddress[])b, c, (AsyncCallback)e, i);
		}

		internal static object GetAsyncWaitHandle(object a)
		{
			return ((IAsyncResult)a).AsyncWaitHandle;
		}

		internal static TimeSpan SecondsToTimeSpan(double a)
		{
			return TimeSpan.FromSeconds(a);
		}

		internal static bool WaitOneHandle(object a, TimeSpan b, bool c)
		{
			// Returns true when the handle is signalled and false when the time runs out first.
			return ((WaitHandle)a).WaitOne(b, c);
		}

		internal static void CloseTcpClient(object a)
		{
			((TcpClient)a).Close();
		}

		internal static bool IsTcpConnected(object a)
		{
			return ((TcpClient)a).Connected;
		}

		internal static object GetTcpStream(object a)
		{
			// Throws InvalidOperationException when the client is not connected, so callers check
			// IsTcpConnected first.
			return ((TcpClient)a).GetStream();
		}

		internal static object GetTcpClientSocket(object a)
		{
			return ((TcpClient)a).Client;
		}

		internal static object GetLocalEndPoint(object a)
		{
			return ((Socket)a).LocalEndPoint;
		}

		internal static AddressFamily GetAddressFamily(object a)
		{
			return ((IPAddress)a).AddressFamily;
		}

		internal static object AppendChar(object a, char b)
		{
			return ((StringBuilder)a).Append(b);
		}

		internal static object AppendInt(object a, int b)
		{
			return ((StringBuilder)a).Append(b);
		}

		internal static object GetMachineId()
		{
			return GetSecondKeyBlock();
		}

		/// <summary>
		/// Formats the bytes as uppercase hex pairs joined by hyphens: {0x1A, 0x2B} gives "1A-2B".
		/// </summary>
		internal static object ToHexString(object a)
		{
			return BitConverter.ToString((byte[])a);
		}

		internal static object GetAsciiEncoding()
		{
			return Encoding.ASCII;
		}

		internal static void WriteStream(object a, object b, int c, int e)
		{
			((Stream)a).Write((byte[])b, c, e);
		}

		/// <summary>
		/// Value is in milliseconds, and 0 means a read waits indefinitely. A read that times out
		/// throws IOException.
		/// </summary>
		internal static void SetReceiveTimeout(object a, int b)
		{
			((TcpClient)a).ReceiveTimeout = b;
		}

		internal static bool IsDataAvailable(object a)
		{
			// Does not block. A false result means nothing has arrived yet; it does not mean the
			// peer has closed the connection.
			return ((NetworkStream)a).DataAvailable;
		}

		internal static int ReadStream(object a, object b, int c, int e)
		{
			// Returns the number of bytes read, which can be fewer than e. A result of 0 means the
			// remote side closed the connection.
			return ((Stream)a).Read((byte[])b, c, e);
		}

		internal static object DecodeBytes(object a, object b, int c, int e)
		{
			return ((Encoding)a).GetString((byte[])b, c, e);
		}

		internal static bool ContainsText(object a, object b)
		{
			return ((string)a).Contains((string)b);
		}

		internal static void SleepThread(int a)
		{
			Thread.Sleep(a);
		}

		internal static bool EqualStrings(object a, object b)
		{
			return (string)a == (string)b;
		}

		/// <summary>
		/// Completes the connect begun by BeginConnect2 and rethrows any failure from that attempt.
		/// </summary>
		internal static void EndConnect2(object a, object b)
		{
			((TcpClient)a).EndConnect((IAsyncResult)b);
		}

		/// <summary>
		/// Releases the handle obtained from GetAsyncWaitHandle once the wait is over.
		/// </summary>
		internal static void CloseWaitHandle(object a)
		{
			((WaitHandle)a).Close();
		}

		internal static void RunTaskSet(object a, object b, object c, object e)
		{
			WriteLicenseFile(a, b, c, e);
		}

		internal static object GetActivationState(object a)
		{
			return ((ActivationLicense)a).GetActivationClient();
		}

		internal static bool IsStateReady(object a)
		{
			return ((LicenceManager)a).IsServerContactRequired();
		}

		internal static bool CheckServiceEvent(object a, Bootstrap2.Stage b)
		{
			// Calls the instance IsFeatureEnabled that takes a stage, not the static
			// IsFeatureEnabled(object, int) above.
			return ((ActivationLicense)a).IsFeatureEnabled(b);
		}

		internal static bool IsSerial(object a)
		{
			return CryptoLicense.IsSerial((string)a);
		}

		internal static SerialValidationResult GetLicenseFromSerial2(object a, object b, object c)
		{
			return ((CryptoLicense)a).GetLicenseFromSerial((string)b, (string)c);
		}

		internal static object GetDefaultCursor()
		{
			return System.Windows.Forms.Cursors.Default;
		}

		internal static object GetStatusException2(object a, LicenseStatus b)
		{
			return ((CryptoLicense)a).GetStatusException(b);
		}

		internal static object ConcatThree(object a, object b, object c)
		{
			return string.Concat((string)a, (string)b, (string)c);
		}

		internal static object ProcessState(object a, object b)
		{
			return ((LicenceManager)a).BuildDetailedStatusText((ActivationLicense)b);
		}

		internal static object Base32ToBase64Alt(object a, object b)
		{
			return ((CryptoLicense)a).Base32StringToBase64String((string)b);
		}

		internal static long GetLicenseId(object a)
		{
			return ((CryptoLicense)a).ID;
		}

		internal static long GetLicenseIdAlt(object a)
		{
			return ((CryptoLicense)a).ID;
		}

		/// <summary>
		/// The new modifier hides the inherited HasMachineCode member; this static form takes the
		/// licence as its argument.
		/// </summary>
		internal static new bool HasMachineCode(object a)
		{
			return ((CryptoLicense)a).HasMachineCode;
		}

		internal static object GetStateDefault()
		{
			return LicenceManager.GetNewLine();
		}

		internal static object FormatFour(object a, object b, object c, object e)
		{
			return string.Format((string)a, b, c, e);
		}

		internal static object GetOrganisationName(object a)
		{
			return ((LicenseDetails)a).OrganisationName;
		}

		internal static object GetNetworkName(object a)
		{
			return ((LicenseDetails)a).GetProductName();
		}

		internal static bool IsStateActive(object a)
		{
			return ((LicenceManager)a).IsWarningStatus();
		}

		/// <summary>
		/// Makes the manager save its current status to the registry.
		/// </summary>
		internal static void ResetState2(object a)
		{
			((LicenceManager)a).SaveStatusToRegistry();
		}

		internal static object ProcessStateFlag(object a, object b, bool c)
		{
			return ((LicenceManager)a).BuildStatusMessage((ActivationLicense)b, c);
		}

		internal static HexParser.ByteCode GetProductItem(object a)
		{
			return ((HexParser)a).Kind();
		}

		internal static DateTime GetDateExpires(object a)
		{
			return ((CryptoLicense)a).DateExpires;
		}

		internal static bool IsBefore(DateTime a, DateTime b)
		{
			return a < b;
		}

		internal static void SetLogText(object a, object b)
		{
			((ReplaceTextDialog)a).SearchText = (string)b;
		}

		internal static void SetLogOther(object a, object b)
		{
			((ReplaceTextDialog)a).ReplaceText = (string)b;
		}

		internal static object RegexReplace(object a, object b, object c)
		{
			return ((Regex)a).Replace((string)b, (string)c);
		}

		/// <summary>
		/// ToUpper uses the current culture, so some letters map differently from one culture to
		/// another.
		/// </summary>
		internal static object ToUpperText(object a)
		{
			return ((string)a).ToUpper();
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException when b plus c runs past the end of the string.
		/// </summary>
		internal static object SubstringText(object a, int b, int c)
		{
			return ((string)a).Substring(b, c);
		}

		internal static object ToByteArray(object a)
		{
			return ((List<byte>)a).ToArray();
		}

		internal static Type GetExceptionType(object a)
		{
			return ((Exception)a).GetType();
		}

		internal static object GetInnerException(object a)
		{
			return ((Exception)a).InnerException;
		}

		/// <summary>
		/// Returns true once the item is queued. The callback then runs later on a pool thread, and
		/// this call does not wait for it.
		/// </summary>
		internal static bool QueueWorkItem(object a, object b)
		{
			return ThreadPool.QueueUserWorkItem((WaitCallback)a, b);
		}

		/// <summary>
		/// A WebClient whose request timeout is held in the instance and copied onto every
		/// WebRequest it creates.
		/// </summary>
		private class ActivationWebClient : WebClient
		{
			internal int GetTimeout()
			{
				return this.timeoutMs;
			}

			internal void SetTimeout(int a)
			{
				this.timeoutMs = a;
			}

			internal ActivationWebClient()
			{
				// InitProtection runs before the timeout and header are set. The static
				// constructor has already loaded the resource strings that the header line reads.
				ActivationLicense.InitProtection();
				// A value of 5000 ms means each request fails after five seconds unless SetTimeout
				// changes it.
				this.SetTimeout(5000);
				((NameValueCollection)GetHeaders(this)).Add((string)GetHeaderResource(235216), (string)GetHeaderResource(235240));
			}

			/// <summary>
			/// Each new request takes the timeout that is current when it is created, so SetTimeout
			/// affects only later requests. WebRequest.Timeout limits synchronous calls such as
			/// DownloadString.
			/// </summary>
			protected override WebRequest GetWebRequest(Uri a)
			{
				WebRequest webRequest = base.GetWebRequest(a);
				SetRequestTimeout(webRequest, this.GetTimeout());
				return webRequest;
			}

			static ActivationWebClient()
			{
				// The static constructor runs before the first instance constructor, so the
				// resource strings read by GetHeaderResource are ready when the header is added.
				ActivationLicense.InitLicenseResources();
			}

			internal static bool IsInstanceMissing()
			{
				return ActivationWebClient.instance == null;
			}

			internal static ActivationWebClient GetWebClientInstance()
			{
				return (ActivationWebClient)ActivationWebClient.instance;
			}

			internal static object GetHeaders(object a)
			{
				return ((WebClient)a).Headers;
			}

			internal static object GetHeaderResource(int A_0)
			{
				return Resources3.ResourceStrings.GetString(A_0);
			}

			internal static void SetRequestTimeout(object a, int b)
			{
				((WebRequest)a).Timeout = b;
			}

			internal static void InitWebClientResources()
			{
				Resources3.ResourceStrings.Initialize();
			}

			/// <summary>
			/// Request timeout in milliseconds; the constructor sets it to 5000.
			/// </summary>
			private int timeoutMs;

			/// <summary>
			/// Read by IsInstanceMissing and GetWebClientInstance. Null means no shared client is
			/// held.
			/// </summary>
			private static object instance;
		}
	}
}
