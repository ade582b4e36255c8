/*
 * Renders one list row for a monster in one of three layouts, and sends taps on the row to the
 * matching popup. Initialize and OnUpdateData read the same keys from the data dictionary and
 * resolve master records. They then call SetUpEpisode followed by SetUpData, so SetUpData's layout
 * wins whenever "monsterData" or "rebirthData" is supplied. When "rebirthData" is present the row
 * switches to rebirth mode: m_reverseFlag is set, and m_monsterMasterData is replaced by the
 * highest evolution step of the base category, even if "monsterData" was also given. Icon widgets
 * are created once and reused on later data updates.
 */
using UnityEngine;
using System.Collections.Generic;
using static MonsterRebirthRelationTable;

public class ListPartEvolveNavi : UICommonWidget {
	[SerializeField] UILabel		m_monsterName;
	[SerializeField] GameObject[]	goRare;
	[SerializeField] GameObject[]	goRareBase;
	[SerializeField] GameObject		m_monsterSoulObj;
	[SerializeField] UILabel		m_detileLabel;
	[SerializeField] GameObject		m_rarityBaseObj;
	[SerializeField] GameObject		m_monsterIconPos;
	[SerializeField] GameObject		m_EvolveObj;
	[SerializeField, Header("RebirthMonster")] UILabel		m_needSoul;
	[SerializeField] UILabel		m_haveSoul;
	[SerializeField] GameObject		m_reverseMonsterPos;
	[SerializeField] GameObject		HasStatusObj;
	[SerializeField] UISprite		HaveSprite;
	[SerializeField] UILabel		HaveLavel;
	[SerializeField, Header("For Episode Ability")] GameObject	m_abilityObj;
	[SerializeField] UILabel		m_abilityNameLabel;
	[SerializeField] UILabel		m_abilityDescLabel;
	[SerializeField] UITexture		m_abilityIconTex;

	private MonsterIcon m_monsterIcon;
	private userMonsterData m_monsterData;
	private monsterMasterData m_monsterMasterData;
	/// <summary>
	/// Highest-step master record of the rebirth relation's required category; it is only assigned
	/// in rebirth mode and drives the second icon.
	/// </summary>
	private monsterMasterData m_rebirthMonsterMasterData;
	private bool m_fusionFlag;
	/// <summary>
	/// True only while a "rebirthData" entry is supplied; it is reset at the start of each
	/// Initialize or OnUpdateData and takes priority over every other tap route.
	/// </summary>
	private bool m_reverseFlag;
	private MonsterRebirthRelationData m_rebirthRelationData;

	/// <summary>
	/// Created on the first setup and then kept; the null checks before creation stop later updates
	/// from stacking extra icons under m_monsterIconPos. The two icon lights below follow the same
	/// rule.
	/// </summary>
	GameObject		m_widgetMonsterIcon = null;
	MonsterIconLight m_monsterIconLight = null;
	MonsterIconLight m_reverseMonsterIconLight = null;

	/// <summary>
	/// False when no data dictionary was set or when the "episode" key is absent.
	/// </summary>
	private bool IsEpisode { get { return m_data != null && UIUtil.GetData<bool>( m_data, "episode", false); } }

