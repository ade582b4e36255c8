/*
 * Shows a skill event's bonus settings and, for each skill pattern, an album of monsters that
 * match it. Initialize installs global MonsterManager icon callbacks and looks up the current term
 * of the event named by EventID. It closes the popup if the event, the term or the pattern list is
 * absent. The skill patterns are sorted by Point and handed to a WidgetSkillEvent. Update then
 * polls that widget's selected index every frame and shows only the matching album.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PopupSkillEvent : UIWindow 
{
	[SerializeField] private GameObject skillWidgetParent;
	[SerializeField] private List<GameObject>  eventMonsterAlbumList = new List<GameObject>();
	[SerializeField] private List<UIPanel>  scrollViewPanelList;
	private int m_skillIndex;
	private WidgetSkillEvent widgetSkillEvent;
	[SerializeField] private UILabel bonusTitle;
	[SerializeField] private List<GameObject> attributeBonusList = new List<GameObject>();
	[SerializeField] private List<GameObject> skillTypeBonusList = new List<GameObject>();

	private List<EventSkillPatternData> m_skillPatternList;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		// These are static hooks, so they stay in place for every monster icon after this popup
		// sets them.
		MonsterManager.monsterIconOnPress = null;
		MonsterManager.monsterIconOnTouch = delegate(UIMonsterData monster) {
			
			if(MonsterManager.isIgnoreIconCallbacks) 
			{
				return; // モーダル開いてるときはタッチ無効 通信中も無効
			}
			
			// Only icons in the album-owned state open the info modal. The ignore flag stays set
			// until that modal closes, so a second tap cannot open another one.
			if(monster.IconState == UIMonsterData.ICON_STATE.ALBUM_OWN_MONSTER) {
				MonsterManager.isIgnoreIconCallbacks = true;// ダブルタップ貫通防止
				var createData = new Dictionary<string, object>();
				createData.Add("MonsterId",monster.data.MonsterId);
				createData.Add("auraOff",true);
				createData.Add("MonsterAlbum", true);
						
				UIManager.ShowModal( "ModalMonsterInformation", createData, x=>{
					MonsterManager.isIgnoreIconCallbacks = false;
				}, false);
			}
		};
		
		Dictionary<string, object> wData = new Dictionary<string, object>();
		int eventID = 0;
		// Without EventID, id 0 is used after an error is logged.
		if(data.ContainsKey("EventID"))
		{
			eventID = (int)data["EventID"];
		}
		else
		{
			Debug.LogError("event id is null");
		}
		
		TreasureEventInfo treasureEventInfo = masterDataManager.Instance.worldQuestData.GetTreasureEventInfo(eventID);
		if (treasureEventInfo == null)
		{
			Hide();
			return;
		}

		TreasureEventTermInfo treasureEventTermInfo = treasureEventInfo.GetCurrentEventTermInfo();
		if ( treasureEventTermInfo == null )
		{
			Hide() ;
			return ;
		}
		// All bonus rows start hidden; only the rows filled below are shown again.
		for(int i=0; i<attributeBonusList.Count; ++i)
		{
			attributeBonusList[i].SetActive(false);
		}

		for(int i=0; i<skillTypeBonusList.Count; ++i)
		{
			skillTypeBonusList[i].SetActive(false);
		}


		EventSettingInfoData settingInfo = treasureEventTermInfo.EventSettingInfo;
		if(settingInfo != null)
		{
			// The type picks the title key as two digits; for example, type 1 gives
			// SKILL_EVENT_BONUS_TITLE_01.
			bonusTitle.text = UIManager.LocalizeKey(string.Format("SKILL_EVENT_BONUS_TITLE_{0:D2}", settingInfo.Type));
			for(int i=0; i<settingInfo.SettingDataList.Count; ++i)
			{
				int value = settingInfo.SettingDataList[i].value;
				// The rate is stored in hundredths: 150 becomes 1.5 and is shown as "1.5".
				float rate = settingInfo.SettingDataList[i].rate / 100.0f; 
				
				// Type 1 fills attribute rows and type 2 fills skill-type rows; any other type
				// fills nothing. Entry i goes to row i, so the setting list must not be longer
				// than the row list.
				switch(settingInfo.Type)
				{
				case 1:
					attributeBonusList[i].gameObject.transform.Find("Title").GetComponent<UILabel>().text 
					= UIManager.LocalizeKey(string.Format("ATTRIBUTE_BONUS_{0:D2}",  value));
					attributeBonusList[i].gameObject.transform.Find("Rate").GetComponent<UILabel>().text 
					= string.Format("{0:0.0}", rate);
					UISprite img = attributeBonusList[i].gameObject.transform.Find("Attribute").GetComponent<UISprite>();
					MonsterManager.SetAttributeSprite(value, img);
					attributeBonusList[i].gameObject.SetActive(true);
					break;
				case 2:
					skillTypeBonusList[i].gameObject.transform.Find("Title").GetComponent<UILabel>().text 
					= UIManager.LocalizeKey(string.Format("SKILL_TYPE_BONUS_{0:D2}",  value));
					skillTypeBonusList[i].gameObject.transform.Find("Rate").GetComponent<UILabel>().text 
					= string.Format("{0:0.0}", rate);
					skillTypeBonusList[i].gameObject.SetActive(true);
					break;
				}

			}
		}



		m_skillPatternList = treasureEventTermInfo.SkillPatternDataList ;
		if(m_skillPatternList == null)
		{
			Debug.LogError("skill pattern list is null.");
			Hide();
			return;
		}
		// Sorts the term's own list in place by Point, ascending; both the widget and the album
		// loop below use this order.
		m_skillPatternList.Sort((EventSkillPatternData a, EventSkillPatternData b) => {return a.Point - b.Point;});
		wData.Add("skillPatternList", m_skillPatternList);

		UIBase widgetBase = UIManager.LoadCommonWidget("WidgetSkillEvent", wData, skillWidgetParent.transform);
		widgetSkillEvent = widgetBase.GetComponent<WidgetSkillEvent>();

		for( int i = 0 ; i < scrollViewPanelList.Count ; i++ )
		{
			SetPanelDepthByParent(this.scrollViewPanelList[i],1) ;
		}	

		m_skillIndex = widgetSkillEvent.GetSkillIndex();
		// Album i is loaded for pattern i, so there must be at least as many albums as patterns.
		for(int i=0 ; i<m_skillPatternList.Count ; i++)
		{
			DrumRollViewEventMonster viewEventMonster = eventMonsterAlbumList[i].GetComponent<DrumRollViewEventMonster>();
			List<int> monsterIdList = Singleton<MonsterManager>.Instance.GetMonsterListBySkillPattern(m_skillPatternList[i]);
			viewEventMonster.LoadMonsterData(monsterIdList);
		}
		

		// Only the first album starts visible.
		eventMonsterAlbumList[0].SetActive(true);
		eventMonsterAlbumList[1].SetActive(false);
		eventMonsterAlbumList[2].SetActive(false);
	}

	private void Update()
	{
		if(widgetSkillEvent != null)
		{
			int curSkillIndex = widgetSkillEvent.GetSkillIndex();
			// Visibility is swapped only when the selection changes, and the new index is used
			// directly to index the album list.
			if(curSkillIndex != m_skillIndex)
			{
				eventMonsterAlbumList[m_skillIndex].SetActive(false);
				eventMonsterAlbumList[curSkillIndex].SetActive(true);

				m_skillIndex = curSkillIndex;
			}
		}
	}


}
