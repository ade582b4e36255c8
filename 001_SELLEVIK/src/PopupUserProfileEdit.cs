/*
 * Lets the player edit their own name, leader monster and title, working directly on
 * masterDataManager's userDataInfo. Initialize saves the starting name, leader and title, then
 * fills the name field, the leader panel and a recycled title list. AcceptChanges sends the
 * profile request only when something differs from those saved values. On success EntrySuccess
 * returns userDataChanged to the opener, marks the guild member list dirty and refreshes the map
 * avatar. Hide writes the saved title back, so cancelling undoes any title change made on the
 * shared data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupUserProfileEdit : UIWindow
{
	[SerializeField]
	UILabel			m_nameLabel			= null;
	[SerializeField]
	UISprite		m_userNameFrame		= null;
	[SerializeField]
	UIInput			m_nameInput			= null;
	[SerializeField]
	UILabel			m_leaderName		= null;
	[SerializeField]
	UILabel			m_leaderLevel		= null;
	[SerializeField]
	UILabel			m_leaderSouls		= null;
	[SerializeField]
	GameObject		m_noTitlesObject	= null;
	[SerializeField]
	UIPanel			m_scrollPanel		= null;
	[SerializeField]
	UIPanel			m_scrollBarPanel	= null;
	[SerializeField]
	UIWrapContent	m_wrapContent		= null;
	[SerializeField]
	private	Transform				m_monsterIconLocator	= null;
	
	MonsterIconLight	m_monsterIcon;
	userData			m_userData;
	/// <summary>
	/// Values saved in Initialize; AcceptChanges compares against them, and Hide writes
	/// m_beforeTitle back.
	/// </summary>
	string				m_beforeName		= null;
	int					m_beforeLeader		= -1;
	/// <summary>
	/// Leader picked in this window; it is sent only by AcceptChanges.
	/// </summary>
	int					m_currentLeader		= -1;
	int					m_beforeTitle;
	bool				m_apiLock			= false;

	List<ListPartUserProfileTitle>							m_partList		= new List<ListPartUserProfileTitle>();					// パートリスト.
	/// <summary>
	/// One parameter dictionary per title shown; the wrap content recycles at most six parts and
	/// maps them onto this list by index.
	/// </summary>
	List<System.Collections.Generic.Dictionary<string, object>>	m_paramList		= new List<System.Collections.Generic.Dictionary<string, object>>();	// パーツのパラメータ保存.

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
	{
		base.Initialize(data, cb);
		m_apiLock	= false;
		m_userData	= masterDataManager.Instance.userDataInfo;
		
		SetPanelDepthByParent(m_scrollPanel,1);
		SetPanelDepthByParent(m_scrollBarPanel,3);
		
		if(m_userData != null) {
			m_beforeName	= m_userData.Name;
			m_currentLeader = m_beforeLeader	= m_userData.LeaderMonsterId;
			m_beforeTitle	= m_userData.TitleId;
			
			SetupName();
			SetupLeader();
			SetupTitles();
		}
	}
	
	public void SetupName()
	{
		m_nameLabel.text = m_userData.Name;
		m_nameInput.value = m_userData.Name;
		
		// 雅枠部分.
		m_userNameFrame.spriteName = UserFrame.GetNameFrameSprite( m_userData.FrameId );
	}
	
	public void SetupLeader()
	{
		monsterMasterData		monsterData	= masterDataManager.Instance.getMonsterMasterData(m_currentLeader);
		if(monsterData == null) return;			// 使ってないモンスターがリーダーになる？
		// The player's copy of the leader is found by monster category and supplies level, souls
		// and unlock state.
		userMonsterData			monster		= masterDataManager.Instance.userMonster.getMonsterByCategory(monsterData.MonsterCategoryId);
		if( monster == null ) {
			Debug.LogError("no user monster: " + m_currentLeader );
			return;
		}
		
		// Passed in the same slot that PopupUserProfile fills with LeaderMonsterAwakend.
		bool		unlocked		= MonsterManager.IsAbilityUnlocked( monster, monsterData.SecretAbilityId1 );
		if( m_monsterIcon == null ) {
			m_monsterIcon	= (MonsterIconLight)UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, m_monsterIconLocator, true );
		}
		m_monsterIcon.SetMonster( monsterData.MonsterId, true, unlocked, monster.ExUnlock );
		
		m_leaderName.text	= monsterData.MonsterName;
		m_leaderLevel.text	= monster.Level.ToString("n0");
		m_leaderSouls.text	= monster.Souls.ToString("n0");
	}
	
	public void SetupTitles()
	{
		// No titles at all, or a first entry of 0 or less, shows the empty notice and hides the
		// scroll bar panel.
		if(m_userData.HoldingTitles == null || m_userData.HoldingTitles.Length <= 0 || m_userData.HoldingTitles[0] <= 0) {
			m_noTitlesObject.SetActive(true);
			m_scrollBarPanel.gameObject.SetActive(false);
			return;
		}
		m_noTitlesObject.SetActive(false);		
		
		// 表示する項目を構築.
		m_paramList.Clear();
		int		index	= 0;
		foreach(var holding in m_userData.HoldingTitles) {
			var		param	= new Dictionary<string, object>();
			TitleTable.TitleData	titleData = MasterDataAssets.GetTitleById(holding);
			// Titles missing from master data are dropped without advancing index, so
			// HoldingTitlesCount is read by a kept entry's position, not by its place in
			// HoldingTitles.
			if(titleData == null) {
				continue;
			}
			param.Add("TitleData",	titleData);
			
			// 配列の数と被ってないか判定.
			if(m_userData.HoldingTitlesCount != null && index < m_userData.HoldingTitlesCount.Length) {
				param.Add("Count",	m_userData.HoldingTitlesCount[index] );
			}
			param.Add("Parent",	this );
			m_paramList.Add(param);
			
			++index;
		}
		
		// アイテムのセットアップ.
		int	holdingMax	= 6;	// 最低でも６つ必要.
		// Creates at most six parts, each placed itemSize lower than the last; part 2, for
		// example, sits at y = -2 × itemSize.
		for(int i=0; i<m_paramList.Count && i<holdingMax; i++)
		{
			var	obj	= (ListPartUserProfileTitle)UIManager.LoadCommonWidget("ListPartUserProfileTitle", null, m_wrapContent.transform, true );
			m_partList.Add(obj);
			
			GameObject gobj	= obj.gameObject;
			float	posX	= m_wrapContent.itemSize * -i;
			gobj.transform.localPosition	= new Vector3( gobj.transform.localPosition.x, posX, 0);
			
			// 初回セットアップ.
			UpdateTitleListPart( gobj, i, i );
		}
		m_wrapContent.ResetFirstTime();
		
		// ラップコンテンツのセットアップ.
		m_wrapContent.onInitializeItem	= UpdateTitleListPart;
		// minIndex uses the full HoldingTitles length even when fewer entries were kept;
		// UpdateTitleListPart ignores indexes past m_paramList.
		m_wrapContent.minIndex	= -(m_userData.HoldingTitles.Length-1);
		m_wrapContent.InitialSetup();
	}
	
	public void UpdateTitleListPart( GameObject gobj, int index, int realIndex ) 
	{
		// Wrap content indexes run negative going down, so -3 selects the fourth entry.
		realIndex	= realIndex < 0 ? -realIndex : realIndex;
		if(realIndex >= 0 && realIndex < m_paramList.Count) {
			System.Collections.Generic.Dictionary<string, object>	param = m_paramList[realIndex];
			ListPartUserProfileTitle obj = gobj.GetComponent<ListPartUserProfileTitle>();
			if(obj != null) {
				obj.UpdateData( param, null );
			}
		}
	}
	
	public void OnTitleListPartSelected() 
	{
		// ベリファイ.
		foreach(var part in m_partList ) {
			part.CheckSelected();
		}
	}

	private bool IsNameValid(string nickname) {
		bool	result	= true;
		// Only null or empty names are rejected, and AcceptChanges then puts the stored name back.
		if(string.IsNullOrEmpty(nickname)) { result = false; }
		return result;
	}
	

	public void OnClick_ChangeLeader()
	{
		if(m_userData == null) return;
		
		Dictionary<string,object> param = new Dictionary<string, object>();
		param.Add("SelectLeader",true);
		param.Add("MonsterOnly",true);
		UIManager.ShowModal("ModalMonsterList", param, dict => {
			if(dict != null && dict.ContainsKey("leaderMonsterChanged")) {
				m_currentLeader = (int)dict["leaderMonsterChanged"];
				SetupLeader();
			}
		});
	}
	
	public void AcceptChanges() 
	{
		if(m_apiLock) return;
		// The label text, not m_nameInput.value, is what gets checked and sent.
		if( !IsNameValid( m_nameLabel.text ) ) {
			m_nameLabel.text = m_userData.Name;
			m_nameInput.value = m_userData.Name;
		}
		// When nothing changed, the window closes without a request and skips the title restore in
		// Hide.
		if(m_beforeName != m_nameLabel.text || m_beforeLeader != m_currentLeader || m_beforeTitle != m_userData.TitleId) 
		{
			var parameter = new APIAccessParameter();
			parameter.m_parameterDictionary	= new System.Collections.Generic.Dictionary<string, object>();
			parameter.m_parameterDictionary.Add("nickname",		m_nameLabel.text);
			// Nickname and leader are always sent; titleId is sent only when it differs from the
			// saved value.
			parameter.m_parameterDictionary.Add("monsterId",	m_currentLeader);
			if( m_beforeTitle != m_userData.TitleId ) {
				parameter.m_parameterDictionary.Add("titleId",	m_userData.TitleId);
			}
			// The callbacks are named by string, so renaming EntrySuccess or EntryError means
			// changing these names as well.
			APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_SET_USER_PROFILE, this, "EntrySuccess", "EntryError", parameter, false);
		}
		else
		{
			base.Hide();
		}
	}
	
	public override void Hide() 
	{
		if( m_apiLock ) { return; }
		
		// プロフをもとに戻す.
		m_userData.TitleId	= m_beforeTitle;
		base.Hide();
	}
	
	private void EntryError() 
	{
		m_apiLock = false;
	}
	private void EntrySuccess()
	{
		m_apiLock = false;
		
		// PopupUserProfile looks for this key before it redraws its header.
		AddToReturnData("userDataChanged",true);
		
		GuildManager	guildMgr	= Singleton<GuildManager>.Instance;
		guildMgr.AddDirtyData( GuildManager.DIRTY.MEMBER_LIST );	// ギルドの場合、メンバーリストの更新.
		
		// Only the map screen currently shown has its avatar refreshed, and only once its map is
		// loaded.
		if (UIManager.CurrentScreen() != null && UIManager.CurrentScreen().GetType() == typeof(ScreenWorldMap))
		{
			if (WorldMapDataManager.Instance.IsWorldMapLoaded())
			{
				WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>().UpdateAvatar();
			}
		}
		// タワーマップのアバター更新.
		else if (UIManager.CurrentScreen() != null && UIManager.CurrentScreen().GetType() == typeof(ScreenTowerMap))
		{ 
			if (TowerMapDataManager.Instance.IsWorldMapLoaded())
			{
				TowerMapDataManager.Instance.TowerMap.GetComponent<WorldMap>().UpdateAvatar();
			}
		}
		
		// Calls base.Hide so the title restore in Hide is skipped and the saved title stays.
		base.Hide();
	}
	
	
}
