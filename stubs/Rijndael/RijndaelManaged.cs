// Stand-in for the .NET Framework's RijndaelManaged, whose 256-bit block size .NET 10 lacks: Rijndael from BouncyCastle, CBC, Zeros or PKCS7 padding.
using System;
using System.IO;
using System.Security.Cryptography;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Parameters;

public class RijndaelManaged : SymmetricAlgorithm
{
	public RijndaelManaged()
	{
		LegalBlockSizesValue = new KeySizes[] { new KeySizes(128, 256, 64) };
		LegalKeySizesValue = new KeySizes[] { new KeySizes(128, 256, 64) };
		BlockSizeValue = 128;
		KeySizeValue = 256;
		ModeValue = CipherMode.CBC;
		PaddingValue = PaddingMode.PKCS7;
	}

	/// <summary>
	/// Mode is never read, so this stub always chains in CBC, where the .NET Framework class also
	/// offers ECB and CFB.
	/// </summary>
	public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
	{
		return new RijndaelTransform(true, BlockSize, Padding, rgbKey, rgbIV);
	}

	public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
	{
		return new RijndaelTransform(false, BlockSize, Padding, rgbKey, rgbIV);
	}

	public override void GenerateIV()
	{
		IVValue = RandomNumberGenerator.GetBytes(BlockSize / 8);
	}

	public override void GenerateKey()
	{
		KeyValue = RandomNumberGenerator.GetBytes(KeySize / 8);
	}

	/// <summary>
	/// CBC over the whole input, done in TransformFinalBlock: TransformBlock only gathers.
	/// </summary>
	private class RijndaelTransform : ICryptoTransform
	{
		private readonly bool encrypt;
		private readonly int blockBytes;
		private readonly PaddingMode padding;
		private readonly RijndaelEngine engine;
		private readonly byte[] iv;
		private readonly MemoryStream gathered = new MemoryStream();

		public RijndaelTransform(bool encrypt, int blockBits, PaddingMode padding, byte[] key, byte[] iv)
		{
			blockBytes = blockBits / 8;
			if (iv.Length != blockBytes)
			{
				throw new CryptographicException("Specified initialization vector (IV) does not match the block size for this algorithm.");
			}
			this.encrypt = encrypt;
			this.padding = padding;
			this.iv = (byte[])iv.Clone();
			engine = new RijndaelEngine(blockBits);
			engine.Init(encrypt, new KeyParameter(key));
		}

		public int InputBlockSize { get { return blockBytes; } }
		public int OutputBlockSize { get { return blockBytes; } }
		public bool CanTransformMultipleBlocks { get { return true; } }
		public bool CanReuseTransform { get { return false; } }

		/// <summary>
		/// Unlike the .NET Framework transform, which writes out each whole block as it arrives,
		/// this one only buffers and returns 0, so a CryptoStream gets no output until its final
		/// block, and TransformFinalBlock returns everything.
		/// </summary>
		public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
		{
			gathered.Write(inputBuffer, inputOffset, inputCount);
			return 0;
		}

		public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
		{
			gathered.Write(inputBuffer, inputOffset, inputCount);
			byte[] data = gathered.ToArray();
			if (encrypt)
			{
				int pad = blockBytes - data.Length % blockBytes;
				if (padding == PaddingMode.Zeros && pad == blockBytes)
				{
					pad = 0;
				}
				byte[] padded = new byte[data.Length + pad];
				Buffer.BlockCopy(data, 0, padded, 0, data.Length);
				if (padding == PaddingMode.PKCS7)
				{
					for (int i = data.Length; i < padded.Length; i++)
					{
						padded[i] = (byte)pad;
					}
				}
				data = padded;
			}
			else if (data.Length % blockBytes != 0)
			{
				throw new CryptographicException("The input data is not a complete block.");
			}

			byte[] output = new byte[data.Length];
			byte[] chain = (byte[])iv.Clone();
			byte[] block = new byte[blockBytes];
			for (int off = 0; off < data.Length; off += blockBytes)
			{
				if (encrypt)
				{
					for (int i = 0; i < blockBytes; i++)
					{
						block[i] = (byte)(data[off + i] ^ chain[i]);
					}
					engine.ProcessBlock(block, 0, output, off);
					Buffer.BlockCopy(output, off, chain, 0, blockBytes);
				}
				else
				{
					engine.ProcessBlock(data, off, block, 0);
					for (int i = 0; i < blockBytes; i++)
					{
						output[off + i] = (byte)(block[i] ^ chain[i]);
					}
					Buffer.BlockCopy(data, off, chain, 0, blockBytes);
				}
			}

			if (!encrypt && padding == PaddingMode.PKCS7)
			{
				int pad = output.Length == 0 ? 0 : output[output.Length - 1];
				if (pad < 1 || pad > blockBytes || pad > output.Length)
				{
					throw new CryptographicException("Padding is invalid and cannot be removed.");
				}
				for (int i = output.Length - pad; i < output.Length; i++)
				{
					if (output[i] != pad)
					{
						throw new CryptographicException("Padding is invalid and cannot be removed.");
					}
				}
				Array.Resize(ref output, output.Length - pad);
			}
			return output;
		}

		public void Dispose()
		{
			gathered.Dispose();
		}
	}
}