	/// <summary>
	/// Initialize
	/// </summary>
	public override void Initialize( Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb ) {
		base.Initialize( data, cb );

		// Cleared first so that a row set up again without "rebirthData" falls back out of rebirth
		// mode.
		m_reverseFlag = false;

		m_monsterData = UIUtil.GetData(data, "monsterData", (userMonsterData)null);

		if (m_monsterData != null){
			m_monsterMasterData = masterDataManager.Instance.getMonsterMasterData(m_monsterData.MonsterId);
		}
		m_fusionFlag = UIUtil.GetData(data, "FusionFlag", false);
		m_rebirthRelationData = UIUtil.GetData(data, "rebirthData", (MonsterRebirthRelationData)null);
		if (m_rebirthRelationData != null){
			m_reverseFlag = true;
			// Both categories are shown at their maximum evolution step. For example, if the
			// required category's highest step is 3, the step-3 record of that category becomes
			// m_rebirthMonsterMasterData.
			int maxStepForCategory = masterDataManager.Instance.getMaxStepMonsterMasterData(m_rebirthRelationData.NeedMonsterCategoryId);
			m_rebirthMonsterMasterData = masterDataManager.Instance.getEvolutionMonsterMasterData(m_rebirthRelationData.NeedMonsterCategoryId, maxStepForCategory);
			int maxStepForSoul = masterDataManager.Instance.getMaxStepMonsterMasterData(m_rebirthRelationData.BaseMonsterCategoryId);
			// Overwrites any record resolved from "monsterData" above.
			m_monsterMasterData = masterDataManager.Instance.getEvolutionMonsterMasterData(m_rebirthRelationData.BaseMonsterCategoryId, maxStepForSoul);
		}

		// Order matters: SetUpData re-enables m_EvolveObj and hides m_abilityObj when a monster or
		// rebirth relation is present, so the episode layout only remains when neither is given.
		SetUpEpisode();

		SetUpData();
	}

	protected override void OnUpdateData(Dictionary<string, object> data = null, System.Action<Dictionary<string, object>> cb = null) {
		base.OnUpdateData( data, cb );

		// Same reset and lookups as Initialize, repeated for data pushed into a row that already
		// exists.
		m_reverseFlag = false;

		m_monsterData = UIUtil.GetData(data, "monsterData", (userMonsterData)null);

		if (m_monsterData != null){
			m_monsterMasterData = masterDataManager.Instance.getMonsterMasterData(m_monsterData.MonsterId);
		}
		m_fusionFlag = UIUtil.GetData(data, "FusionFlag", false);
		m_rebirthRelationData = UIUtil.GetData(data, "rebirthData", (MonsterRebirthRelationData)null);
		if (m_rebirthRelationData != null){
			m_reverseFlag = true;
			int maxStepForCategory = masterDataManager.Instance.getMaxStepMonsterMasterData(m_rebirthRelationData.NeedMonsterCategoryId);
			m_rebirthMonsterMasterData = masterDataManager.Instance.getEvolutionMonsterMasterData(m_rebirthRelationData.NeedMonsterCategoryId, maxStepForCategory);
			int maxStepForSoul = masterDataManager.Instance.getMaxStepMonsterMasterData(m_rebirthRelationData.BaseMonsterCategoryId);
			m_monsterMasterData = masterDataManager.Instance.getEvolutionMonsterMasterData(m_rebirthRelationData.BaseMonsterCategoryId, maxStepForSoul);
		}

		SetUpEpisode();

		SetUpData();
	}

	/// <summary>
	/// たっぷされたらここ
	/// </summary>
	public void OnTapListButton(){
		// Priority order is rebirth mode, then fusion, then episode, and otherwise the evolution
		// info popup; a row with several flags follows only the first one that applies.
		if( m_reverseFlag ){
			MonsterInformationView();
		}else if( m_fusionFlag ){
			FusionListTap();
		}else if( IsEpisode ) {
			ShowEpisodeEventList();
		}else{
			EvolveDropListTap();
		}
	}

	/// <summary>
	/// Passes the user's owned monster of m_monsterMasterData's category to the rebirth popup; if
	/// none is owned, it passes the master record of the pre-evolution (EvolutionBeforeID) instead.
	/// </summary>
	public void OnTapOtherRebirthButton() {

		userMonsterData um = masterDataManager.Instance.userMonster.getMonsterByCategory( m_monsterMasterData.MonsterCategoryId );

		Dictionary<string, object> param = new Dictionary<string, object>();
		if( um != null ) {
			param.Add( "userMonsterData", um );
		} else {
			monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData( m_monsterMasterData.EvolutionBeforeID );
			param.Add( "MMasterData", mmd );
		}

		UIManager.ShowModal( "PopupRebirthMonster", param, delegate (Dictionary<string, object> cb) {
		}, false );
	}

