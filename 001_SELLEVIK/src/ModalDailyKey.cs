/*
 * Shows the daily key gate window. On open it reads the key count and the gate settings, then asks
 * the server for the daily event and waits behind a spinner, with the main widget hidden and input
 * locked. SuccessEventInfo fills in the stage name, friend banner and reserve buttons, and starts
 * the countdown that Update draws each frame. When the countdown reaches zero, the window fetches
 * the information list and closes. Using a key goes through a confirm popup and then the unlock
 * request in UnlockGate. m_isLock is the guard each handler checks, and its setter mirrors the
 * value to the reserve buttons.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ModalDailyKey : UIWindow
{
	[SerializeField] UISprite m_btmSprite;
	[SerializeField] UILabel m_btmLabel;
	[SerializeField] UILabel m_time;
	[SerializeField] UILabel m_keyNum;
	[SerializeField] UILabel m_stageNmae;
	[SerializeField] GameObject m_friendBanner;
	[SerializeField] ReserveButtonEvents ReserveButtons;
	[SerializeField] UIWidget widgetMain;
	[SerializeField] UITexture m_headerImage;
	[SerializeField] UILabel m_crystalOpenTime;
	[SerializeField] GameObject m_campaignObject;

	//	取得に使用する定数群
	private const string HEADER_IMAGE_NAME = "SoulGate_close";

	//	非同期処理中はロックをかけ各アニメ中の操作を禁止する
	private bool _m_isLock;
	/// <summary>
	/// Setting the property also locks or unlocks ReserveButtons, so the window and its buttons
	/// stay in step. CallbackSetButtonBool writes the backing field instead, so a change coming
	/// from the buttons is not sent back to them.
	/// </summary>
	private bool m_isLock
	{
		get { return _m_isLock; }
		set { _m_isLock = value; ReserveButtons.isButtonLock = value; }
	}

	int m_key;
	WorldDailyEventInfo m_eventInfoData = null;
	/// <summary>
	/// Holds Time.time at the moment the event info arrived; Update subtracts it from the current
	/// time to count down remainUxTime without asking the server again.
	/// </summary>
	float m_infoGetTime = 0;
	WorldStageTable.WorldStageData m_stageData;
	Dictionary<int, List<WorldSeedEventInfo>> m_SeedItemList = new Dictionary<int, List<WorldSeedEventInfo>>();
	
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		m_key = masterDataManager.Instance.userDataInfo.GetItemCount(5);
		// With no keys the button is greyed and its collider turned off, so OnButton cannot be
		// reached by tapping.
		if ( m_key > 0 ) {
			m_btmSprite.color = Color.white;
		} else {
			m_btmSprite.color = Color.grey;
			m_btmSprite.collider.enabled = false;
		}
		m_keyNum.text = m_key.ToString("N0");
		ForceStageInfoItem item = masterDataManager.Instance.forceStageInfo.GetItem(10, 1);
		// effectMin is in minutes; multiplying by 60 gives the seconds GetTimeString takes, so 30
		// becomes 1800.
		if (item != null)
			m_btmLabel.text = UIUtil.Format(UIManager.LocalizeKey("DAILY_KEY_01"), new object[]{ UIUtil.GetTimeString(item.effectMin * 60, true) });
		else
			m_btmLabel.text = UIUtil.Format(UIManager.LocalizeKey("DAILY_KEY_01"), new object[]{ string.Empty });

		//	ヘッダー画像を読み込む
		if ( m_headerImage != null ) {
			Texture texture = AssetManager.LoadGameObject("Images/EventBanners/"+HEADER_IMAGE_NAME, HEADER_IMAGE_NAME, typeof(Texture)) as Texture;
			m_headerImage.mainTexture = texture;
		}
		ForceStageInfoItem closeItem = masterDataManager.Instance.forceStageInfo.GetItem(10, 2);
		if ( closeItem != null ) {
			string replaceString = "[0bbbe8]";
			// The colour tag is put in front of the asset count, so the campaign case shows the
			// number in another colour while the campaign marker is turned on.
			if ( closeItem.campaignFlg )
				replaceString = "[ffcd00]";
			m_crystalOpenTime.text = UIUtil.Format(UIManager.LocalizeKey("DAILY_KEY_04"), new object[]{ replaceString+closeItem.assetNum, UIUtil.GetTimeString(closeItem.effectMin * 60, true) });
			m_campaignObject.SetActive(closeItem.campaignFlg);
		} else {
			m_crystalOpenTime.text = string.Empty;
			m_campaignObject.SetActive(false);
		}

		// The spinner, the hidden widget and the lock stay until SuccessEventInfo or
		// ErrorEventInfo, the callbacks named in Access, undo them.
		UIManager.ShowOverlay("Spinner");
		widgetMain.gameObject.SetActive(false);
		m_isLock = true;
		APIAgent.Instance.Access(APIAccessId.ID.WORLD_GET_DAILY_EVENT_INFO, this, "SuccessEventInfo", "ErrorEventInfo");
	}
	
	public void OnButton()
	{
		if ( m_isLock )
			return;

		// m_stageData is set only after the event info arrives, so the button does nothing before
		// then or when the stage lookup found nothing.
		if ( m_key > 0 && m_stageData != null ) {
			m_isLock = true;

			Dictionary<string, object>	data = new Dictionary<string, object>();
			List<WorldStageRequirementItem>	useItemList = new List<WorldStageRequirementItem>();
			useItemList.Add( new WorldStageRequirementItem(1, 11, 5, 1, 0) );
			data.Add( "UseItemList", useItemList );
			data.Add( "Title", m_stageData.Name );
			data.Add( "TitleSub", UIManager.LocalizeKey("QUEST_USE_ITEM") );
			UIManager.ShowModal("PopupUseTicketConfirm", data, UnlockGate);
		}
	}

	public void OnPopupDailySelec()
	{
		if ( m_isLock )
			return;

		//	デイリーイベント後はここから別ポップアップを開く
		Dictionary<string, object>	data = new Dictionary<string, object>();
		if ( m_eventInfoData != null )
			data.Add("WorldDailyEventInfo", m_eventInfoData);
		data.Add("InfoGetTime", m_infoGetTime);
		// Also passes the fetch time that Update counts from, so the next popup gets the same
		// countdown base.
		data.Add("RefreshEvent", m_data["RefreshEvent"]);
		UIManager.ShowModal("PopupDailySelect", data, null, false);
		Hide();
	}

	public void OnFriend()
	{
		if ( m_isLock )
			return;

		m_isLock = true;
		// The lock is released only when the invite popup calls back.
		UIManager.ShowModal("PopupInvite", null, delegate(Dictionary<string, object>  x) { m_isLock = false; });
	}

	public override void OnBack()
	{
		if ( m_isLock )
			return;

		base.OnBack();
	}

	public override void OnFinal()
	{
		base.OnFinal();

		UIManager.CloseOverlay("Spinner");
	}

	void Update()
	{
		if ( m_eventInfoData == null )
			return;

		// Example: remainUxTime 3725 with 5 seconds since the fetch gives 3720, drawn as 01:02:00.
		// Hours above 99 are shown as 99 to keep two digits.
		int remainTime = m_eventInfoData.remainUxTime - (int)( Time.time - m_infoGetTime );
		bool isWorldEventOff = (remainTime <= 0);
		if( !isWorldEventOff ) {
			int hour = remainTime/3600;
			int minute = (remainTime%3600)/60;
			int second = (remainTime%3600)%60;
			if ( 99 < hour ) {
				hour = 99;
			}
			m_time.text = string.Format("{0:d2}:{1:d2}:{2:d2}", hour, minute, second);
		} else {
			m_time.text = string.Format("{0:d2}:{1:d2}:{2:d2}", 0, 0, 0);
			// Waits while another request holds the lock. Disabling the component stops further
			// Update calls, so the information request is sent once, and both of its callbacks
			// hide the window.
			if (!m_isLock) {
				enabled = false;
				m_isLock = true;
				APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_INFORMATION_LIST, this, "SuccessInformatin", "ErrorInformatin");
			}
		}
	}

	void UnlockGate(Dictionary<string, object> cb)
	{
		// Only a "success" response sends the unlock; anything else, including a missing key, just
		// releases the lock.
		if ( cb.ContainsKey("Response") && (string)cb["Response"] == "success" ) {
			m_isLock = true;

			//	ゲートアンロック要求
			APIAccessParameter accessParam = new APIAccessParameter();
			Dictionary<string,object> paramDict = new Dictionary<string,object>();
			// areaId 10 and subId 1 are the same pair Initialize reads the key cost from.
			paramDict.Add( "areaId", 10 );
			paramDict.Add( "subId", 1 );
			paramDict.Add( "useAssetNum", 1 );
			accessParam.m_parameterDictionary = paramDict;
			APIAgent.Instance.Access(APIAccessId.ID.WORLD_UNLOCK_GATE, this, "Success", "Error", accessParam); 
		} else {	//	エラー
			m_isLock = false;
		}
	}

	void SuccessEventInfo()
	{
		m_isLock = false;
		m_infoGetTime = Time.time;
		m_eventInfoData = masterDataManager.Instance.worldQuestData.m_worldDailyEventInfo;

		//	友達招待バナー設定
		if (masterDataManager.Instance.isFriendInviteAvailable()) {
			m_friendBanner.SetActive(true);
			UITexture bannerTex = m_friendBanner.GetComponent<UITexture>();
			Texture tex = null;
			Action setFriendBanner = () => {
				tex = AssetManager.LoadTexture("Images/Event/FriendBanner/1/FriendBanner", 1, 1, TextureFormat.RGBA4444, false, false);
				if (tex != null && bannerTex != null) {
					bannerTex.mainTexture = tex;
				}
			};
			// With an empty URL the banner is still shown, but this code sets no texture.
			// Otherwise the texture is loaded from the download path when the download callback
			// runs.
			if (masterDataManager.Instance.inviteBannerImageUrl != string.Empty) {
				DownloadManager.Instance.StartDownloadRawImage(
					"Images/Event/FriendBanner/1/FriendBanner",
					masterDataManager.Instance.inviteBannerImageUrl,
					"Images/Event/FriendBanner/1/FriendBanner",
					setFriendBanner);
			}
		} else {
			m_friendBanner.SetActive(false);
		}

		m_stageData = MasterDataAssets.GetWorldStageMasterByDungeonID(m_eventInfoData.stageId);
		if ( m_stageData != null )
			m_stageNmae.text = m_stageData.Name;

		CallbackReserveButton();

		UIManager.CloseOverlay("Spinner");
		widgetMain.gameObject.SetActive(true);
	}

	void CallbackReserveButton()
	{
		//	それぞれのスケジュールイベント情報を受取る
		CreateSeedScheduleEventItemList();

		Dictionary<string, object> data = new Dictionary<string, object>();
		// Only the first group in dictionary enumeration order is passed on. The flag stops later
		// groups from being added under the same key, which Dictionary.Add would reject with an
		// exception.
		if ( m_SeedItemList.Count > 0 ) {
			bool isFirst = false;
			foreach ( KeyValuePair<int, List<WorldSeedEventInfo>> item in m_SeedItemList ) {
				if ( !isFirst ) {
					isFirst = true;
					data.Add( "WorldDailyScheduleInfoList", item.Value );
				}
			}
		}
		//		項目が無いならボタンをOFF
		if ( data == null ) {
			ReserveButtons.gameObject.SetActive(false);
		} else {
			// Passes this method as the refresh callback, so the buttons can have the list and
			// their data rebuilt.
			ReserveButtons.SetButtonData(data, CallbackReserveButton, CallbackSetButtonBool, CallbackToEvent);
		}
	}

	void CallbackSetButtonBool(bool _isLock)
	{
		_m_isLock = _isLock;
	}

	void CallbackToEvent()
	{
		Dictionary<string, object>	data = new Dictionary<string, object>();
		data.Add( "WorldQuestData", masterDataManager.Instance.worldQuestData );
		data.Add( "OpenScheduleTab", true );
		UIManager.ShowModal("PopupEventList", data, null, false);
		m_isLock = false;
		Hide();
	}

	void ErrorEventInfo()
	{
		m_isLock = false;

		UIManager.CloseOverlay("Spinner");
		Hide();
	}

	void Success()
	{
		m_isLock = false;
		Hide();
	}

	void Error()
	{
		m_isLock = false;
	}

	void SuccessInformatin()
	{
		Hide();
	}
	void ErrorInformatin()
	{
		Hide();
	}

	void CreateSeedScheduleEventItemList()
	{
		// Cleared first because CallbackReserveButton can run again. Example: entries with stage
		// ids 7, 7 and 9 give {7: [a, b], 9: [c]}.
		m_SeedItemList.Clear();

		Dictionary<int, WorldSeedEventInfo> worldSeedEventInfo = masterDataManager.Instance.worldQuestData.worldSeedScheduleEventInfo;
		if( worldSeedEventInfo != null && worldSeedEventInfo.Count > 0 ) {
			foreach( KeyValuePair<int, WorldSeedEventInfo> pair in worldSeedEventInfo ) {
				if ( m_SeedItemList.ContainsKey(pair.Value.WorldStageId) ) {
					m_SeedItemList[pair.Value.WorldStageId].Add( pair.Value );
				} else {
					m_SeedItemList[pair.Value.WorldStageId] = new List<WorldSeedEventInfo>();
					m_SeedItemList[pair.Value.WorldStageId].Add( pair.Value );
				}
			}
		}
	}
}
