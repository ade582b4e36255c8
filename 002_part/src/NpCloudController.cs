/*
 * Static bridge to the current Android activity for sign-in and cloud save. CloudInit and
 * GetIsCloudEnable fetch and cache currentActivity, which Store, GetCloudData,
 * GetCloudDataForAndroid and DelCloudData call into, so one of those two must run first.
 * GetCloudDataForAndroid's result comes back through a polling worker thread, and update keys come
 * in through updateNotification.
 */
using System;
using UnityEngine;
using JsonFx.Json;

public class NpCloudController
{
	public delegate void updateCloudDataDelegate(string updateKey);
	private static updateCloudDataDelegate callback;

	public delegate void finishGetCloudData(string cloadData);

	private static GameObject receiver;
	private static AndroidJavaObject currentActivity;
	private static AndroidJavaClass player;

	private static finishGetCloudData finish = null;

	/// <summary>
	/// The method argument is stored as the callback that updateNotification invokes; if it is null,
	/// updateNotification throws.
	/// </summary>
	public static void CloudInit(updateCloudDataDelegate method = null)
	{
		callback = method;
		//javaインスタンスを取得
		player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		//currentActivityのjavaインスタンスを取得
		currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
		//サインイン開始
		currentActivity.Call("signIn");
	}

	/*
	 * ゲームサービスのON/OFF状況を返す
	 */
	public static bool GetIsCloudEnable()
	{
		bool flg = false;

		player = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		currentActivity = player.GetStatic<AndroidJavaObject>("currentActivity");
		flg = currentActivity.Call<bool>("getIsCloudEnable");

		return flg;
	}

	/**
	 * クラウドセーブを使用するメソッド群
	 */
	public static bool Store(int key, string value)
	{
		bool flg = true;

		// flg is never changed, so true comes back whenever the Java call returns without
		// throwing.
		currentActivity.Call("saveStateToCloud",key, value);

		return flg;
	}

	public static String GetCloudData(int key)
	{
		String cloudData = String.Empty;

		//クラウドからセーブデータを取得
		currentActivity.Call("getStateFromCloud",key);

		// cloudData is never assigned; the fetched string reaches callers only through
		// GetCloudDataForAndroid.
		return cloudData;
	}

	/*
	 * Android専用GecCloudData
	 */
	public static void GetCloudDataForAndroid(int key , finishGetCloudData finishMethod)
	{
		//クラウドからセーブデータを取得
		currentActivity.Call("getStateFromCloud",key);
		// Stored before the thread starts, so the poll reads it; a second call replaces it for any
		// thread still polling.
		finish = finishMethod;

		//別スレッドで起動
		System.Threading.Thread thread = new System.Threading.Thread (executeGetCloudDataResult);
		thread.Start();
	}


	private static void executeGetCloudDataResult()
	{
		// JNI calls from a thread Unity did not create need that thread attached to the JVM; it is
		// detached after the loop.
		AndroidJNI.AttachCurrentThread();

		while (true)
		{
			NpDebugLogController.Log("executeGetCloudDataResult 実行中...");
			bool isDone = currentActivity.Call<bool>("getIsStateDataFinish");
			if (isDone)
			{
				// finish runs on this worker thread, not on Unity's main thread.
				finish(currentActivity.Call<String>("getStateDataWhenFinish"));
				break;
			}
		}

		AndroidJNI.DetachCurrentThread();
	}

	/*
	 * Androidで、正しくデータが取得できないため、Valvadorでは現時点では使えない
	 */
	public static bool DelCloudData(int key)
	{
		bool flg = true;

		currentActivity.Call("delStateToCloud",key);

		return flg;
	}

	public static void updateNotification(String updateKey)
	{
		callback(updateKey);
	}
}
