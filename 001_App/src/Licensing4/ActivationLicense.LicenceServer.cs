/*
 * Finds, stores and contacts a licence server for ActivationLicense. RunActivationFlow and
 * ShowActivationForm both begin with ReadRegistryState and end with SaveToRegistry, sharing the
 * fields LicenseData, activationCode and activatedFlag. RunActivationFlow fills those fields from
 * a BroadcastService, and ShowActivationForm lets the user edit them in a dialog. ConnectToServer
 * reads the same fields to resolve the host and choose the port, then returns an ActivationStatus.
 * The signature and token helpers pair text with encoded UTC ticks.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Windows.Forms;
using Core;
using InputDialogs;
using Licensing3;
using LogicNP.CryptoLicensing;
using Networking;
using nu;
using Resources3;

namespace Licensing4
{
	internal partial class ActivationLicense : CryptoLicense
	{
		internal string GetActivationKey()
		{
			// Formats a resource string with the numeric value of the current status.
			return (string)FormatString(GetResourceString(171816), (int)GetCurrentStatus());
		}

		private bool IsWebFailureStatus(LicenseStatus status)
		{
			// A status with no recorded error counts as not a web failure.
			if (!GetErrorsByStatus().ContainsKey(status))
			{
				return false;
			}
			return GetErrorsByStatus()[status] is WebException;
		}

		/// <summary>
		/// Returns true when online activation is off or base.Deactivate() gives a non-empty
		/// result. Otherwise the DeactivateLocally2 result decides: an empty code clears
		/// contactPhone and returns false, and a non-empty code stores its ComputeChecksum value in
		/// contactPhone.
		/// </summary>
		internal bool IsLicenseValid()
		{
			if (!IsFeatureEnabled(Bootstrap2.Stage.OnlineActivation))
			{
				contactPhone = "";
				return true;
			}
			if (!IsNullOrEmptyString(base.Deactivate()))
			{
				contactPhone = "";
				return true;
			}
			string code = (string)DeactivateLocally2(this);
			if (IsNullOrEmptyString(code))
			{
				contactPhone = "";
				return false;
			}
			contactPhone = ComputeChecksum(code, this);
			return true;
		}

		private static string ComputeSignature(object prefix, object key)
		{
			// The current UTC ticks are formatted, encrypted with the request key and re-encoded,
			// then appended to the prefix after a separator resource string.
			DateTime now = GetUtcNow();
			long ticks = now.Ticks;
			string encrypted = CryptoHelper.Encrypt(FormatString(GetResourceString(171830), ticks), GetRequestKey());
			string encoded = (string)GetHardwareId(Base64ToBase32(key, encrypted));
			return string.Concat((string)prefix, ResourceStrings.GetString(171848), encoded);
		}

		internal static string ParseTimestampedToken(object token, out DateTime timestamp, object key)
		{
			string text = "";
			// Split always returns at least one element, so text is always parts[0]. For
			// "abc#xyz", text is "abc" and "xyz" is decoded to ticks. For "abc", timestamp is the
			// local time now.
			string[] parts = ((string)token).Split(new char[]
			{
				'#'
			});
			if (parts.Length >= 1)
			{
				text = parts[0];
			}
			if (parts.Length >= 2)
			{
				// If the decoded value is not numeric, Convert.ToInt64 throws. If the value is
				// outside the DateTime range, the constructor throws.
				long ticks = Convert.ToInt64((string)CombineStrings(Base32ToBase64(key, GetSystemInfo(parts[1])), GetFirstKeyBlock()));
				DateTime utc = new DateTime(ticks, DateTimeKind.Utc);
				timestamp = utc.ToLocalTime();
			}
			else
			{
				timestamp = DateTime.Now;
			}
			return text;
		}

		private void RunActivationFlow(bool quiet, IWin32Window owner)
		{
			ReadRegistryState();
			// Stops early when a host is already stored and either a port is set or activatedFlag
			// is on.
			if (!IsNullOrEmptyString(LicenseData) && (activationCode != 0 || activatedFlag))
			{
				return;
			}
			LicenseDetails details = new LicenseDetails(this);
			BroadcastService service = new BroadcastService();
			SetRetryLimit(service, attemptCount);
			SetRetryTimeout(service, checkCode);
			SetHostName(service, details.GetModules());
			// An empty value or a zero count from the service means nothing was found, so the user
			// is sent to the dialog unless the call is quiet.
			if (IsNullOrEmptyString(GetRetryValue(service)) || GetRetryCount(service) == 0)
			{
				if (!quiet)
				{
					ShowActivationForm(owner);
					SetCursor(GetWaitCursor());
				}
				return;
			}
			LicenseData = GetRetryValue(service);
			activationCode = GetRetryCount(service);
			// The fixed value 56445 sets activatedFlag, and ConnectToServer reads that flag to use
			// 56445 as the port.
			activatedFlag = GetRetryCount(service) == 56445;
			// A save failure is logged. The fields keep their new values in memory even when the
			// save fails.
			try
			{
				SaveToRegistry();
			}
			catch (Exception ex)
			{
				WriteLog((string)GetResourceString(171854));
				LogException(ex);
				if (!quiet)
				{
					string message = (string)GetExceptionMessage(ex);
					message = (string)ConcatStrings(message, GetResourceString(169330));
					message = (string)ConcatStrings(message, FormatString(GetResourceString(171956), GetStoragePath()));
					MessageBox.Show(owner, message);
				}
			}
		}

		internal void ShowActivationForm(IWin32Window owner)
		{
			ReadRegistryState();
			LicenseDetails details = new LicenseDetails(this);
			InputDialog dialog = new InputDialog(attemptCount, checkCode, (string)GetNetworkText(details));
			try
			{
				SetResultCount(dialog, activationCode);
				SetResultText(dialog, LicenseData);
				SetResultFlag(dialog, activatedFlag);
				// The same fixed value 56445 is passed to the dialog that RunActivationFlow and
				// ConnectToServer use.
				SetResultIndex(dialog, 56445);
				if (ShowFormDialog(dialog, owner) != DialogResult.OK)
				{
					return;
				}
				activationCode = GetResultCount(dialog);
				LicenseData = GetResultValue(dialog);
				activatedFlag = IsResultEnabled(dialog);
				try
				{
					SaveToRegistry();
				}
				catch (Exception ex)
				{
					WriteLog(ResourceStrings.GetString(171854));
					LogException(ex);
					string text = (string)GetExceptionMessage(ex);
					text = (string)ConcatStrings(text, GetResourceString(169330));
					text = (string)ConcatStrings(text, string.Format(ResourceStrings.GetString(171956), GetStoragePath()));
					ShowMessageBox(owner, text);
				}
			}
			finally
			{
				if (dialog != null)
				{
					DisposeObject(dialog);
				}
			}
		}

		private ActivationStatus ConnectToServer(bool quiet, IWin32Window owner)
		{
			ActivationStatus status = ActivationStatus.Failed;
			ReadRegistryState();
			// A revoked state first runs the activation flow, which may refill LicenseData before
			// the host lookup.
			if (GetIsRevoked())
			{
				RunActivationFlow(quiet, owner);
			}
			try
			{
				WriteLog((string)ConcatStrings(GetResourceString(172388), LicenseData));
				IPAddress[] addresses = (IPAddress[])ResolveHost(LicenseData);
				if (addresses == null || addresses.Length == 0)
				{
					return status;
				}
				foreach (IPAddress address in addresses)
				{
					WriteLog((string)ConcatStrings(GetResourceString(172426), address.ToString()));
				}
				// When activatedFlag is true the port is 56445, otherwise the port is the stored
				// activationCode.
				int port = activatedFlag ? 56445 : activationCode;
				WriteLog(string.Format(ResourceStrings.GetString(172436), port));
				bool connected = false;
				TcpClient client = new TcpClient(AddressFamily.InterNetwork);
				try
				{
					try
					{
						IAsyncResult result = (IAsyncResult)BeginConnect2(client, addresses, port, null, null);
						// The flag is set once BeginConnect2 returns. If ReceiveResponse then
						// throws, the IPv6 attempt is skipped and the result stays Failed.
						connected = true;
						status = ReceiveResponse(result, client);
					}
					catch (Exception ex)
					{
						WriteLog((string)GetResourceString(172456));
						LogException(ex);
					}
				}
				finally
				{
					if (client != null)
					{
						DisposeObject(client);
					}
				}
				if (connected)
				{
					return status;
				}
				// This IPv6 attempt runs only when BeginConnect2 threw on the IPv4 client.
				TcpClient clientV6 = new TcpClient(AddressFamily.InterNetworkV6);
				try
				{
					try
					{
						IAsyncResult result = (IAsyncResult)BeginConnect2(clientV6, addresses, port, null, null);
						status = ReceiveResponse(result, clientV6);
					}
					catch (Exception ex)
					{
						WriteLog((string)GetResourceString(172526));
						LogException(ex);
					}
				}
				finally
				{
					if (clientV6 != null)
					{
						DisposeObject(clientV6);
					}
				}
			}
			catch (Exception ex)
			{
				WriteLog((string)GetResourceString(172596));
				LogException(ex);
			}
			return status;
		}

		/// <summary>
		/// The outcome of asking the LAN licence server. ConnectToServer and ReceiveResponse name
		/// the server's answers; CheckLicenseStatus names the site validation failure each stands
		/// for (no connection, address refused, licence not matched, denied).
		/// </summary>
		private enum ActivationStatus
		{
			Failed = 1,
			Succeeded,
			Rejected,
			InvalidResponse,
			Denied,
			/// <summary>
			/// These aliases share numeric values, so Success equals Succeeded, and Upgradable,
			/// ConnectionFailed and Failed all equal 1. A switch cannot tell aliases apart, and
			/// ToString may print any name that has the same value.
			/// </summary>
			Success = Succeeded,
			ConnectionFailed = Failed,
			Upgradable = ConnectionFailed,
			Verified = Rejected,
			Registered = InvalidResponse,
			Cached = Denied
		}
	}
}
