/*
 * Shows a stage's boss hint window. Initialize works out which boss monster to show, sends the
 * stage-hint request through APIAgent, and starts the WaitForAPI coroutine. Once InfoSuccess sets
 * apisuccess, setAdviceData fills the boss image, description, party tabs, board layout, boss
 * abilities, action buttons and artifact cards. All of that content is read from the shared
 * masterDataManager.Instance.adventhintdata. The tab handlers swap the shown party among the solo,
 * multi and brother lists, but only after the data has arrived.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class WindowAdventHint : UIAdventHint
{
	[SerializeField]
	private UITexture monsterImage;

	[SerializeField]
	private UILabel descri;

	[SerializeField]
	private UISprite[] AttributeIcons;

	[SerializeField]
	private UISprite[] SubAttributeIcons;

	[SerializeField]
	private GameObject[] partyIconList;

	[SerializeField]
	private UITexture[] partyMonsterIconList;

	[SerializeField]
	private UISprite[] partyMonsterFrameList;

	[SerializeField]
	private UISprite[] partyMonsterAwakenList;

	[SerializeField]
	private UILabel[] partyMonsterLevelList;

	[SerializeField]
	private UILabel[] SoulsLabel;

	[SerializeField]
	private GameObject[] SoulContainers;

	[SerializeField]
	private GameObject m_tabBrotherSoloMulti;

	[SerializeField]
	private GameObject m_tabSoloMulti;

	[SerializeField]
	private GameObject[] m_soloButtons;

	[SerializeField]
	private GameObject[] m_multiButtons;

	[SerializeField]
	private GameObject[] m_brotherButtons;

	[SerializeField]
	private UILabel[] soloButtonText;

	[SerializeField]
	private UILabel[] multiTabText;

	[SerializeField]
	private UILabel[] brotherTabText;

	[SerializeField]
	private GameObject partyBlankText;

	[SerializeField]
	private GameObject wikiButton;

	[SerializeField]
	private GameObject[] partyMonsterRibbon;

	[SerializeField]
	private GameObject m_rockTemplate;

	[SerializeField]
	private GameObject[] m_bossAbilityBtnObject;

	[SerializeField]
	private UITexture[] m_bossAbilityIcons;

	[SerializeField]
	private UILabel[] m_bossAbilityNames;

	[SerializeField]
	private GameObject m_bossNoAbilityObject;

	[SerializeField]
	private GameObject m_monsterManageBtn;

	[SerializeField]
	private GameObject m_gachaBtn;

	[SerializeField]
	private GameObject m_LobiMoveBtn;

	[SerializeField]
	private UILabel m_titleLabel;

	[Header("For Box Hint")]
	[SerializeField]
	private GameObject m_boxHint2;

	[SerializeField]
	private GameObject m_boxHint3;

	[Header("For Avility Card")]
	[SerializeField]
	private GameObject[] m_avilityCard;

	[SerializeField]
	private UITexture[] m_avilityCardTexture;

	[SerializeField]
	private UILabel[] m_avilityCardLabel;

	[SerializeField]
	private GameObject m_avilityCardInfo;

	/// <summary>
	/// Stage whose hints are shown; 0 makes Initialize hide the window without sending a request.
	/// </summary>
	private int m_stageid;

	private int m_monsterId;

	/// <summary>
	/// Raw MultiplayType of the stage; setPartyTab treats 1 and 2 as fixed single or multi lists,
	/// which matches SINGLE_ONLY and MULTI_ONLY in STAGE_MULTI_TYPE, and only 0 allows manual tab
	/// switching.
	/// </summary>
	private int m_stageMultiType;

	/// <summary>
	/// Set only by InfoSuccess; WaitForAPI polls it, and SwitchPartyTab ignores clicks until it is
	/// true.
	/// </summary>
	private bool apisuccess;

	/// <summary>
	/// True from the moment the hint request is sent until InfoSuccess or InfoError runs; callers
	/// read it through IsLocked.
	/// </summary>
	private bool m_isLock;

	private WorldEventDifficultyInfo m_difficultyStageInfo;

	private TabId currentTab = TabId.MULTI;

	/// <summary>
	/// Monster ids by party slot, filled by SetPartyList so onClickMonsterIcon can map a clicked
	/// slot index to a monster; slots past the current list keep their earlier ids.
	/// </summary>
	private int[] m_partyMonsterList = new int[4];

	/// <summary>
	/// Boss attribute forwarded to the ability hint popup; it is only assigned when a boss id above
	/// zero is found, and otherwise keeps its current value, initially -1.
	/// </summary>
	private int m_Attribute = -1;

	private WindowAbilityHint m_abilityHintWindow;

	/// <summary>
	/// True only when the artifact manager reports ALLOW; it decides between the artifact card
	/// layout and the compacted box hint layout.
	/// </summary>
	private bool IsArtifactActive
	{
		get
		{
			ArtifactManager.GACHABLE result = Singleton<ArtifactManager>.Instance.CheckGachable();
			if (result == ArtifactManager.GACHABLE.ALLOW)
			{
				return true;
			}
			return false;
		}
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		// initclear runs before any data is read, so a reused window starts with a hidden image,
		// an empty description and grey tab labels.
		base.Initialize(data, cb);
		initclear();
		m_isLock = false;
		apisuccess = false;
		currentTab = TabId.SINGLE;
		// Missing keys fall back to 0 or null; a value stored under a key with a different boxed
		// type would throw on these casts.
		m_stageid = (data.ContainsKey("stageId") ? ((int)data["stageId"]) : 0);
		m_monsterId = (data.ContainsKey("MonsterID") ? ((int)data["MonsterID"]) : 0);
		m_difficultyStageInfo = (data.ContainsKey("WorldEventDifficultyInfo") ? ((WorldEventDifficultyInfo)data["WorldEventDifficultyInfo"]) : null);
		bool data2 = UIUtil.GetData<bool>(data, "NeedTitle", false);
		if (data2)
		{
			m_titleLabel.text = UIManager.LocalizeKey("ADVENT_HINT_INFO");
			m_titleLabel.gameObject.SetActive(true);
		}
		else
		{
			m_titleLabel.gameObject.SetActive(false);
		}
		m_LobiMoveBtn.SetActive(RecWrapper.Instance.IsSupported);
		if (m_difficultyStageInfo != null)
		{
			// Boss id resolution order: an explicit MonsterID wins; otherwise the difficulty
			// info's MonsterId is used, and only without difficulty info is the stage master's
			// bossMonsterID used.
			if (m_monsterId == 0)
			{
				m_monsterId = m_difficultyStageInfo.MonsterId;
			}
		}
		else
		{
			WorldStageMasterData worldStageMasterData = masterDataManager.Instance.getWorldStageMasterData(m_stageid);
			if (m_monsterId == 0 && worldStageMasterData != null)
			{
				m_monsterId = worldStageMasterData.bossMonsterID;
			}
		}
		if (m_monsterId > 0)
		{
			MonsterTable.MonsterData monsterRecord = MasterDataAssets.GetMonsterRecord(m_monsterId);
			m_Attribute = monsterRecord.Attribute;
		}
		selectWikiButton();
		// Ability buttons stay hidden until setBossAbilities runs with the fetched data.
		for (int i = 0; i < m_bossAbilityBtnObject.Length; i++)
		{
			m_bossAbilityBtnObject[i].SetActive(false);
		}
		// The window hides before m_isLock is set, so these early exits never leave it locked.
		if (m_stageid == 0)
		{
			Hide();
			return;
		}
		WorldStageMasterData worldStageMasterData2 = masterDataManager.Instance.getWorldStageMasterData(m_stageid);
		if (worldStageMasterData2 == null)
		{
			Hide();
			return;
		}
		m_isLock = true;
		m_stageMultiType = worldStageMasterData2.MultiplayType;
		APIAccessParameter aPIAccessParameter = new APIAccessParameter();
		aPIAccessParameter.m_nWorldDeckNoForHint = m_stageid;
		// The response is routed by method name: InfoSuccess or InfoError on this component.
		APIAgent.Instance.Access(APIAccessId.ID.WORLD_GET_STAGE_HINT, this, "InfoSuccess", "InfoError", aPIAccessParameter);
		// The brother list is emptied here so a list left over from an earlier stage cannot make
		// setPartyTab show the brother tab.
		masterDataManager.Instance.adventhintdata.brotherPartyList.Clear();
		if (!IsArtifactActive)
		{
			SetBoxHintPosition();
		}
		else
		{
			for (int j = 0; j < m_avilityCard.Length; j++)
			{
				UIUtil.SetActive(m_avilityCard[j], false);
			}
			UIUtil.SetActive(m_avilityCardInfo, false);
		}
		// All four action buttons stay disabled while the request is pending; setAdviceData calls
		// this again with false to apply viewFlags.
		SetupActiveButtons(true);
		StartCoroutine(WaitForAPI());
	}

	private void SetBoxHintPosition()
	{
		// With no artifacts, box hint 3 is moved to box hint 2's height and box hint 2 is hidden,
		// closing the gap left by the card row.
		if (null != m_boxHint2 && null != m_boxHint3)
		{
			Util.SetLocalY(m_boxHint3.transform, m_boxHint2.transform.localPosition.y);
			UIUtil.SetActive(m_boxHint2, false);
		}
	}

	private void SetupActiveButtons(bool forceAllOff)
	{
		// Each button is enabled by one viewFlags bit. For example, viewFlags 5 (binary 101)
		// enables monster manage (bit 1) and the wiki button (bit 4), and disables gacha (bit 2)
		// and the recording button (bit 8).
		UIUtil.SetDisableButtonWithLabel(m_monsterManageBtn, forceAllOff || (masterDataManager.Instance.adventhintdata.viewFlags & 1) == 0, true, 0.6f, false);
		UIUtil.SetDisableButtonWithLabel(m_gachaBtn, forceAllOff || (masterDataManager.Instance.adventhintdata.viewFlags & 2) == 0, true, 0.6f, false);
		UIUtil.SetDisableButtonWithLabel(wikiButton, forceAllOff || (masterDataManager.Instance.adventhintdata.viewFlags & 4) == 0, true, 0.6f, false);
		UIUtil.SetDisableButtonWithLabel(m_LobiMoveBtn, forceAllOff || (masterDataManager.Instance.adventhintdata.viewFlags & 8) == 0, true, 0.6f, false);
	}

	public bool IsLocked()
	{
		return m_isLock;
	}

	public void InfoSuccess()
	{
		apisuccess = true;
		m_isLock = false;
	}

	private IEnumerator WaitForAPI()
	{
		// Polls once per frame until InfoSuccess runs. On InfoError apisuccess stays false, so
		// this loop never reaches setAdviceData.
		yield return new WaitForEndOfFrame();
		while (!apisuccess)
		{
			yield return new WaitForEndOfFrame();
		}
		setAdviceData();
	}

	public void InfoError()
	{
		m_isLock = false;
		Hide();
	}

	public override void Hide()
	{
		// Ability buttons are hidden before the base Hide runs.
		HideAllAbilities();
		base.Hide();
	}

	public void openWiki()
	{
		Application.OpenURL(DataAgent.Instance.GetWikiURL(m_stageid));
	}

	public void OpenLobiMove()
	{
		WorldStageMasterData worldStageMasterData = masterDataManager.Instance.getWorldStageMasterData(m_stageid);
		// Builds a one-field JSON object for PresentLobiPlay. For example, area "North Cave" and
		// stage "B 2" give {"stage":"NorthCaveB2"}, because every space is removed; without an
		// area record only the stage name is used.
		if (worldStageMasterData != null)
		{
			StringBuilder stringBuilder = new StringBuilder();
			stringBuilder.Append("{");
			string empty = string.Empty;
			WorldAreaTable.WorldAreaData worldArea = MasterDataAssets.GetWorldArea(worldStageMasterData.WorldAreaID);
			if (worldArea != null)
			{
				empty = worldArea.Name + worldStageMasterData.Name;
			}
			else
			{
				empty = worldStageMasterData.Name;
			}
			stringBuilder.Append("\"stage\":");
			stringBuilder.Append("\"");
			stringBuilder.Append(empty.Replace(" ", string.Empty));
			stringBuilder.Append("\"");
			stringBuilder.Append("}");
			RecWrapper.Instance.PresentLobiPlay(stringBuilder.ToString());
		}
	}

	public void TabSolo()
	{
		SwitchPartyTab(TabId.SINGLE);
	}

	public void TabMulti()
	{
		SwitchPartyTab(TabId.MULTI);
	}

	public void TabBrother()
	{
		SwitchPartyTab(TabId.BROTHER);
	}

	private void selectWikiButton()
	{
		// The wiki button's visibility follows the global adventWiki switch, while
		// SetupActiveButtons separately enables or disables it with viewFlags bit 4.
		if (masterDataManager.Instance.adventWiki == 0)
		{
			wikiButton.SetActive(false);
		}
		else
		{
			wikiButton.SetActive(true);
		}
	}

	/// <summary>
	/// Runs only after the hint response has filled adventhintdata, so every step below reads fresh
	/// data.
	/// </summary>
	private void setAdviceData()
	{
		ChangeMonsterIcon(m_monsterId);
		descri.text = masterDataManager.Instance.adventhintdata.description;
		setPartyTab();
		SetRockFormation(m_rockTemplate, masterDataManager.Instance.adventhintdata.puzzleBoard);
		setBossAbilities();
		SetupActiveButtons(false);
		SetAdviceAvilityCard();
	}

	private void SetAdviceAvilityCard()
	{
		// Cards are filled only when box hint 2 exists and artifacts are allowed, which is the
		// same layout that Initialize left in place.
		if (!(null == m_boxHint2) && IsArtifactActive)
		{
			int[] artifactIds = masterDataManager.Instance.adventhintdata.ArtifactIds;
			// With no artifact ids, every card is hidden and the info object is shown in their
			// place.
			if (artifactIds.Length == 0)
			{
				for (int i = 0; i < m_avilityCard.Length; i++)
				{
					UIUtil.SetActive(m_avilityCard[i], false);
				}
				UIUtil.SetActive(m_avilityCardInfo, true);
				return;
			}
			// Index j selects both the artifact and its card slot. Ids with no master record are
			// skipped, leaving that slot as it was, and ids beyond the card arrays update nothing
			// because of the length checks.
			for (int j = 0; j < artifactIds.Length; j++)
			{
				ArtifactMasterCache artifactMaster = Singleton<ArtifactManager>.Instance.GetArtifactMaster(artifactIds[j]);
				if (artifactMaster == null)
				{
					continue;
				}
				if (j < m_avilityCard.Length)
				{
					UIUtil.SetActive(m_avilityCard[j], true);
				}
				Texture artifactIconTexture = AssetManager.GetArtifactIconTexture(artifactIds[j]);
				if (artifactIconTexture != null && j < m_avilityCardTexture.Length && m_avilityCardTexture[j] != null)
				{
					m_avilityCardTexture[j].mainTexture = artifactIconTexture;
				}
				if (j < m_avilityCardLabel.Length)
				{
					UIUtil.SetText(m_avilityCardLabel[j], artifactMaster.Name);
				}
			}
		}
	}

	public void ShowAbilityCardHint(int slot)
	{
		// Slots past the artifact id count do nothing, so a card without an artifact behind it
		// opens no detail.
		if (slot < masterDataManager.Instance.adventhintdata.ArtifactIds.Length)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add(PopupItemListDetail.KEY_ARTIFACT_ID, masterDataManager.Instance.adventhintdata.ArtifactIds[slot]);
			dictionary.Add(PopupItemListDetail.KEY_CONFIRM, true);
			UIManager.ShowModal("PopupItemListDetail", dictionary);
		}
	}

	private void ChangeMonsterIcon(int MonsterId)
	{
		// A zero or negative id leaves the image hidden.
		if (MonsterId > 0)
		{
			// D4 pads the id to four digits; for example, id 57 gives
			// "Images/QuestMonster/monster_0057".
			string path = "Images/QuestMonster/monster_" + MonsterId.ToString("D4");
			if (AssetManager.IsImageExists(path))
			{
				monsterImage.gameObject.SetActive(true);
				UITexture component = monsterImage.GetComponent<UITexture>();
				MonsterManager.SetMonsterTexture(MonsterId, component, null, true);
			}
			else
			{
				// When the image is not available locally, the monster's asset bundle is
				// requested, and DownloadSuccess retries this method.
				APIAccessParameter aPIAccessParameter = new APIAccessParameter();
				aPIAccessParameter.m_naMonsterIdsForConsume = new int[1]
				{
					MonsterId
				};
				APIAgent.Instance.Access(APIAccessId.ID.MONSTER_ASSETBUNDLE, this, "DownloadSuccess", "DownloadFail", aPIAccessParameter);
			}
		}
	}

	private void DownloadSuccess()
	{
		// Retries with m_monsterId, so the retry uses the window's current boss even though the id
		// is not passed through the callback.
		ChangeMonsterIcon(m_monsterId);
	}

	/// <summary>
	/// On failure the image stays hidden, as initclear left it.
	/// </summary>
	private void DownloadFail()
	{
	}

	private void initclear()
	{
		monsterImage.gameObject.SetActive(false);
		descri.text = string.Empty;
		clearPartyList();
		// All tab labels start grey; setPartyTab turns the usable ones white.
		UILabel[] array = soloButtonText;
		foreach (UILabel uILabel in array)
		{
			uILabel.color = Color.gray;
		}
		array = multiTabText;
		foreach (UILabel uILabel2 in array)
		{
			uILabel2.color = Color.gray;
		}
		array = brotherTabText;
		foreach (UILabel obj in array)
		{
			obj.color = Color.gray;
		}
		m_rockTemplate.SetActive(false);
	}

	private void setPartyTab()
	{
		// The three-tab bar is used only when brother data exists; otherwise the two-tab bar is
		// shown.
		if (masterDataManager.Instance.adventhintdata.brotherPartyList.Count > 0)
		{
			m_tabBrotherSoloMulti.SetActive(true);
			m_tabSoloMulti.SetActive(false);
		}
		else
		{
			m_tabBrotherSoloMulti.SetActive(false);
			m_tabSoloMulti.SetActive(true);
		}
		switch (m_stageMultiType)
		{
		// Single-only stage: the solo list is shown and the multi labels stay grey.
		case 1:
		{
			SetPartyList(masterDataManager.Instance.adventhintdata.singlePartyList);
			UILabel[] array = soloButtonText;
			foreach (UILabel uILabel in array)
			{
				uILabel.color = Color.white;
			}
			array = multiTabText;
			foreach (UILabel uILabel2 in array)
			{
				uILabel2.color = Color.gray;
			}
			array = brotherTabText;
			foreach (UILabel obj in array)
			{
				obj.color = Color.white;
			}
			SwitchTabButtons(TabId.SINGLE);
			currentTab = TabId.SINGLE;
			break;
		}
		// Multi-only stage: the multi list is shown and the solo labels stay grey.
		case 2:
		{
			SetPartyList(masterDataManager.Instance.adventhintdata.multiPartyList);
			SwitchTabButtons(TabId.MULTI);
			currentTab = TabId.MULTI;
			UILabel[] array = soloButtonText;
			foreach (UILabel uILabel3 in array)
			{
				uILabel3.color = Color.gray;
			}
			array = multiTabText;
			foreach (UILabel uILabel4 in array)
			{
				uILabel4.color = Color.white;
			}
			array = brotherTabText;
			foreach (UILabel obj2 in array)
			{
				obj2.color = Color.white;
			}
			break;
		}
		// Unrestricted stage: all labels are white, and the first tab with data is chosen in the
		// order brother, single, multi. If all are empty, single is chosen and SetPartyList shows
		// the blank text.
		default:
		{
			UILabel[] array = soloButtonText;
			foreach (UILabel uILabel5 in array)
			{
				uILabel5.color = Color.white;
			}
			array = multiTabText;
			foreach (UILabel uILabel6 in array)
			{
				uILabel6.color = Color.white;
			}
			array = brotherTabText;
			foreach (UILabel obj3 in array)
			{
				obj3.color = Color.white;
			}
			if (masterDataManager.Instance.adventhintdata.brotherPartyList.Count > 0)
			{
				SetPartyList(masterDataManager.Instance.adventhintdata.brotherPartyList);
				SwitchTabButtons(TabId.BROTHER);
				currentTab = TabId.BROTHER;
				break;
			}
			if (masterDataManager.Instance.adventhintdata.singlePartyList.Count > 0)
			{
				SetPartyList(masterDataManager.Instance.adventhintdata.singlePartyList);
				SwitchTabButtons(TabId.SINGLE);
				currentTab = TabId.SINGLE;
				break;
			}
			if (masterDataManager.Instance.adventhintdata.multiPartyList.Count > 0)
			{
				SetPartyList(masterDataManager.Instance.adventhintdata.multiPartyList);
				SwitchTabButtons(TabId.MULTI);
				currentTab = TabId.MULTI;
				break;
			}
			SetPartyList(masterDataManager.Instance.adventhintdata.singlePartyList);
			SwitchTabButtons(TabId.SINGLE);
			currentTab = TabId.SINGLE;
			break;
		}
		}
	}

	private void setBossAbilities()
	{
		// Counts ability slots that have no icon id.
		int num = 0;
		for (int i = 0; i < m_bossAbilityIcons.Length; i++)
		{
			if (masterDataManager.Instance.adventhintdata.GetAdviceSkillIconId(i) > 0)
			{
				m_bossAbilityBtnObject[i].SetActive(true);
				m_bossAbilityNames[i].text = masterDataManager.Instance.adventhintdata.GetAdviceSkillName(i);
				MonsterManager.SetAbilityIconTexture(masterDataManager.Instance.adventhintdata.GetAdviceSkillIconId(i), m_bossAbilityIcons[i]);
			}
			else
			{
				m_bossAbilityBtnObject[i].SetActive(false);
				num++;
			}
		}
		// The no-ability object appears only when every slot is empty; for example, with three
		// slots and icon ids 5, 0, 0 the count reaches 2, so it stays hidden.
		m_bossNoAbilityObject.SetActive(num >= m_bossAbilityIcons.Length);
	}

	private void HideAllAbilities()
	{
		// Uses the icon array's length to index the button array, as setBossAbilities does.
		for (int i = 0; i < m_bossAbilityIcons.Length; i++)
		{
			m_bossAbilityBtnObject[i].SetActive(false);
		}
	}

	public void ShowBossAbility(int slot)
	{
		int adviceSkillIconId = masterDataManager.Instance.adventhintdata.GetAdviceSkillIconId(slot);
		if (adviceSkillIconId > 0)
		{
			Dictionary<string, object> dictionary = new Dictionary<string, object>();
			dictionary.Add("Triangle", 2);
			// The button's world Y and X are passed as WindowPos and TrianglePos so the popup can
			// place itself and its pointer next to that button.
			dictionary.Add("WindowPos", m_bossAbilityBtnObject[slot].transform.position.y);
			dictionary.Add("TrianglePos", m_bossAbilityBtnObject[slot].transform.position.x);
			dictionary.Add("AbilityId", adviceSkillIconId);
			dictionary.Add("AbilitySlotIndex", slot);
			dictionary.Add("AttributeId", m_Attribute);
			// The modal is kept so HideBossAbility can close it.
			m_abilityHintWindow = (WindowAbilityHint)UIManager.ShowModal("WindowAbilityHint", dictionary);
		}
	}

	public void HideBossAbility(int slot)
	{
		// Closing twice is harmless because the reference is cleared after the first Hide.
		if (null != m_abilityHintWindow)
		{
			m_abilityHintWindow.Hide();
			m_abilityHintWindow = null;
		}
	}

	private void SetPartyList(List<AdventHintPartyData> partydata)
	{
		int num = 0;
		// Party data is shown only when viewFlags bit 0x10 is set; otherwise the count stays 0 and
		// the blank text is shown even if a list exists.
		if ((masterDataManager.Instance.adventhintdata.viewFlags & 0x10) > 0 && partydata != null)
		{
			num = partydata.Count;
		}
		clearPartyList();
		if (num > 0)
		{
			// Every slot is activated first; slots past the list length are then blanked. For
			// example, a list of 2 with 4 slots fills slots 0 and 1 and blanks slots 2 and 3.
			for (int k = 0; k < partyIconList.Length; k++)
			{
				partyIconList[k].SetActive(true);
			}
			partyBlankText.SetActive(false);
			int i;
			for (i = 0; i < num; i++)
			{
				setPartyIcon(i, partydata[i]);
				m_partyMonsterList[i] = partydata[i].monsterId;
			}
			for (int j = i; j < partyIconList.Length; j++)
			{
				setPartyIconBlank(j);
			}
		}
		else
		{
			partyBlankText.SetActive(true);
		}
	}

	private void clearPartyList()
	{
		for (int i = 0; i < partyIconList.Length; i++)
		{
			partyMonsterIconList[i].gameObject.SetActive(false);
			partyMonsterLevelList[i].gameObject.SetActive(false);
			AttributeIcons[i].gameObject.SetActive(false);
			SubAttributeIcons[i].gameObject.SetActive(false);
			SoulContainers[i].gameObject.SetActive(false);
			partyIconList[i].SetActive(false);
			partyMonsterRibbon[i].SetActive(false);
			// Disabling the collider stops a cleared slot from taking clicks; only setPartyIcon
			// enables it again, so blank slots never call onClickMonsterIcon.
			if (partyIconList[i] != null && partyIconList[i].GetComponent<BoxCollider>() != null)
			{
				partyIconList[i].GetComponent<BoxCollider>().enabled = false;
			}
		}
		partyBlankText.SetActive(false);
	}

	private void setPartyIcon(int iconPos, AdventHintPartyData pmdata)
	{
		monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(pmdata.monsterId);
		// A monster missing from master data shows as a blank slot, and its collider stays off.
		if (monsterMasterData == null)
		{
			setPartyIconBlank(iconPos);
			return;
		}
		if (partyIconList[iconPos] != null && partyIconList[iconPos].GetComponent<BoxCollider>() != null)
		{
			partyIconList[iconPos].GetComponent<BoxCollider>().enabled = true;
		}
		partyMonsterIconList[iconPos].gameObject.SetActive(true);
		MonsterManager.SetMonsterIconTexture(pmdata.monsterId, partyMonsterIconList[iconPos]);
		// The frame uses the monster's attribute only when abilityUnlockFlg1 is 1; otherwise
		// attribute 0 is passed.
		if (pmdata.abilityUnlockFlg1 == 1)
		{
			MonsterManager.SetMonsterBorderTexture(monsterMasterData.Attribute, partyMonsterFrameList[iconPos], partyMonsterAwakenList[iconPos], pmdata.ExUnlock);
		}
		else
		{
			MonsterManager.SetMonsterBorderTexture(0, partyMonsterFrameList[iconPos], partyMonsterAwakenList[iconPos], pmdata.ExUnlock);
		}
		partyMonsterLevelList[iconPos].gameObject.SetActive(true);
		partyMonsterLevelList[iconPos].text = UIManager.LocalizeKey("MONSTER_ICON_LV") + pmdata.level;
		AttributeIcons[iconPos].gameObject.SetActive(true);
		SubAttributeIcons[iconPos].gameObject.SetActive(true);
		MonsterManager.SetAttributeSprite(monsterMasterData.Attribute, AttributeIcons[iconPos], monsterMasterData.AttributeSub, SubAttributeIcons[iconPos]);
		SoulContainers[iconPos].gameObject.SetActive(true);
		SoulsLabel[iconPos].text = pmdata.souls.ToString();
		if (pmdata.ribbonFlg == 1)
		{
			// The ribbon is only turned on here; clearPartyList and setPartyIconBlank turn it off.
			partyMonsterRibbon[iconPos].SetActive(true);
		}
	}

	private void setPartyIconBlank(int iconPos)
	{
		partyMonsterIconList[iconPos].gameObject.SetActive(false);
		// Clears the frame to attribute 0 without the ExUnlock state, matching a slot with no
		// monster.
		MonsterManager.SetMonsterBorderTexture(0, partyMonsterFrameList[iconPos], partyMonsterAwakenList[iconPos], false);
		partyMonsterLevelList[iconPos].gameObject.SetActive(false);
		partyMonsterRibbon[iconPos].SetActive(false);
		SoulContainers[iconPos].gameObject.SetActive(false);
		AttributeIcons[iconPos].gameObject.SetActive(false);
		SubAttributeIcons[iconPos].gameObject.SetActive(false);
	}

	private void SwitchPartyTab(TabId tabId)
	{
		// Manual switching only works after the data has arrived, for a different tab, and on
		// stages of type 0; single-only and multi-only stages keep the list that setPartyTab
		// chose.
		if (apisuccess && currentTab != tabId && m_stageMultiType == 0)
		{
			switch (tabId)
			{
			case TabId.SINGLE:
				SetPartyList(masterDataManager.Instance.adventhintdata.singlePartyList);
				break;
			case TabId.MULTI:
				SetPartyList(masterDataManager.Instance.adventhintdata.multiPartyList);
				break;
			case TabId.BROTHER:
				SetPartyList(masterDataManager.Instance.adventhintdata.brotherPartyList);
				break;
			}
			currentTab = tabId;
			SwitchTabButtons(tabId);
		}
	}

	private void SwitchTabButtons(TabId tabId)
	{
		// The chosen tab's buttons are hidden and the other two sets are shown, so only tabs that
		// are not selected can be pressed.
		switch (tabId)
		{
		case TabId.SINGLE:
		{
			GameObject[] soloButtons = m_soloButtons;
			foreach (GameObject gameObject in soloButtons)
			{
				gameObject.SetActive(false);
			}
			GameObject[] array = m_multiButtons;
			foreach (GameObject gameObject2 in array)
			{
				gameObject2.SetActive(true);
			}
			array = m_brotherButtons;
			foreach (GameObject gameObject3 in array)
			{
				gameObject3.SetActive(true);
			}
			break;
		}
		case TabId.MULTI:
		{
			GameObject[] soloButtons = m_soloButtons;
			foreach (GameObject gameObject4 in soloButtons)
			{
				gameObject4.SetActive(true);
			}
			GameObject[] array = m_multiButtons;
			foreach (GameObject gameObject5 in array)
			{
				gameObject5.SetActive(false);
			}
			array = m_brotherButtons;
			foreach (GameObject gameObject6 in array)
			{
				gameObject6.SetActive(true);
			}
			break;
		}
		case TabId.BROTHER:
		{
			GameObject[] soloButtons = m_soloButtons;
			foreach (GameObject gameObject7 in soloButtons)
			{
				gameObject7.SetActive(true);
			}
			GameObject[] array = m_multiButtons;
			foreach (GameObject gameObject8 in array)
			{
				gameObject8.SetActive(true);
			}
			array = m_brotherButtons;
			foreach (GameObject gameObject9 in array)
			{
				gameObject9.SetActive(false);
			}
			break;
		}
		default:
		{
			GameObject[] soloButtons = m_soloButtons;
			foreach (GameObject gameObject10 in soloButtons)
			{
				gameObject10.SetActive(true);
			}
			GameObject[] array = m_multiButtons;
			foreach (GameObject gameObject11 in array)
			{
				gameObject11.SetActive(true);
			}
			array = m_brotherButtons;
			foreach (GameObject gameObject12 in array)
			{
				gameObject12.SetActive(true);
			}
			break;
		}
		}
	}

	public void onClickMonsterIcon(int Id)
	{
		// Id is the slot index, used directly to index m_partyMonsterList, so it has to be below
		// that array's length of 4.
		Debug.Log("click:" + Id);
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("monsterID", m_partyMonsterList[Id]);
		dictionary.Add("isPickuped", false);
		UIManager.ShowModal("PopupSynergyMonsterPartyDetail", dictionary);
	}

	public void ChangeToGachaScreen()
	{
		// During the tutorial both screen changes are ignored, with no sound.
		if (!TutorialManager.Instance.IsTutorial)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
			UIManager.ChangeScreen("ScreenGachaTop");
		}
	}

	public void ChangeToMonsterTopScreen()
	{
		if (!TutorialManager.Instance.IsTutorial)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
			UIManager.ChangeScreen("ScreenMonsterManage");
		}
	}

	/// <summary>
	/// The Conditional attribute removes every call to this method unless DEBUG_ADVENT_HINT is
	/// defined.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_ADVENT_HINT")]
	private void _DebugLog(object message)
	{
		Debug.Log("<color=lightblue>[AdventHint] " + message + "</color>");
	}

	private enum HINTICONLIST
	{
		NONE = 0,
		POISON = 2,
		PALATYZE = 3,
		CONF = 4,
		ATTACK = 10,
		GUARD = 11,
		HEAL = 12,
		SILENT = 17
	}

	/// <summary>
	/// The values 0, 1 and 2 line up with the integers that setPartyTab and SwitchPartyTab compare
	/// against m_stageMultiType.
	/// </summary>
	private enum STAGE_MULTI_TYPE
	{
		NONE,
		SINGLE_ONLY,
		MULTI_ONLY
	}

	/// <summary>
	/// The order matters to SwitchTabButtons and currentTab; the field's MULTI default is replaced
	/// by SINGLE in Initialize.
	/// </summary>
	private enum TabId
	{
		SINGLE,
		MULTI,
		BROTHER
	}
}
