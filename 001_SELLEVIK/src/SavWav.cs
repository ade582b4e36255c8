/*
 * Writes a WAV by hand: a 44-byte PCM header, then each interleaved float sample of the clip as a
 * 16-bit integer.
 */
using System;
using System.IO;
using UnityEngine;

/// <summary>
/// Saves an audio clip as a 16-bit PCM WAV file (".wav" is added to the path when missing).
/// </summary>
public static class SavWav
{
	public static bool Save(string filepath, AudioClip clip)
	{
		if (!filepath.ToLower().EndsWith(".wav"))
		{
			filepath += ".wav";
		}
		Directory.CreateDirectory(Path.GetDirectoryName(filepath));

		float[] samples = new float[clip.samples * clip.channels];
		clip.GetData(samples, 0);

		using (BinaryWriter writer = new BinaryWriter(File.Create(filepath)))
		{
			int dataSize = samples.Length * 2;
			writer.Write(new char[] { 'R', 'I', 'F', 'F' });
			// Counts everything after this field: 36 header bytes plus the samples.
			writer.Write(36 + dataSize);
			writer.Write(new char[] { 'W', 'A', 'V', 'E', 'f', 'm', 't', ' ' });
			writer.Write(16);
			writer.Write((short)1);
			writer.Write((short)clip.channels);
			writer.Write(clip.frequency);
			writer.Write(clip.frequency * clip.channels * 2);
			writer.Write((short)(clip.channels * 2));
			writer.Write((short)16);
			writer.Write(new char[] { 'd', 'a', 't', 'a' });
			writer.Write(dataSize);
			foreach (float sample in samples)
			{
				// Clamping first keeps values past ±1 from wrapping; 0.5 scales to 16383.5 and the
				// cast truncates to 16383.
				writer.Write((short)(Mathf.Clamp(sample, -1.0f, 1.0f) * short.MaxValue));
			}
		}
		return true;
	}
}
