/*
 * Encrypts and decrypts with Rijndael in CBC mode with 256-bit blocks. Every method takes its IV
 * from NpAddrController.AES_IV, and its key either from NpAddrController.AES_KEY or from the
 * caller. The string pair uses zero padding and Base64 text, so a stored value round-trips through
 * EncryptRJ256 and then DecryptRJ256. The byte pair uses PKCS7 padding and raw arrays, and its two
 * methods must be used together. Both decrypt methods catch every exception, log it together with
 * the input, and return string.Empty or null instead of throwing.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public class NpAesController
{
	public static string EncryptRJ256(string textToEncrypt)
	{
		string iStrKey = NpAddrController.AES_KEY;
		string iStrIV = NpAddrController.AES_IV;
		string s = textToEncrypt;
		RijndaelManaged rijndaelManaged = new RijndaelManaged();
		// Zero padding fills the UTF-8 bytes up to a multiple of 32 bytes, so "abc" (3 bytes)
		// becomes one 32-byte block and a 44-character Base64 string. No length marker is stored,
		// which is why DecryptRJ256 strips trailing zero characters.
		rijndaelManaged.Padding = PaddingMode.Zeros;
		rijndaelManaged.Mode = CipherMode.CBC;
		rijndaelManaged.KeySize = 256;
		rijndaelManaged.BlockSize = 256;
		byte[] bytes = new byte[0];
		byte[] array = new byte[0];
		bytes = Encoding.UTF8.GetBytes(iStrKey);
		array = Encoding.UTF8.GetBytes(iStrIV);
		using (ICryptoTransform cryptoTransform = rijndaelManaged.CreateEncryptor(bytes, array))
		{
			byte[] bytes2;
			using (MemoryStream memoryStream = new MemoryStream())
			{
				byte[] result;
				using (CryptoStream cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write))
				{
					bytes2 = Encoding.UTF8.GetBytes(s);
					cryptoStream.Write(bytes2, 0, bytes2.Length);
					cryptoStream.FlushFinalBlock();
					result = memoryStream.ToArray();
				}
				return Convert.ToBase64String(result);
			}
		}
	}

	/// <summary>
	/// Returns string.Empty on any failure, including input that is not valid Base64. A caller
	/// therefore sees the same result for a failed decryption and for an encrypted empty string.
	/// </summary>
	public static string DecryptRJ256(string textToDecrypt)
	{
		try
		{
			string iStrKey = NpAddrController.AES_KEY;
			string iStrIV = NpAddrController.AES_IV;
			string s = textToDecrypt;
			RijndaelManaged rijndaelManaged = new RijndaelManaged();
			rijndaelManaged.Padding = PaddingMode.Zeros;
			rijndaelManaged.Mode = CipherMode.CBC;
			rijndaelManaged.KeySize = 256;
			rijndaelManaged.BlockSize = 256;
			byte[] bytes = new byte[0];
			byte[] array = new byte[0];
			bytes = Encoding.UTF8.GetBytes(iStrKey);
			array = Encoding.UTF8.GetBytes(iStrIV);
			ICryptoTransform transform = rijndaelManaged.CreateDecryptor(bytes, array);
			byte[] array2 = Convert.FromBase64String(s);
			// The output buffer takes the ciphertext's length because decrypted data is never
			// longer than its ciphertext. Bytes that the read leaves unfilled stay zero.
			byte[] array3 = new byte[array2.Length];
			using (MemoryStream stream = new MemoryStream(array2))
			{
				using (CryptoStream cryptoStream = new CryptoStream(stream, transform, CryptoStreamMode.Read))
				{
					cryptoStream.Read(array3, 0, array3.Length);
				}
			}
			// The one-element char array holds only '\0', so Trim removes the zero padding and any
			// unfilled buffer bytes from both ends. A plaintext that itself ends in '\0' loses
			// those characters too.
			return Encoding.UTF8.GetString(array3).Trim(new char[1]);
		}
		catch (Exception ex)
		{
			NpDebugLogController.Log("DecryptRJ256 failed:" + textToDecrypt);
			LogStack.addLog("DecryptRJ256", ex.Message + " text:" + textToDecrypt, LogStack.LOG_STACK_TYPE.TYPE_NP_AES);
		}
		return string.Empty;
	}

	public static byte[] EncryptRJ256BytesPrivate(byte[] encryptMe, string strKey)
	{
		Debug.Log("encry@tlength: " + encryptMe.Length);
		string iStrIV = NpAddrController.AES_IV;
		RijndaelManaged rijndaelManaged = new RijndaelManaged();
		// PKCS7 always adds 1 to 32 bytes, so 100 input bytes give 128 output bytes, and so do 96.
		rijndaelManaged.Padding = PaddingMode.PKCS7;
		rijndaelManaged.Mode = CipherMode.CBC;
		rijndaelManaged.KeySize = 256;
		rijndaelManaged.BlockSize = 256;
		byte[] array = new byte[0];
		byte[] array2 = new byte[0];
		array = Encoding.UTF8.GetBytes(strKey);
		array2 = Encoding.UTF8.GetBytes(iStrIV);
		ICryptoTransform transform = rijndaelManaged.CreateEncryptor(array, array2);
		using (MemoryStream memoryStream = new MemoryStream())
		{
			byte[] result;
			using (CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write))
			{
				cryptoStream.Write(encryptMe, 0, encryptMe.Length);
				cryptoStream.FlushFinalBlock();
				result = memoryStream.ToArray();
			}
			return result;
		}
	}

	public static byte[] DecryptRJ256BytesPrivate(byte[] decryptMe, string strKey)
	{
		try
		{
			string iStrIV = NpAddrController.AES_IV;
			RijndaelManaged rijndaelManaged = new RijndaelManaged();
			rijndaelManaged.Padding = PaddingMode.PKCS7;
			rijndaelManaged.Mode = CipherMode.CBC;
			rijndaelManaged.KeySize = 256;
			rijndaelManaged.BlockSize = 256;
			byte[] array = new byte[0];
			byte[] array2 = new byte[0];
			array = Encoding.UTF8.GetBytes(strKey);
			array2 = Encoding.UTF8.GetBytes(iStrIV);
			ICryptoTransform transform = rijndaelManaged.CreateDecryptor(array, array2);
			// Removing PKCS7 padding makes the plaintext shorter than the ciphertext, so a buffer
			// of the input's length is enough.
			byte[] array3 = new byte[decryptMe.Length];
			int total = 0;
			using (MemoryStream stream = new MemoryStream(decryptMe))
			{
				using (CryptoStream cryptoStream = new CryptoStream(stream, transform, CryptoStreamMode.Read))
				{
					int read;
					// Reads repeat until the stream returns 0, and total counts the plaintext
					// bytes actually produced.
					while ((read = cryptoStream.Read(array3, total, array3.Length - total)) > 0)
					{
						total += read;
					}
				}
			}
			// Cuts off the unused tail, e.g. 128 ciphertext bytes that carried 100 plaintext bytes
			// leave a 100-byte array.
			Array.Resize(ref array3, total);
			return array3;
		}
		catch (Exception ex)
		{
			NpDebugLogController.Log("DecryptRJ256BytesPrivate failed:" + Convert.ToBase64String(decryptMe));
			LogStack.addLog("DecryptRJ256BytesPrivate", ex.Message + " decryptMe:" + Convert.ToBase64String(decryptMe), LogStack.LOG_STACK_TYPE.TYPE_NP_AES);
		}
		return null;
	}
}
