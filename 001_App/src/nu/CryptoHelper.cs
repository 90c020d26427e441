using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace nu
{
	/// <summary>
	/// The program's own symmetric encryption of its licence requests and stored values: AES
	/// (CBC, PKCS7) with the caller's key, a fresh random IV per message, and the result as Base64
	/// of the IV followed by the cipher text, so Decrypt needs only the text and the key.
	/// </summary>
	internal static class CryptoHelper
	{
		internal static string Encrypt(object text, object key)
		{
			byte[] iv;
			return Encrypt(text, key, out iv);
		}

		internal static string Encrypt(object text, object key, out byte[] iv)
		{
			using (Aes aes = Aes.Create())
			{
				aes.Key = (byte[])key;
				aes.GenerateIV();
				iv = aes.IV;
				using (MemoryStream stream = new MemoryStream())
				{
					stream.Write(iv, 0, iv.Length);
					using (CryptoStream crypto = new CryptoStream(stream, aes.CreateEncryptor(), CryptoStreamMode.Write))
					{
						byte[] data = Encoding.UTF8.GetBytes((string)text ?? "");
						crypto.Write(data, 0, data.Length);
					}
					return Convert.ToBase64String(stream.ToArray());
				}
			}
		}

		internal static string Decrypt(object text, object key)
		{
			byte[] data = Convert.FromBase64String((string)text);
			using (Aes aes = Aes.Create())
			{
				aes.Key = (byte[])key;
				byte[] iv = new byte[aes.BlockSize / 8];
				Array.Copy(data, iv, iv.Length);
				aes.IV = iv;
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					byte[] plain = decryptor.TransformFinalBlock(data, iv.Length, data.Length - iv.Length);
					return Encoding.UTF8.GetString(plain);
				}
			}
		}
	}
}
