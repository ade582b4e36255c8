using UnityEngine;
using System;
using System.Collections.Generic;

public class ListPartRebirthTop : UICommonWidget{

	[SerializeField] UITexture m_monsterIconTexture;
	[SerializeField] UILabel m_monsterName;
	[SerializeField] UILabel m_monsterRelation;
	[SerializeField] UILabel m_haveLabel;
	[SerializeField] UILabel m_needLabel;
	[SerializeField] GameObject m_paperOther;
	[SerializeField] GameObject m_paperSelf;
	[SerializeField] UISprite m_frameBorder;
	[SerializeField] UITexture m_paperText;
	[SerializeField] GameObject m_conditionNumberHolder;

	[SerializeField] GameObject m_needSouls;
	[SerializeField] GameObject m_needLevel;
	[SerializeField] GameObject m_needEvolve;
	[SerializeField] GameObject m_needRebirth;

	[SerializeField] GameObject m_conditionObject;
	[SerializeField] GameObject m_clearObject;

	[SerializeField] GameObject m_reserveButton;
	[SerializeField] GameObject m_cancelButton;
	[SerializeField] GameObject m_soulsButton;
	[SerializeField] GameObject m_questButton;
	[SerializeField] GameObject m_levelUpButton;
	[SerializeField] GameObject m_dropPositionObject;
	[SerializeField] UILabel m_dropPositionLabel;
	[SerializeField] UISprite m_cardNumber;
	[SerializeField] UITexture m_cardBorder;

	[SerializeField] Transform m_sizeWrap;
	[SerializeField] Transform m_scrollViewTransform;

	[SerializeField] bool m_changeSizeOnMove = true;      // do we need to change the transform on move

	[SerializeField] float m_YPositionValueStart = 0;     // value to start moving the item off screen
	[SerializeField] float m_YPositionValueEnd_wide = 0;  // value to stop moving the item off screen

	[Header("Z Depth (narrow)")]
	[SerializeField] float m_DepthDistanceEnd = 1.0f;     // what should the item "time's distance" to be set to ?
	[SerializeField] float m_DepthZValue = 88.0f;         // the depth it should move

	[Header("X Offset (narrow)")]
	[SerializeField] float m_XOffsetStart = 400.0f; 	 // distance to start moving the item
	[SerializeField] float m_XOffsetEnd = 1000.0f; 		 // distance to stop moving the item
	[SerializeField] float m_XOffsetValue = 130.0f; 	  // where to move the ux item before it moves off the screen

	[Header("Rotation (narrow)")]
	[SerializeField] float m_RotateDistanceEnd = 1.5f; 	  // distance to stop rotation
	[SerializeField] float m_RotateMaxAngle = 116.0f; 	  // max angle of the rotation

	[Header("Y Position (narrow)")]
	[SerializeField] float m_YOffsetDistanceEnd = 1.5f;  // distance to stop moving the item
	[SerializeField] float m_YPositionValueEnd = 45;     // value to stop moving the item off screen

	[Header("Easing Exponential(narrow)")]
	[SerializeField] float m_timeEaseing = 2.4f;

	[Header("Z Depth (wide)")]
	[SerializeField] float m_DepthDistanceEnd_wide = 1.0f; // what should the item "time's distance" to be set to ?
	[SerializeField] float m_DepthZValue_wide = 130.0f;    //value to use to move the ux item with z position

	[Header("X Offset (wide)")]
	[SerializeField] float m_XOffsetStart_wide = 400.0f; //distance to start moving the item
	[SerializeField] float m_XOffsetEnd_wide = 1000.0f; //distance to stop moving the item
	[SerializeField] float m_XOffsetValue_wide = 130.0f; //where to move the ux item before it moves off the screen

	[Header("Rotation (wide)")]
	[SerializeField] float m_RotateDistanceEnd_wide = 1.0f; 	//distance to stop rotation
	[SerializeField] float m_RotateMaxAngle_wide = 40.0f; 		//max angle of the rotation

