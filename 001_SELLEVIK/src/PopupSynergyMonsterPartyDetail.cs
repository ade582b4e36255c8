/*
 * Shows the detail popup for one monster: a status widget, icon and frame, up to three action
 * skills, five ability boxes, a pickup mark and drop information. The monster comes either as
 * "UserMonsterData" in the data or as a "monsterID". For an id, the popup builds maxed-out data
 * for the last form in its evolution chain. User data, master data and the HP magnification are
 * cached lazily, and UpdateMonster clears those caches before redrawing with new data. When
 * "IsUseArenaMagnification" is true, HP is scaled by arena factors and the status widget receives
 * a custom record.
 */
using System.Collections.Generic;
using UnityEngine;

public class PopupSynergyMonsterPartyDetail : UIWindow
{
	private const int MaxSkillNum = 3;

	private const int MaxAbilityNum = 4;

	private const int RebirthAbilityPos = 3;

	public const string KEY_ARENA_BUFF = "IsUseArenaMagnification";

	[SerializeField]
	private GameObject StatusObj;

	[SerializeField]
	private UITexture MonsterIcon;

	[SerializeField]
	private UISprite MonsterIconAwaken;

	[SerializeField]
	private UISprite MonsterIconFrame;

	[SerializeField]
	private GameObject[] AbilityObj;

	[SerializeField]
	private GameObject[] AbilityPositions;

	[SerializeField]
	private UISprite PickupSprite;

	[SerializeField]
	private UILabel PickupLabel;

	[SerializeField]
	private UILabel DropTitleLabel;

	[SerializeField]
	private UILabel DropInfoLabel;

	[SerializeField]
	private UILabel Skill1Label;

	[SerializeField]
	private UILabel Skill2Label;

	[SerializeField]
	private UILabel Skill3Label;

	[SerializeField]
	private UILabel AbilityLabel;

	[SerializeField]
	private GameObject m_whereToFindObj;

	/// <summary>
	/// One entry per skill slot, built in Awake from the children SkillPattern0 to SkillPattern2.
	/// </summary>
	private SkillPattern[] SkillPatterns = new SkillPattern[3];

	/// <summary>
	/// Localized slot titles, filled in Awake and passed to SkillPattern.SetData by slot index.
	/// </summary>
	private string[] SkillNumStr = new string[3];

	private userMonsterData _UserMonsterData;

	private monsterMasterData _MonsterMasterData;

	/// <summary>
	/// Null means not looked up; it stays null when no arena factor applies, so Magnification
	/// returns 1 and checks again on the next read.
	/// </summary>
	private float? _Magnification;

	private int MonsterId
	{
		get
		{
			// With the "monsterID" path, UserMonsterData holds the final evolution, so this
			// returns that id rather than the id passed in.
			return (this.UserMonsterData != null) ? this.UserMonsterData.MonsterId : UIUtil.GetData<int>(this.m_data, "monsterID", 0);
		}
	}

	private bool IsArousal
	{
		get
		{
			// Without "UserMonsterData" the monster always counts as aroused; with it, the
			// "IsArousal" flag decides and defaults to false.
			return !this.m_data.ContainsKey("UserMonsterData") || UIUtil.GetData<bool>(this.m_data, "IsArousal", false);
		}
	}

	private bool IsUnlockExAbility
	{
		get
		{
			// Without user data, EX counts as unlocked whenever the master data has an EX ability
			// id; otherwise the user's ExUnlock flag is used.
			return (!this.m_data.ContainsKey("UserMonsterData")) ? (this.MonsterMasterData.ExAbilityId > 0) : this.UserMonsterData.ExUnlock;
		}
	}

	private userMonsterData UserMonsterData
	{
		get
		{
			// Read once and cached; when the key is absent, the maxed data from MaxMonsterData is
			// cached instead.
			if (this._UserMonsterData == null)
			{
				if (this.m_data.ContainsKey("UserMonsterData"))
				{
					this._UserMonsterData = UIUtil.GetData<userMonsterData>(this.m_data, "UserMonsterData", null);
				}
				else
				{
					this._UserMonsterData = this.MaxMonsterData;
				}
			}
			return this._UserMonsterData;
		}
	}