	/// <summary>
	/// The ownership badge is always activated here; the flag only chooses between the two
	/// localized texts and background sprites.
	/// </summary>
	public void SetHaving( bool isHaving ) 
	{
		HasStatusObj.SetActive( true );

		if( isHaving ) {
			HaveLavel.text = UIManager.LocalizeKey( "SYNERGY_HAVE_TEXT_1" );
			HaveSprite.spriteName = "icon_Bg";
		} else {
			HaveLavel.text = UIManager.LocalizeKey( "SYNERGY_HAVE_TEXT_2" );
			HaveSprite.spriteName = "icon_Bg2";
		}
	}

	/// <summary>
	/// Rebirth rows open the master-data information view; every other row opens the view for the
	/// row's own monster.
	/// </summary>
	public void OnTapMonsterIcon()
	{
		if( m_reverseFlag ) {
			MonsterInformationView();
		} else {
			UserMosterInfoView();
		}
	}

	private void UserMosterInfoView()
	{
		// -1 means no monster. The episode id is used only when no user monster was supplied, and
		// ids of zero or below open nothing.
		int mid = -1;
		if( m_monsterData != null ) {
			mid = m_monsterData.MonsterId;
		} else if( IsEpisode ) {
			mid = UIUtil.GetData( m_data, "monsterID", -1 );
		}
		if( mid > 0 ) {
			UIMonsterData uimd = MonsterManager.GetMonsterDataByMonsterID( mid );
			Dictionary<string, object> param = new Dictionary<string, object>() {
				{ "monster:userMonsterData", uimd.data },
				{ "QuestPartySelect", true },
				{ "NoEquip", true }
			};

			UIManager.ShowModal( "ModalMonsterInformation", param, delegate (Dictionary<string, object> dict) {
			}, false );
		}
	}

