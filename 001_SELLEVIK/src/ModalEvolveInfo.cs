using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The evolution info window (the PopupEvolveInfo window): for the player's monster
/// (data["userMonsterId"]) or the monster a material is (data["materialId"]), the materials its
/// evolution takes with how many the player holds, and the orbs it costs. When it can evolve,
/// "evolve" goes to the monster camp with it; otherwise "quest" goes to a stage that drops the
/// first material still lacking (through data["QuestCallback"] when the opener has to finish
/// first). A change of screen returns "EvolveInfoChangeScreen"; closing calls data["cancelCb"].
/// </summary>
public class ModalEvolveInfo : UIWindow
{
	private const int MATERIAL_MAX = 5;

	[SerializeField] private UILabel m_nameLabel;
	[SerializeField] private UITexture m_monsterIcon;
	[SerializeField] private UILabel m_orbLabel;
	[SerializeField] private UITexture[] m_materialIcons = new UITexture[MATERIAL_MAX];
	[SerializeField] private UILabel[] m_materialLabels = new UILabel[MATERIAL_MAX];
	[SerializeField] private GameObject m_evolveButton;
	[SerializeField] private GameObject m_questButton;

	/// <summary>
	/// The item list the window was opened from (it stays locked while the window is up).
	/// </summary>
	public ModalItemList Parent { get; set; }

	private userMonsterData m_userMonster;
	private monsterMasterData m_monster;
	private int m_lackingMaterialMonsterId;
	private Action<Action, Action> m_questCallback;
	private Action m_cancelCallback;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_questCallback = UIUtil.GetData<Action<Action, Action>>(data, "QuestCallback", null);
		m_cancelCallback = UIUtil.GetData<Action>(data, "cancelCb", null);

		int userMonsterId = UIUtil.GetData(data, "userMonsterId", 0);
		if (userMonsterId > 0)
		{
			m_userMonster = masterDataManager.Instance.userMonster.getMonsterData(userMonsterId);
			if (m_userMonster != null)
			{
				m_monster = masterDataManager.Instance.getMonsterMasterData(m_userMonster.MonsterId);
			}
		}
		else
		{
			m_monster = masterDataManager.Instance.getMaterialMonsterMasterData(UIUtil.GetData(data, "materialId", 0));
		}

		if (m_monster == null)
		{
			SetShown(m_evolveButton, false);
			SetShown(m_questButton, false);
			return;
		}
		if (m_nameLabel != null)
		{
			m_nameLabel.text = m_monster.MonsterName;
		}
		if (m_monsterIcon != null)
		{
			MonsterManager.SetMonsterIconTexture(m_monster.MonsterId, m_monsterIcon);
		}
		ShowEvolution(FindEvolution(m_monster.MonsterId));
	}

	private static MonsterEvolutionTable.MonsterEvolutionData FindEvolution(int monsterId)
	{
		MonsterEvolutionTable table = DataAssetManager.Instance.GetTable("MonsterEvolutionTable") as MonsterEvolutionTable;
		if (table == null)
		{
			return null;
		}
		foreach (MonsterEvolutionTable.MonsterEvolutionData row in table.GetAllData)
		{
			if (row.MonsterId == monsterId)
			{
				return row;
			}
		}
		return null;
	}

	/// <summary>
	/// Fills the material rows ("held / needed") and notes the first material the player lacks.
	/// </summary>
	private void ShowEvolution(MonsterEvolutionTable.MonsterEvolutionData row)
	{
		int[] ids = row != null ? new int[] { row.MaterialId1, row.MaterialId2, row.MaterialId3, row.MaterialId4, row.MaterialId5 } : new int[0];
		int[] nums = row != null ? new int[] { row.MaterialNum1, row.MaterialNum2, row.MaterialNum3, row.MaterialNum4, row.MaterialNum5 } : new int[0];
		m_lackingMaterialMonsterId = 0;
		for (int i = 0; i < MATERIAL_MAX; i++)
		{
			bool used = i < ids.Length && ids[i] > 0 && nums[i] > 0;
			UITexture icon = i < m_materialIcons.Length ? m_materialIcons[i] : null;
			UILabel label = i < m_materialLabels.Length ? m_materialLabels[i] : null;
			if (icon != null)
			{
				icon.gameObject.SetActive(used);
			}
			if (label != null)
			{
				label.gameObject.SetActive(used);
			}
			if (!used)
			{
				continue;
			}
			monsterMasterData material = masterDataManager.Instance.getMaterialMonsterMasterData(ids[i]);
			int held = HeldMaterial(ids[i]);
			if (icon != null && material != null)
			{
				MonsterManager.SetMonsterIconTexture(material.MonsterId, icon);
			}
			if (label != null)
			{
				label.text = held + "/" + nums[i];
			}
			if (held < nums[i] && m_lackingMaterialMonsterId == 0 && material != null)
			{
				m_lackingMaterialMonsterId = material.MonsterId;
			}
		}
		if (m_orbLabel != null)
		{
			m_orbLabel.text = row != null ? row.NeedOrb.ToString() : string.Empty;
		}
		SetShown(m_evolveButton, m_userMonster != null && MonsterManager.IsMonsterCanEvolve(m_userMonster.MonsterId));
		SetShown(m_questButton, GetQuestStageId() > 0);
	}

	private static int HeldMaterial(int materialId)
	{
		int held = 0;
		foreach (userMaterialData material in masterDataManager.Instance.userMonster.materialDataList)
		{
			if (material.MaterialId == materialId || material.MaterialCode == materialId)
			{
				held += material.MaterialNum;
			}
		}
		return held;
	}

	/// <summary>
	/// The first stage that drops the lacking material (for a material alone, the material itself).
	/// </summary>
	private int GetQuestStageId()
	{
		int dropMonsterId = m_lackingMaterialMonsterId;
		if (dropMonsterId == 0 && m_userMonster == null && m_monster != null)
		{
			dropMonsterId = m_monster.MonsterId;
		}
		if (dropMonsterId == 0)
		{
			return 0;
		}
		List<UserStageData> stages = QuestManager.Instance.GetMonsterDropStages(dropMonsterId);
		return stages.Count > 0 ? stages[0].StageId : 0;
	}

	public void OnTapEvolve()
	{
		if (m_userMonster == null)
		{
			return;
		}
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("userMonsterData", m_userMonster);
		ChangeScreen("ScreenMonsterCamp", param);
	}

	public void OnTapQuest()
	{
		int stageId = GetQuestStageId();
		if (stageId <= 0)
		{
			return;
		}
		Action goQuest = delegate()
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("JumpToLevel", stageId);
			ChangeScreen("ScreenWorldMap", param);
		};
		if (m_questCallback != null)
		{
			m_questCallback(goQuest, null);
			Hide();
		}
		else
		{
			goQuest();
		}
	}

	private void ChangeScreen(string screen, Dictionary<string, object> param)
	{
		AddToReturnData("EvolveInfoChangeScreen", true);
		if (Parent != null)
		{
			Parent.Hide();
		}
		Hide();
		UIManager.ChangeScreen(screen, param);
	}

	public void OnTapClose()
	{
		if (m_cancelCallback != null)
		{
			m_cancelCallback();
		}
		Hide();
	}

	private static void SetShown(GameObject go, bool shown)
	{
		if (go != null)
		{
			go.SetActive(shown);
		}
	}
}
