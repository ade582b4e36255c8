/*
 * Shows the prizes for cleared missions and plays their reward animations in order. Initialize
 * hides the content and starts a coroutine that waits for this window's opening animation. It then
 * opens WindowMissionClearListAnimation, and when that closes it brings the content back and sends
 * the prize-receive API. On success, WaitForAnimation collects every prize and queues reward
 * animations on the indicator. It then plays one prize-specific animation at a time, using
 * m_isAnimationEnd as the handshake with AnimationPrize's callbacks. Hide refuses to close until
 * m_isEnd is set, then runs at most one follow-up: mana well level-up, evolve popup or next
 * mission notice.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ModalMissionResultAll : UIWindow
{
	[SerializeField]
	private ScrollViewSystem m_ViewSystem;
	[SerializeField]
	private GameObject m_wrap;
	[SerializeField]
	private GameObject m_reserveBtn;
	[SerializeField]
	private GameObject m_CloseBtn;
	[SerializeField]
	private UILabel m_titleText;
	[SerializeField]
	private UILabel m_itemTitleText;
	[SerializeField]
	private UILabel m_itemTitleBgText;
	[SerializeField]
	private GameObject m_prizeGetTitleObj;
	[SerializeField]
	private GameObject m_getWindowEffect;
	[SerializeField]
	private GameObject m_monsterPrizeButton;

	/// <summary>
	/// Backing cache for m_missionDataList; it is filled on the first read and reused by the title,
	/// the API request and the prize loop.
	/// </summary>
	private List<MissionListData> _missionDataList;
	private List<AssetData> m_animationAssetDataList = new List<AssetData>();
	private List<MissionPrizeData> m_prizeList;
	/// <summary>
	/// Handshake flag: WaitForAnimation clears it before each prize and spins until AnimationPrize,
	/// directly or from a modal callback, sets it back to true.
	/// </summary>
	private bool m_isAnimationEnd = false;
	/// <summary>
	/// Gate for Hide; set only after all prize animations finish or the receive API fails.
	/// </summary>
	private bool m_isEnd=false;
	/// <summary>
	/// Index into RewardMonsterList. It is reset to 0 on a successful receive and advanced once per
	/// MONSTER prize, so the n-th MONSTER prize is matched with the n-th reward monster entry.
	/// </summary>
	private int m_monsterCount = 0;
	/// <summary>
	/// Whether Hide may open the next mission notice; cleared by a mana well prize, an API error or
	/// the evolve popup.
	/// </summary>
	private bool PopNextmission=true;
	private bool NeedCanEvoPopup=false;
	private bool NeedManawellPopup=false;
	/// <summary>
	/// Indicator window cached in Initialize; its header is locked while the API runs and unlocked
	/// in ClearIndicaterAnime.
	/// </summary>
	private WindowIndicator indicator = null;

	/// <summary>
	/// On the first read, takes the list passed in m_data under "MissionList". Without that key, it
	/// collects every master mission whose clearFlg is set. If the cached value is still null, an
	/// empty list is returned but not stored, so the next read tries again.
	/// </summary>
	private List<MissionListData> m_missionDataList
	{
		get
		{
			if( _missionDataList == null )
			{
				if( m_data.ContainsKey( "MissionList" ) )
				{
					_missionDataList = UIUtil.GetData<List<MissionListData>>( m_data, "MissionList" );
				}
				else
				{
					MissionData missionData = masterDataManager.Instance.missionData;
					// 取りこぼし対策
					_missionDataList = new List<MissionListData>();
					for( int i = 0; i < missionData.missionList.Count; ++i )
					{
						if( missionData.missionList[i].clearFlg )
						{
							_missionDataList.Add( missionData.missionList[i] );
						}
					}
				}
			}
			
			return _missionDataList ?? new List<MissionListData>();
		}
	}

	//Backキー対応
	public override void OnBack(){
		Hide();
	}

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
	{
		base.Initialize( data, cb );

		// Reset on every Initialize, because the mana well, API-error and evolve paths clear it.
		PopNextmission = true;

		m_getWindowEffect.SetActive(false);
		m_reserveBtn.SetActive(false);
		m_CloseBtn.SetActive(false);
		this.m_titleText.gameObject.SetActive(false);
		m_prizeGetTitleObj.SetActive(false);

		UIUtil.SetActive(m_monsterPrizeButton, false);

		// May be null; every later use of this field is guarded by a null check.
		indicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;

		// アニメーション終了待ちのため裏にやるなどでとりあえず隠しておく
		Util.SetLocalY(m_wrap.transform, 100000f);


		// Only the item heading changes for arena; the background label copies the same text so
		// both stay in sync.
		if( UIUtil.GetData<bool>( m_data, "IsArena" ) )
		{
			this.m_itemTitleText.text = UIManager.LocalizeKey( "MISSION_RESULTALL_TITLE_ARENA" );
			this.m_itemTitleBgText.text = this.m_itemTitleText.text;
		}

		StartCoroutine( WaitForWindowOpenAnimation() );
	}

	private IEnumerator WaitForWindowOpenAnimation()
	{
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();

		while( this.IsAnimationPlaying() )
		{
			yield return new WaitForEndOfFrame();
		}

		var param = new Dictionary<string, object>();

		// Passes this window itself to the clear-list animation modal alongside the display flags.
		param.Add( "ModalMissionResultAll", this );
		param.Add( "DefaultSounds", false );
		param.Add( "IsArena", UIUtil.GetData<bool>( m_data, "IsArena" ) );

		UIManager.ShowModal(
			"WindowMissionClearListAnimation",
			param,
			callback =>
			{
				// Undoes the offscreen offset of 100000 set in Initialize, so the list only
				// appears once the clear animation has closed.
				Util.SetLocalY(m_wrap.transform, 0f);
				this.m_prizeGetTitleObj.SetActive( true );

				// The prize request is sent only after the clear animation, so the receive result
				// and prize animations follow it.
				SendPrizeReserveAPI();
			});
	}

	/// <summary>
	/// 再取得ボタンが押された
	/// </summary>
	public void OnTapReserveBtn()
	{
		SendPrizeReserveAPI();
	}

	public void SendPrizeReserveAPI()
	{
		// Guards against a second request while one is in flight. Both the success and error
		// handlers clear the flag, so the reserve button can retry after a failure.
		if(!IsWaitingResultAPI)
		{
			UIManager.ShowOverlay( "Spinner" );

			if (indicator != null)
			{
				// Keeps the header from updating while rewards are received; Hide unlocks it
				// through ClearIndicaterAnime.
				indicator.header.LockUpdate = true;
			}

			IsWaitingResultAPI = true;

			APIAccessParameter param = new APIAccessParameter();
			param.m_parameterDictionary = new Dictionary<string, object>();
			param.m_parameterDictionary.Add("ClearedMissionData", m_missionDataList);
			param.m_parameterDictionary.Add("IsArena", UIUtil.GetData<bool>(m_data, "IsArena"));

			// The handlers are named here as strings, so renaming SuccessPrizeReceive or
			// ErrorPrizeReceive requires changing this call too.
			APIAgent.Instance.Access( APIAccessId.ID.MISSION_PRIZE_RECEIVE , this, "SuccessPrizeReceive" , "ErrorPrizeReceive", param , true );
		}
	}

	/// <summary>
	/// 受け取る前のビルド
	/// </summary>
	private void BuildMissionList()
	{
		this.m_titleText.gameObject.SetActive(true);
		this.m_titleText.text = UIUtil.Format( UIManager.LocalizeKey( "MISSION_RESULTALL_TITLE_BEFORE", "{0}件のミッションを\n達成しました" ), m_missionDataList.Count.ToString() );

		this.m_ViewSystem.Init();
		if( m_ViewSystem.ScrollView != null )
		{
			this.SetPanelDepthByParent( m_ViewSystem.ScrollView.panel, 1 );
		}

		var _dailyLabelTitle = UIManager.LocalizeKey( "DAILY_TITLE" );
		var _clearLabelText = UIManager.LocalizeKey( "MISSION_GET_POSSIBLE" );
		string _limitationLabelText = UIManager.LocalizeKey("MY_MONSTER_MISSION_TO_CLOSE_2");

		var _parameterList = new List<Dictionary<string, object>>();
		for( int i = 0; i < m_missionDataList.Count; i++ )
		{
			var _param = new Dictionary<string, object>();
			_param.Add( "MissionData", m_missionDataList[i] );
			_param.Add( "DailyLabelText", _dailyLabelTitle );
			_param.Add( "ClearLabelText", _clearLabelText );
			_param.Add( "LimitationLabelText", _limitationLabelText );
			_parameterList.Add(_param);
		}

		m_ViewSystem.SetData( "ListPartMissionClear", _parameterList );
	}

	/// <summary>
	/// Closes the spinner, swaps the reserve button for the close button, empties the mission list
	/// view and starts the prize animation coroutine.
	/// </summary>
	private void SuccessPrizeReceive()
	{
		UIManager.CloseOverlay( "Spinner" );
		// Restarts matching MONSTER prizes from the first entry of RewardMonsterList.
		m_monsterCount = 0;

		this.IsWaitingResultAPI = false;

		this.m_reserveBtn.SetActive(false);
		this.m_CloseBtn.SetActive(true);
		this.m_titleText.gameObject.SetActive(false);
		
		this.m_ViewSystem.Clear();

		this.Wait();
	}

	/// <summary>
	/// On failure no prizes are shown. m_isEnd is set so the window can still be closed, and
	/// PopNextmission is cleared so Hide does not open the next mission notice.
	/// </summary>
	private void ErrorPrizeReceive()
	{
		UIManager.CloseOverlay( "Spinner" );

		this.IsWaitingResultAPI = false;

		this.m_isEnd = true;
		this.PopNextmission = false;

		this.m_reserveBtn.SetActive(false);
		this.m_CloseBtn.SetActive(true);
	}

	private void Wait()
	{
		StartCoroutine( WaitForAnimation() );
	}

	/// <summary>
	/// 受け取ったあとのビルド
	/// </summary>
	private IEnumerator WaitForAnimation()
	{
		// Rebuilt on each run, so a retried receive does not keep prizes from an earlier attempt.
		m_prizeList = new List<MissionPrizeData>();
		m_getWindowEffect.SetActive( true );
		string resultMessageBase = UIManager.LocalizeKey( "MISSION_RESULT_LISTPART_DESCRIPTION", "【{0}】達成報酬");

		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_DIALOG_OPEN );

		m_animationAssetDataList = new List<AssetData>();

		bool isBackupMissionCleared = false;

		// アニメーションでの表示対象である賞品リストを作る
		foreach( MissionListData mission in m_missionDataList )
		{
			foreach( MissionPrizeData prize in mission.missionPrizeList )
			{
				// Labels each prize with its mission; e.g. a mission described as "Stage 3" with
				// the default format yields "【Stage 3】達成報酬".
				prize.resultMessage = UIUtil.Format( resultMessageBase, mission.description );
				m_prizeList.Add( prize );
				// The prize's int category is cast straight to AssetData.CATEGORY, so both must
				// use the same numbering.
				AssetData data = new AssetData( (AssetData.CATEGORY)prize.prizeCategory, prize.prizeValue, prize.prizeNum );
				m_animationAssetDataList.Add( data );
			}

			if( mission.missionCategoryId == (int)MissionData.MISSION_NOMAL_ID.BACKUP )
			{
				isBackupMissionCleared = true;
			}
		}

		var indicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
		foreach( var item in m_animationAssetDataList )
		{
			// Every prize is queued on the indicator; Hide later reads this queue's length to
			// decide whether to wait before the next mission.
			indicator.CreateNewRewardAnimation( item, WindowIndicator.PresentType.MISSION );
		}

		//リストも入れ替え
		m_ViewSystem.Init();

		if( m_ViewSystem.ScrollView != null )
		{
			this.SetPanelDepthByParent( m_ViewSystem.ScrollView.panel, 1 );
		}

		var _parameterList = new List<Dictionary<string, object>>();
		for( int i = 0; i < m_prizeList.Count; i++ )
		{
			var _param = new Dictionary<string, object>();
			_param.Add( "PrizeData", m_prizeList[i] );
			_parameterList.Add(_param);
		}

		// The list now shows prizes, using a different list-part template than the mission list.
		m_ViewSystem.SetData( "ListPartNewsPresent", _parameterList );

		// ここからアニメーション
		for( int i=0; i<m_prizeList.Count; i++ )
		{
			// Prizes animate one at a time. A prize whose modal never calls back would stall this
			// loop, and m_isEnd would stay false.
			m_isAnimationEnd = false;
			this.AnimationPrize( m_prizeList[i] );
			while( !m_isAnimationEnd ){
				yield return new WaitForEndOfFrame();
			}
		}

		// モンスター報酬がある場合はモンスター報酬詳細を表示するボタンを出す
		var monsterPrizeList = masterDataManager.Instance.missionData.MonsterPrizeList;
		// The button appears only when the master data holds at least one monster prize.
		UIUtil.SetActive( m_monsterPrizeButton, monsterPrizeList != null && monsterPrizeList.Count > 0 );

		m_isEnd = true;
	}

	/// <summary>
	/// 賞品によってアニメーションを分岐(エフェクトがかかる)
	/// </summary>
	/// <param name="_praizeData"></param>
	private void AnimationPrize( MissionPrizeData _praizeData ){
		// The mana well upgrade is applied later, in Hide, so nothing plays here. With
		// currentCount of 0 no other branch matches, and the final else simply ends the animation.
		if( _praizeData.prizeCategory == (int)AssetData.CATEGORY.MANAWELL_UPGRADE && masterDataManager.Instance.missionData.currentCount > 0 ){
			//マナイズミアップグレードの場合は画面遷移してからポップアップを呼び出すので、ここログインボーナスは表示しない。
			PopNextmission = false;
			NeedManawellPopup=true;
			m_isAnimationEnd = true;
		}else if( _praizeData.prizeCategory == (int)AssetData.CATEGORY.MONSTER ){
			// モンスターポップアップ
			int monsterId = 0;
			// Defaults to 1 soul when no matching reward monster entry exists.
			int soulCount = 1;
			bool hasSoulOverItems = false;
			bool hasMonster = false;
			var rewardMonsterList = masterDataManager.Instance.missionData.RewardMonsterList;
			// If there are more MONSTER prizes than RewardMonsterList entries, hasMonster stays
			// false and the prize ends at once.
			if( rewardMonsterList != null && m_monsterCount < rewardMonsterList.Count )
			{
				monsterId = rewardMonsterList[m_monsterCount].BaseMonster.MonsterId;
				soulCount = rewardMonsterList[m_monsterCount].HitSouls;
				var soulOverItems = rewardMonsterList[m_monsterCount].SoulOverItems;
				hasSoulOverItems = ( soulOverItems != null && soulOverItems.Count > 0 );
				// No popup for id 0, or when the base monster is already soul-max and soul-over
				// items were given; e.g. IsSoulMax true with two over items gives false.
				hasMonster = ( monsterId > 0 && ! ( rewardMonsterList[m_monsterCount].BaseMonster.IsSoulMax && hasSoulOverItems ) );
			}

			if( hasMonster )
			{
				var param = new Dictionary<string, object>();
				param.Add( "MonsterBaseId", monsterId);
				param.Add( "SoulNum", soulCount);
				param.Add( "SkipPlaySoul", hasSoulOverItems);
				
				UIManager.ShowModalNoBgmFade("ModalMonsterGetAnimation", param,  x =>
				{
					// Refreshes monster data after the get animation, before the next prize
					// starts.
					MonsterManager.UpdateMonsterData();
					m_isAnimationEnd = true;
				});
			}
			else
			{
				m_isAnimationEnd = true;
			}

			// Advanced even when no popup was shown, keeping later MONSTER prizes aligned with
			// their list entries.
			m_monsterCount++;
		}else if( _praizeData.prizeCategory == (int)AssetData.CATEGORY.MONSTER_PIECE )
		{
			MonsterChunkTable.MonsterChunkData chunkData = MasterDataAssets.GetMonsterChunkRecord( _praizeData.prizeValue );
			if( chunkData != null )
			{
				var param = new Dictionary<string, object>();
				param.Add("DefaultSounds", false);
				UIBase modal = UIManager.ShowModal("ModalMonsterPiece", param);

				var resultItemList = new List<ResultItem>();

				// Wraps the chunk as a single result item so ModalMonsterFragment can show it like
				// a dungeon reward.
				DungeonRewardData data = new DungeonRewardData( 1, 100, (int)AssetData.CATEGORY.MONSTER_PIECE, chunkData.MonsterChunkId, 1, 0, 0, 0 );
				ResultItem item = new ResultItem( data );
				resultItemList.Add( item );

				modal.GetComponent<ModalMonsterFragment>().Init(resultItemList, () =>
				{
					m_isAnimationEnd = true;
				});
			}
			else
			{
				m_isAnimationEnd = true;
			}
		}else if(_praizeData.prizeCategory == (int)AssetData.CATEGORY.ABILITY_GET)
		{
			//図鑑付きならそっちの描画をする
			//図鑑IDをうまく取り出すのは現時点では不可
			//ミッション報酬に図鑑付きのアビリティ獲得があった場合には図鑑が出ないことになる
			monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData(_praizeData.prizeExtraValue);
			// For this category prizeExtraValue holds a monster id, and the popup shows that
			// monster's SecretAbilityId1. A missing monster or ability only logs a warning and
			// skips the popup.
			if (monsterData != null)
			{
				AbilityTable.AbilityData ability = MasterDataAssets.GetAbilityRecord(monsterData.SecretAbilityId1);
				if (ability != null)
				{
					var param = new Dictionary<string, object>();
					param.Add("abilityId", ability.AbilityId);
					param.Add("monsterId", monsterData.MonsterId);
					param.Add("DefaultSounds", false);
					GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_MONSTER_GET);
					UIManager.ShowModal("ModalMissionAbilityGet", param, x =>
						{
							m_isAnimationEnd = true;
						});
				}
				else
				{
					Debug.LogWarning("対象のモンスターの覚醒アビリティが存在しなかった  monsterId:" + _praizeData.prizeExtraValue + " 　SecretAbilityId1:" + monsterData.SecretAbilityId1);
					m_isAnimationEnd = true;
				}
			}
			else
			{
				Debug.LogWarning("ミッション報酬：アビリティ　(prizeExtraValueの)モンスターが存在しなかった prizeExtraValue:" + _praizeData.prizeExtraValue);
				m_isAnimationEnd = true;
			}
		}else if(_praizeData.prizeCategory == (int)AssetData.CATEGORY.EVOLVE_MATERIAL)
		{
			//進化が解禁される場合のポップアップ
			userMonsterData hitUMD = null;
			monsterMasterData monsterData = masterDataManager.Instance.getMaterialMonsterMasterData(_praizeData.prizeValue);
			if (monsterData != null)
			{
				// Looks up the user's own monster of the material's category, which is then
				// checked for evolution.
				hitUMD = masterDataManager.Instance.userMonster.getMonsterByCategory(monsterData.MonsterCategoryId);
			}
			
			// Only the first qualifying monster is kept, because m_hitUMD must still be null; the
			// popup itself waits until Hide.
			if (monsterData != null &&
				this.m_hitUMD == null && hitUMD != null && MonsterManager.IsMonsterCanEvolve( hitUMD.MonsterId ) )
			{
				this.NeedCanEvoPopup = true;
				this.m_hitUMD = hitUMD;
			}

			m_isAnimationEnd = true;
		}else if (_praizeData.prizeCategory == (int)AssetData.CATEGORY.MISSION_CLEAR_GRADE_POINT_IMPOSITION)
		{
			// Passes the prize's category, count and value to the grade point modal, which ends
			// the animation when it closes.
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("Type", _praizeData.prizeCategory);
			param.Add("Num", _praizeData.prizeNum);
			param.Add("Value", _praizeData.prizeValue);
		
			UIManager.ShowModal("ModalMissionClearGradeGet", param, x =>
				{
					m_isAnimationEnd = true;
				});
		}
		else{
			// Any other category has no special animation and moves straight to the next prize.
			m_isAnimationEnd = true;
		}
	}

	/// <summary>
	/// 閉じる
	/// </summary>
	public override void Hide()
	{
		// Also reached from OnBack, so the back key cannot close the window during the receive or
		// the animations.
		if( !m_isEnd )
		{
			//閉じれない
			return;
		}

		base.Hide();

		// Priority is mana well, then evolve popup, then next mission notice. ManawellLevelUp
		// receives the evolve flag so that the popup can follow the level-up.
		var isLayeredMissionProhibited = false;
		if( NeedManawellPopup ){
			this.ManawellLevelUp( NeedCanEvoPopup );
			isLayeredMissionProhibited = true;
		}else if( NeedCanEvoPopup ){
			this.OpenCanEvoPopup();
			isLayeredMissionProhibited = true;
		}else if( PopNextmission ){
			// モンスター報酬が残っていると、重ならないように待つ
			if( indicator != null && ( indicator.GetCurrentAnimationQueueCount() > 0 ) )
			{
				UIManager.ShowCommonWindow( "WindowMissionPrizeGetWaiting", null,
				 	cb =>
					{
						this.OpenNextMission();
					});
			}
			else
			{
				this.OpenNextMission();
			}
		}

		// With no follow-up popup, the world and tower maps play the prize-get animation through
		// TargetMissionManager and leave the indicator untouched. Any other screen clears the
		// indicator animations and unlocks its header.
		if (!isLayeredMissionProhibited)
		{
			var currentScreen = UIManager.CurrentScreen();
			if ( currentScreen != null && ( currentScreen.GetType() == typeof(ScreenWorldMap) || currentScreen.GetType() == typeof(ScreenTowerMap) ) )
			{
				TargetMissionManager.Instance.PlayPrizeGetAnimation();
			}
			else
			{
				ClearIndicaterAnime();
			}
		}
		else
		{
			ClearIndicaterAnime();
		}
	}

	/// <summary>
	/// Releases the header lock taken in SendPrizeReserveAPI and drops any reward animations still
	/// queued.
	/// </summary>
	private void ClearIndicaterAnime()
	{
		if (indicator != null)
		{
			indicator.header.LockUpdate = false;
			indicator.ClearAllAnimations();
		}
	}

	/// <summary>
	/// 次ミッションへ遷移
	/// </summary>
	private void OpenNextMission(){
		TargetMissionManager.Instance.PopupMissionNotice(false);
	}

	/// <summary>
	/// ミッション報酬受け取り時に図鑑の進化解禁詳細を表示する処理
	/// </summary>
	private void OpenCanEvoPopup(){
		// Evolution is checked again at close time. When it still holds, the evolve info popup
		// opens and its cancel callback shows the next mission; otherwise the next mission opens
		// directly.
		if( this.m_hitUMD != null && MonsterManager.IsMonsterCanEvolve(m_hitUMD.MonsterId) )
		{
			PopNextmission = false;
			var modalParam = new Dictionary<string, object>();
			modalParam.Add("userMonsterId", this.m_hitUMD.UserMonsterId);

			var cancelcb = new System.Action(
				() => { this.OpenNextMission(); }
				);
			modalParam.Add("cancelCb", cancelcb);
			UIManager.ShowModal("PopUpEvolveInfo", modalParam);
		}
		else
		{
			this.OpenNextMission();
			Debug.LogWarning("m_hitUMD is null");
		}
	}

	/// <summary>
	/// モンスター報酬一覧を開く 
	/// </summary>
	public void OnTapMonsterPrizeList()
	{
		var monsterPrizeList = masterDataManager.Instance.missionData.MonsterPrizeList;
		
		// Opens the overview only when there are monster prizes, matching the condition that
		// showed the button.
		if( monsterPrizeList != null && monsterPrizeList.Count > 0 )
		{
			m_isAnimationEnd = false;

			var param = new Dictionary<string, object>();
			param.Add("DataList", monsterPrizeList);
			param.Add("DispType", ModalPrizeOverview.DISP_TYPE.SHORT_TOTAL);
			param.Add("IsMission", true);
			UIManager.ShowModalNoBgmFade("ModalPrizeOverview", param);
		}
	}

	/// <summary>
	/// マナウェルの強化処理
	/// </summary>
	/// <param name="_NeedCanEvoPopup"></param>
	private void ManawellLevelUp(bool _NeedCanEvoPopup = false){
		// On another screen, this switches to the world map with JumpToManaIzumi, and the upgrade
		// happens there.
		if( UIManager.CurrentScreen().GetType() != typeof(ScreenWorldMap) ){
			//world　MAP 未表示なら表示して、マナウェルの強化
			//JumpToManaIzumiの処理のポップアップが出るのはScreenWorldMapの初回だけ
			var param = new Dictionary<string, object>();
			param.Add("JumpToManaIzumi", true);
			UIManager.ChangeScreen("ScreenWorldMap", param);
		}else{
			// Finds the mana well object through the path and progress index stored on the action
			// tagged "Action:Mana_Well".
			WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
			WorldMapAction manawellAction = WorldMapDataManager.Instance.GetActionByTag( "Action:Mana_Well" );
			int activePath = manawellAction.RequiredPath;
			int activeObject = manawellAction.RequiredProgress;
			MapObject_Glotama_ManaWell manawell = (MapObject_Glotama_ManaWell)worldMap.GetPathByNumber( activePath ).GetObjectAt( activeObject );

			// Raises the well to the mission data's currentCount, then continues with the evolve
			// popup or next mission once the level-up finishes.
			manawell.SetToLevel( masterDataManager.Instance.missionData.currentCount, ()=>
			{
				FinishManawellLevelUp(_NeedCanEvoPopup);
			});
		}
	}

	/// <summary>
	/// マナウェルの強化後の処理
	/// </summary>
	/// <param name="_NeedCanEvoPopup"></param>
	private void FinishManawellLevelUp(bool _NeedCanEvoPopup = false){
		// When both the mana well and the evolve flags were set, the evolve popup follows the
		// level-up instead of the next mission.
		if( _NeedCanEvoPopup ){
			this.OpenCanEvoPopup();
		}else{
			this.OpenNextMission();
		}
	}

	/// <summary>
	/// User monster that a received evolution material made evolvable; set in AnimationPrize and
	/// read in OpenCanEvoPopup.
	/// </summary>
	private userMonsterData m_hitUMD = null;
	/// <summary>
	/// True while the prize-receive request is in flight; checked by SendPrizeReserveAPI.
	/// </summary>
	private bool IsWaitingResultAPI = false;

}
