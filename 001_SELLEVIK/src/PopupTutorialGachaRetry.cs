/*
 * Runs the retry prompt after the tutorial gacha, where the player either ends the tutorial or
 * retries. Buttons are disabled on open, and Update re-enables them after a short countdown. The
 * retry count is static, so it carries across popup instances. The first Yes only swaps the texts
 * and may post an invite message. A later Yes drops the last summoned monster and returns to the
 * gacha screen. End sends TUTORIAL_END, and on success stores a client flag and opens the download
 * title screen.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * \~japanese-en
 * \ru チュートリアルガチャ編成でのリトライポップアップスクリプト
 */
public class PopupTutorialGachaRetry : UIWindow
{
	//=========================================
	// 内部定数
	//=========================================
	private const int NO_TWEET_COUNT_LINE = 1;

	// external
	[SerializeField]
	GameObject CloseButton;

	[SerializeField]
	GameObject RetryEndButton;
	
	[SerializeField]
	GameObject RetryYesButton;

	[SerializeField]
	UILabel RetryText03;

	[SerializeField]
	UILabel RetryYesText;

	/// <summary>
	/// Monster from the previous gacha, read from data["LastMonsterId"] and removed from the
	/// monster lookup on retry.
	/// </summary>
	int m_lastMonsterId;

	private float m_ignoreButtonTimer;

	/// <summary>
	/// Static, so it keeps counting across instances of this popup. Once it is at least 1,
	/// Initialize shows the retry texts straight away.
	/// </summary>
	private static int m_retriedCount = 0;

	/**
	 * \~japanese-en
	 * \ru 初期化
	 * \~japanese-end
	 * \param data IN/OUTパラメータ(拡張用)
	 * \param cb 選択結果の通知を受取るデリゲート
	 */
	public override void Initialize( Dictionary<string, object> data, System.Action<Dictionary<string, object> > cb)
	{
		// 親クラスのメソッドを呼び出し
		base.Initialize(data,cb);

		GestureManager.Instance.IsOtherUI = true;
		CloseButton.SetActive(false);
        if (data == null || !data.ContainsKey("LastMonsterId"))
        {
            Debug.LogError("PopupTutorialGachaRetry LastMonsterId is empty");
        }

        m_lastMonsterId = (int)data["LastMonsterId"];
        Debug.Log("m_lastMonsterId:"+m_lastMonsterId);
		updateText();
		ToggleButton(false);
		// The buttons were just disabled, and Update re-enables them when this countdown runs out.
		m_ignoreButtonTimer = 0.7f;
    }

    public override void OnFinal()
    {
        base.OnFinal();
    }

	/**
	 * \~japanese-en
	 * \ru リトライ終了ボタン
	 * \~japanese-end
	 */
	public void BtnRetryEnd() {

		// APIAgentにアクセスする
		APIAgent.Instance.Access( APIAccessId.ID.TUTORIAL_END , this ,
		                         "EndSuccess", "EndFail", null , true );

		// Tutorial-end state is set locally right away, without waiting for EndSuccess.
		TutorialManager.Instance.SetTutorialEnd();
		DataAgent.Instance.ShowPartyHint = true;
		TutorialManager.Instance.IsTutorialMana = false;

		// Disabling both buttons stops another End or a Yes press while the request runs.
		ToggleButton(false);
	}

	/**
	 * \~japanese-en
	 * \ru リトライボタン
	 * \~japanese-end
	 */
	public void BtnRetryYes() {
		// Trace: with count 0, the invite call runs, then the else branch raises count to 1 and
		// swaps the texts. The next press, with count 1, takes the retry branch and raises count
		// to 2.
		if (m_retriedCount < 1) {
			TwitterConnectForRetryGacha();
		}

		if (m_retriedCount > 0) {
			MonsterManager.removeMonsterListLookup(m_lastMonsterId);

            if (TutorialManager.Instance.IsTutorial) {
                TutorialManager.Instance.UpdateTutorialStep(TUTORIAL_STEP.STEP_37_GACHA,true);
            }
			TutorialManager.Instance.Sequence = TutorialManager._SEQ_TUTORIAL._SEQ_GACHA_1;
			TutorialManager.Instance.IsTutorialMana = true; //解除はガチャでの召喚演出後
			m_retriedCount++;
            UIManager.ChangeScreen("ScreenGachaTop");
		}
        else
        {
            m_retriedCount++;
            updateText();
        }
	}

	void Update() {
		// Counts down by frame time, so with 0.7 the buttons return after about 0.7 seconds.
		if (m_ignoreButtonTimer > 0) {
			m_ignoreButtonTimer -= Time.deltaTime;
			if (m_ignoreButtonTimer <= 0.005f) {
				ToggleButton(true);
			}
		}
	}

	void updateText() {
		if (m_retriedCount >= 1) {
			RetryText03.text = UIManager.LocalizeKey("RETRY_GACHA_TEXT_03_R");
			RetryYesText.text = UIManager.LocalizeKey("RETRY_GACHA_BTN_YES_R");
		}
	}

    /**
     * \ru チュートリアル終了処理(サーバーレスポンス)成功
     */
    public void EndSuccess() {
        // チュートリアル修正済み
        ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.RETRY_GACHA_FIXED, true);
        ClientDataMgr.SaveAll();
		Dictionary<string, object> localData = new Dictionary<string, object>();
		localData["DownloadOnly"] = true;
		UIManager.ChangeScreen("ScreenDownloadTitle", localData);
    }

    /**
     * \ru チュートリアル終了処理(サーバーレスポンス)失敗
     */
    public void EndFail() {
    }

	/// <summary>
	/// Disabling sets UIButton's disabledColor to white, so inactive buttons keep the same white
	/// tint that enabling gives the sprite.
	/// </summary>
	private void ToggleButton(bool enable) {
		if(RetryEndButton != null && RetryEndButton.GetComponent<BoxCollider>() != null) {
			RetryEndButton.GetComponent<BoxCollider>().enabled = enable; 
			if(enable) {
				RetryEndButton.GetComponent<UISprite>().color = Color.white;
			} else {
				RetryEndButton.GetComponent<UIButton>().disabledColor = Color.white;
			}
		}
		if(RetryYesButton != null && RetryYesButton.GetComponent<BoxCollider>() != null) {
			RetryYesButton.GetComponent<BoxCollider>().enabled = enable; 
			if(enable) {
				RetryYesButton.GetComponent<UISprite>().color = Color.white;
			} else {
				RetryYesButton.GetComponent<UIButton>().disabledColor = Color.white;
			}
		}
	}

	private void TwitterConnectForRetryGacha() {
		// The invite message is sent only when friend invite data is loaded; otherwise a Yes press
		// does nothing here.
		if (masterDataManager.Instance.socialData.friendInviteData != null) {
			//ツイートする文言を取得
			string tweetInviteMessage = masterDataManager.Instance.socialData.friendInviteData.inviteMessage;
			//センド文言
			string tweetInviteUrl = masterDataManager.Instance.socialData.friendInviteData.inviteUrl + 5;
			//ツイート呼び出し
			SocialManager.TwitterConnect( tweetInviteMessage, tweetInviteUrl );
		}
	}
}