	private userMonsterData MaxMonsterData
	{
		get
		{
			// Follows EvolutionAfterID until it is 0; for example, 101 to 102 to 103, where 103
			// has no next form, ends at 103.
			int num = UIUtil.GetData<int>(this.m_data, "monsterID", 0);
			int num2 = 0;
			while (true)
			{
				monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(num);
				num2 = monsterMasterData.EvolutionAfterID;
				if (num2 == 0)
				{
					break;
				}
				num = num2;
			}
			monsterMasterData monsterMasterData2 = masterDataManager.Instance.getMonsterMasterData(num);
			// The result is built at the final form's MaxLevel and soul limit, with the EX flag
			// set when that form has an EX ability.
			return userMonsterData.CreateUserMonsterData(num, monsterMasterData2.MaxLevel, masterDataManager.Instance.getSoulLimit(num), true, monsterMasterData2.ExAbilityId > 0);
		}
	}

	private CustomMonsterData ArenaMonsterData
	{
		get
		{
			int hp = (int)((float)this.UserMonsterData.Hp * this.Magnification);
			return new CustomMonsterData(this.Tribe, this.HP, this.HP, this.Attack);
		}
	}

	private int Tribe
	{
		get
		{
			return this.UserMonsterData.Tribe;
		}
	}

	/// <summary>
	/// Level HP plus soul rise is scaled by Magnification and rounded up. Ability bonuses (stat
	/// type 1) from the base, secret, rebirth and soul abilities are summed, scaled by
	/// AbilityMagnification and rounded up separately. For example, 1000 at 1.5 gives 1500, bonus
	/// 101 at 0.5 gives 51, and the total is 1551.
	/// </summary>
	private int HP
	{
		get
		{
			int num = CalcMonster.CalcHp(this.UserMonsterData.MonsterId, this.UserMonsterData.Level);
			num += masterDataManager.Instance.getRiseHp(this.UserMonsterData.Souls, this.UserMonsterData.MonsterId);
			num = (int)Mathf.Ceil((float)num * this.Magnification);
			int num2 = 0;
			num2 += MonsterManager.GetAbilityStetasUpValue(this.UserMonsterData.MonsterId, this.MonsterMasterData.AbilityId, 1, this.IsUseArenaMagnification);
			// The secret ability counts only when aroused and unlocked for this monster.
			if (this.IsArousal && MonsterManager.IsAbilityUnlocked(this.UserMonsterData, this.MonsterMasterData.SecretAbilityId1))
			{
				num2 += MonsterManager.GetAbilityStetasUpValue(this.MonsterMasterData.MonsterId, this.MonsterMasterData.SecretAbilityId1, 1, this.IsUseArenaMagnification);
			}
			num2 += MonsterManager.GetAbilityStetasUpValue(this.MonsterMasterData.MonsterId, this.MonsterMasterData.RebirthAbilityId, 1, this.IsUseArenaMagnification);
			AbilityTable.AbilityData soulAbilityRecord = MasterDataAssets.GetSoulAbilityRecord(this.MonsterMasterData.SoulAbilityGroupId, this.UserMonsterData.Souls);
			if (soulAbilityRecord != null)
			{
				num2 += MonsterManager.GetAbilityStetasUpValue(this.MonsterMasterData.MonsterId, soulAbilityRecord.AbilityId, 1, this.IsUseArenaMagnification);
			}
			num2 = (int)Mathf.Ceil((float)num2 * this.AbilityMagnification);
			return num + num2;
		}
	}

	/// <summary>
	/// Uses the same ability sources as HP with stat type 2, but applies no arena scaling at any
	/// step.
	/// </summary>
	private int Attack
	{
		get
		{
			int num = CalcMonster.CalcAttack(this.UserMonsterData.MonsterId, this.UserMonsterData.Level);
			num += masterDataManager.Instance.getRiseAttack(this.UserMonsterData.Souls, this.UserMonsterData.MonsterId);
			num += MonsterManager.GetAbilityStetasUpValue(this.MonsterMasterData.MonsterId, this.MonsterMasterData.AbilityId, 2, false);
			if (this.IsArousal && MonsterManager.IsAbilityUnlocked(this.UserMonsterData, this.MonsterMasterData.SecretAbilityId1))
			{
				num += MonsterManager.GetAbilityStetasUpValue(this.MonsterMasterData.MonsterId, this.MonsterMasterData.SecretAbilityId1, 2, false);
			}
			num += MonsterManager.GetAbilityStetasUpValue(this.MonsterMasterData.MonsterId, this.MonsterMasterData.RebirthAbilityId, 2, false);
			AbilityTable.AbilityData soulAbilityRecord = MasterDataAssets.GetSoulAbilityRecord(this.MonsterMasterData.SoulAbilityGroupId, this.UserMonsterData.Souls);
			if (soulAbilityRecord != null)
			{
				num += MonsterManager.GetAbilityStetasUpValue(this.MonsterMasterData.MonsterId, soulAbilityRecord.AbilityId, 2, false);
			}
			return num;
		}
	}

