using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The part of MonsterManager that works on the game's data: the player's monsters as the lists
/// show them (monsterDataList, sorted and filtered), the parties (monsterPartyList, saved to the
/// server), the monster and icon images (loaded from their asset files and cached), abilities,
/// seasonal monsters and the callbacks of the monster icons.
/// Image assets: Images/QuestMonster/monster_NNNN, Images/MonsterIcons/MonsterIcon_NNNN,
/// Images/AbilityIcons/AbilityIcon_NNNN, Images/SkillIcons/SkillIcon_NNNN,
/// Images/MaterialIcons/MaterialIcon_NNNN, Images/SkillPatterns/(pattern)[_a], and in the general
/// icons MonsterSpecies_N (tribes) and SoulPlatform_A_G (soul platforms).
/// </summary>
public partial class MonsterManager
{
	/// <summary>
	/// A monster image kept in the cache.
	/// </summary>
	public struct MonsterTexture
	{
		public int id;
		public Texture tex;
		/// <summary>The picture's outline (monster_NNNN_mask), for its glow.</summary>
		public Texture mask;
	}

	private const int PARTY_GROUP_MONSTER_ICON_BASE = 10000;
	private const int MONSTER_TEXTURE_CACHE_MAX = 20;

	private static List<UIMonsterData> s_monsterDataList = new List<UIMonsterData>();
	private static List<UIMonsterParty> s_monsterPartyList = new List<UIMonsterParty>();
	private static HashSet<int> s_newMonsterIds = new HashSet<int>();
	private static HashSet<int> s_knownMonsterIds = new HashSet<int>();
	private static List<UIMonsterData> s_grepList = null;
	private static bool s_forceAbilityGrep = false;
	private static int s_grepAttribute = 0;
	private static string s_grepPattern = null;
	private static Action s_partySaveSuccess = null;
	private static Action s_partySaveFaild = null;
	private static bool s_useMonsterCamp = false;
	private static bool s_useMonsterInformation = true;
	private static Action<UIMonsterData> s_monsterInformationCallback = null;
	private static Texture s_defaultMonsterTexture = null;

	private List<MonsterTexture> m_monsterTextureCache = new List<MonsterTexture>();
	private Dictionary<int, Texture> m_iconCache = new Dictionary<int, Texture>();
	private Dictionary<int, Texture> m_abilityIconCache = new Dictionary<int, Texture>();
	private Dictionary<int, Texture> m_skillIconCache = new Dictionary<int, Texture>();
	private GameObject m_auraEffect = null;

	/// <summary>
	/// Called when a monster icon is tapped, and when one is held.
	/// </summary>
	public static Action<UIMonsterData> monsterIconOnTouch = null;
	public static Action<UIMonsterData> monsterIconOnPress = null;

	/// <summary>
	/// The monster the monster camp works on.
	/// </summary>
	public static UIMonsterData monsterDataSelection = null;

	/// <summary>
	/// The synergy targets of each monster (by monster id), from the synergy reply.
	/// </summary>
	public static Dictionary<int, List<SynergyMonsterData>> m_synergyMonsterDataList = new Dictionary<int, List<SynergyMonsterData>>();

	/// <summary>
	/// The order the monster lists show the monsters in.
	/// </summary>
	public static MONSTER_SORT_BEHAVIOUR CurrentBehaviour = MONSTER_SORT_BEHAVIOUR.NEW;

	/// <summary>
	/// The player's monsters as the lists show them.
	/// </summary>
	public List<UIMonsterData> monsterDataList
	{
		get { return s_monsterDataList; }
	}

	/// <summary>
	/// The player's parties (by total party index), as the party screens edit them.
	/// </summary>
	public List<UIMonsterParty> monsterPartyList
	{
		get { return s_monsterPartyList; }
	}

	/// <summary>
	/// How many parties the player has.
	/// </summary>
	public static int MonsterPartyMax
	{
		get
		{
			userData user = masterDataManager.Instance.userDataInfo;
			return user != null ? user.DeckNumMax : userData.DEFAULT_DECK_NUM;
		}
	}

	//------------------------------------------------------------------
	// setup and caches
	//------------------------------------------------------------------

	/// <summary>
	/// Builds the monster lists and parties from the user's data (at the title, after login).
	/// </summary>
	public static void SetupMonsterManager()
	{
		s_knownMonsterIds.Clear();
		s_newMonsterIds.Clear();
		ClearGrepData();
		UpdateMonsterData();
		UpdateMonsterParty();
	}

	partial void ReleaseMonsterImageCaches(bool fullRelease)
	{
		ReleaseMonsterIconCache();
		ReleaseAbilityIconCache();
		ReleaseSkillIconCache();
		if (fullRelease)
		{
			m_monsterTextureCache.Clear();
			if (m_auraEffect != null)
			{
				Destroy(m_auraEffect);
				m_auraEffect = null;
			}
		}
	}

	public void ReleaseMonsterIconCache()
	{
		m_iconCache.Clear();
	}

	public void ReleaseAbilityIconCache()
	{
		m_abilityIconCache.Clear();
	}

	public void ReleaseSkillIconCache()
	{
		m_skillIconCache.Clear();
	}

	/// <summary>
	/// Lets go of every image the manager holds (the title, before a download).
	/// </summary>
	public void ReleaseBundles()
	{
		ReleaseAllMonsterCaches(true);
	}

	/// <summary>
	/// Hangs the cached aura effect under the parent (none: back under the manager).
	/// </summary>
	public void ResetPrefabCacheParent(Transform parent)
	{
		if (m_auraEffect != null)
		{
			m_auraEffect.transform.parent = parent != null ? parent : transform;
		}
	}

	//------------------------------------------------------------------
	// monsters
	//------------------------------------------------------------------

	/// <summary>
	/// Builds monsterDataList again from the player's monsters; monsters that were not there at
	/// the last build are marked new.
	/// </summary>
	public static void UpdateMonsterData()
	{
		bool first = s_knownMonsterIds.Count == 0;
		s_monsterDataList.Clear();
		foreach (userMonsterData data in masterDataManager.Instance.userMonster.GetUserMonsterDataList().Values)
		{
			UIMonsterData ui = new UIMonsterData(data);
			s_monsterDataList.Add(ui);
			if (s_knownMonsterIds.Add(data.UserMonsterId) && !first)
			{
				s_newMonsterIds.Add(data.UserMonsterId);
			}
		}
		if (s_grepList != null)
		{
			ResetGrep();
		}
	}

	/// <summary>
	/// Takes a monster out of the lists (the tutorial's summon done again).
	/// </summary>
	public static void removeMonsterListLookup(int monsterId)
	{
		s_monsterDataList.RemoveAll(d => d.data != null && d.data.MonsterId == monsterId);
		if (s_grepList != null)
		{
			s_grepList.RemoveAll(d => d.data != null && d.data.MonsterId == monsterId);
		}
	}