	private void MonsterInformationView()
	{
		// Shows the final evolution of the resolved record (LastEvolutionMonsterId), not the
		// record itself; nothing opens if no master record was resolved.
		if (m_monsterMasterData != null)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("MonsterId", m_monsterMasterData.LastEvolutionMonsterId);
			param.Add("GachaTop", true);
			UIManager.ShowModal("ModalMonsterInformation", param, delegate(Dictionary<string, object> x)
			{
			}, false);
		}
	}

	/// <summary>
	/// Opens the simple monster list of episode events for the episode monster's category. The list
	/// is either filled at once from local data, or the modal first calls the seasonal event list
	/// API and fills itself in the success callback.
	/// </summary>
	private void ShowEpisodeEventList() {
		monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData(UIUtil.GetData(m_data, "monsterID", -1));
		ModalSimpleMonsterList.SimpleListCallBack callback = new ModalSimpleMonsterList.SimpleListCallBack(delegate(ModalSimpleMonsterList _modal) {
			_modal.TitleStr = UIManager.LocalizeKey("SIMPLE_MONSTER_LIST_TITLE_EX01");
			_modal.SubDesc = UIManager.LocalizeKey("SIMPLE_MONSTER_LIST_MESSAGE_EX02");

			// With no running episode events, the callback returns before clearing ParamList or
			// setting up the scroll, so the modal's list stays as it was.
			int[] routesEpisode = Singleton<MonsterManager>.Instance.GetSeasonalExEvent(mmd.MonsterCategoryId, SeasonalExInfo.TYPE.EPISODE);
			if (routesEpisode == null || routesEpisode.Length == 0) {
				return;
			}

			_modal.ParamList.Clear();

			for (int j = 0; j < routesEpisode.Length; j++) {
				// 開催中のルートエピソード
				WorldStageMasterData worldStageMasterData = masterDataManager.Instance.getWorldStageMasterData(routesEpisode[j]);
				// Stage ids without a world stage master record are skipped, so the list can be
				// shorter than routesEpisode.
				if (worldStageMasterData == null) {
					continue;
				}

				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add( "eventInfo", worldStageMasterData );
				param.Add( "monsterId", worldStageMasterData.bossMonsterID );
				param.Add( "iconType", WidgetMonsterIconForceOpen.IconType.EVENT );
				_modal.ParamList.Add( param );
			}

			_modal.SetUpScrollSystem("WidgetMonsterIconForceOpen");

		});

		// Used as the API failure handler: the modal simply closes.
		ModalSimpleMonsterList.SimpleListCallBack error = new ModalSimpleMonsterList.SimpleListCallBack(delegate(ModalSimpleMonsterList _modal)
		{
			_modal.Hide();
		});

		

		Dictionary <string, object> optionParams = new Dictionary<string, object>();
		// Only tests for null, not for an empty array; the empty case is handled inside the
		// callback.
		bool isExEvent = ( Singleton<MonsterManager>.Instance.GetSeasonalExEvent(mmd.MonsterCategoryId, SeasonalExInfo.TYPE.EPISODE) != null );

		// Local data is used only when completion data is loaded and an event array exists.
		// Otherwise the API is called, and getTrophy is true exactly when completion data is not
		// yet loaded.
		if (masterDataManager.Instance.userCompletionData.IsDataAvailable() && isExEvent) {
			optionParams.Add("listType", ModalSimpleMonsterList.LIST_TYPE.SET_DATA);
			optionParams.Add("setUp", callback);
		} else {
			APIAccessParameter apiParam = new APIAccessParameter();
			apiParam.m_parameterDictionary = new Dictionary<string, object>();
			apiParam.m_parameterDictionary.Add("outOfDivinePalaceFlg", true);
			apiParam.m_parameterDictionary.Add("type", 3);
			apiParam.m_parameterDictionary.Add("mCId", mmd.MonsterCategoryId);
			apiParam.m_parameterDictionary.Add("getTrophy", !masterDataManager.Instance.userCompletionData.IsDataAvailable());
			optionParams.Add("accessId", APIAccessId.ID.SEASONAL_EVENT_LIST);
			optionParams.Add("apiParam", apiParam);
			optionParams.Add("apiSuccess", callback);
			optionParams.Add("apiFail", error);
			optionParams.Add("listType", ModalSimpleMonsterList.LIST_TYPE.CALL_API);
		}
		
		optionParams.Add("bLayout", ModalSimpleMonsterList.BUTTON_LAYOUT.SINGLE);

		optionParams.Add("singleAction", new ModalSimpleMonsterList.SimpleListCallBack(delegate(ModalSimpleMonsterList _modal)
		{
			_modal.Hide();
		}));

		UIManager.ShowModal("ModalSimpleMonsterList", optionParams, null, false);
	}

	/// <summary>
	/// Hides the given modal if there is one, then changes to the gacha top screen even when _modal
	/// is null.
	/// </summary>
	private void GoToGacha(ModalSimpleMonsterList _modal) {
		if( _modal != null) {
			_modal.Hide();
		}
		UIManager.ChangeScreen("ScreenGachaTop");
	}

	private void EvolveDropListTap(){
		// Reads m_monsterData directly, so this route needs a row set up with "monsterData"; a
		// missing master record ends the tap with no popup.
		monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData(m_monsterData.MonsterId);

		if (mmd == null){
			return;
		}
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("userMonsterId", m_monsterData.UserMonsterId);
		UIManager.ShowModal("PopupEvolveInfo", param, null, false);
	}

	/// <summary>
	/// Sends the row's user monster to the rebirth popup; the empty callback ignores any result.
	/// </summary>
	private void FusionListTap(){
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add( "userMonsterData", m_monsterData );
		UIManager.ShowModal( "PopupRebirthMonster", param, delegate (Dictionary<string, object> cb) {
		}, false );
	}

	/// <summary>
	/// Label key choice for fusion rows: 4 when droppable, else 6 when the rebirth state is
	/// CAN_BATTLE, else 5. Other rows get 1 when droppable, else 3. For example, a non-fusion row
	/// without "isDropable" shows EVOLVE_NAVI_INFO_3.
	/// </summary>
	private void DetileTextSet(){
		if (m_fusionFlag){
			if( UIUtil.GetData( m_data, "isDropable", false ) ) {
				m_detileLabel.text = UIManager.LocalizeKey("EVOLVE_NAVI_INFO_4");
			}
			else if( m_monsterData != null && m_monsterData.RebirthState == UserMonster.REBIRTH_STATE.CAN_BATTLE ) {
				m_detileLabel.text = UIManager.LocalizeKey("EVOLVE_NAVI_INFO_6");
			}else{
				m_detileLabel.text = UIManager.LocalizeKey("EVOLVE_NAVI_INFO_5");
			}
		}else if (UIUtil.GetData( m_data, "isDropable", false )){
			m_detileLabel.text = UIManager.LocalizeKey("EVOLVE_NAVI_INFO_1");
		}else{
			m_detileLabel.text = UIManager.LocalizeKey("EVOLVE_NAVI_INFO_3");
		}
	}

	/// <summary>
	/// Builds the episode layout from the "monsterID" entry: it hides the evolution block, shows
	/// the ability block, and fills the icon, name and EX ability. A negative or missing id leaves
	/// the row unchanged.
	/// </summary>
	private void SetUpEpisode() {
		if( !IsEpisode ) {
			return;
		}
		int monsterID = UIUtil.GetData( m_data, "monsterID", -1 );
		if( monsterID < 0 ) {
			return;
		}

		UIMonsterData uimd = MonsterManager.GetMonsterDataByMonsterID( monsterID );

		UIUtil.SetActive( m_EvolveObj, false );
		UIUtil.SetActive( m_abilityObj, true );

		if( uimd != null ) {
			Dictionary<string,object> widgetData = new Dictionary<string, object>();

			uimd.IconState = UIMonsterData.ICON_STATE.MONSTER_LIST;
			widgetData.Add( "UIMonsterData", uimd );
			// The icon prefab is added under m_monsterIconPos only once and its BoxCollider is
			// destroyed; later updates only re-run Initialize on the same icon.
			if( m_widgetMonsterIcon == null ){
				GameObject go = MonsterManager.LoadMonsterIconPrefab( uimd );
				m_widgetMonsterIcon = NGUITools.AddChildWithoutInstantiate( m_monsterIconPos, go );
				m_monsterIcon = m_widgetMonsterIcon.GetComponent< MonsterIcon >();

				var boxCollider = m_widgetMonsterIcon.GetComponent<BoxCollider>();
				if( boxCollider != null ) { GameObject.Destroy( boxCollider ); }
			}
			if( m_monsterIcon != null ) {
				m_monsterIcon.Initialize( widgetData, null );
			}

			monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData( monsterID );
			// Assumes a master record exists for monsterID; a non-null uimd does not check this.
			m_monsterName.text = mmd.MonsterName;

			// The ability shown is the monster's EX ability; if no ability record is found, the
			// labels and icon keep their previous content.
			AbilityTable.AbilityData abilityData = MasterDataAssets.GetAbilityRecord( mmd.ExAbilityId );
			if( abilityData != null )
			{
				UIUtil.SetText( m_abilityNameLabel, abilityData.Name );
				UIUtil.SetText( m_abilityDescLabel, abilityData.Description );

				// 種別アイコン
				MonsterManager.SetAbilityIconTexture(abilityData.AbilityId, m_abilityIconTex);
			}
		}
	}

	/// <summary>
	/// Two layouts: a user-monster row with detail text, or a rebirth row with two icon lights,
	/// rarity stars and soul counts. With neither "monsterData" nor "rebirthData", nothing here
	/// changes.
	/// </summary>
	private void SetUpData(){
		if( m_monsterData != null ){
			UIUtil.SetActive(m_EvolveObj,true);
			UIUtil.SetActive(m_abilityObj, false);

			// mmd comes from the user monster's own id even in rebirth mode, so the name shown is
			// that monster's and not m_monsterMasterData's.
			monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData(m_monsterData.MonsterId);
			UIMonsterData uimd = MonsterManager.GetMonsterDataByMonsterID(m_monsterData.MonsterId);
			if( uimd != null ) {
				Dictionary<string,object> widgetData = new Dictionary<string, object>();

				uimd.IconState = UIMonsterData.ICON_STATE.MONSTER_LIST;
				widgetData.Add( "UIMonsterData", uimd );
				if( m_widgetMonsterIcon == null ){
					GameObject go = MonsterManager.LoadMonsterIconPrefab( uimd );
					m_widgetMonsterIcon = NGUITools.AddChildWithoutInstantiate( m_monsterIconPos, go );
					m_monsterIcon = m_widgetMonsterIcon.GetComponent< MonsterIcon >();
					
					var boxCollider = m_widgetMonsterIcon.GetComponent<BoxCollider>();		
					if( boxCollider != null ) { GameObject.Destroy( boxCollider ); }
				}
				if( m_monsterIcon != null ) {
					m_monsterIcon.Initialize( widgetData, null );
				}
			}
			UIUtil.SetActive(m_detileLabel.gameObject, true);
			UIUtil.SetActive(m_rarityBaseObj,false);
			UIUtil.SetActive(m_monsterSoulObj,false);
			m_monsterName.text = mmd.MonsterName;
			DetileTextSet();
		}else if( m_rebirthRelationData != null ){
			UIUtil.SetActive(m_EvolveObj,true);
			UIUtil.SetActive(m_abilityObj, false);

			UIMonsterData uimd = MonsterManager.CreateMD_FromMID( m_monsterMasterData.MonsterId );

			if( uimd != null ) {
				// Each MonsterIconLight is loaded only once: the base-category monster at
				// m_monsterIconPos and the required-category monster at m_reverseMonsterPos.
				if( m_monsterIconLight == null ){
					m_monsterIconLight = UIManager.LoadCommonWidget( "WidgetMonsterIconLight", null, m_monsterIconPos.transform ) as MonsterIconLight;
				}
				if( m_reverseMonsterIconLight == null ){
					m_reverseMonsterIconLight = UIManager.LoadCommonWidget( "WidgetMonsterIconLight", null, m_reverseMonsterPos.transform ) as MonsterIconLight;
				}				
				
				UIUtil.SetActive(m_detileLabel.gameObject, false);
				UIUtil.SetActive(m_rarityBaseObj,true);
				UIUtil.SetActive(m_monsterSoulObj,true);

				m_monsterName.text = m_monsterMasterData.MonsterName;

				if( m_monsterIconLight != null ) {
					m_monsterIconLight.SetMonster( m_monsterMasterData.MonsterId, true, false );

					// Here the collider is taken off the position object m_monsterIconPos, not off
					// the loaded widget.
					var boxCollider = m_monsterIconPos.GetComponent<BoxCollider>();		
					if( boxCollider != null ) { GameObject.Destroy( boxCollider ); }
				}
				if( m_reverseMonsterIconLight != null ) {
					m_reverseMonsterIconLight.SetMonster( m_rebirthMonsterMasterData.MonsterId, false, false );
				}

				// goRareBase uses the same index, so it needs at least goRare.Length entries. With
				// Rare = 3 and five stars, indices 0 to 2 are shown and 3 to 4 hidden.
				for( int i=0; i<goRare.Length; i++ ){
					goRare[i].SetActive( i < m_monsterMasterData.Rare );
					goRareBase[i].SetActive( i < m_monsterMasterData.Rare );
				}

				UIUtil.SetText( m_needSoul, m_rebirthRelationData.NeedValue.ToString() );

				int haveSoul = 0;

				// The owned soul count is filled only for NeedType 1: the first owned monster
				// among the required category's records supplies its Souls, and 0 is shown if none
				// is owned. For other need types, m_haveSoul keeps its previous text.
				List<MonsterTable.MonsterData> needRecords = MasterDataAssets.GetMonsterRecordsByCategory( m_rebirthRelationData.NeedMonsterCategoryId );

				if( m_rebirthRelationData.NeedType == 1 ){
					userMonsterData tmpMmd = null;
					foreach(MonsterTable.MonsterData requireSoulMonster in needRecords){					
						tmpMmd = masterDataManager.Instance.userMonster.GetUserMonsterData( requireSoulMonster.MonsterId );
						
						if( tmpMmd != null ){
							break;
						}
					}
					
					if( tmpMmd != null ){
						haveSoul = tmpMmd.Souls;
					}
					UIUtil.SetText( m_haveSoul, haveSoul.ToString() );
				}

				// The badge shows whether the user owns any monster of the base category.
				SetHaving( masterDataManager.Instance.userMonster.getMonsterByCategory( m_rebirthRelationData.BaseMonsterCategoryId ) != null );
			}
		}
	}
}
