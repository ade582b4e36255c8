using System.IO;
using System.Security.Cryptography;
using System.Text;
using SELLEVIK.Chopin.Core;

/// <summary>
/// AES (CBC, PKCS7) over a key derived from a password (PBKDF2 with the IV as salt, the given
/// iteration count and key size in bits); the IV is given as hex text.
/// </summary>
public class CpAesCrypto : ICpCrypto
{
	private byte[] m_key;
	private byte[] m_iv;

	public CpAesCrypto(string password, string iv, int iterations, int keySize)
	{
		m_iv = ParseHex(iv, 16);
		using (Rfc2898DeriveBytes derive = new Rfc2898DeriveBytes(password, m_iv, iterations, HashAlgorithmName.SHA1))
		{
			m_key = derive.GetBytes(keySize / 8);
		}
	}

	private static byte[] ParseHex(string hex, int length)
	{
		byte[] bytes = new byte[length];
		for (int i = 0; i < length && i * 2 + 1 < hex.Length; i++)
		{
			bytes[i] = System.Convert.ToByte(hex.Substring(i * 2, 2), 16);
		}
		return bytes;
	}

	private byte[] Transform(byte[] data, bool encrypt)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = m_key;
			aes.IV = m_iv;
			using (ICryptoTransform transform = encrypt ? aes.CreateEncryptor() : aes.CreateDecryptor())
			{
				return transform.TransformFinalBlock(data, 0, data.Length);
			}
		}
	}

	public byte[] Encrypt(byte[] data)
	{
		return Transform(data, true);
	}

	public byte[] Decrypt(byte[] data)
	{
		return Transform(data, false);
	}

	public byte[] EncryptText(string text)
	{
		return Encrypt(Encoding.UTF8.GetBytes(text));
	}

	public string DecryptText(byte[] data)
	{
		return Encoding.UTF8.GetString(Decrypt(data));
	}
}
