using UnityEngine;

/// <summary>
/// Static wrapper over the Java Twitter plugin; init must run before tweet or tweetWithScreenShot,
/// since plugin is null until then.
/// </summary>
public class NpTwitterController : MonoBehaviour {

	//ポストの処理状況ステータス
	public enum TWITTER_STATE
	{
		/// <summary>
		/// The numeric values match the int status the plugin and tweetWithScreenShot pass to
		/// NpTwitterDelegate.
		/// </summary>
		TWITTER_STATE_SUCCESS				= 200,	// 投稿成功
		TWITTER_STATE_ERROR_CANCEL			= 400,	// 投稿キャンセル
		TWITTER_STATE_ERROR_NOT_ACCOUNTS	= 401,	// アカウント無し
		TWITTER_STATE_NO_IMAGE				= 402,	// 画像が無い
	}
		
	public delegate void NpTwitterDelegate(int state);
	private static NpTwitterDelegate callbackMethod = null;
	// The post result the worker thread got, which Update hands to callbackMethod on the main thread.
	private static int postResult;
	private static volatile bool postFinished = false;


	//AndroidJavaObjectを使うための装備
	private static AndroidJavaObject currentActivity;
	private static AndroidJavaClass player;
	private static AndroidJavaClass plugin;

	/*** 設定する値 **/
	//スクリーンショットファイル名
	private static string	screenshotFilename	= "ScreenShot.png";
	//スクリーンショットを実行したかどうか
	private static bool		screenShotFlg		= false;
	//スクリーンショットのパス
	private static string 	pathToImage 	= Application.persistentDataPath + "/" + screenshotFilename;


	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="consumerKey">Consumer key.</param>
	/// <param name="consumerSecret">Consumer secret.</param>
	/// <param name="callBack">Call back.</param>
	public static void init(string consumerKey = null , string consumerSecret = null , string callBack = null)
	{
		player = new AndroidJavaClass ("com.unity3d.player.UnityPlayer");
		currentActivity = player.GetStatic<AndroidJavaObject> ("currentActivity");
		plugin = new AndroidJavaClass ("jp.sellevik.valvador.plugin.twitter.NPTwitter");
		plugin.CallStatic("init", consumerKey, consumerSecret, callBack, currentActivity);
	}

	/// <summary>
	/// Twitterが使用できるかどうか
	/// </summary>
	/// <returns><c>true</c>, if is available twitter was gotten, <c>false</c> otherwise.</returns>
	public static bool GetIsAvailableTwitter()
	{
		// Always returns false; the shown code never asks the plugin.
		bool flg = false;

		return flg;
	}

	/// <summary>
	/// ツイートを投稿する.
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="callback">Callback method.</param>
	public static void tweet(string text , NpTwitterDelegate callback = null)
	{
		plugin.CallStatic("tweet", text);

		// callbackMethod is one static slot, so overlapping posts share it and the later caller's
		// handler gets their results.
		callbackMethod = callback;

		NpComponentManager.GetComponent<NpTwitterController>();
		//ポストするまでスレッドで待つ
		System.Threading.Thread thread = new System.Threading.Thread (executeTweetResult);
		thread.Start();
	}

	/// <summary>
	/// Twitterの画像付きツイートのためにスクリーンショットを実行
	/// </summary>
	/// <param name="callback">Callback.</param>
	public static void TweetSaveScreenShot(System.Action<bool> callback)
	{
		// Cleared first so a failed or still-pending capture never lets tweetWithScreenShot send
		// an old image.
		screenShotFlg = false;

		NpGallaryController.SaveScreenShot (screenshotFilename, (bool res) => {

		if(res)
		{
			NpDebugLogController.Log("成功");
			// Set before callback runs, so a tweetWithScreenShot call made inside it sends the image.
			screenShotFlg = true;
			callback(true);
		}
		else
		{
			NpDebugLogController.Log("失敗");
			callback(false);
			screenShotFlg = false;

		}
		});
	}


	//画像付きでツイート
	/// <summary>
	/// Tweets the with screen shot.
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="callback">Callback.</param>
	public static void tweetWithScreenShot(string text , NpTwitterDelegate callback = null)
	{
		//SNS投稿結果処理
		callbackMethod = callback;

		//もし画像が保存されていなければ、画像無しとして終了
		if(screenShotFlg == false)
		{
			if (callbackMethod != null)
			{
				// 402 is TWITTER_STATE_NO_IMAGE; the plugin is never called in this case.
				callbackMethod(402);
			}
			return;
		}

		// Sends the file path, not image data, so the file under persistentDataPath must still
		// exist when the plugin reads it.
		plugin.CallStatic("tweetWithImage", text, pathToImage);

		NpComponentManager.GetComponent<NpTwitterController>();
		//ポストするまでスレッドで待つ
		System.Threading.Thread thread = new System.Threading.Thread (executeTweetResult);
		thread.Start();

	}

	//投稿結果をメインスレッドでコールバックに渡す
	void Update()
	{
		if (postFinished)
		{
			postFinished = false;
			if (callbackMethod != null)
			{
				callbackMethod(postResult);
			}
		}
	}


	//プラグインの結果を待つ
	private static void executeTweetResult()
	{

		// Attaching lets this worker thread make JNI calls; it busy-polls without sleep until the
		// plugin reports finished.
		AndroidJNI.AttachCurrentThread();

		while (true) {

			bool isDone = plugin.CallStatic<bool>("getIsPostFinished");

			if (isDone)
			{
				int res = plugin.CallStatic<int>("getIsPostSuccess");
				// Handed to Update, which runs the callback on the main thread.
				postResult = res;
				postFinished = true;
				break;
			}
		}

		AndroidJNI.DetachCurrentThread();
	}

}