	[Header("Y Position (wide)")]
	[SerializeField] float m_YOffsetDistanceEnd_wide = 1;     // distance to stop moving the item
	[SerializeField] float m_YPositionValueStart_wide = -10;     // value to start moving the item off screen

	[Header("Easing Exponential(wide")]
	[SerializeField] float m_timeEaseing_wide = 2.2f;

	[SerializeField] int m_itemSize = 200; // the width of the ux item
	[SerializeField] int m_groupCount = 6; 			 //the number of times the item is moved off the screen and back

	Color32[] m_textColors = null;
	Color32 m_colorMyNumbers = new Color32(255,230,220,255);
	Color32 m_colorMyLetters = new Color32(255,240,200,1);
	Color32 m_colorReqNumbers = new Color32(90,63,30,255);
	Color32 m_colorReqLetters = new Color32(178,160,110,1);
	Color32 m_colorClearLabel = new Color32(255,150,0,255);

	private int m_worldPositionId = -1;

	WorldStageMasterData m_stageMasterData = null;
	private bool m_forceTouchQuest = false;

	List<MonsterTable.MonsterData> m_reqMonsterList = null;
	MonsterRebirthRelationTable.MonsterRebirthRelationData m_requirement = null;

	private ScreenRebirthTop m_screen = null;

	WorldEventInfo m_reserveEventInfo = null;
	bool m_apiLock = false;

