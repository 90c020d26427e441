// Stand-in for the LogicNP.CryptoLicensing library (not served here). It holds only the members
// the program calls. It holds no validation key and verifies nothing: a licence code is never
// found genuine, a serial is never validated and no evaluation passes, so Status is never Valid.
// What it can do without a key it does for real: storing the licence code in the registry, the
// machine code, Base32/Base64 conversion, and calls to the licence service (which fail here, as
// its address is a hidden string).
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Microsoft.Win32;

namespace LogicNP.CryptoLicensing
{
	[Flags]
	public enum LicenseStatus
	{
		Valid = 0,
		SignatureInvalid = 1,
		SerialCodeInvalid = 2,
		NotValidated = 4,
		ActivationFailed = 8,
		EvaluationlTampered = 16,
		ServiceNotificationFailed = 32,
	}

	public enum LicenseStorageMode
	{
		Automatic = 0,
		ToRegistry = 1,
		ForceRegistry = 2,
	}

	public enum SerialValidationResult
	{
		Success = 0,
		Failed = 1,
		NotASerial = 2,
	}

	public class CryptoLicense : IDisposable
	{
		private const string CodeValueName = "LicenseCode";
		private const string DeactivationValueName = "Deactivated";
		private const string Base32Alphabet = "ABCDEFGHIJKLMNOPQRSTUVWXYZ234567";

		private readonly Dictionary<LicenseStatus, Exception> statusExceptions = new Dictionary<LicenseStatus, Exception>();
		private string licenseCode = "";

		public CryptoLicense(LicenseStorageMode storageMode, string validationKey)
		{
			// The validation key is not kept: nothing here verifies with it.
			this.StorageMode = storageMode;
		}

		public LicenseStorageMode StorageMode { get; set; }

		public string RegistryStoragePath { get; set; }

		public string LicenseServiceURL { get; set; }

		public string LicenseServiceSettingsFilePath { get; set; }

		public string LicenseCode
		{
			get { return this.licenseCode; }
			set { this.licenseCode = value ?? ""; }
		}

		/// <summary>
		/// Without the validation key no signature can be checked, so every code, and the absence
		/// of one, reads as SignatureInvalid; a failed serial or service call adds its own flag.
		/// </summary>
		public LicenseStatus Status
		{
			get
			{
				LicenseStatus status = LicenseStatus.SignatureInvalid;
				if (!this.statusExceptions.ContainsKey(LicenseStatus.SignatureInvalid))
				{
					this.statusExceptions[LicenseStatus.SignatureInvalid] = new CryptographicException(string.IsNullOrEmpty(this.licenseCode) ? "No licence code." : "The licence code's signature cannot be verified.");
				}
				if (this.statusExceptions.ContainsKey(LicenseStatus.SerialCodeInvalid))
				{
					status |= LicenseStatus.SerialCodeInvalid;
				}
				return status;
			}
		}

		// The fields below are read from a verified licence code; none is ever verified here.
		public bool HasMaxActivations => false;

		public bool HasDateExpires => false;

		public DateTime DateExpires => DateTime.MaxValue;

		public bool HasMachineCode => false;

		public byte[] MachineCode => new byte[0];

		public string MachineCodeAsString => "";

		public bool HasUserData => false;

		public string UserData => "";

		public bool HasNumberOfUsers => false;

		public int NumberOfUsers => 0;

		public long ID => 0L;

		public bool IsFeaturePresentEx(int feature)
		{
			return false;
		}

		public Exception GetStatusException(LicenseStatus status)
		{
			Exception exception;
			return this.statusExceptions.TryGetValue(status, out exception) ? exception : null;
		}

