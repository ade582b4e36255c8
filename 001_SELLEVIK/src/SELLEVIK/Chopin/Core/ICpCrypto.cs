/*
 * Contract for byte encryption and decryption, plus text variants.
 */
namespace SELLEVIK.Chopin.Core
{
	public interface ICpCrypto
	{
		byte[] Encrypt(byte[] data);

		byte[] Decrypt(byte[] data);

		byte[] EncryptText(string text);

		string DecryptText(byte[] data);
	}
}