	public static UIMonsterData GetMonsterDataByUniqueID(int userMonsterId)
	{
		return s_monsterDataList.FirstOrDefault(d => d.data != null && d.data.UserMonsterId == userMonsterId);
	}

	/// <summary>
	/// The player's monster of that master id; when the player has none, a monster of it at level
	/// 1 (or null when create is false).
	/// </summary>
	public static UIMonsterData GetMonsterDataByMonsterID(int monsterId, bool create = true)
	{
		UIMonsterData found = s_monsterDataList.FirstOrDefault(d => d.data != null && d.data.MonsterId == monsterId);
		if (found == null && create)
		{
			found = CreateMD_FromMID(monsterId);
		}
		return found;
	}

	/// <summary>
	/// A monster of that master id the player does not hold (level 1, no souls).
	/// </summary>
	public static UIMonsterData CreateMD_FromMID(int monsterId)
	{
		UIMonsterData data = new UIMonsterData(0, monsterId);
		data.data.Level = 1;
		return data;
	}

	public static UIMonsterData CreateMD_FromDungeonDeckMonster(DungeonDeckMonster dungeonDeckMonster)
	{
		return new UIMonsterData(0, dungeonDeckMonster);
	}

	/// <summary>
	/// A monster icon (the MonsterIcon widget) showing the monster; with isSeasonal its seasonal
	/// form. Its press, tap and release go to the icon handlers with the monster.
	/// </summary>
	public static GameObject LoadMonsterIconPrefab(UIMonsterData data, bool isSeasonal = false)
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		param["UIMonsterData"] = data;
		param["IsSeasonal"] = isSeasonal;
		GameObject icon = UIManager.LoadCommonWidget("MonsterIcon", param).gameObject;
		UIEventTrigger trigger = icon.AddComponent<UIEventTrigger>();
		trigger.onPress.Add(IconDelegate("_MonsterIconOnPress", data));
		trigger.onClick.Add(IconDelegate("_MonsterIconOnClick", data));
		trigger.onRelease.Add(new EventDelegate(Instance, "_MonsterIconOnRelease"));
		return icon;
	}

	private static EventDelegate IconDelegate(string method, UIMonsterData data)
	{
		EventDelegate handler = new EventDelegate(Instance, method);
		handler.parameters[0] = new EventDelegate.Parameter(data);
		return handler;
	}

	/// <summary>
	/// A monster icon of the player's monster (by user monster id) in that state.
	/// </summary>
	public static GameObject LoadMonsterIconPrefab(int userMonsterId, UIMonsterData.ICON_STATE state, bool isSeasonal)
	{
		UIMonsterData data = IconData(userMonsterId);
		data.IconState = state;
		return LoadMonsterIconPrefab(data, isSeasonal);
	}

	/// <summary>
	/// A monster icon of the player's monster (by user monster id), greyed out when disable.
	/// </summary>
	public static GameObject LoadMonsterIconPrefab(int userMonsterId, bool disable, bool isSeasonal)
	{
		UIMonsterData data = IconData(userMonsterId);
		data.IsDisable = disable;
		return LoadMonsterIconPrefab(data, isSeasonal);
	}

	// The icon's own copy of the monster's list data (a blank one for an id the player lacks).
	private static UIMonsterData IconData(int userMonsterId)
	{
		UIMonsterData held = GetMonsterDataByUniqueID(userMonsterId);
		return held != null ? new UIMonsterData(held.data) : new UIMonsterData(userMonsterId, 0);
	}

	/// <summary>
	/// The player's monster the player got first (the tutorial's), or null.
	/// </summary>
	public static userMonsterData getMyMonsterUserData()
	{
		return OwnedInOrder().FirstOrDefault();
	}

	/// <summary>
	/// The player's monster the player got second, or null.
	/// </summary>
	public static userMonsterData getSecondMonsterUserData()
	{
		return OwnedInOrder().Skip(1).FirstOrDefault();
	}

	private static IEnumerable<userMonsterData> OwnedInOrder()
	{
		return masterDataManager.Instance.userMonster.GetUserMonsterDataList().Values.OrderBy(d => d.UserMonsterId);
	}

	/// <summary>
	/// The leader of the party the player last used (the one the quest start sends), or null.
	/// </summary>
	public static userMonsterData GetLeaderUserMonster()
	{
		userMonsterPartyData party = masterDataManager.Instance.userMonster.getMonsterPartyData(DataAgent.Instance.LastUsedParty + 1);
		return party != null ? masterDataManager.Instance.userMonster.getMonsterData(party.UserMonsterId1) : null;
	}

	//------------------------------------------------------------------
	// sorting and filters
	//------------------------------------------------------------------

	/// <summary>
	/// The lists' monsters (filtered when a filter is on), in the order of the behaviour.
	/// </summary>
	public static List<UIMonsterData> GetMonsterDataList(MONSTER_SORT_BEHAVIOUR behaviour)
	{
		List<UIMonsterData> list = new List<UIMonsterData>(s_grepList ?? s_monsterDataList);
		Comparison<UIMonsterData> byNew = (a, b) => b.data.UserMonsterId.CompareTo(a.data.UserMonsterId);
		switch (behaviour)
		{
		case MONSTER_SORT_BEHAVIOUR.LEVEL: list.Sort((a, b) => Then(b.data.Level.CompareTo(a.data.Level), byNew(a, b))); break;
		case MONSTER_SORT_BEHAVIOUR.RARITY: list.Sort((a, b) => Then(b.data.Rarity.CompareTo(a.data.Rarity), byNew(a, b))); break;
		case MONSTER_SORT_BEHAVIOUR.ATTRIBUTE: list.Sort((a, b) => Then(a.data.Attribute.CompareTo(b.data.Attribute), byNew(a, b))); break;
		case MONSTER_SORT_BEHAVIOUR.HP: list.Sort((a, b) => Then(b.data.Hp.CompareTo(a.data.Hp), byNew(a, b))); break;
		case MONSTER_SORT_BEHAVIOUR.ATTACK: list.Sort((a, b) => Then(b.data.Attack.CompareTo(a.data.Attack), byNew(a, b))); break;
		case MONSTER_SORT_BEHAVIOUR.SOUL: list.Sort((a, b) => Then(b.data.Souls.CompareTo(a.data.Souls), byNew(a, b))); break;
		default: list.Sort(byNew); break;
		}
		return list;
	}

	private static int Then(int first, int second)
	{
		return first != 0 ? first : second;
	}

	/// <summary>
	/// The message key of a sort order's name (MONSTER_SORT_...).
	/// </summary>
	public static string GetSortStatusMsgKey(MONSTER_SORT_BEHAVIOUR behaviour)
	{
		return "MONSTER_SORT_" + behaviour;
	}

	/// <summary>
	/// The names of the sort orders, by MONSTER_SORT_BEHAVIOUR.
	/// </summary>
	public static string[] SortStatus
	{
		get
		{
			MONSTER_SORT_BEHAVIOUR[] all = (MONSTER_SORT_BEHAVIOUR[])Enum.GetValues(typeof(MONSTER_SORT_BEHAVIOUR));
			return Array.ConvertAll(all, b => UIManager.LocalizeKey(GetSortStatusMsgKey(b), b.ToString()));
		}
	}

	/// <summary>
	/// The drum roll's row data from a list of monsters.
	/// </summary>
	public static List<UIMonsterData> CastToUIMonsterDataList(List<object> data)
	{
		return data.OfType<UIMonsterData>().ToList();
	}

	/// <summary>
	/// True while a filter is on.
	/// </summary>
	public static bool IsAnyGrep
	{
		get { return s_grepList != null; }
	}

	/// <summary>
	/// Turns every filter off.
	/// </summary>
	public static void ClearGrepData()
	{
		s_grepList = null;
		s_grepAttribute = 0;
		s_grepPattern = null;
		s_forceAbilityGrep = false;
	}

	/// <summary>
	/// Filters the lists to the monsters a weapon fits: of its attribute (0: any) and, with the
	/// ability filter forced, with an action skill of its skill's puzzle shape.
	/// </summary>
	public static void SetEquipWeaponGrep(int attribute, WeaponActionSkillMasterCache skillMaster)
	{
		s_grepAttribute = attribute;
		s_grepPattern = skillMaster != null ? skillMaster.PuzzleParam : null;
		ResetGrep();
	}

	/// <summary>
	/// Filters the lists to the monsters of the attribute.
	/// </summary>
	public static void SetAttributeGrep(int attribute)
	{
		s_grepAttribute = attribute;
		ResetGrep();
	}

	public static void setForceAbilityGrep(bool force)
	{
		s_forceAbilityGrep = force;
	}

	public static bool getForceAbilityGrep()
	{
		return s_forceAbilityGrep;
	}

	/// <summary>
	/// Applies the filter again to the current monsters.
	/// </summary>
	public void ResetGrepdList()
	{
		ResetGrep();
	}

	private static void ResetGrep()
	{
		s_grepList = s_monsterDataList.Where(d => d.data != null
			&& (s_grepAttribute <= 0 || d.data.Attribute == s_grepAttribute)
			&& (!s_forceAbilityGrep || string.IsNullOrEmpty(s_grepPattern) || HasSkillOfPattern(d.data.MonsterId, s_grepPattern))).ToList();
	}

	private static bool HasSkillOfPattern(int monsterId, string pattern)
	{
		monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData(monsterId);
		if (monster == null)
		{
			return false;
		}
		foreach (int id in new int[] { monster.ActionSkillId1, monster.ActionSkillId2, monster.ActionSkillId3 })
		{
			MonsterActionSkillTable.MonsterActionSkillData own = MasterDataAssets.GetMonsterActionSkillRecord(id);
			if (own != null && own.PuzzleParam == pattern)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The player has seen the new monsters: none is marked new any more.
	/// </summary>
	public void RemoveAllMonstersFromNewList()
	{
		s_newMonsterIds.Clear();
	}

	//------------------------------------------------------------------
	// parties
	//------------------------------------------------------------------

	/// <summary>
	/// Builds monsterPartyList again from the player's parties (not while a party save runs,
	/// unless isForceUpdate).
	/// </summary>
	public static void UpdateMonsterParty()
	{
		if (DataAgent.Instance.TemporaryBlock && !isForceUpdate)
		{
			return;
		}
		s_monsterPartyList.Clear();
		UserMonster userMonster = masterDataManager.Instance.userMonster;
		for (int i = 0; i < MonsterPartyMax; i++)
		{
			UIMonsterParty party = new UIMonsterParty();
			party.monsterData = new List<UIMonsterData>();
			userMonsterPartyData data = userMonster.getMonsterPartyData(i + 1);
			int[] ids = data != null ? new int[] { data.UserMonsterId1, data.UserMonsterId2, data.UserMonsterId3, data.UserMonsterId4 } : new int[MonsterPartyMemberMax];
			foreach (int id in ids)
			{
				userMonsterData monster = id > 0 ? userMonster.getMonsterData(id) : null;
				UIMonsterData ui = null;
				if (monster != null)
				{
					ui = new UIMonsterData(monster);
					ui.IconState = UIMonsterData.ICON_STATE.PARTY_MONSTER;
				}
				party.monsterData.Add(ui);
			}
			s_monsterPartyList.Add(party);
		}
	}

	/// <summary>
	/// The parties as lists of their monsters (empty slots left out).
	/// </summary>
	public static List<List<userMonsterData>> MonsterPartyListConverToList()
	{
		return s_monsterPartyList.Select(p => p.monsterData.Where(m => m != null).Select(m => m.data).ToList()).ToList();
	}

	/// <summary>
	/// True when the party has no monster.
	/// </summary>
	public static bool IsEmptyParty(int partyIdx)
	{
		return PartyCount(partyIdx) == 0;
	}

	/// <summary>
	/// True when every slot of the party is filled.
	/// </summary>
	public static bool IsMonsterMax(int partyIdx)
	{
		return PartyCount(partyIdx) >= MonsterPartyMemberMax;
	}

	private static int PartyCount(int partyIdx)
	{
		if (partyIdx < 0 || partyIdx >= s_monsterPartyList.Count || s_monsterPartyList[partyIdx].monsterData == null)
		{
			return 0;
		}
		return s_monsterPartyList[partyIdx].monsterData.Count(m => m != null);
	}

	/// <summary>
	/// The party the player goes out with is this one from now on.
	/// </summary>
	public static void SaveLastUsedParty(int partyIdx)
	{
		DataAgent.Instance.LastUsedParty = partyIdx;
		masterDataManager.Instance.userMonster.monsterPartyDefaultNo = partyIdx + 1;
	}

	public static void SetPartySaveSuccessCallback(Action callback)
	{
		s_partySaveSuccess = callback;
	}

	public static void SetPartySaveFaildCallback(Action callback)
	{
		s_partySaveFaild = callback;
	}

	/// <summary>
	/// The parties were saved: the success callback runs (once).
	/// </summary>
	public static void GetPartySaveSuccessCallback()
	{
		Action callback = s_partySaveSuccess;
		s_partySaveSuccess = null;
		s_partySaveFaild = null;
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// The parties could not be saved: the failure callback runs (once).
	/// </summary>
	public static void GetPartySaveFaildCallback()
	{
		Action callback = s_partySaveFaild;
		s_partySaveSuccess = null;
		s_partySaveFaild = null;
		if (callback != null)
		{
			callback();
		}
	}

	/// <summary>
	/// Sends every party to the server; the success or failure callback runs when it answers.
	/// </summary>
	public static void GetPartySaveCallback()
	{
		int count = s_monsterPartyList.Count;
		int[] partyNos = new int[count];
		int[][] monsterIds = new int[count][];
		for (int i = 0; i < count; i++)
		{
			partyNos[i] = i + 1;
			monsterIds[i] = new int[MonsterPartyMemberMax];
			List<UIMonsterData> members = s_monsterPartyList[i].monsterData;
			for (int j = 0; members != null && j < MonsterPartyMemberMax && j < members.Count; j++)
			{
				monsterIds[i][j] = members[j] != null ? members[j].data.UserMonsterId : 0;
			}
		}
		APIAccessParameter param = new APIAccessParameter();
		param.m_parameterDictionary = new Dictionary<string, object>();
		param.m_parameterDictionary.Add("m_naMonsterPartyNos", partyNos);
		param.m_parameterDictionary.Add("m_naaMonsterIdsForPartys", monsterIds);
		DataAgent.Instance.TemporaryBlock = true;
		APIAgent.Instance.Access(APIAccessId.ID.MONSTER_SET_PARTY_ALL, Instance, "CBPartySaveSuccess", "CBPartySaveFailed", param, false);
	}

	private void CBPartySaveSuccess()
	{
		DataAgent.Instance.TemporaryBlock = false;
		GetPartySaveSuccessCallback();
	}

	private void CBPartySaveFailed()
	{
		DataAgent.Instance.TemporaryBlock = false;
		isForceUpdate = true;
		UpdateMonsterParty();
		isForceUpdate = false;
		GetPartySaveFaildCallback();
	}

	/// <summary>
	/// The default icon of a party group (its number).
	/// </summary>
	public static int CalcDefaultPartyGrpIcon(int partyGroupIdx)
	{
		return partyGroupIdx + 1;
	}

	/// <summary>
	/// Shows a party group's icon: a numbered icon (the number on the label, the frame sprite of
	/// the frame atlas), or from PARTY_GROUP_MONSTER_ICON_BASE on a monster's icon.
	/// </summary>
	public static void SetPartyGroupIcon(int iconId, UITexture texture, UISprite sprite, UILabel label, UIAtlas frameAtlas, UIAtlas iconAtlas = null)
	{
		bool isMonster = iconId >= PARTY_GROUP_MONSTER_ICON_BASE;
		if (texture != null)
		{
			texture.gameObject.SetActive(isMonster);
			if (isMonster)
			{
				SetMonsterIconTexture(iconId - PARTY_GROUP_MONSTER_ICON_BASE, texture);
			}
		}
		if (sprite != null)
		{
			sprite.atlas = isMonster && iconAtlas != null ? iconAtlas : frameAtlas;
			sprite.spriteName = isMonster ? "MonsterIconFrame_0" : "PartyGroupIcon";
		}
		if (label != null)
		{
			label.text = isMonster ? string.Empty : iconId.ToString();
		}
	}

	/// <summary>
	/// Shows the player's leader monster on the icon, with its border and awakened mark.
	/// </summary>
	public static void SetupLeaderIcon(GameObject icon, GameObject border, GameObject awaken)
	{
		userData user = masterDataManager.Instance.userDataInfo;
		if (user == null)
		{
			return;
		}
		SetMonsterIconTexture(user.LeaderMonsterId, icon != null ? icon.GetComponent<UITexture>() : null);
		monsterMasterData master = masterDataManager.Instance.getMonsterMasterData(user.LeaderMonsterId);
		SetMonsterBorderTexture(user.LeaderMonsterAwakend && master != null ? master.Attribute : 0,
			border != null ? border.GetComponent<UISprite>() : null,
			awaken != null ? awaken.GetComponent<UISprite>() : null,
			user.LeaderMonsterExUnlock);
	}

	//------------------------------------------------------------------
	// icon taps
	//------------------------------------------------------------------

	public static void SetMonsterCampCallback(bool useMonsterCamp)
	{
		s_useMonsterCamp = useMonsterCamp;
	}

	/// <summary>
	/// Whether a held icon opens the monster's information (and what to call instead).
	/// </summary>
	public static void SetMonsterInformationCallback(bool useInformation, Action<UIMonsterData> callback)
	{
		s_useMonsterInformation = useInformation;
		s_monsterInformationCallback = callback;
	}

	// A monster icon held (NGUI's press, through the icon's event trigger).
	private void _MonsterIconOnPress(UIMonsterData data)
	{
		if (isIgnoreIconCallbacks)
		{
			return;
		}
		if (monsterIconOnPress != null)
		{
			monsterIconOnPress(data);
		}
		else if (s_monsterInformationCallback != null)
		{
			s_monsterInformationCallback(data);
		}
		else if (s_useMonsterInformation && data != null)
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param["monster:userMonsterData"] = data.data;
			UIManager.ShowModal("ModalMonsterInformation", param);
		}
	}

	// A monster icon tapped.
	private void _MonsterIconOnClick(UIMonsterData data)
	{
		if (isIgnoreIconCallbacks)
		{
			return;
		}
		if (monsterIconOnTouch != null)
		{
			monsterIconOnTouch(data);
		}
		else if (s_useMonsterCamp && data != null)
		{
			monsterDataSelection = data;
			Dictionary<string, object> param = new Dictionary<string, object>();
			param["userMonsterData"] = data.data;
			UIManager.ChangeScreen("ScreenMonsterCamp", param);
		}
	}

	// The finger let go of a monster icon: taps count again.
	private void _MonsterIconOnRelease()
	{
		isIgnoreIconCallbacks = false;
	}

	//------------------------------------------------------------------
	// monster master look-ups
	//------------------------------------------------------------------

	/// <summary>
	/// The monster's last evolution (no further than maxStep steps on; 0: all the way).
	/// </summary>
	public static int GetLastEvolutionMonsterId(int monsterId, int maxStep = 0)
	{
		monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData(monsterId);
		int steps = 0;
		while (monster != null && monster.NextEvolveMonster != null && (maxStep <= 0 || steps < maxStep))
		{
			monster = monster.NextEvolveMonster;
			steps++;
		}
		return monster != null ? monster.MonsterId : monsterId;
	}

	/// <summary>
	/// The last evolution of the category (its highest step).
	/// </summary>
	public static int GetLastEvolutionMonsterIDByCategory(int monsterCategoryId)
	{
		MonsterTable.MonsterData last = MasterDataAssets.GetMonsterRecordsByCategory(monsterCategoryId).LastOrDefault();
		return last != null ? last.MonsterId : 0;
	}

	/// <summary>
	/// True when the player holds the monster and can evolve it now.
	/// </summary>
	public static bool IsMonsterCanEvolve(int monsterId)
	{
		return masterDataManager.Instance.userMonster.isEvolvable(monsterId);
	}

	/// <summary>
	/// True when a monster of the player evolves with the material (and can evolve).
	/// </summary>
	public static bool HasCanEvolveMonsterByMaterialId(int materialId)
	{
		monsterMasterData monster = masterDataManager.Instance.getMaterialMonsterMasterData(materialId);
		return monster != null && masterDataManager.Instance.userMonster.GetUserMonsterData(monster.MonsterId) != null;
	}

	/// <summary>
	/// The monster's HP at its highest level.
	/// </summary>
	public static int GetMonsterMaxHp(int monsterId)
	{
		monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData(monsterId);
		return monster != null ? CalcMonster.CalcHp(monster, monster.MaxLevel) : 0;
	}

	public static int GetMonsterMaxAtk(int monsterId)
	{
		monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData(monsterId);
		return monster != null ? CalcMonster.CalcAttack(monster, monster.MaxLevel) : 0;
	}

	/// <summary>
	/// The highest HP any monster reaches (the scale of the status bars).
	/// </summary>
	public int AllMonsterMaxHp
	{
		get { return Mathf.Max(1, masterDataManager.Instance.monsterMasterDataList.Values.Select(m => CalcMonster.CalcHp(m, m.MaxLevel)).DefaultIfEmpty(1).Max()); }
	}

	public int AllMonsterMaxAtk
	{
		get { return Mathf.Max(1, masterDataManager.Instance.monsterMasterDataList.Values.Select(m => CalcMonster.CalcAttack(m, m.MaxLevel)).DefaultIfEmpty(1).Max()); }
	}

	public static string GetTribeName(int tribe)
	{
		string name;
		return masterDataManager.Instance.monsterTribeName.TryGetValue(tribe, out name) ? name : string.Empty;
	}

	public static string GetGenderName(int gender)
	{
		return UIManager.LocalizeKey("MONSTER_GENDER_" + gender, string.Empty);
	}

	/// <summary>
	/// The action skill the evolved form of the monster learns last.
	/// </summary>
	public int GetSkillListEvoAfterLearnLast(int monsterId)
	{
		monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData(monsterId);
		if (monster == null)
		{
			return 0;
		}
		monsterMasterData evolved = monster.NextEvolveMonster ?? monster;
		int[] skills = { evolved.ActionSkillId3, evolved.ActionSkillId2, evolved.ActionSkillId1 };
		return skills.FirstOrDefault(s => s > 0);
	}

	/// <summary>
	/// True when the action skill's shape is the pattern's (puzzle shape, width and height).
	/// </summary>
	public bool CheckSamePattern(int skillId, EventSkillPatternData pattern)
	{
		MonsterActionSkillTable.MonsterActionSkillData skill = MasterDataAssets.GetMonsterActionSkillRecord(skillId);
		return skill != null && pattern != null && skill.PuzzleParam == pattern.PuzzleParam && skill.Width == pattern.Width && skill.Height == pattern.Height;
	}

	/// <summary>
	/// The monsters with an action skill of the pattern's shape.
	/// </summary>
	public List<int> GetMonsterListBySkillPattern(EventSkillPatternData pattern)
	{
		List<int> ids = new List<int>();
		foreach (monsterMasterData monster in masterDataManager.Instance.monsterMasterDataList.Values)
		{
			if (CheckSamePattern(monster.ActionSkillId1, pattern) || CheckSamePattern(monster.ActionSkillId2, pattern) || CheckSamePattern(monster.ActionSkillId3, pattern))
			{
				ids.Add(monster.MonsterId);
			}
		}
		return ids;
	}

	public static List<SynergyMonsterData> GetSynergyMonstersByTargetMonsterId(int monsterId)
	{
		List<SynergyMonsterData> list;
		return m_synergyMonsterDataList.TryGetValue(monsterId, out list) ? list : null;
	}

	//------------------------------------------------------------------
	// abilities
	//------------------------------------------------------------------

	/// <summary>
	/// True when the player's monster holds the ability: its hidden ability once unlocked, its EX
	/// ability once unlocked, its other abilities always.
	/// </summary>
	public static bool IsAbilityUnlocked(userMonsterData monster, int abilityId)
	{
		if (monster == null || abilityId <= 0)
		{
			return false;
		}
		monsterMasterData master = masterDataManager.Instance.getMonsterMasterData(monster.MonsterId);
		if (master != null && abilityId == master.SecretAbilityId1)
		{
			return monster.Unlock;
		}
		if (abilityId == monster.ExAbilityId || (master != null && abilityId == master.ExAbilityId))
		{
			return monster.ExUnlock;
		}
		if (monster.AbilityIdList != null && Array.IndexOf(monster.AbilityIdList, abilityId) >= 0)
		{
			return true;
		}
		return master != null && (abilityId == master.AbilityId || abilityId == master.RebirthAbilityId);
	}

	/// <summary>
	/// True when the monster gets the ability by being unlocked (awakened): its hidden ability.
	/// </summary>
	public static bool IsAbilityGetAtUnlocked(int abilityId, monsterMasterData monster)
	{
		return monster != null && abilityId > 0 && abilityId == monster.SecretAbilityId1;
	}

	/// <summary>
	/// What the ability adds to the monster's HP (kind POWER_UP) or attack (ATK_UP): its effect
	/// value (the arena's with useArena) when it is of that kind and fits the monster's attribute
	/// and tribe; else 0.
	/// </summary>
	public static int GetAbilityStetasUpValue(int monsterId, int abilityId, int kind, bool useArena = false)
	{
		AbilityTable.AbilityData ability = MasterDataAssets.GetAbilityRecord(abilityId);
		monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData(monsterId);
		if (ability == null || monster == null || ability.Type != kind)
		{
			return 0;
		}
		if ((ability.Attribute > 0 && ability.Attribute != monster.Attribute) || (ability.Tribe > 0 && ability.Tribe != monster.Tribe))
		{
			return 0;
		}
		return useArena ? ability.ArenaEffectValue : ability.EffectValue;
	}

	//------------------------------------------------------------------
	// seasonal monsters
	//------------------------------------------------------------------

	/// <summary>
	/// The seasonal monsters of each term (from the seasonal reply; null until it came).
	/// </summary>
	public Dictionary<SeasonalTerm, List<SeasonalMonsterCategory>> SeasonalDicByTerm { get; set; }

	/// <summary>
	/// The extra events (route episodes: their stage ids) of seasonal monster categories (from the
	/// seasonal reply).
	/// </summary>
	public Dictionary<int, int[]> SeasonalEpisodeStageIds { get; set; }

	/// <summary>
	/// True while seasonal monsters are in force.
	/// </summary>
	public bool IsSeasonalValid
	{
		get { return SeasonalDicByTerm != null && SeasonalDicByTerm.Count > 0; }
	}

	public bool IsSeasonal(int monsterCategoryId)
	{
		return SeasonalDicByTerm != null && SeasonalDicByTerm.Values.Any(list => list != null && list.Any(c => c.MonsterCategoryId == monsterCategoryId));
	}

	/// <summary>
	/// The seasonal form of a seasonal monster (its last evolution, at its highest level and
	/// souls, abilities unlocked), or null.
	/// </summary>
	public userMonsterData GetSeasonalMonsterData(userMonsterData monster)
	{
		monsterMasterData master = monster != null ? masterDataManager.Instance.getMonsterMasterData(monster.MonsterId) : null;
		if (master == null || !IsSeasonal(master.MonsterCategoryId))
		{
			return null;
		}
		monsterMasterData last = masterDataManager.Instance.getMonsterMasterData(GetLastEvolutionMonsterId(master.MonsterId)) ?? master;
		userMonsterData seasonal = userMonsterData.CreateUserMonsterData(last.MonsterId, last.MaxLevel, masterDataManager.Instance.getSoulLimit(last.MonsterId), true, last.ExAbilityId > 0);
		seasonal.UserMonsterId = monster.UserMonsterId;
		return seasonal;
	}

	/// <summary>
	/// The extra events of that kind the seasonal category has (stage ids), or null.
	/// </summary>
	public int[] GetSeasonalExEvent(int monsterCategoryId, SeasonalExInfo.TYPE type)
	{
		int[] stageIds;
		if (type == SeasonalExInfo.TYPE.EPISODE && SeasonalEpisodeStageIds != null && SeasonalEpisodeStageIds.TryGetValue(monsterCategoryId, out stageIds) && stageIds.Length > 0)
		{
			return stageIds;
		}
		return null;
	}

	//------------------------------------------------------------------
	// images
	//------------------------------------------------------------------

	private static Texture LoadImage(string folder, string name)
	{
		return AssetManager.LoadGameObject(folder + name, name, typeof(Texture), false) as Texture;
	}

	private static string MonsterImageName(int monsterId)
	{
		return "monster_" + monsterId.ToString("D4");
	}

	/// <summary>
	/// True when the monster's picture has been downloaded.
	/// </summary>
	public static bool IsMonsterImageExists(int monsterId)
	{
		return AssetManager.IsImageExists("Images/QuestMonster/" + MonsterImageName(monsterId));
	}

	/// <summary>
	/// The picture shown for a monster whose own is not there.
	/// </summary>
	public static Texture comDefaultMonsterTexture
	{
		get
		{
			if (s_defaultMonsterTexture == null)
			{
				s_defaultMonsterTexture = Resources.Load("Images/QuestMonster/" + MonsterImageName(0), typeof(Texture)) as Texture;
			}
			return s_defaultMonsterTexture;
		}
	}

	/// <summary>
	/// The monster's picture from the cache (id 0 and no texture when it is not there).
	/// </summary>
	public MonsterTexture GetMonsterTextureFromCache(int monsterId)
	{
		foreach (MonsterTexture cached in m_monsterTextureCache)
		{
			if (cached.id == monsterId)
			{
				return cached;
			}
		}
		return new MonsterTexture();
	}

	/// <summary>
	/// Puts the monster's picture on the UITexture and the material. A full picture (not isThumb,
	/// for a small view) is kept for GetMonsterTextureFromCache.
	/// </summary>
	public static void SetMonsterTexture(int monsterId, UITexture uiTexture, Material material = null, bool isThumb = false)
	{
		Texture texture = Instance.GetMonsterTextureFromCache(monsterId).tex;
		if (texture == null)
		{
			texture = LoadImage("Images/QuestMonster/", MonsterImageName(monsterId));
			if (texture != null && !isThumb)
			{
				List<MonsterTexture> list = Instance.m_monsterTextureCache;
				if (list.Count >= MONSTER_TEXTURE_CACHE_MAX)
				{
					list.RemoveAt(0);
				}
				Texture mask = LoadImage("Images/QuestMonster/", MonsterImageName(monsterId) + "_mask");
				list.Add(new MonsterTexture { id = monsterId, tex = texture, mask = mask });
			}
		}
		if (texture == null)
		{
			texture = comDefaultMonsterTexture;
		}
		if (uiTexture != null)
		{
			uiTexture.mainTexture = texture;
		}
		if (material != null)
		{
			material.mainTexture = texture;
		}
	}

	/// <summary>
	/// Puts the monster's icon on the UITexture and the material (id 0: the icon is hidden); false
	/// when the monster has no icon.
	/// </summary>
	public static bool SetMonsterIconTexture(int monsterId, UITexture uiTexture, Material material = null)
	{
		Texture texture = null;
		if (monsterId > 0 && !Instance.m_iconCache.TryGetValue(monsterId, out texture))
		{
			texture = LoadImage("Images/MonsterIcons/", "MonsterIcon_" + monsterId.ToString("D4"));
			if (texture != null)
			{
				Instance.m_iconCache[monsterId] = texture;
			}
		}
		if (uiTexture != null)
		{
			uiTexture.mainTexture = texture;
			uiTexture.enabled = texture != null;
		}
		if (material != null)
		{
			material.mainTexture = texture;
		}
		return texture != null;
	}

	/// <summary>
	/// SetMonsterIconTexture a frame later (the icon's object has been made first).
	/// </summary>
	public static IEnumerator SetMonsterIconTextureAsync(int monsterId, UITexture uiTexture, Material material)
	{
		yield return null;
		SetMonsterIconTexture(monsterId, uiTexture, material);
	}

	/// <summary>
	/// Puts one piece (sortId, counted from 1) of the monster's picture on the UITexture: the
	/// picture is cut in two columns and as many rows as its pieces take.
	/// </summary>
	public static void SetMonsterChunkPartTexture(int monsterId, int sortId, UITexture uiTexture)
	{
		if (uiTexture == null)
		{
			return;
		}
		SetMonsterTexture(monsterId, uiTexture);
		int pieces = Mathf.Max(MasterDataAssets.getMonsterChunkCount(monsterId), 1);
		int rows = (pieces + 1) / 2;
		int index = Mathf.Clamp(sortId - 1, 0, pieces - 1);
		float width = pieces > 1 ? 0.5f : 1.0f;
		float height = 1.0f / rows;
		uiTexture.uvRect = new Rect((index % 2) * width, 1.0f - height * (index / 2 + 1), width, height);
	}

	/// <summary>
	/// Shows a monster icon's border of the attribute (0: plain; an attribute for an awakened
	/// monster) and its awakened mark (EX for an EX-unlocked one).
	/// </summary>
	public static void SetMonsterBorderTexture(int attribute, UISprite border, UISprite awaken = null, bool exUnlock = false)
	{
		if (border != null)
		{
			border.spriteName = "MonsterIconFrame_" + attribute;
		}
		if (awaken != null)
		{
			awaken.gameObject.SetActive(attribute > 0 || exUnlock);
			awaken.spriteName = exUnlock ? "MonsterIconAwakenEx" : "MonsterIconAwaken";
		}
	}

	/// <summary>
	/// Puts the border of the attribute (MonsterIconFrame_N of the general icons) on a UITexture.
	/// </summary>
	public static void SetMonsterBorderTexture(int attribute, UITexture border)
	{
		if (border != null)
		{
			border.mainTexture = AssetManager.GetGeneralIcon("MonsterIconFrame_" + attribute);
		}
	}

	public static void SetMonsterBorderTexture(int attribute, GameObject border, GameObject awaken = null, bool exUnlock = false)
	{
		SetMonsterBorderTexture(attribute, border != null ? border.GetComponent<UISprite>() : null, awaken != null ? awaken.GetComponent<UISprite>() : null, exUnlock);
	}

	public static void SetEvolutionMaterialIconTexture(int materialId, UITexture uiTexture)
	{
		if (uiTexture != null)
		{
			uiTexture.mainTexture = LoadImage("Images/MaterialIcons/", "MaterialIcon_" + materialId.ToString("D4"));
		}
	}

	/// <summary>
	/// Puts the ability's icon (its IconId) on the UITexture.
	/// </summary>
	public static void SetAbilityIconTexture(int abilityId, UITexture uiTexture)
	{
		AbilityTable.AbilityData ability = MasterDataAssets.GetAbilityRecord(abilityId);
		if (uiTexture == null || ability == null)
		{
			return;
		}
		Texture texture;
		if (!Instance.m_abilityIconCache.TryGetValue(ability.IconId, out texture))
		{
			texture = LoadImage("Images/AbilityIcons/", "AbilityIcon_" + ability.IconId.ToString("D4"));
			Instance.m_abilityIconCache[ability.IconId] = texture;
		}
		uiTexture.mainTexture = texture;
	}

	/// <summary>
	/// Puts the action skill's icon (its IconId) on the UITexture, its icon text on the label.
	/// </summary>
	public static void SetSkillIconTexture(int skillId, UITexture uiTexture, UILabel label = null)
	{
		MonsterActionSkillTable.MonsterActionSkillData skill = MasterDataAssets.GetMonsterActionSkillRecord(skillId);
		if (skill == null)
		{
			return;
		}
		if (uiTexture != null)
		{
			Texture texture;
			if (!Instance.m_skillIconCache.TryGetValue(skill.IconId, out texture))
			{
				texture = LoadImage("Images/SkillIcons/", "SkillIcon_" + skill.IconId.ToString("D4"));
				Instance.m_skillIconCache[skill.IconId] = texture;
			}
			uiTexture.mainTexture = texture;
		}
		if (label != null)
		{
			label.text = skill.IconText;
		}
	}

	/// <summary>
	/// Shows the action skill's icon sprite (SkillIcon_N) and its icon text.
	/// </summary>
	public static void SetSkillIconTexture(int skillId, UISprite sprite, UILabel label = null)
	{
		MonsterActionSkillTable.MonsterActionSkillData skill = MasterDataAssets.GetMonsterActionSkillRecord(skillId);
		if (skill == null)
		{
			return;
		}
		if (sprite != null)
		{
			sprite.spriteName = "SkillIcon_" + skill.IconId;
		}
		if (label != null)
		{
			label.text = skill.IconText;
		}
	}

	/// <summary>
	/// Puts the action skill's puzzle shape on the UITexture.
	/// </summary>
	public static void SetSkillPatternIconTexture(int skillId, UITexture uiTexture)
	{
		SetSkillPatternTexture(skillId, uiTexture, false);
	}

	/// <summary>
	/// Puts the weapon skill's puzzle shape on the UITexture.
	/// </summary>
	public static void SetSkillPatternIconTexture(WeaponActionSkillMasterCache skill, UITexture uiTexture)
	{
		if (skill != null)
		{
			SetPatternTexture(skill.PuzzleParam, uiTexture, false);
		}
	}

	/// <summary>
	/// Puts the action skill's puzzle shape on the UITexture, lit (its _a image) when active.
	/// </summary>
	public static void SetSkillPatternTexture(int skillId, UITexture uiTexture, bool active)
	{
		MonsterActionSkillTable.MonsterActionSkillData skill = MasterDataAssets.GetMonsterActionSkillRecord(skillId);
		if (skill != null)
		{
			SetPatternTexture(skill.PuzzleParam, uiTexture, active);
		}
	}

	private static void SetPatternTexture(string pattern, UITexture uiTexture, bool active)
	{
		if (uiTexture == null || string.IsNullOrEmpty(pattern))
		{
			return;
		}
		uiTexture.mainTexture = AssetManager.LoadTexture("Images/SkillPatterns/" + pattern + (active ? "_a" : string.Empty), 1, 1, TextureFormat.RGBA32);
	}

	/// <summary>
	/// The tribe's icon (MonsterSpecies_N of the general icons).
	/// </summary>
	public static Texture GetTribeTexture(int tribe)
	{
		return AssetManager.GetGeneralIcon("MonsterSpecies_" + tribe);
	}

	public static void SetTribeTexture(int tribe, UITexture uiTexture)
	{
		if (uiTexture != null)
		{
			uiTexture.mainTexture = GetTribeTexture(tribe);
		}
	}

	/// <summary>
	/// Shows a soul seed: its rank (soul_seed_N), attribute and tribe.
	/// </summary>
	public static void SetSeedImage(int rank, int attribute, int tribe, UISprite seedSprite, UISprite attributeSprite = null, UITexture tribeTexture = null)
	{
		if (seedSprite != null)
		{
			seedSprite.spriteName = "soul_seed_" + rank;
		}
		SetAttributeSprite(attribute, attributeSprite);
		SetTribeTexture(tribe, tribeTexture);
	}

	/// <summary>
	/// Shows a soul berry: its rank (soul_berry_N), attribute and tribe.
	/// </summary>
	public static void SetBerryImage(int rank, int attribute, int tribe, UISprite berrySprite, UISprite attributeSprite = null, UITexture tribeTexture = null)
	{
		if (berrySprite != null)
		{
			berrySprite.spriteName = "soul_berry_" + rank;
		}
		SetAttributeSprite(attribute, attributeSprite);
		SetTribeTexture(tribe, tribeTexture);
	}

	/// <summary>
	/// Shows an evolution stone: its rank (evolve_stone_N) and tribe.
	/// </summary>
	public static void SetStoneImage(int rank, int tribe, UISprite stoneSprite, UITexture tribeTexture = null)
	{
		if (stoneSprite != null)
		{
			stoneSprite.spriteName = "evolve_stone_" + rank;
		}
		SetTribeTexture(tribe, tribeTexture);
	}

	/// <summary>
	/// Shows the platform the monster stands on, by its attribute and souls (SoulPlatform_A_G:
	/// grade 0 with no souls, 1 to 3 by the soul ranges); rarity 0 hides it.
	/// </summary>
	public static void SetMonsterSoulPlatform(int attribute, int souls, int rarity, UITexture platform)
	{
		if (platform == null)
		{
			return;
		}
		platform.gameObject.SetActive(rarity > 0);
		int grade = souls <= 0 ? 0 : (souls <= monsterMasterData.SOUL_RANGE_LV1 ? 1 : (souls <= monsterMasterData.SOUL_RANGE_LV2 ? 2 : 3));
		platform.mainTexture = AssetManager.GetGeneralIcon("SoulPlatform_" + attribute + "_" + grade);
	}

	/// <summary>
	/// Puts a monster's banner (Bnr_Monster_NNNN of the event banners; 0: the default) on the
	/// UITexture.
	/// </summary>
	public static void SetMonsterBannerTexture(int monsterId, UITexture uiTexture)
	{
		AssetManager.SetEventBannerTexture(uiTexture, monsterId > 0 ? "Bnr_Monster_" + monsterId.ToString("D4") : "Bnr_Monster_Default");
	}

	/// <summary>
	/// Puts a solo event's banner (Bnr_SoloEvent_N; 0: the default) on the UITexture.
	/// </summary>
	public static void SetSoloEventBannerTexture(int eventId, UITexture uiTexture)
	{
		AssetManager.SetEventBannerTexture(uiTexture, eventId > 0 ? "Bnr_SoloEvent_" + eventId : "Bnr_SoloEvent_Default");
	}

	//------------------------------------------------------------------
	// aura
	//------------------------------------------------------------------

	/// <summary>
	/// The aura effect the monster camp shows behind a monster (made once, then kept).
	/// </summary>
	public GameObject GetAuraEffectCache()
	{
		if (m_auraEffect == null)
		{
			m_auraEffect = UnityEngine.Object.Instantiate(AssetManager.LoadGameObject("Effects/UI/MonsterAuraCombo", string.Empty, typeof(GameObject), true, false, false, false, null)) as GameObject;
			m_auraEffect.transform.parent = transform;
		}
		return m_auraEffect;
	}

	/// <summary>
	/// Sets the aura for a monster of the player: its size, how strong (its level against its
	/// highest), whitened when awakened, coloured by its attribute.
	/// </summary>
	public void ConfigureMonsterAura(userMonsterData monster, monsterMasterData lastEvolution, MonsterAuraCombo aura = null)
	{
		monsterMasterData master = monster != null ? masterDataManager.Instance.getMonsterMasterData(monster.MonsterId) : null;
		if (master == null)
		{
			return;
		}
		float ratio = master.MaxLevel > 0 ? (float)monster.Level / master.MaxLevel : 0.0f;
		MonsterAuraCombo.AuraLevel level = ratio >= 1.0f ? MonsterAuraCombo.AuraLevel.Strongest
			: (ratio >= 0.75f ? MonsterAuraCombo.AuraLevel.Stronger : (ratio >= 0.5f ? MonsterAuraCombo.AuraLevel.Strong : MonsterAuraCombo.AuraLevel.Normal));
		SetAura(aura, master, level, monster.Unlock);
	}

	/// <summary>
	/// Sets the aura for a monster of the master data (as at its highest level).
	/// </summary>
	public void ConfigureMonsterAura(monsterMasterData monster, monsterMasterData lastEvolution, MonsterAuraCombo aura = null)
	{
		if (monster != null)
		{
			SetAura(aura, monster, MonsterAuraCombo.AuraLevel.Strongest, false);
		}
	}

	private void SetAura(MonsterAuraCombo aura, monsterMasterData monster, MonsterAuraCombo.AuraLevel level, bool awakened)
	{
		if (aura == null)
		{
			aura = GetAuraEffectCache().GetComponent<MonsterAuraCombo>();
		}
		if (aura == null)
		{
			return;
		}
		MonsterAuraCombo.AuraSize size = monster.Size >= 2 ? MonsterAuraCombo.AuraSize.Big : (monster.Size == 1 ? MonsterAuraCombo.AuraSize.Med : MonsterAuraCombo.AuraSize.Small);
		MonsterAuraCombo.AuraColor color = (MonsterAuraCombo.AuraColor)Mathf.Clamp(monster.Attribute - 1, 0, (int)MonsterAuraCombo.AuraColor.Purple);
		aura.SetAura(size, level, awakened ? MonsterAuraCombo.AwakenLevel.Hyper : MonsterAuraCombo.AwakenLevel.None, color);
	}

	/// <summary>
	/// Puts the aura's layers between the panels: behind the monster (over the background), in
	/// front of it, under the name label.
	/// </summary>
	public void ConfigureMonsterAuraDepth(UIPanel monsterPanel, UIPanel labelPanel, UIPanel backgroundPanel)
	{
		GameObject aura = GetAuraEffectCache();
		SetLayerQueue(aura, "Bottom", backgroundPanel != null ? backgroundPanel.startingRenderQueue + 1 : 0);
		SetLayerQueue(aura, "Middle", monsterPanel != null ? monsterPanel.startingRenderQueue - 1 : 0);
		SetLayerQueue(aura, "Front", labelPanel != null ? labelPanel.startingRenderQueue - 1 : 0);
	}

	private static void SetLayerQueue(GameObject aura, string layer, int queue)
	{
		Transform child = aura.transform.FindChild(layer);
		ParticleSystemSetRenderQueue setter = child != null ? child.GetComponent<ParticleSystemSetRenderQueue>() : null;
		if (setter != null && queue > 0)
		{
			setter.UpdateRenderQueue(queue, false);
		}
	}
}