		public static bool IsSerial(string code)
		{
			// A serial is up to five groups of five letters or digits; a licence code is far longer.
			if (string.IsNullOrEmpty(code))
			{
				return false;
			}
			string[] groups = code.Split('-');
			if (groups.Length > 5)
			{
				return false;
			}
			foreach (string group in groups)
			{
				if (group.Length == 0 || group.Length > 5)
				{
					return false;
				}
				foreach (char c in group)
				{
					if (!char.IsLetterOrDigit(c))
					{
						return false;
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Asks the licence service for the licence code of a serial. The answer could not be
		/// verified here either, so the result is Success only if the service returned a code and
		/// it was stored; a failed call records its exception under SerialCodeInvalid.
		/// </summary>
		public SerialValidationResult GetLicenseFromSerial(string serial, string userData)
		{
			if (!IsSerial(serial))
			{
				return SerialValidationResult.NotASerial;
			}
			try
			{
				string code = this.QueryWebService("GetLicenseFromSerial", new string[] { "serial", "userData" }, new string[] { serial, userData ?? "" });
				this.LicenseCode = this.DecryptString(code);
				this.statusExceptions.Remove(LicenseStatus.SerialCodeInvalid);
				return SerialValidationResult.Success;
			}
			catch (Exception ex)
			{
				this.statusExceptions[LicenseStatus.SerialCodeInvalid] = ex;
				return SerialValidationResult.Failed;
			}
		}

		/// <summary>
		/// Posts the named values to a method of the licence service and returns the reply text.
		/// </summary>
		public string QueryWebService(string method, string[] names, string[] values)
		{
			Uri uri = new Uri(new Uri(this.LicenseServiceURL ?? "", UriKind.Absolute), method);
			StringBuilder body = new StringBuilder();
			for (int i = 0; i < names.Length; i++)
			{
				if (i > 0)
				{
					body.Append('&');
				}
				body.Append(Uri.EscapeDataString(names[i])).Append('=').Append(Uri.EscapeDataString(values[i] ?? ""));
			}
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(uri);
			request.Method = "POST";
			request.ContentType = "application/x-www-form-urlencoded";
			this.InitWebRequest(request);
			byte[] data = Encoding.UTF8.GetBytes(body.ToString());
			using (Stream stream = request.GetRequestStream())
			{
				stream.Write(data, 0, data.Length);
			}
			using (WebResponse response = request.GetResponse())
			using (StreamReader reader = new StreamReader(response.GetResponseStream()))
			{
				return reader.ReadToEnd();
			}
		}

		public virtual void InitWebRequest(HttpWebRequest request)
		{
		}

		/// <summary>
		/// Service replies are encrypted with the validation key, which this stand-in does not hold.
		/// </summary>
		public string DecryptString(string text)
		{
			throw new CryptographicException("The reply cannot be decrypted without the validation key.");
		}

		public virtual byte[] GetLocalMachineCode()
		{
			using (MD5 md5 = MD5.Create())
			{
				return md5.ComputeHash(Encoding.UTF8.GetBytes(Environment.MachineName));
			}
		}

		public string GetLocalMachineCodeAsString()
		{
			return Convert.ToBase64String(this.GetLocalMachineCode());
		}

		public string EncodeToBase32String(byte[] data)
		{
			StringBuilder text = new StringBuilder();
			int buffer = 0;
			int bits = 0;
			foreach (byte b in data)
			{
				buffer = (buffer << 8) | b;
				bits += 8;
				while (bits >= 5)
				{
					text.Append(Base32Alphabet[(buffer >> (bits - 5)) & 31]);
					bits -= 5;
				}
			}
			if (bits > 0)
			{
				text.Append(Base32Alphabet[(buffer << (5 - bits)) & 31]);
			}
			return text.ToString();
		}

		public string Base64StringToBase32String(string text)
		{
			return this.EncodeToBase32String(Convert.FromBase64String(text));
		}

		public string Base32StringToBase64String(string text)
		{
			List<byte> data = new List<byte>();
			int buffer = 0;
			int bits = 0;
			foreach (char c in text.ToUpperInvariant())
			{
				int value = Base32Alphabet.IndexOf(c);
				if (value < 0)
				{
					throw new FormatException("Not a Base32 string.");
				}
				buffer = (buffer << 5) | value;
				bits += 5;
				if (bits >= 8)
				{
					data.Add((byte)(buffer >> (bits - 8)));
					bits -= 8;
				}
			}
			return Convert.ToBase64String(data.ToArray());
		}

		private RegistryKey OpenStorage(bool writable)
		{
			if (string.IsNullOrEmpty(this.RegistryStoragePath))
			{
				return null;
			}
			return writable ? Registry.CurrentUser.CreateSubKey(this.RegistryStoragePath) : Registry.CurrentUser.OpenSubKey(this.RegistryStoragePath, false);
		}

		public bool Save()
		{
			using (RegistryKey key = this.OpenStorage(true))
			{
				if (key == null)
				{
					return false;
				}
				key.SetValue(CodeValueName, this.licenseCode);
				return true;
			}
		}

		public bool Load()
		{
			using (RegistryKey key = this.OpenStorage(false))
			{
				object value = key?.GetValue(CodeValueName);
				if (value == null)
				{
					return false;
				}
				this.LicenseCode = value.ToString();
				return true;
			}
		}

		public bool Remove()
		{
			using (RegistryKey key = this.OpenStorage(true))
			{
				if (key == null)
				{
					return false;
				}
				key.DeleteValue(CodeValueName, false);
				return true;
			}
		}

		public void ResetEvaluationInfo()
		{
			this.statusExceptions.Remove(LicenseStatus.EvaluationlTampered);
		}

		/// <summary>
		/// Deactivates the licence at the licence service and returns the service's reply; null
		/// when the service could not be reached.
		/// </summary>
		public string Deactivate()
		{
			try
			{
				return this.QueryWebService("Deactivate", new string[] { "code", "machineCode" }, new string[] { this.licenseCode, this.GetLocalMachineCodeAsString() });
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Removes the licence from this machine and returns the deactivation code to hand to the
		/// vendor, made from the licence code and the machine code; "" without a licence code.
		/// </summary>
		public string DeactivateLocally()
		{
			if (string.IsNullOrEmpty(this.licenseCode))
			{
				return "";
			}
			string id = this.GetLocalMachineCodeAsString();
			this.CreateDeactivationRecord(id);
			this.Remove();
			using (SHA1 sha = SHA1.Create())
			{
				return this.EncodeToBase32String(sha.ComputeHash(Encoding.UTF8.GetBytes(this.licenseCode + id)));
			}
		}

		public virtual bool CreateDeactivationRecord(string id)
		{
			using (RegistryKey key = this.OpenStorage(true))
			{
				key?.SetValue(DeactivationValueName + id, "1");
				return key != null;
			}
		}

		public virtual bool DeleteDeactivationRecord(string id)
		{
			using (RegistryKey key = this.OpenStorage(true))
			{
				key?.DeleteValue(DeactivationValueName + id, false);
				return key != null;
			}
		}

		public virtual bool IsDeactivationRecordPresent(string id)
		{
			using (RegistryKey key = this.OpenStorage(false))
			{
				return key?.GetValue(DeactivationValueName + id) != null;
			}
		}

		public void Dispose()
		{
			this.statusExceptions.Clear();
		}
	}
}
