/*
 * Gets UUIDs from an Android plugin and builds random strings from 36 uppercase letters and
 * digits.
 */
using System;
using UnityEngine;

public class NpUUIDController
{
	public static string GenerateUUID()
	{
		return new AndroidJavaClass("jp.sellevik.valvador.plugin.etc.NPUuidGenerator").CallStatic<string>("generateUUID");
	}

	public static string LoadUUID()
	{
		return null;
	}

	public static string randomStr(int length)
	{
		string text = string.Empty;
		char[] array = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789".ToCharArray();
		while (text.Length < length)
		{
			// Random.Range with int arguments excludes its upper bound, so each index is 0 to 35.
			// A length of 0 or less returns "".
			text += array[UnityEngine.Random.Range(0, array.Length)];
		}
		return text;
	}
}
