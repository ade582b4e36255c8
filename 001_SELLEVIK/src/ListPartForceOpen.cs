/*
 * Shows one force-open event banner in an event list popup with a soul count, a trophy count, a
 * countdown and a banner image, and opens the quest publicity popup on tap. Initialize copies the
 * optional keys into fields and calls InitUI, which needs "EventInfo" and does nothing without it.
 * When trophy data is not cached, InitUI sets Parent.IsLock and requests the data from the server.
 * GetCompletionSuccess or GetCompletionFail, named by string in that call, then release the lock.
 * Update ticks the countdown only after SetTimeText has enabled it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ListPartForceOpen : ListPartEventBase {

	[SerializeField]
	UILabel Time;

	[SerializeField]
	UITexture BannerTexture;

	[SerializeField]
	UILabel SoulValueLabel;

	[SerializeField]
	UITexture TrophyIcon;

	[SerializeField]
	UILabel TrophyValueLabel;

	[SerializeField]
	UITexture TrophyIconCenter;

	[SerializeField]
	UILabel TrophyValueLabelCenter;

	[SerializeField]
	UILabel BalloonLabel;

	[SerializeField]
	GameObject SoulGroup;

	[SerializeField]
	GameObject TrophyGroup;
	
	[SerializeField]
	GameObject TrophyGroupCenter;
	
	WorldEventInfo m_eventInfo;

	string m_imageDownloadUrl = string.Empty;
	
	string m_imageSaveId = string.Empty;

	string m_imageFilePath = string.Empty;

	/// <summary>
	/// Attempts made by RetryImageDrow; reset to zero by Clear on each Initialize.
	/// </summary>
	int m_RetryCount;

	/// <summary>
	/// Set by SetTimeText and cleared by Update once the event time has run out.
	/// </summary>
	bool m_needCountDown;

	int m_remainingSecond;
	
	int m_lastRemTime;
	
	/// <summary>
	/// True when the stage has sub bosses; such rows hide the soul group and use the centered
	/// trophy group.
	/// </summary>
	bool m_isMultipleBossStage;

	int m_stageId;

	public PopupEventList Parent;
	
	public System.Action SetTabSucheduleAction{
		set{
			setTabSucheduleAction = value;
		}
	}

	private System.Action setTabSucheduleAction;


	/// <summary>
	/// Initialize
	/// </summary>
	public override void Initialize( Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb ) {
		base.Initialize( data, cb );

		EventType = EVENT_TYPE_FOR_EVENTLIST.TOWER_EVENT;
		m_needCountDown = false;

		Clear();

		// Each key is optional, and a missing key leaves the field's earlier value, so a row
		// initialized twice can keep an older image path.
		if ( data.ContainsKey("EventInfo") ) {
			m_eventInfo = (WorldEventInfo)data["EventInfo"];
		}
		if ( data.ContainsKey("ImageFilePath") ) {
			m_imageFilePath = (string)data["ImageFilePath"];
		}
		if ( data.ContainsKey("ImageDownloadUrl") ) {
			m_imageDownloadUrl = (string)data["ImageDownloadUrl"];
		}
		if ( data.ContainsKey("ImageSaveId") ) {
			m_imageSaveId = (string)data["ImageSaveId"];
		}

		// Parent is needed whenever trophy data must be fetched, because InitUI sets its IsLock.
		Parent = UIUtil.GetData<PopupEventList>(data,"PopupEventList");

		InitUI();
	}
	
	/// <summary>
	/// UI初期化前処理
	/// </summary>
	private void Clear() {
		m_RetryCount = 0;

	}

	private void InitUI() {
		if(m_eventInfo == null)
			return;

		BalloonLabel.text = UIManager.LocalizeKey("LIST_PART_FORCE_OPEN_BALLOON_TEXT");

		m_stageId = m_eventInfo.WorldStageId;
		
		// Assumes master records exist for MonsterId1 and for the event's stage.
		int monsterCategoryId = masterDataManager.Instance.getMonsterMasterData( m_eventInfo.MonsterId1 ).MonsterCategoryId;
		m_isMultipleBossStage = (masterDataManager.Instance.getWorldStageMasterData(m_eventInfo.WorldStageId).SubBossMonsterIds.Count > 0);
		
		if(!m_isMultipleBossStage){
			// Single-boss rows show the souls owned in the boss's category against a fixed 99, for
			// example "12/99", or 0 when none is owned.
			int soulNum = 0;
			userMonsterData checkUMD = masterDataManager.Instance.userMonster.getMonsterByCategory(monsterCategoryId);
			if( checkUMD != null ) {
				soulNum = checkUMD.Souls;
			} else {
				soulNum = 0;
			}

			SoulValueLabel.text = UIManager.LocalizeKey("DEVIDE_2_VALUES", "{0}/{1}");
			SoulValueLabel.text = UIUtil.Format( SoulValueLabel.text ,soulNum,99 );
		}else{
			SoulGroup.SetActive(false);
		}
		UserItemData.SetItemTexture( 16, TrophyIcon );
		UserItemData.SetItemTexture( 16, TrophyIconCenter );

		EventCompletionMonsterItem userTrophyData =  masterDataManager.Instance.userCompletionData.GetMonsterData().GetMonsterItemData( m_eventInfo.MonsterId1 );
		if(userTrophyData != null){
			TrophyValueLabel.text = UIManager.LocalizeKey("DEVIDE_2_VALUES", "{0}/{1}");
			TrophyValueLabel.text = UIUtil.Format( TrophyValueLabel.text , userTrophyData.CurrentTrophies, userTrophyData.MaxTrophies );
			if(m_isMultipleBossStage){
				TrophyGroupCenter.SetActive(true);
				TrophyGroup.SetActive(false);
			}else{
				TrophyGroup.SetActive(true);
				TrophyGroupCenter.SetActive(false);
			}
		}else{
			// Without cached data the trophy group is hidden and the label emptied until the
			// callback fills them; Parent stays locked until a callback arrives.
			TrophyGroup.SetActive(false);
			TrophyValueLabel.text = string.Empty;
			APIAccessParameter parameter = new APIAccessParameter();
			parameter.m_nMonsterId = m_eventInfo.MonsterId1;
			Parent.IsLock = true; 
			APIAgent.Instance.Access( APIAccessId.ID.SYSTEM_GET_USER_COMPLETION_MONSTER, this, "GetCompletionSuccess", "GetCompletionFail", parameter, false );
		}
		
		// Copies the current text, which is empty while the request is pending;
		// GetCompletionSuccess copies it again later.
		TrophyValueLabelCenter.text = TrophyValueLabel.text;
		
		SetTimeText();

		// 本物の画像をセット
		if ( m_imageFilePath != null && m_imageFilePath.Length > 0 ) {
			// With a download URL and save id, the image is downloaded first and loaded in the
			// completion action, where only a non-null texture replaces the banner. Otherwise the
			// file at m_imageFilePath is loaded at once.
			if ( m_imageDownloadUrl != null && m_imageDownloadUrl.Length > 0
				&& m_imageSaveId != null && m_imageSaveId.Length > 0 ) {
				Texture tex = null;
				System.Action unActivateAction = () => {
					tex = AssetManager.LoadTexture( m_imageFilePath, 1, 1, TextureFormat.RGBA4444, false, false);
					if ( tex != null ) {
						BannerTexture.mainTexture = tex;
					}
				};
				DownloadManager.Instance.StartDownloadRawImage(m_imageFilePath, m_imageDownloadUrl, m_imageSaveId, unActivateAction);
			} else {
				BannerTexture.mainTexture = AssetManager.LoadTexture( m_imageFilePath, 1, 1, TextureFormat.RGBA4444, false, false);
			}
		}
	}

	/// <summary>
	/// Re-reads the cache that the request filled; if there is still no data the groups stay
	/// hidden, but the lock is released either way.
	/// </summary>
	public void GetCompletionSuccess(){
		EventCompletionMonsterItem userTrophyData =  masterDataManager.Instance.userCompletionData.GetMonsterData().GetMonsterItemData( m_eventInfo.MonsterId1 );
		if(userTrophyData != null){
			TrophyValueLabel.text = UIManager.LocalizeKey("DEVIDE_2_VALUES", "{0}/{1}");
			TrophyValueLabel.text = UIUtil.Format( TrophyValueLabel.text , userTrophyData.CurrentTrophies, userTrophyData.MaxTrophies );
			TrophyValueLabelCenter.text = TrophyValueLabel.text;
			if(m_isMultipleBossStage){
				TrophyGroupCenter.SetActive(true);
				TrophyGroup.SetActive(false);
			}else{
				TrophyGroup.SetActive(true);
				TrophyGroupCenter.SetActive(false);
			}
		}
		Parent.IsLock = false; 
	}
	
	public void GetCompletionFail(){
		Parent.IsLock = false; 
	}



	/// <summary>
	/// Update
	/// </summary>
	protected void Update() {
		// Once ForceExpireTime is 0 or less the label shows the time-over text and the countdown
		// stops; the label is only assigned when its text changes.
		if (m_needCountDown == true) {
			string buf = string.Empty;
			if (m_eventInfo.ForceExpireTime > 0) {
				string remainTimeStr = UIUtil.GetRemainingTimeString(m_eventInfo.ForceExpireTime);
				string format = UIManager.LocalizeKey("LEFT_COUNT_FORMAT", "残り {0}");
				buf = UIUtil.Format(format, remainTimeStr);
			} else {
				buf = UIManager.LocalizeKey("MISSION_TIME_OVER", "時間切れ");
				m_needCountDown = false;
			}
			
			if (buf != Time.text) {
				Time.text = buf;
			}
		}
	}

	/// <summary>
	/// Checks every 0.5 seconds. m_RetryCount grows before the test, so the check runs at most ten
	/// times (counts 1 to 10), about five seconds, unless Clear resets it.
	/// </summary>
	IEnumerator RetryImageDrow() {
		
		yield return new WaitForSeconds(0.5f);
		m_RetryCount++;
		
		if (AssetManager.IsImageExists(m_imageFilePath)) {
			if ((BannerTexture != null) && ( m_imageFilePath != string.Empty )) {
				BannerTexture.mainTexture = AssetManager.LoadTexture(m_imageFilePath, 1, 1, TextureFormat.RGBA4444, false, false);
			}
		} else {
			if (m_RetryCount < 10) {
				StartCoroutine(RetryImageDrow());
			}
		}
	}
	
	
	/// <summary>
	/// Closes every open modal first, then opens the publicity popup with the event and its stage
	/// master record.
	/// </summary>
	public void OnTap() {
		// 特殊バナータップ
		UIManager.HideAllModals();
		
		Dictionary<string, object> _data = new Dictionary<string,object>();

		WorldStageMasterData worldStageMasterData = masterDataManager.Instance.getWorldStageMasterData(m_eventInfo.WorldStageId);
		_data.Add("EventInfo", m_eventInfo);
		_data.Add("StageMasterData", worldStageMasterData);
		UIManager.ShowModal("PopupQuestPublicity", _data);
		
	}

	void SetTimeText()
	{
		// Events with no remaining seconds never start the countdown and leave the label's
		// visibility unchanged; Update reads ForceExpireTime, not the stored m_remainingSecond.
		if(m_eventInfo.RemainingSecond <= 0)
			return;
		Time.gameObject.SetActive(true);
		m_needCountDown = true;
		m_remainingSecond = m_eventInfo.RemainingSecond;
		Time.text = "";
	}

}
