/*
 * Shows a confirmation popup for spending star pieces to force-open a world stage, with the price
 * adjusted by any active campaign. Initialize reads the stage data, finds the force-open item for
 * the stage's rarity, and picks the campaign price. It then fills the labels, fetches the event
 * schedule and builds the campaign texts. The submit button stays disabled until SetScheduleText
 * runs. OnSubmit checks the event timing, the currency balance and any already-open event, then
 * _PurchaseStandby plays the coin animation and sends the unlock request. While isLock is set,
 * repeated submits and Hide are ignored.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 画面暗転強制出現タイトル
/// </summary>
public class PopupForceOpenSelectConfirm : UIWindow
{
	[SerializeField]
	private UILabel m_titleLabel;
	[SerializeField]
	private UILabel m_monsterName;
	[SerializeField]
	private UILabel m_scheduleLabel;
	[SerializeField]
	private UILabel m_consumeNumLabel;
	[SerializeField]
	private UILabel m_timeLengthLabel;
	[SerializeField]
	private UIButton m_submitButton;
	[SerializeField]
	private UILabel m_itemNum;
	[SerializeField]
	private GameObject	m_userHaveItemObj;
	[SerializeField]
	private GameObject	m_movingItem;
	[SerializeField]
	private UILabel		m_campaignLabel;		// 購入型キャンペーン表示テキスト
	[SerializeField]
	private TweenAlpha	m_tween;

	private WorldStageMasterData m_stageMasterData = null;
	private ForceStageInfo.ForceOpenEventSubType m_subId;
	private ForceStageInfoItem m_stageInfo;
	/// <summary>
	/// Campaign texts that NextLabel cycles through; SetCampaignData clears and rebuilds this list,
	/// so calling it again never duplicates entries.
	/// </summary>
	private List<string> m_campaignStringList = new List<string>();	// キャンペーン表示テキスト管理
	/// <summary>
	/// Set by OnSubmit once a purchase path starts. It is cleared when a modal is cancelled, when
	/// the shop closes, on request failure, or after the success effect ends.
	/// </summary>
	private bool	isLock;
	/// <summary>
	/// The event looked up by FORCE_OPENED_EVENT_ID; when it is in its open time, OnSubmit asks the
	/// user to confirm before opening another stage.
	/// </summary>
	private WorldEventInfo m_forceOpenEventInfo = null;

	/// <summary>
	/// When true, SetScheduleText returns before enabling the submit button, so the popup cannot be
	/// submitted.
	/// </summary>
	private bool m_isStageOpenErrCheck = false;
	/// <summary>
	/// Coin particle system found in _PurchaseStandby; WaitEffectAndGoAnimation polls it, so it
	/// must be assigned before a success callback arrives.
	/// </summary>
	private ParticleSystem m_effect;
	/// <summary>
	/// True while a schedule request is outstanding; OnSubmit ignores presses and SetCampaignPrice
	/// holds its animation until it clears.
	/// </summary>
	private bool m_waitingSchedule = false;

	/// <summary>
	/// Price actually charged, starting at the item's assetNum and replaced by a campaign price
	/// when one applies.
	/// </summary>
	private int m_useAssetNum;
	private int currentIndex;
	/// <summary>
	/// Which campaign price SetNeedAssetNum applied; SetCampaignData uses it to choose the texts
	/// and whether to animate the price.
	/// </summary>
	public enum DISCOUNT_TYPE {
		NONE,		//無し
		FREE,		//無料
		DISCOUNT,	//割引
		FREE_GUILD,	//無料(ギルド所属の特典)
	}
	private DISCOUNT_TYPE m_viewType;

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		// パラメータ取得
		m_stageMasterData		= UIUtil.GetData<WorldStageMasterData>(data, "StageMasterData");
		// Each lookup below returns early on a miss, leaving the popup unconfigured with the
		// submit button in its prefab state; later code assumes all three values are set.
		if(m_stageMasterData == null)
		{
			return;
		}

		WorldStageTable.WorldStageData tableData = MasterDataAssets.GetWorldStageMasterByDungeonID(m_stageMasterData.WorldStageID);
		if(tableData == null)
		{
			return;
		}

		// Finds the force-open item matching the stage's rarity; its assetNum, effectMin, areaId
		// and subId drive pricing, labels and the request.
		m_stageInfo				= masterDataManager.Instance.forceStageInfo.GetItemTargetRare(7, tableData.Rare);
		if(m_stageInfo == null)
		{
			return;
		}

		m_effect			= null;
		m_movingItem.SetActive(false);
		m_forceOpenEventInfo	= masterDataManager.Instance.getWorldEventInfoByEventId(ForceStageInfo.FORCE_OPENED_EVENT_ID);

		// Kept disabled until the schedule has been applied in SetScheduleText.
		m_submitButton.SetState(UIButtonColor.State.Disabled, true);
		m_itemNum.text = UIUtil.Format("{0:n0}", masterDataManager.Instance.userDataInfo.StarPiece);

		// Order matters below: SetNeedAssetNum must run before InitUI (price label) and
		// SetCampaignData (m_viewType), and GetScheduleList sets m_waitingSchedule, which
		// SetCampaignPrice waits on.
		isLock = false;
		m_waitingSchedule = false;
		m_isStageOpenErrCheck = false;

		//割引価格確認
		SetNeedAssetNum();

		//UI初期化
		InitUI();

		//開催スケジュール取得
		GetScheduleList();

		//キャンペーン表示設定
		SetCampaignData();
	}

	/// <summary>
	/// Checks campaigns in priority order: general free, then guild free (only when the user is in
	/// a guild), then discount. The first non-negative price wins. For example, with a base of 100,
	/// a general price of -1 and a guild price of 0, the cost is 0 and the type is FREE_GUILD.
	/// </summary>
	private void SetNeedAssetNum()
	{
		m_useAssetNum = m_stageInfo.assetNum;
		m_viewType = DISCOUNT_TYPE.NONE;

		//無料期間中であるかチェックする
		int campaignPrice = masterDataManager.Instance.userEtcData.GetPriceForceOpenCampaign(
			CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_FREE,
			m_stageInfo.assetOverwriteKey);

		// A negative price means the campaign is not active; zero is a valid price and means free.
		if (campaignPrice >= 0)
		{
			//表示するキャンペーンの種類を「無料期間(通常)」に設定する
			m_useAssetNum = campaignPrice;
			m_viewType = DISCOUNT_TYPE.FREE;
			return;
		}

		//ギルド利用可能な状態かを確認する
		if(Singleton<GuildManager>.Instance.IsInGuild())
		{
			//ギルド限定の無料期間中であるかチェックする
			campaignPrice = masterDataManager.Instance.userEtcData.GetPriceForceOpenCampaign(
				CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_GUILD,
				m_stageInfo.assetOverwriteKey);

			if (campaignPrice >= 0)
			{
				//表示するキャンペーンの種類を「無料期間(ギルド)」に設定する
				m_useAssetNum = campaignPrice;
				m_viewType = DISCOUNT_TYPE.FREE_GUILD;
				return;
			}
		}

		//割引中であるかチェックする
		campaignPrice = masterDataManager.Instance.userEtcData.GetPriceForceOpenCampaign(
			CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_DISCOUNT,
			m_stageInfo.assetOverwriteKey);

		if (campaignPrice >= 0)
		{
			//表示するキャンペーンの種類を「割引中」に設定する
			m_useAssetNum = campaignPrice;
			m_viewType = DISCOUNT_TYPE.DISCOUNT;
		}
	}

	/// <summary>
	/// Builds the rotating campaign texts from the active campaigns and m_viewType, shows the first
	/// one, and starts the price animation when a campaign price applies.
	/// </summary>
	public void SetCampaignData()
	{
		m_campaignStringList.Clear();

		// アイテム払い戻しフラグ
		currentIndex = 0;//表示するテキストのインデックス
		// The refund text is added only when something is actually paid, so a free open never
		// advertises a refund.
		if(masterDataManager.Instance.userEtcData.IsCampaignValid(CampaignListItem.CAMPAIGN_TYPE.STAGE_FORCE_OPEN_REPAYMENT) == true
			&& m_useAssetNum > 0)
		{
			m_campaignStringList.Add(UIManager.LocalizeKey("ORDEAL_RELEASE_REFUND", null));
		}
		//キャンペーン種類がgetfreeを持っていたら
		if (m_viewType == DISCOUNT_TYPE.FREE)
		{
			//無料回数をテキストに設定する
			int freeCount = masterDataManager.Instance.userEtcData.GetForceOpenFreeCampaignLimit();
			string format = UIManager.LocalizeKey("FORCE_OPEN_FREE_CONFIRM");
			m_campaignStringList.Add(UIUtil.Format(format, freeCount.ToString()));
		}
		//キャンペーン種類がギルド限定のgetfreeを持っていたら
		if(m_viewType == DISCOUNT_TYPE.FREE_GUILD)
		{
			//無料回数をテキストに設定する
			int freeCount = masterDataManager.Instance.userEtcData.GetForceOpenFreeCampaignLimit();
			string format = UIManager.LocalizeKey("FORCE_OPEN_FREE_GUILD_CONFIRM");
			m_campaignStringList.Add(UIUtil.Format(format, freeCount.ToString()));
		}
		//キャンペーン種類がdiscountを持っていたら
		if (m_viewType == DISCOUNT_TYPE.DISCOUNT)
		{
			m_campaignStringList.Add(UIManager.LocalizeKey("FORCE_OPEN_DISCOUNT_CONFIRM"));
		}


		//開催のテキスト設定
		if (m_campaignStringList.Count > 0)
		{
			// The tween and label are enabled only when there is at least one text to show.
			m_tween.enabled = true;
			m_campaignLabel.gameObject.SetActive(true);
			m_campaignLabel.text = m_campaignStringList[0];
		}
		else
		{
			m_tween.enabled = false;
			m_campaignLabel.gameObject.SetActive(false);
		}

		//キャンペーン価格が適用されていたら
		if (m_viewType == DISCOUNT_TYPE.FREE ||
			m_viewType == DISCOUNT_TYPE.DISCOUNT ||
			m_viewType == DISCOUNT_TYPE.FREE_GUILD)
		{
			// NONE keeps the plain price that InitUI wrote; any campaign type replays the drop
			// from the original price.
			StartCoroutine(SetCampaignPrice());
		}
	}

	/// <summary>
	/// Each call restarts the fade tween. With one entry the text stays the same; with more, the
	/// index advances and wraps, so with three entries index 2 goes to 3 and is reset to 0.
	/// </summary>
	public void	NextLabel()
	{
		if (m_campaignStringList.Count == 0)
		{
			m_campaignLabel.text = string.Empty;
		}

		m_tween.ResetToBeginning();
		m_tween.PlayForward();

		if (m_campaignStringList.Count == 1) return;

		currentIndex++;
		if (m_campaignStringList.Count <= currentIndex)
		{
			currentIndex = 0;
		}
		m_campaignLabel.text = m_campaignStringList[currentIndex];
	}

	/// <summary>
	/// UI初期化
	/// </summary>
	private void InitUI()
	{
		// Every label is null-checked, so a prefab may omit any of them.
		if(m_titleLabel != null)
		{
			m_titleLabel.text = UIManager.LocalizeTitleKey("FORCE_OPEN_SUBMIT");
		}
		if(m_scheduleLabel != null)
		{
			// Hidden here and shown by SetScheduleText only when a scheduled event would overlap
			// the effect duration.
			m_scheduleLabel.gameObject.SetActive(false);

		}
		if(m_consumeNumLabel != null)
		{
			// Shows the campaign price; SetCampaignPrice briefly replaces it with the original and
			// animates back down.
			m_consumeNumLabel.text	= m_useAssetNum.ToString();//割引後の値をセットしておく
		}
		if(m_timeLengthLabel != null)
		{
			m_timeLengthLabel.text = TimeMinutesToString(m_stageInfo.effectMin);
		}
		if(m_monsterName != null)
		{
			m_monsterName.text = m_stageMasterData.Name;
		}
	}

	/// <summary>
	/// timeの表記を変換
	/// </summary>
	private string TimeMinutesToString(int minutes)
	{
		// Whole hours are used at 60 minutes or more, with integer division dropping the
		// remainder: 90 gives 1 hour, 45 gives 45 minutes. The second argument of LocalizeKey is
		// the fallback text.
		string result = string.Empty;
		if (minutes >= 60)
		{
			result = UIManager.LocalizeKey("TIME_LENGTH_HOURS", "{0}時間");
			result = UIUtil.Format( result, minutes / 60 );
		}
		else
		{
			result = UIManager.LocalizeKey("TIME_LENGTH_MINUTES", "{0}分間");
			result = UIUtil.Format( result, minutes );
		}
		return result;
	}

	/// <summary>
	/// UI終了
	/// </summary>
	public override void Hide()
	{
		// Ignored while a purchase is in progress, so the popup cannot close mid-flow;
		// ForceOpenFail clears the lock before hiding.
		if(isLock) return;

		base.Hide();
	}

	/// <summary>
	/// 決定ボタン
	/// </summary>
	public void OnSubmit()
	{
		// Presses are ignored until the schedule has arrived and while a purchase is already
		// running.
		if(isLock || m_waitingSchedule) return;

		// 解放結界表示確認
		if(CheckOpenTimeEvent())
		{
			UIManager.LocalizeKey("ERROR_WORLD_START_CLOSE");
			Dictionary<string, object>	param	= new Dictionary<string, object>();
			param.Add("Message", UIUtil.Format(UIManager.LocalizeKey("FORCE_OPEN_EVENT_OPENING_ERROR"), m_stageMasterData.Name));
			UIManager.ShowModal("ModalMessage", param);
			return;
		}

		// Locked before branching; every branch has a path that clears the lock again.
		isLock = true;

		// 試練の書（通貨）の数が足りているかどうか
		if(masterDataManager.Instance.userDataInfo.StarPiece < m_useAssetNum)
		{
			Dictionary<string, object>	param	= new Dictionary<string, object>();
			param.Add("Title", UIManager.LocalizeKey("ERROR_CRYSTAL"));
			param.Add("Message", UIManager.LocalizeKey("CRYSTAL_BUY_MESSAGE1"));
			param.Add("Layout", ModalMessage.Layout.TWO_BUTTON);
			UIManager.ShowModal("ModalMessage", param, delegate(Dictionary<string, object> param2){
				string	resopnse	= (string)param2["Response"];
				if(resopnse.Equals("success"))
				{
					// ショップ
					System.Action shopCallBack = delegate()
					{
						isLock = false;
						m_itemNum.text = UIUtil.Format("{0:n0}", masterDataManager.Instance.userDataInfo.StarPiece);
					};
					ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.CRYSTALSHOP, false, shopCallBack, shopCallBack, null, false, false, ShopManager.FromWhrere.NONE, m_useAssetNum);
				}
				else
				{
					isLock = false;
				}
			}, false);
		}
		else if(m_forceOpenEventInfo != null && m_forceOpenEventInfo.IsOpenTime())
		{
			string	titleMsg	= UIManager.LocalizeTitleKey("STAGE_FORCE_OPEN_DUPLICATE_MSG", "開放中の試練があります");
			string	dupMsg		= UIManager.LocalizeKey("STAGE_FORCE_OPEN_DUPLICATE_MSG", "{0}が開放中ですがよろしいですか?");
			Dictionary<string, object>	param	= new Dictionary<string, object>();
			param.Add("Title", titleMsg);
			// Name of the stage that is currently open, not the one being purchased.
			WorldStageTable.WorldStageData	stageMasterData	= MasterDataAssets.GetWorldStageMasterByDungeonID(m_forceOpenEventInfo.WorldStageId);
			string	stageName	= stageMasterData.Name;
			param.Add("Message", UIUtil.Format(dupMsg, stageName));
			param.Add("Layout", ModalMessage.Layout.TWO_BUTTON);
			UIManager.ShowModal("ModalMessage", param, delegate(Dictionary<string, object> param2){
				string	resopnse	= (string)param2["Response"];
				if(resopnse.Equals("success"))	//再度確認
				{
					_PurchaseStandby();
				}
				else
				{
					isLock	= false;
				}
			}, false);
		}
		// 購入処理
		else
		{
			_PurchaseStandby();
		}
	}

	/// <summary>
	/// Plays the spend animation and immediately sends the request, so the visuals run while the
	/// request is in flight. The labels show the expected result: with 1,200 held and 300 used,
	/// they read "900" and "-300".
	/// </summary>
	public void _PurchaseStandby()
	{
		UILabel	haveItemLabel	= m_userHaveItemObj.transform.FindChild("ItemNum").gameObject.GetComponent<UILabel>();
		Animation moveAnimation			= m_movingItem.GetComponent<Animation>();
		m_effect							= m_movingItem.transform.FindChild("CoinEffect").gameObject.GetComponent<ParticleSystem>();
		UILabel useNumLabel				= m_movingItem.transform.FindChild("MovingObject/UseNum").gameObject.GetComponent<UILabel>();
		int useStarpiece				= m_useAssetNum;
		int haveStarpiece				= masterDataManager.Instance.userDataInfo.StarPiece;
		int afterStarpiece				= haveStarpiece - useStarpiece;
		// ユーザーの所持starpieceと使用starpieceの表記を設定を行う。
		if(haveItemLabel != null)
		{
			haveItemLabel.text	= UIUtil.Format("{0:n0}", afterStarpiece);
		}
		if(useNumLabel != null)
		{
			useNumLabel.text	= UIUtil.Format("{0:n0}", useStarpiece * -1);
		}
		m_movingItem.SetActive(true);
		moveAnimation.Play();
		// Stop and Clear before Play restart the effect from the beginning even if it is still
		// running from an earlier attempt.
		m_effect.Stop();
		m_effect.Clear();
		m_effect.Play();

		_Purchase();
	}

	/// <summary>
	/// Sends the unlock request with the stage, area, sub ID and charged price; the result returns
	/// through the methods named by string, so those names must not change.
	/// </summary>
	public void _Purchase()
	{
		APIAccessParameter	param	= new APIAccessParameter();
		param.m_parameterDictionary		= new Dictionary<string, object>();
		param.m_parameterDictionary.Add("areaId"			, m_stageInfo.areaId);
		param.m_parameterDictionary.Add("worldStageId"		, m_stageMasterData.WorldStageID);
		param.m_parameterDictionary.Add("subId"				, m_stageInfo.subId);
		param.m_parameterDictionary.Add("useAssetNum"		, m_useAssetNum);
		// The boss ID is sent only when its monster image is not already available.
		if(!MonsterManager.IsMonsterImageExists(m_stageMasterData.bossMonsterID))
		{
			param.m_parameterDictionary.Add("monsterId"		, m_stageMasterData.bossMonsterID);
		}
		APIAgent.Instance.Access(APIAccessId.ID.WORLD_UNLOCK_GATE, this, "ForceOpenSuccess", "ForceOpenFail", param);
	}

	/// <summary>
	/// 強制開放成功
	/// </summary>
	public void ForceOpenSuccess()
	{
		StartCoroutine(WaitEffectAndGoAnimation());
	}

	/// <summary>
	/// 強制開放失敗
	/// </summary>
	public void ForceOpenFail()
	{
		// The lock is cleared first because Hide does nothing while it is set.
		isLock = false;
		Hide();
	}

	/// <summary>
	/// Polls the coin effect each frame until it stops, so the screen change never cuts the effect
	/// off. It then unlocks and opens the animation screen with the boss and stage IDs.
	/// </summary>
	private IEnumerator WaitEffectAndGoAnimation()
	{
		while(m_effect.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		isLock = false;

		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("monsterId", m_stageMasterData.bossMonsterID);
		param.Add("worldStageId", m_stageMasterData.WorldStageID);
		UIManager.ChangeScreen("ScreenForceOpenAnimation", param);
	}

	/// <summary>
	/// スケジュール取得
	/// </summary>
	private void GetScheduleList()
	{
		// Refetches the schedule from the server when more than 600 has passed since the last
		// fetch; otherwise it reuses the cached data.
		if(600 < masterDataManager.Instance.worldQuestData.GetPastTimeFromSchedueGet())
		{
			m_waitingSchedule		= true;
			APIAgent.Instance.Access(APIAccessId.ID.WORLD_GET_SUCHEDULE_EVENT_INFO, this, "ScheduleSuccess", "ScheduleFail");
		}
		else
		{
			StartCoroutine(ScheduleSet());
		}
	}

	/// <summary>
	/// Waiting one frame makes the cached path finish asynchronously, like the server path.
	/// </summary>
	private IEnumerator ScheduleSet()
	{
		yield return new WaitForEndOfFrame();
		ScheduleSuccess();
	}

	/// <summary>
	/// スケジュール取得成功
	/// </summary>
	private void ScheduleSuccess()
	{
		m_waitingSchedule		= false;
		SetScheduleText();
	}

	/// <summary>
	/// スケジュール取得失敗
	/// </summary>
	private void ScheduleFail()
	{
		// Clears the wait, but SetScheduleText is not called, so the submit button stays disabled.
		m_waitingSchedule		= false;
	}

	/// <summary>
	/// スケジュール獲得
	/// </summary>
	private void SetScheduleText()
	{
		if(m_isStageOpenErrCheck)
		{
			return;
		}

		// Enabled before the loop, so a boss with no schedule entry can still be submitted.
		m_submitButton.SetState(UIButtonColor.State.Normal, true);

		Dictionary<int, WorldEventInfo> infolist = masterDataManager.Instance.worldQuestData.worldEventScheduleInfo;
		foreach(KeyValuePair<int, WorldEventInfo> info in infolist)
		{
			// Finds the schedule entry for this stage's boss and converts its open time to minutes
			// from now, truncated toward zero.
			if(info.Value.MonsterId1 == m_stageMasterData.bossMonsterID)
			{
				DateTime eventDateTime   = GlobalTime.GetLocalDateFromUnixTimestamp(long.Parse(info.Value.OpenTime.ToString()));	//試練開始時間(ローカル時間対応)
				TimeSpan span    = eventDateTime - DateTime.Now;			//残り時間。
				int spantime     = (int)span.TotalMinutes;				//分
				// The notice appears only when the event starts within the effect duration. With
				// effectMin 60, a start in 45 minutes shows "45分間", while a start in 90 shows
				// nothing. Past starts display as 0, and only the first match is shown.
				if((spantime < m_stageInfo.effectMin))
				{
					//表示はマイナスを出さない
					if(spantime < 0)
					{
						spantime = 0;
					}
					m_scheduleLabel.gameObject.SetActive(true);
					m_scheduleLabel.text = UIUtil.Format(UIManager.LocalizeKey("FORCE_OPEN_SUBMIT_SCHEDULE"), TimeMinutesToString(spantime));
					break;
				}
			}
		}
	}

	private void Update()
	{
		
	}

	/// <summary>
	/// 強制解放イベント自体が開放されているかを確認
	/// </summary>
	private bool CheckOpenTimeEvent()
	{
		// Returns true when the boss's event is running or a scheduled start for that boss has
		// already passed.
		Dictionary<int, WorldEventInfo> eventInfolist	= masterDataManager.Instance.worldQuestData.worldEventInfo;
		foreach(KeyValuePair<int, WorldEventInfo> eventInfo in eventInfolist)
		{
			if(eventInfo.Value.MonsterId1 == m_stageMasterData.bossMonsterID)
			{
				// Only the first current-event entry for the boss is checked; if it has no
				// remaining time, the loop stops and the schedule is checked next.
				int		restSec			= QuestManager.GetOrdealRestSec(eventInfo.Value);
				if(restSec > 0)
				{
					return true;
				}
				break;
			}
		}

		Dictionary<int, WorldEventInfo> infolist	= masterDataManager.Instance.worldQuestData.worldEventScheduleInfo;
		foreach(KeyValuePair<int, WorldEventInfo> info in infolist)
		{
			if(info.Value.MonsterId1 == m_stageMasterData.bossMonsterID)
			{
				DateTime eventDateTime   = GlobalTime.GetLocalDateFromUnixTimestamp(long.Parse(info.Value.OpenTime.ToString()));	//試練開始時間(ローカル時間対応)
				TimeSpan span    = eventDateTime - DateTime.Now;			//残り時間。
				int spantime     = (int)span.TotalMinutes;				//分
				if(spantime < 0)
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Animates the price: it shows the original, waits for the schedule, scales the label up, then
	/// counts down to the campaign price.
	/// </summary>
	private IEnumerator SetCampaignPrice()
	{
		float _waitTime = 0.4f;
		int originalPrice = m_stageInfo.assetNum;
		int currentPrice = m_useAssetNum;

		//割引テキストがなければ、スルーする
		if (m_consumeNumLabel != null)
		{
			//一度割引して無い値を入れておく
			m_consumeNumLabel.text = originalPrice.ToString();
		}

		// One frame is waited, then it waits until m_waitingSchedule clears, then one more frame,
		// so the scale starts after the schedule text is shown.
		yield return new WaitForEndOfFrame();	//スケジュールが取得し終わるまで張り付く

		while (m_waitingSchedule)
		{
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForEndOfFrame();	//テキストが表示されてからスケールするまで待つ

		bool waitscale = true;
		// Scales the label from 1 to 2 over 0.4 seconds with an overshooting ease.
		iTween.ValueTo(gameObject, iTween.Hash(
			"time", _waitTime,
			"from", 1.0f,
			"to", 2.0f,
			"easetype", iTween.EaseType.easeOutBack,
			"onupdate", (System.Action<float>)(
				(value) =>
				{
					if (m_consumeNumLabel != null)
					{
						float localValue = value;
						m_consumeNumLabel.gameObject.transform.localScale = new Vector3(localValue, localValue, 1.0f);
					}
				}
			),
			"oncomplete", (System.Action<float>)(
				(value) =>
				{
					waitscale = false;
				}
			)
		));

		//スケールが終わるまで待つ
		yield return new WaitForSeconds(_waitTime);

		while (waitscale)
		{
			yield return new WaitForEndOfFrame();
		}

		//割引開始
		iTween.ValueTo(gameObject, iTween.Hash(
			"time", 0.4f,
			"from", originalPrice,
			"to", currentPrice,
			"onupdate", (System.Action<float>)(
				(value) =>
				{
					if (m_consumeNumLabel != null)
					{
						m_consumeNumLabel.text = ((int)value).ToString("n0");

						// The scale follows the remaining fraction of the drop: with original 100
						// and campaign 50, a value of 75 gives 1.5.
						float size = 1.0f + ((value - currentPrice) / (originalPrice - currentPrice));
						m_consumeNumLabel.gameObject.transform.localScale = new Vector3(size, size, 1.0f);
					}
				}
			),
			"oncomplete", (System.Action<float>)(
				(value) =>
				{
					//ラベルを緑に
					m_consumeNumLabel.color = new Color(0.58f, 0.9f, 0);
				}
			)
		));
	}
}