	private monsterMasterData MonsterMasterData
	{
		get
		{
			if (this._MonsterMasterData == null)
			{
				// Cached on first read and cleared by UpdateMonster.
				this._MonsterMasterData = masterDataManager.Instance.getMonsterMasterData(this.MonsterId);
			}
			return this._MonsterMasterData;
		}
	}

	private bool IsUseArenaMagnification
	{
		get
		{
			return UIUtil.GetData<bool>(this.m_data, "IsUseArenaMagnification", false);
		}
	}

	private float Magnification
	{
		get
		{
			// The factor is looked up by rarity only in arena mode and only when the dictionary
			// has an entry for that rarity.
			if (!this._Magnification.HasValue && this.IsUseArenaMagnification && this.UserMonsterData != null && this.ArenaHpMagnificationDic != null && this.ArenaHpMagnificationDic.ContainsKey(this.UserMonsterData.Rarity))
			{
				this._Magnification = new float?(this.ArenaHpMagnificationDic[this.UserMonsterData.Rarity]);
			}
			return (!this._Magnification.HasValue) ? 1f : this._Magnification.Value;
		}
	}

	private float AbilityMagnification
	{
		get
		{
			// This ratio scales only the ability part of HP, never the level and soul part.
			return (!this.IsUseArenaMagnification) ? 1f : masterDataManager.Instance.arenaHpAbilityRatio;
		}
	}

	private Dictionary<int, float> ArenaHpMagnificationDic
	{
		get
		{
			return masterDataManager.Instance.arenaHpMagnificationDic;
		}
	}

