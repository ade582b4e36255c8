/*
 * Shows a notice for a world event stage: the boss's message and name in a slot chosen by
 * attribute, a star rating, and the evolution materials the stage drops. Initialize needs a
 * WorldEventInfo under "EventInfo". It first hides every sub-object, then SetData fills them from
 * that info and from QuestManager drop data. Closing goes through Hide, which does nothing during
 * a short lock that SetData starts. When the event carries the push flag, the first close that
 * gets past the lock swaps to a second panel, so a further Hide is needed to close.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class WindowAdventNewOrdeal : UIWindow
{
	/// <summary>
	/// Both passes in SetDropMaterials stop at this index of the drop list, so at most eight
	/// material icons are added.
	/// </summary>
	private const int MATERIAL_SHOW_MAX = 8;
	/// <summary>
	/// Seconds after SetData during which Hide returns without doing anything.
	/// </summary>
	private const float LOCKCHECKTIME = 0.3f;

	#region 変数

	private WorldEventInfo m_infoData;

	#region Inspector

	[SerializeField]
	private UILabel Reality;

	[SerializeField]
	private GameObject GetStone;

	[SerializeField]
	private UILabel[] BossMessages;

	[SerializeField]
	private UILabel[] MonsterNames;

	[SerializeField]
	private UIGrid DropMaterialGrid;

	[SerializeField]
	private UIGrid DropMaterialGrid2;

	[SerializeField]
	private GameObject PushedObject;

	[SerializeField]
	private GameObject MainObj;

	#endregion

	/// <summary>
	/// Set by SetData from the event's push flag. It is consumed by the first Hide that gets past
	/// the lock, which then shows PushedObject instead of closing.
	/// </summary>
	private bool m_pushReservedShow = false;
	/// <summary>
	/// True while CloseWaitLock is running.
	/// </summary>
	private bool m_closeLock = false;
	#endregion

	#region パブリック関数

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		if (data.ContainsKey("EventInfo"))
		{
			// Every label and grid is hidden before SetData, so only the slot that SetData picks
			// ends up visible.
			InitUI();
			m_pushReservedShow = false;

			m_infoData = (WorldEventInfo)data["EventInfo"];
			if (null != m_infoData)
			{
				SetData();
			}
		}
		else
		{
			Debug.LogWarning("EventInfoを渡してください");
			// Calls the base Hide directly, so this class's lock and push checks do not apply
			// here.
			base.Hide();
		}
	}

	#endregion

	#region プライベート関数

	private void SetData()
	{
		string monsterName = m_infoData.MonsterName;
		// Fallback slot for an attribute with no matching label, so BossMessages and MonsterNames
		// each need at least four entries.
		int motIndex = 3;

		// Attribute is 1-based. Attribute 2 gives slot 1, while Attribute 0 or a value past the
		// array keeps slot 3.
		int attVal = m_infoData.Attribute - 1; ;
		if (0 <= attVal && BossMessages.Length > attVal)
		{
			motIndex = attVal;
		}

		string bossMessage = QuestManager.Instance.GetBossMessage(m_infoData.WorldStageId);

		// MonsterNames is indexed by the same slot, so it must be at least as long as
		// BossMessages.
		BossMessages[motIndex].gameObject.SetActive(true);
		BossMessages[motIndex].text = UIUtil.ReplaceLine(bossMessage);
		MonsterNames[motIndex].gameObject.SetActive(true);
		MonsterNames[motIndex].text = monsterName;

		int realityValue = m_infoData.WorldStageType;

		string key = UIManager.LocalizeKey("REALITY_FREE", "★{0}");
		Reality.text = UIUtil.Format(key, realityValue);

		SetDropMaterials();

		if (m_infoData.PushRecivedFlg ) m_pushReservedShow = true;

		// For the next 0.3 seconds, a Hide call returns without closing.
		StartCoroutine(CloseWaitLock());
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_ABILITY_SIGN_KIN, false, false, 3);
	}

	private void SetDropMaterials()
	{
		List<DropMaterial> dropList = new List<DropMaterial>();
		List<DropItem> items = QuestManager.Instance.GetDropItemList(m_infoData.WorldStageId, 0);
		// Only MATERIAL drops are kept. Each one records whether MonsterManager reports an owned
		// monster that can evolve with it.
		for (int i = 0; i < items.Count; ++i)
		{
			if (items[i].Type == DropItem.DROPTYPE.MATERIAL)
			{
				int matId = items[i].IconID;
				bool has = MonsterManager.HasCanEvolveMonsterByMaterialId(matId);
				DropMaterial material = new DropMaterial(matId, has);
				dropList.Add(material);
			}
		}

		// GetStone appears only when there is at least one material, but both grids are shown
		// either way.
		if (dropList.Count > 0)
		{
			GetStone.SetActive(true);
		}
		DropMaterialGrid.gameObject.SetActive(true);
		DropMaterialGrid2.gameObject.SetActive(true);

		// Two passes put materials flagged HasMonster ahead of the rest. Both look only at the
		// first eight list entries, so with ten materials, entries nine and ten are never shown
		// even if flagged.
		for (int i = 0; i < dropList.Count; i++)
		{
			if (i >= MATERIAL_SHOW_MAX) 
			{
				break;
			}

			if (dropList[i].HasMonster)
			{
				AddMaterial(dropList[i].MaterialId, dropList[i].HasMonster);
			}
		}

		for (int i = 0; i < dropList.Count; i++)
		{
			if (i >= MATERIAL_SHOW_MAX) 
			{
				break;
			}

			if (!dropList[i].HasMonster)
			{
				AddMaterial(dropList[i].MaterialId, dropList[i].HasMonster);
			}
		}

		DropMaterialGrid.Reposition();
		DropMaterialGrid2.Reposition();
	}

	private void AddMaterial(int _materialId, bool _hasMonster)
	{
		GameObject go = null;
		var prm = new Dictionary<string, object>();
		prm.Add("HasMonster", _hasMonster);
		prm.Add("MaterialId", _materialId);
		go = UIManager.LoadCommonWidget("WindowAdventNewOrdealObject", prm).gameObject;

		// Fills the first grid up to its maxPerLine, then puts the rest in the second. With
		// maxPerLine 4 and six materials, four go to the first grid and two to the second.
		if (DropMaterialGrid.maxPerLine > DropMaterialGrid.GetChildList().Count)
		{
			NGUITools.AddChildWithoutInstantiate(DropMaterialGrid.gameObject, go);
		}
		else
		{
			NGUITools.AddChildWithoutInstantiate(DropMaterialGrid2.gameObject, go);
		}
	}

	/// <summary>
	/// Holds m_closeLock true for LOCKCHECKTIME seconds.
	/// </summary>
	private IEnumerator CloseWaitLock()
	{
		m_closeLock = true;
		yield return new WaitForSeconds(LOCKCHECKTIME);
		m_closeLock = false;
	}

	private void InitUI()
	{
		MainObj.SetActive(true);
		SetOffUI();
	}

	private void SetOffUI()
	{
		PushedObject.SetActive(false);
		GetStone.SetActive(false);

		DropMaterialGrid.gameObject.SetActive(false);
		DropMaterialGrid2.gameObject.SetActive(false);


		for (int i = 0; i < BossMessages.Length; ++i)
		{
			BossMessages[i].gameObject.SetActive(false);
		}

		for (int i = 0; i < MonsterNames.Length; ++i)
		{
			MonsterNames[i].gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Hides the notice contents and shows the pushed panel, leaving the window open.
	/// </summary>
	private void ShowPushReserved()
	{
		SetOffUI();
		MainObj.SetActive(false);
		PushedObject.SetActive(true);
	}

	public override void Hide()
	{
		// The lock is checked first, so during it neither the push panel nor the close happens.
		// The flag is cleared before the push panel is shown, so it appears only once.
		if (m_closeLock)
		{
			Debug.Log("Locking time");
			return;
		}

		if (m_pushReservedShow)
		{
			m_pushReservedShow = false;
			ShowPushReserved();
			return;
		}

        Debug.Log("Hiding new ordeal");
		base.Hide();
	}

	#endregion

	#region 内部クラス
	/// <summary>
	/// Pairs a material id with its owned-evolvable flag so the two display passes can sort on it.
	/// </summary>
	private struct DropMaterial
	{
		public int		MaterialId;
		public bool		HasMonster;

		public DropMaterial(int _materialId, bool _hasMonster)
		{
			MaterialId = _materialId;
			HasMonster = _hasMonster;
		}

	}
	#endregion
}