	[SerializeField] float m_xPosition = 0;
	userMonsterData m_userMonster = null;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb){
		base.Initialize (data, cb);
		m_apiLock = false;
	}

	int m_attribute = 1;
	void LateUpdate(){
		if(m_changeSizeOnMove && m_scrollViewTransform != null) {
			float depthTime = 0;                            // the time value used to set the Z depth
			float rotateValue = 0;                          // the time value used to rotate the item on the z axis
			float yvalue = 0;                               // y value used to move the item up and down off screen
			float xvalue = 0;                               // x value used to move the item off the screen

			int maxWidth = m_groupCount * m_itemSize;       // the max width of all the items in order to move the item around back to the starting position

			// find the X position of the item as it moves along the screen
			m_xPosition = ((int)m_scrollViewTransform.localPosition.x + (int)this.transform.localPosition.x) % maxWidth + this.transform.parent.localPosition.x;


			// Camera aspect is width over height, so above 2/3 means wider than a 2:3 portrait
			// screen. Each branch reads only its own set of tuning fields.
			if ( UIManager.Camera.aspect > (2f / 3f) ){ // wider screen
				depthTime = easeIn( Mathf.Abs(m_xPosition), m_DepthDistanceEnd_wide,0,m_DepthZValue_wide, m_timeEaseing_wide);
				// The sign of the position picks the turn direction, so cards left and right of
				// centre turn opposite ways while the size of the turn depends only on distance.
				rotateValue = easeIn( Mathf.Abs(m_xPosition), m_RotateDistanceEnd_wide,0, - m_RotateMaxAngle_wide * Mathf.Sign (m_xPosition), m_timeEaseing_wide);
				yvalue = easeIn( Mathf.Abs(m_xPosition) , m_YOffsetDistanceEnd_wide, m_YPositionValueStart_wide, m_YPositionValueEnd_wide, m_timeEaseing_wide);

				// X shift only starts past m_XOffsetStart_wide, and the ease measures distance
				// from that point, so the shift grows from zero with no jump.
				if( Mathf.Abs( m_xPosition) >= m_XOffsetStart_wide) {
					xvalue =  easeIn(Mathf.Abs( m_xPosition) - m_XOffsetStart_wide, m_XOffsetEnd_wide, 0, m_XOffsetValue_wide * Mathf.Sign (m_xPosition), m_timeEaseing_wide);
				}
			} else { //narrow screen
				depthTime = easeIn( Mathf.Abs(m_xPosition), m_DepthDistanceEnd,0,m_DepthZValue, m_timeEaseing);
				rotateValue = easeIn( Mathf.Abs(m_xPosition), m_RotateDistanceEnd,0, - m_RotateMaxAngle * Mathf.Sign (m_xPosition),m_timeEaseing);
				yvalue = easeIn( Mathf.Abs(m_xPosition) , m_YOffsetDistanceEnd, m_YPositionValueStart, m_YPositionValueEnd, m_timeEaseing);

				if( Mathf.Abs( m_xPosition) >= m_XOffsetStart) {
					xvalue =  easeIn(Mathf.Abs( m_xPosition) - m_XOffsetStart, m_XOffsetEnd, 0, m_XOffsetValue * Mathf.Sign (m_xPosition),m_timeEaseing);
				}
			}

			m_workingDepthVector.Set( xvalue, yvalue, depthTime);
			m_workingRotationVector.Set(0,rotateValue,0);

			m_sizeWrap.localPosition = m_workingDepthVector ;
			m_sizeWrap.localEulerAngles = m_workingRotationVector;
		}
	}

	Vector3 m_workingDepthVector = Vector3.zero;
	Vector3 m_workingRotationVector = Vector3.zero;

	/// <summary>
	/// Power curve: (time / duration) ^ exp, scaled by end and offset by start. Example: time 0.5,
	/// duration 1, exp 2 gives 0.25 * end + start. end is the change added to start, not the final
	/// value. Nothing clamps time, so positions past duration keep growing past end, and a duration
	/// of zero divides by zero.
	/// </summary>
	float easeIn (float time, float duration, float start, float end, float exp)
	{
		// A fractional exp on a negative ratio makes Mathf.Pow return NaN; callers pass Mathf.Abs
		// values to keep the ratio non-negative.
		time /= duration;
		float ts = Mathf.Pow(time, exp);
		float tc = (float)(end * ts + start);

		return tc;
	}

	/// <summary>
	/// Must run before LateUpdate matters: without a scroll view transform the card is never bent,
	/// and m_textColors stays null until this is called.
	/// </summary>
	public void Setup(ScreenRebirthTop screen, Transform scrollView, int size)
	{
		m_scrollViewTransform = scrollView;
		m_screen = screen;
		m_itemSize = size;
		m_textColors = screen.GetColors();
	}

	/// <summary>
	/// Returns true only when the player already meets the condition. It returns false on a null
	/// requirement, a missing name label, an empty category lookup, or an unmet condition.
	/// m_userMonster is cleared first so a reused card does not keep the previous creature.
	/// </summary>
	public bool SetRequirement( MonsterRebirthRelationTable.MonsterRebirthRelationData req)
	{
		m_userMonster = null;
		m_stageMasterData = null;
		m_worldPositionId = -1;
		m_forceTouchQuest = false;
		
		if(req == null) { return false; }
		this.m_requirement = req;

		int need = 0;
		m_attribute = 1;

		if(this.m_requirement.TargetType == 0 ) { // "self"
			m_paperOther.SetActive(false);
			m_paperSelf.SetActive(true);
			m_paperText.color = m_colorMyLetters;
			m_cardNumber.color = m_colorMyNumbers;
		} else { // "other monster"
			m_paperOther.SetActive(true);
			m_paperSelf.SetActive(false);
			m_paperText.color = m_colorReqLetters;
			m_cardNumber.color = m_colorReqNumbers;
		}
		m_cardNumber.spriteName = "window_text_number_" + this.m_requirement.Idx.ToString("D2");

		// Only m_monsterName is checked, but the next line writes m_monsterRelation.
		if( m_monsterName == null) { return false; }
		m_monsterRelation.text = this.m_requirement.Relation;


		m_reqMonsterList = MasterDataAssets.GetMonsterRecordsByCategory( this.m_requirement.NeedMonsterCategoryId );
		if( m_reqMonsterList == null) { return false; }

		userMonsterData ownMonst = null;
		// Takes the first owned creature in list order, so which evolution step counts as owned
		// depends on the order the category lookup returns.
		foreach(var d in m_reqMonsterList ) {
			ownMonst = masterDataManager.Instance.userMonster.GetUserMonsterData(d.MonsterId);
			if( ownMonst != null ) { break; }
		}

		MonsterTable.MonsterData neededMonsterEvoStep = null; 
		foreach(var d in m_reqMonsterList ) {
			// NeedType 3 wants the entry whose EvolutionStep equals NeedValue. Other types keep
			// the highest step, and on equal steps the first one found is kept.
			if( this.m_requirement.NeedType == 3 ) { // needs a particular evolutionstep
				if(d.EvolutionStep == this.m_requirement.NeedValue) {
					neededMonsterEvoStep = d;
					break;
				}
			} else { // just need the maximun evolution stage
				if(neededMonsterEvoStep == null) { 
					neededMonsterEvoStep = d;
				} else if ( d.EvolutionStep >  neededMonsterEvoStep.EvolutionStep) {
					neededMonsterEvoStep = d;
				}
			}
		}

		if( ownMonst == null) { // they don't have the monster. only need to show the highest evolution step
			if(neededMonsterEvoStep != null) {
				m_monsterName.text = neededMonsterEvoStep.MonsterName;
				m_attribute = neededMonsterEvoStep.Attribute; // we need to use the attribute for color of letters

				MonsterManager.SetMonsterIconTexture(neededMonsterEvoStep.MonsterId, m_monsterIconTexture);
			}

		} else { // the player has the monster
			// need holds the player's current amount and stays 0 when the creature is not owned,
			// so an unowned creature always counts as not met unless NeedValue is 0 or less.
			if(this.m_requirement.NeedType == 1) { // souls
				need = ownMonst.Souls;
			} else if(this.m_requirement.NeedType == 2) { // level
				need = ownMonst.Level;
			} else if(this.m_requirement.NeedType == 3) { // evolve
				need = ownMonst.EvolutionStep;
			}

			m_attribute = ownMonst.Attribute;

			if( this.m_requirement.NeedType == 3 && neededMonsterEvoStep != null) { // show the needed evolution stage if we need them to reach a certain stage of evolution
				m_monsterName.text = neededMonsterEvoStep.MonsterName;
				MonsterManager.SetMonsterIconTexture(neededMonsterEvoStep.MonsterId, m_monsterIconTexture);
			} else { // show the name of the monster the player has
				// get the masterdata in order to get the monster name
				monsterMasterData currentMonsterMaster = masterDataManager.Instance.getMonsterMasterData(ownMonst.MonsterId);
				if(currentMonsterMaster != null){
					 m_monsterName.text = currentMonsterMaster.MonsterName;
				}

				MonsterManager.SetMonsterIconTexture(ownMonst.MonsterId, m_monsterIconTexture);
			}
		}

		m_haveLabel.text = need.ToString();
		m_needLabel.text = this.m_requirement.NeedValue.ToString();

		// determine which type of label to use for the needed value
		if(this.m_requirement.NeedType == 1) { // souls
			m_conditionNumberHolder.SetActive(true);
			m_needSouls.SetActive(true);
			m_needLevel.SetActive(false);
			m_needEvolve.SetActive(false);
			m_needRebirth.SetActive(false);
		} else if(this.m_requirement.NeedType == 2) { // level
			m_conditionNumberHolder.SetActive(true);
			m_needSouls.SetActive(false);
			m_needLevel.SetActive(true);
			m_needEvolve.SetActive(false);
			m_needRebirth.SetActive(false);
		} else if(this.m_requirement.NeedType == 3) { // evolve
			m_needSouls.SetActive(false);
			m_needLevel.SetActive(false);
			// A needed stage with a RebirthStageId shows the rebirth marker and hides the number
			// holder. For NeedType 3 the holder is set in both paths.
			if(neededMonsterEvoStep != null && neededMonsterEvoStep.RebirthStageId > 0) {
				m_needEvolve.SetActive(false);
				m_needRebirth.SetActive(true);
				m_conditionNumberHolder.SetActive(false);
			} else {
				m_needEvolve.SetActive(true);
				m_needRebirth.SetActive(false);
				m_conditionNumberHolder.SetActive(true);
			}
		}

		// is this item rebirthed ?
		if( need < this.m_requirement.NeedValue) { // no
			m_conditionObject.SetActive(true);
			m_clearObject.SetActive(false);
			SetButton();
		} else { // yes
			m_conditionObject.SetActive(false);
			m_clearObject.SetActive(true);
			m_haveLabel.color = m_colorClearLabel;

			try { // set the attribute, ie water, earth, ect...
				// Attribute 1 maps to index 0. Attribute 0 or lower gives a negative index, which
				// passes this check but throws; the catch logs it.
				if(this.m_textColors != null && (m_attribute - 1) < this.m_textColors.Length) {
					m_paperText.color = this.m_textColors[m_attribute - 1];
				}
			} catch(Exception e ){
				Debug.LogError("Assigned Color not loaded (" + m_attribute + " ) " + e.Message);
			}

			//set the border texture
			switch(m_attribute){
			case 1: // red
				m_cardBorder.color = new Color32(255,0,0,107);
				break;
			case 2: // blue
				m_cardBorder.color = new Color32(0,128,255,180);
				break;
			case 3: // green
				m_cardBorder.color = new Color32(0,255,23,230);
				break;
			case 4: // yellow
				m_cardBorder.color = new Color32(255,180,0,221);
				break;
			case 5: // purple
				m_cardBorder.color = new Color32(200,0,200,100);
				break;
			}

			return true;
		}
		return false;
	}

	/// <summary>
	/// Only attributes 1 to 5 are mapped. With any other value, or when no action carries the tag,
	/// the position id and the force-touch flag stay unchanged. A Value that does not parse as an
	/// int sets the id to 0, and OnClick_GoToQuest then ignores it.
	/// </summary>
	void SetUndergroundWorldPosition()
	{
		WorldMapAction currentAction = null;

		switch(m_attribute){
		case 1: // red
			currentAction = WorldMapDataManager.Instance.GetActionByTag("Action:Underground(fire)");
			break;
		case 2: // blue
			currentAction = WorldMapDataManager.Instance.GetActionByTag("Action:Underground(water)");
			break;
		case 3: // green
			currentAction = WorldMapDataManager.Instance.GetActionByTag("Action:Underground(wood)");
			break;
		case 4: // yellow
			currentAction = WorldMapDataManager.Instance.GetActionByTag("Action:Underground(light)");
			break;
		case 5: // purple
			currentAction = WorldMapDataManager.Instance.GetActionByTag("Action:Underground(dark)");
			break;
		}

		if(currentAction != null) {
			if(!int.TryParse(currentAction.Value, out m_worldPositionId)) {
				m_worldPositionId = 0;
			}
			m_forceTouchQuest = true;
		}
	}


	/// <summary>
	/// All buttons are hidden first so each path turns on only its own. Drop data comes from the
	/// step 1 master of the category.
	/// </summary>
	private void SetButton()
	{
		// hide buttons
		m_reserveButton.SetActive(false);
		m_cancelButton.SetActive(false);
		m_soulsButton.SetActive(false);
		m_questButton.SetActive(false);
		m_levelUpButton.SetActive(false);
		m_dropPositionObject.SetActive(false);

		monsterMasterData baseMonstMaster = masterDataManager.Instance.getEvolutionMonsterMasterData( m_requirement.NeedMonsterCategoryId, 1);
		if( baseMonstMaster == null) {
			Debug.LogError("baseMonsterData is null");
			return;
		}

		// does the player have the monster
		m_userMonster = masterDataManager.Instance.userMonster.getMonsterByCategory( m_requirement.NeedMonsterCategoryId);
		// Bit 0x8000 is underground and bit 0x4 is quest, as the later comment notes. An unowned
		// creature with the underground bit gets the quest button. One with neither bit shows only
		// drop text.
		if(m_userMonster == null && ((baseMonstMaster.dropPosition & 0x00008000) > 0)){ // not owned, dropped in the underground
			m_questButton.SetActive(true);
			SetUndergroundWorldPosition();
			return;

		} else if( m_userMonster == null && ((baseMonstMaster.dropPosition & 0x00000004) <= 0)) {
			SetDropPosition(baseMonstMaster.MonsterId);
			return;
		}

		// level or evolution condition ?
		if( m_requirement.NeedType == 2 || m_requirement.NeedType == 3) {
			if( m_userMonster != null) {
				m_levelUpButton.SetActive(true);
				return;
			}
			// else the drop type must be in the quest
		}

		// check the monster drop position
		//	32768 = underground dungeon
		//	 4 = quest

		//underground first
		if((baseMonstMaster.dropPosition & 0x00008000) > 0) {
			m_soulsButton.SetActive(true);
			SetUndergroundWorldPosition();
			return;
		}

		// else the quest is next
		if((baseMonstMaster.dropPosition & 0x00000004) > 0) {
			
			// get the monster masterdata in order to get the drop quest masterdata
			m_reqMonsterList.Sort((a, b) => b.EvolutionStep - a.EvolutionStep); // start with the highest monster first
			foreach (MonsterTable.MonsterData monster in m_reqMonsterList){
				// m_stageMasterData is cleared in SetRequirement. The loop overwrites it, and a final
				// miss leaves it null.
				m_stageMasterData = masterDataManager.Instance.getWorldStageMasterDataFromBossId(monster.MonsterId, 2, 2);
				if(m_stageMasterData != null) { break; }
			}

			// if we found no quest stage
			if(m_stageMasterData == null) {
				SetDropPosition(baseMonstMaster.MonsterId);
				return;
			}

			// If any valid event has a difficulty on this stage, the souls button is shown and
			// reminder booking is skipped.
			if(APIAgent.Instance != null) {
				var events = masterDataManager.Instance.worldQuestData.worldEventInfo;
				if(events != null && events.Count > 0 ) {
					foreach(var item in events ) {
						WorldEventInfo info = item.Value;

						if( ! info.IsValid){ continue; }

						var diffList = info.GetDifficultyInfo();
						foreach(var diffItem in diffList) {
							if(diffItem.Value.WorldStageId == m_stageMasterData.WorldStageID) {
								m_soulsButton.SetActive(true);
								return;
							}
						}
					}
				}
			}
			CheckPushSchedule();

		} else {
			SetDropPosition(baseMonstMaster.MonsterId);
			return;
		}



	}

	private void SetDropPosition(int monsterId)
	{
		m_dropPositionObject.SetActive(true);
		m_dropPositionLabel.text = GetDropInfoText(monsterId);
	}

	private string GetDropInfoText(int monsterId)
	{
		int dropPositionFlag = 0;
		int targetMonsterId = 0;
		string returnString = string.Empty;

		// Throws if the id has no master data. Only the step 1 entry is read; if several exist,
		// the last one wins.
		int monsterCategoryId = masterDataManager.Instance.getMonsterMasterData(monsterId).MonsterCategoryId;

		List<monsterMasterData> evoMonsterMasterDataList = masterDataManager.Instance.getMonsterMasterDataListByMonsterCategoryId(monsterCategoryId);

		foreach(monsterMasterData evoMonsterMasterData in evoMonsterMasterDataList){
			if(evoMonsterMasterData.EvolutionStep == (int)CommonDefinition.Monster_Evolution.Step_1){ // 1-star = FirstStep = Original = Base
				dropPositionFlag = evoMonsterMasterData.dropPosition;
				targetMonsterId = evoMonsterMasterData.MonsterId;
			}
		}

		if(dropPositionFlag <= 0){
			return UIManager.LocalizeKey("RELATION_MONSTER_DROP_TYPE_ERROR");
		}

		// Scans bits 16 down to 0 and uses only the highest bit that is set, so a creature that
		// drops in several places shows one source.
		for(int flagIndex = 16; flagIndex >= 0; flagIndex--){
			
			if((dropPositionFlag & (1 << flagIndex)) != 0){
				// A missing key for the bit falls back to the error text.
				returnString = UIManager.LocalizeKey("RELATION_MONSTER_DROP_TYPE_" + flagIndex.ToString(), UIManager.LocalizeKey("RELATION_MONSTER_DROP_TYPE_ERROR"));

				switch(flagIndex){
				// Main and sub stage share the case body: it fills the text with the area and
				// stage name of the first listed stage.
				case (int)Monster_DropPosition.CATEGORY_QUEST_PALYER_MAIN_STAGE: // Quest, Original Stage

				case (int)Monster_DropPosition.CATEGORY_QUEST_PLAYER_SUB_STAGE:

					List<UserStageData> userStageList = new List<UserStageData> ();
					userStageList = QuestManager.Instance.GetMonsterDropStages (targetMonsterId);

					if(userStageList.Count > 0){
						int chapterId = userStageList[0].StageId; //ex.stageId 12041005

						returnString = UIUtil.Format(returnString, QuestManager.Instance.GetAreaName(chapterId), userStageList[0].StageName);
					} else {
						Debug.LogWarning("No stage drop monster");
						returnString = UIManager.LocalizeKey("RELATION_MONSTER_DROP_TYPE_ERROR");
					}
					break;
				}

				break;
			}
		}
		return returnString;
	}

	private void CheckPushSchedule()
	{
		// When push is off, both booking buttons stay hidden.
		if(!masterDataManager.Instance.eventSchedulePushFlg) { return; } // no push to click
		if(m_stageMasterData == null) { return; } // no stage

		var reservedEvents = masterDataManager.Instance.worldQuestData.worldEventScheduleInfo;
		// A booking for this stage is kept even when the cancel button is not shown, so both
		// dialogs can pass it on. Only the first match counts.
		foreach(var events in reservedEvents) {
			if(m_stageMasterData.WorldStageID == events.Value.WorldStageId) {
				m_reserveEventInfo = events.Value; // save the current reserved event info
				if(events.Value.PushRecivedFlg) {
					// we've alreay checked the byte and were set on reserve OR we didn't set on reserve
					m_reserveButton.SetActive(false);
					m_cancelButton.SetActive(true);
					return;
				}
				break;
			}
		}

		// can they still click on reserve OR do they need to go to the quest screen ?
		var preReserved = masterDataManager.Instance.worldQuestData.worldEventSchedulePushInfo;
		foreach(var p in preReserved) {
			// Throws if stageId is not numeric.
			if(m_stageMasterData.WorldStageID == int.Parse(p.stageId)) {
				m_reserveButton.SetActive(false);
				m_cancelButton.SetActive(true);
				return;
			}
		}

		// OK, show the reserve button
		m_reserveButton.SetActive(true);
		m_cancelButton.SetActive(false);
	}


	public void OnClick_TouchPaper()
	{
		if( m_screen != null) {
			m_screen.OnClick_PaperTouch(this.gameObject, m_xPosition);
		}
	}


	void CancelSuccess()
	{
		m_apiLock = false;
		if(m_reserveButton != null && m_cancelButton != null)
		{
			m_reserveButton.SetActive(true);
			m_cancelButton.SetActive(false);
		}
	}
	void CancelError()
	{
		m_apiLock = false;
	}
	void ReserveSuccess()
	{
		m_apiLock = false;

		SetupReserveData();
	}


	/// <summary>
	/// Reads only the result at _index, 0 by default. A missing entry or a failed result leaves the
	/// buttons unchanged.
	/// </summary>
	void SetupReserveData(int _index = 0)
	{
		var resultList = masterDataManager.Instance.worldQuestData.worldEventSchedulePushResult;
		EventSchedulePushResult result = new EventSchedulePushResult();
		if(_index < resultList.Count)
		{
			result = resultList[_index];
		}
		else
		{
			return;
		}
		
		Dictionary<string, object> modalData = new Dictionary<string, object>();
		if(m_reserveButton != null && m_cancelButton != null && result.successFlg)
		{
			m_reserveButton.SetActive(false);
			m_cancelButton.SetActive(true);
		}
	}

	void ReserveError()
	{
		m_apiLock = false;
	}

	public void OnClick_GoToQuest() {
		if(m_stageMasterData != null) {
			var data = new Dictionary<string, object> ();
			data.Add ("JumpToLevel", m_stageMasterData.WorldStageID);
			UIManager.ChangeScreen ("ScreenWorldMap",data);
		} else if(m_worldPositionId > 0) {
			var data = new Dictionary<string, object> ();
			data.Add ("JumpToWorldPosition", m_worldPositionId);
			if(m_forceTouchQuest) { data.Add("ForceTouchJump", true); }

			UIManager.ChangeScreen("ScreenWorldMap", data);
		}
	}

	/// <summary>
	/// The lock is cleared by the dialog callbacks and by Initialize; nothing here sets it.
	/// </summary>
	public void OnClick_ReserveQuest()
	{
		if (m_apiLock) { return; }

		Dictionary<string, object> modalData = new Dictionary<string, object>();

		if(m_reserveEventInfo != null) {
			modalData.Add("reserveEventInfo", m_reserveEventInfo);
		}
		if(m_stageMasterData != null) {
			modalData.Add("stageData", m_stageMasterData);
		}

		modalData.Add("reserveAction", new Action(ReserveSuccess));
		modalData.Add("isReserveNow",false);

		// Both dialogs are passed the highest-step creature of the category. A null lookup throws
		// here.
		int maxStep = masterDataManager.Instance.getMaxStepMonsterMasterData(m_requirement.NeedMonsterCategoryId);
		monsterMasterData maxRarityMonsterMaster = masterDataManager.Instance.getEvolutionMonsterMasterData(m_requirement.NeedMonsterCategoryId, maxStep);
		modalData.Add("monsterId", maxRarityMonsterMaster.MonsterId);

		UIManager.ShowModal("ModalChallengeSelect", modalData);
	}

	public void OnClick_CancelReserve() {
		if(m_apiLock) { return; }

		Dictionary<string, object> modalData = new Dictionary<string, object>();

		if(m_reserveEventInfo != null) {
			modalData.Add("reserveEventInfo", m_reserveEventInfo);
		}
		if(m_stageMasterData != null) {
			modalData.Add("stageData", m_stageMasterData);
		}

		// isReserveNow true tells the shared dialog that a booking exists, so it opens in cancel
		// mode.
		modalData.Add("cancelAction", new Action(CancelSuccess));
		modalData.Add("isReserveNow",true);

		int maxStep = masterDataManager.Instance.getMaxStepMonsterMasterData(m_requirement.NeedMonsterCategoryId);
		monsterMasterData maxRarityMonsterMaster = masterDataManager.Instance.getEvolutionMonsterMasterData(m_requirement.NeedMonsterCategoryId, maxStep);
		modalData.Add("monsterId", maxRarityMonsterMaster.MonsterId);

		UIManager.ShowModal("ModalChallengeSelect", modalData);
	}

	public void OnClick_LevelUp() {
		if(m_apiLock) { return; }

		if( m_userMonster != null) {
			Dictionary<string, object> tmpData = new Dictionary<string, object>();
			tmpData.Add("userMonsterData", m_userMonster);
			UIManager.ChangeScreen("ScreenMonsterManage", tmpData);
		}
	}


}
