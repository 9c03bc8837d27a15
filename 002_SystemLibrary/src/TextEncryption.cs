using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace SystemLibrary
{
	/// <summary>
	/// Rijndael encryption of text with the given key: text in, Base64 out. The IV is taken from
	/// the key, so one instance gives the same output for the same input.
	/// </summary>
	public class TextEncryption
	{
		private RijndaelManaged m_rijndael = new RijndaelManaged();

		public TextEncryption(byte[] key)
		{
			m_rijndael.Key = key;
			byte[] iv = new byte[m_rijndael.BlockSize / 8];
			Array.Copy(key, iv, Math.Min(key.Length, iv.Length));
			m_rijndael.IV = iv;
		}

		public string Encrypt(string text)
		{
			byte[] plain = Encoding.UTF8.GetBytes(text);
			using (ICryptoTransform encryptor = m_rijndael.CreateEncryptor())
			{
				return Convert.ToBase64String(encryptor.TransformFinalBlock(plain, 0, plain.Length));
			}
		}

		public string Decrypt(string text)
		{
			byte[] cipher = Convert.FromBase64String(text);
			using (ICryptoTransform decryptor = m_rijndael.CreateDecryptor())
			{
				return Encoding.UTF8.GetString(decryptor.TransformFinalBlock(cipher, 0, cipher.Length));
			}
		}

		public string EncryptDate(DateTime date)
		{
			return Encrypt(date.ToString("o", CultureInfo.InvariantCulture));
		}

		public DateTime DecryptIntoDate(string text)
		{
			return DateTime.Parse(Decrypt(text), CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
		}
	}
}