	/// <summary>
	/// The child paths under "wrap" must exist; AbilityObj entries 0 to 3 are replaced by the found
	/// boxes.
	/// </summary>
	private void Awake()
	{
		Transform transform = base.transform.FindChild("wrap");
		for (int i = 0; i < 3; i++)
		{
			this.SkillPatterns[i] = new SkillPattern(transform.FindChild("NewSkill/SkillPattern" + i).gameObject);
		}
		for (int j = 0; j < 4; j++)
		{
			this.AbilityObj[j] = transform.FindChild("Ablity/Box_Ablity" + j).gameObject;
		}
		this.SkillNumStr[0] = UIManager.LocalizeKey("SKILLCOMPONENT_SKILL1", null);
		this.SkillNumStr[1] = UIManager.LocalizeKey("SKILLCOMPONENT_SKILL2", null);
		this.SkillNumStr[2] = UIManager.LocalizeKey("SKILLCOMPONENT_SKILL3", null);
	}

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		this.ShowUI();
	}

	/// <summary>
	/// Reuses the open window for another monster. It runs the base Initialize again with the
	/// stored callback and clears all three caches so every property rereads the new data. Skills
	/// are blacked out before ShowUI repaints them.
	/// </summary>
	public void UpdateMonster(Dictionary<string, object> data)
	{
		base.gameObject.SetActive(true);
		base.Initialize(data, this.m_callback);
		this._UserMonsterData = null;
		this._MonsterMasterData = null;
		this._Magnification = null;
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_DIALOG_OPEN, false, false, 3);
		for (int i = 0; i < 3; i++)
		{
			this.SkillPatterns[i].BlackOut();
		}
		this.ShowUI();
	}

	private void ShowUI()
	{
		// Stops early and leaves the widgets as they were.
		if (this.UserMonsterData == null)
		{
			return;
		}
		if (this.MonsterMasterData == null)
		{
			return;
		}
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("UserMonsterData", this.UserMonsterData);
		WidgetMonsterStatus widgetMonsterStatus = (WidgetMonsterStatus)UIManager.LoadCommonWidget("UIWidgets/WidgetMonsterStatus", dictionary, this.StatusObj.transform, true);
		// The widget is first loaded with the plain user data; in arena mode, "CustomMD" is added
		// to the same dictionary and the widget is updated again.
		if (this.IsUseArenaMagnification)
		{
			dictionary.Add("CustomMD", this.ArenaMonsterData);
			widgetMonsterStatus.UpdateData(dictionary, null);
		}
		MonsterManager.SetMonsterIconTexture(this.MonsterId, this.MonsterIcon);
		// Attribute 0 is passed for the frame when the monster is not aroused.
		MonsterManager.SetMonsterBorderTexture(this.IsArousal ? this.MonsterMasterData.Attribute : 0, this.MonsterIconFrame, this.MonsterIconAwaken, this.IsUnlockExAbility);
		int[] array = new int[]
		{
			this.MonsterMasterData.ActionSkillId1,
			this.MonsterMasterData.ActionSkillId2,
			this.MonsterMasterData.ActionSkillId3
		};
		for (int i = 0; i < 3; i++)
		{
			// A skill id of 0 marks an empty slot, which is blacked out.
			if (array[i] == 0)
			{
				this.SkillPatterns[i].BlackOut();
			}
			else
			{
				actionSkillMasterData actionSkillMasterData = masterDataManager.Instance.getActionSkillMasterData(array[i]);
				this.SkillPatterns[i].SetData(actionSkillMasterData, this.SkillNumStr[i]);
				this.SkillPatterns[i].ActiveTrue();
			}
		}
		iTween.StopByName(base.gameObject, "aaa");
		// Box indexes are 0 evolution, 1 soul, 2 arousal, 3 rebirth and 4 EX; array3 records which
		// boxes got real data so the rest get placeholders below.
		int num = 5;
		BoxAbility[] array2 = new BoxAbility[num];
		for (int j = 0; j < num; j++)
		{
			array2[j] = new BoxAbility(this.AbilityObj[j]);
		}
		bool[] array3 = new bool[num];
		for (int k = 0; k < num; k++)
		{
			array3[k] = false;
		}
		if (this.MonsterMasterData.AbilityId > 0)
		{
			array3[0] = true;
			array2[0].SetEvolAbility(this.MonsterMasterData.AbilityId, this.MonsterMasterData.EvolutionAfterID);
		}
		AbilityTable.AbilityData soulAbilityMasterData = masterDataManager.Instance.getSoulAbilityMasterData(this.MonsterMasterData.SoulAbilityGroupId, this.UserMonsterData.Souls);
		if (soulAbilityMasterData != null && soulAbilityMasterData.AbilityId > 0)
		{
			array3[1] = true;
			array2[1].SetSoulAbility(this.MonsterMasterData, this.UserMonsterData.Souls);
		}
		if (this.IsArousal && this.MonsterMasterData.SecretAbilityId1 > 0)
		{
			array3[2] = true;
			array2[2].SetArousalAbility(this.MonsterId, this.MonsterMasterData.SecretAbilityId1, false);
		}
		// The rebirth id comes from any record in the category, so box 3 shows even when this form
		// has no rebirth ability of its own.
		int rebirthAbilityByMonsterId = this.GetRebirthAbilityByMonsterId();
		if (rebirthAbilityByMonsterId > 0)
		{
			array2[3].SetRebirthAbility(this.MonsterMasterData);
		}
		if (this.IsUnlockExAbility && this.MonsterMasterData.ExAbilityId > 0)
		{
			array3[4] = true;
			array2[4].SetExAbility(this.MonsterMasterData, this.MonsterMasterData.ExAbilityId);
		}
		// Placeholders are -1 for evolution, soul level 1 for soul, -1 for arousal, and the user's
		// own ExAbilityId for EX.
		if (!array3[0])
		{
			array2[0].SetEvolAbility(-1, this.MonsterMasterData.EvolutionAfterID);
		}
		if (!array3[1])
		{
			array2[1].SetSoulAbility(this.MonsterMasterData, 1);
		}
		if (!array3[2])
		{
			array2[2].SetArousalAbility(this.MonsterId, -1, false);
		}
		if (!array3[4])
		{
			array2[4].SetExAbility(this.MonsterMasterData, this.UserMonsterData.ExAbilityId);
		}
		// With no rebirth ability in the category, box 3 is hidden and the boxes move to the
		// positions listed in AbilityPositions.
		if (rebirthAbilityByMonsterId == 0)
		{
			array2[3].SetActive(false);
			for (int l = 0; l < this.AbilityPositions.Length; l++)
			{
				this.AbilityObj[l].transform.localPosition = this.AbilityPositions[l].transform.localPosition;
			}
		}
		// The data must carry "isPickuped" as a bool, because the direct index and cast throw
		// otherwise.
		if ((bool)this.m_data["isPickuped"])
		{
			this.PickupSprite.gameObject.SetActive(true);
		}
		else
		{
			this.PickupSprite.gameObject.SetActive(false);
		}
		// Each label is re-localized from its own text key on every render.
		this.PickupLabel.text = UIManager.LocalizeKey(this.PickupLabel.textKey, null);
		this.DropTitleLabel.text = UIManager.LocalizeKey(this.DropTitleLabel.textKey, null);
		this.Skill1Label.text = UIManager.LocalizeKey(this.Skill1Label.textKey, null);
		this.Skill2Label.text = UIManager.LocalizeKey(this.Skill2Label.textKey, null);
		this.Skill3Label.text = UIManager.LocalizeKey(this.Skill3Label.textKey, null);
		this.AbilityLabel.text = UIManager.LocalizeKey(this.AbilityLabel.textKey, null);
		// The drop section shows only when the master data flag is set.
		if (masterDataManager.Instance.synergyMonsterWhereToFindFlg)
		{
			this.m_whereToFindObj.SetActive(true);
			this.DropInfoLabel.text = this.GetDropInfoText(this.MonsterId);
		}
		else
		{
			this.m_whereToFindObj.SetActive(false);
		}
	}

	/// <summary>
	/// Finds the category member at evolution step 1 (the last one if there are several) and reads
	/// its dropPosition bit flags. It scans bits 16 down to 0 and uses only the highest set bit;
	/// for example, 6 has bits 1 and 2 set, so MONSTER_DROP_TYPE_2 is used. A value of zero or
	/// below, or no step-1 member, gives the error text; if no bit from 0 to 16 is set, the result
	/// is empty.
	/// </summary>
	public string GetDropInfoText(int monsterId)
	{
		int num = 0;
		int monsterId2 = 0;
		string text = string.Empty;
		int monsterCategoryId = masterDataManager.Instance.getMonsterMasterData(monsterId).MonsterCategoryId;
		List<monsterMasterData> monsterMasterDataListByMonsterCategoryId = masterDataManager.Instance.getMonsterMasterDataListByMonsterCategoryId(monsterCategoryId);
		foreach (monsterMasterData current in monsterMasterDataListByMonsterCategoryId)
		{
			if (current.EvolutionStep == 1)
			{
				num = current.dropPosition;
				monsterId2 = current.MonsterId;
			}
		}
		if (num <= 0)
		{
			return UIManager.LocalizeKey("MONSTER_DROP_TYPE_ERROR", null);
		}
		for (int i = 16; i >= 0; i--)
		{
			if ((num & 1 << i) != 0)
			{
				text = UIManager.LocalizeKey("MONSTER_DROP_TYPE_" + i, null);
				// The stage drop types are formatted with the area and stage name of the first
				// drop stage; if there is no drop stage, the error text is returned instead.
				if (i == 1 || i == 2)
				{
					List<UserStageData> monsterDropStages = QuestManager.Instance.GetMonsterDropStages(monsterId2);
					if (monsterDropStages.Count > 0)
					{
						int areaId = monsterDropStages[0].StageId;
						text = UIUtil.Format(text, new object[]
						{
							QuestManager.Instance.GetAreaName(areaId),
							monsterDropStages[0].StageName
						});
					}
					else
					{
						Debug.LogWarning("No stage drop monster");
						text = UIManager.LocalizeKey("MONSTER_DROP_TYPE_ERROR", null);
					}
				}
				break;
			}
		}
		return text;
	}

	/// <summary>
	/// Returns the first positive RebirthAbilityId among the category's records, or 0 when there is
	/// none or no master data.
	/// </summary>
	private int GetRebirthAbilityByMonsterId()
	{
		if (this.MonsterMasterData == null)
		{
			return 0;
		}
		int result = 0;
		List<MonsterTable.MonsterData> monsterRecordsByCategory = MasterDataAssets.GetMonsterRecordsByCategory(this.MonsterMasterData.MonsterCategoryId);
		foreach (MonsterTable.MonsterData current in monsterRecordsByCategory)
		{
			if (current.RebirthAbilityId > 0)
			{
				result = current.RebirthAbilityId;
				break;
			}
		}
		return result;
	}

	public override void Hide()
	{
		// The close sound plays before the base Hide runs.
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_DIALOG_CLOSE, false, false, 3);
		base.Hide();
	}
}
