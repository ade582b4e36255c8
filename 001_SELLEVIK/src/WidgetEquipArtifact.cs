/*
 * A window listing the artifact slots of a party. The slots come from one of two sources: the
 * BattleArtifactData array passed as "btAfDatas" (not the user's deck), or the user's own deck for
 * "partyIdx" from ArtifactManager. DataSetUp turns the source into ViewData entries, LoadParts
 * creates one ListPartEquipArtifact cell per entry once, and UpdateParts refreshes those cells
 * after the party edit modal closes. "isMulti" selects which button wrapper is shown and disables
 * both editing and refreshing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class WidgetEquipArtifact : UIWindow
{
	[SerializeField]
	private UITable m_listTable;
	[SerializeField]
	private GameObject wrapOtherDeckBtn;
	[SerializeField]
	private GameObject wrapMyDeckBtn;

	bool m_isMulti = false;

	bool m_isMyDeck = false;

	/// <summary>
	/// Number of slots built from either source; slots past the source's length are marked locked.
	/// </summary>
	const int equip_af_num_ = 4;

	// オトモパーティー切り替え画面から叩いた時のデータ
	BattleArtifactData[] m_btAfData = null;
	/// <summary>
	/// Stays -1 when "partyIdx" is absent; it is passed to GetUserArtifactDeck and to the party
	/// edit modal.
	/// </summary>
	int m_partyIdx = -1;

	/// <summary> 表示用データ </summary>
	List<ViewData> m_viewData = new List<ViewData>();

	List<ListPartEquipArtifact> m_listPartEquipArtifact = new List<ListPartEquipArtifact>();

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		// 基底クラスの処理
		base.Initialize(data, cb);

		// バトルアーティファクト
		m_btAfData = UIUtil.GetData<BattleArtifactData[]>(m_data, "btAfDatas", null);

		// 複数モードの場合
		m_isMulti = UIUtil.GetData<bool>(data, "isMulti", false);

		// パーティーインデックス
		m_partyIdx = UIUtil.GetData<int>(data, "partyIdx", -1);

		DataSetUp();

		LoadParts();

		UISetUp();
	}

	private void DataSetUp()
	{
		// Cleared first because DataSetUp runs again after the party edit modal closes.
		m_viewData.Clear();

		if (m_btAfData != null)
		{
			m_isMyDeck = false;	// マイデッキじゃないよ
			for (int i = 0; i < equip_af_num_; i++)
			{
				ViewData _viewData = new ViewData();
				// An index past the array is locked; a null or zero-id entry inside it stays an
				// unlocked empty slot with id and level 0.
				if (i >= m_btAfData.Length)
				{ // そもそも装備数超えてきた
					_viewData.IsLock = true;
				}
				else
				{
					if (m_btAfData[i] != null && m_btAfData[i].ArtifactId > 0)
					{
						_viewData.ArtifactId = m_btAfData[i].ArtifactId;
						_viewData.Level = m_btAfData[i].Level;
						_viewData.IsLock = false;
					}
				}
				m_viewData.Add(_viewData);
			}
		}
		else
		{
			m_isMyDeck = true;	// マイデッキだよ
			UserArtifactDeckData deckData = Singleton<ArtifactManager>.Instance.GetUserArtifactDeck(m_partyIdx);
			if (deckData == null)
			{
				// With no deck, the list stays empty, so LoadParts creates no cells.
				return;
			}
			UserArtifactData[] userData = deckData.RefUserArtifactDatas;
			for (int i = 0; i < equip_af_num_; i++)
			{
				ViewData _viewData = new ViewData();
				// A slot is also locked past the user's ArtifactSlotNum. For example, with 2
				// slots, indexes 2 and 3 are locked even if the deck holds data for them.
				if (i >= userData.Length || i >= masterDataManager.Instance.userDataInfo.ArtifactSlotNum)
				{ // そもそも装備数超えてきた or アイテム枠の上限を超えた
					_viewData.IsLock = true;
				}
				else
				{
					if (userData[i] != null && userData[i].ArtifactId > 0)
					{
						_viewData.ArtifactId = userData[i].ArtifactId;
						_viewData.Level = userData[i].Level;
						_viewData.IsLock = false;
					}
				}
				m_viewData.Add(_viewData);
			}
		}
	}

	/// <summary> 初めに1回だけ呼ぶ </summary>
	private void LoadParts()
	{
		// Cells are created once, each with its base depth set to the table widget's depth (0 if
		// the table has no UIWidget).
		int depth = 0;

		// サイズが大きすぎるコンテンツに対する対応
		UIWidget widget = m_listTable.GetComponent<UIWidget>();
		if (widget != null)
		{
			depth = widget.depth;
		}

		for (int i = 0; i < m_viewData.Count; i++)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data["slotIdx"] = i;
			data["lock"] = m_viewData[i].IsLock;
			data["artifact_id"] = m_viewData[i].ArtifactId;
			data["level"] = m_viewData[i].Level;
			data["isMyDeck"] = m_isMyDeck;
			UIBase cell = UIManager.LoadCommonWidget("ListPartEquipArtifact", data, m_listTable.transform);
			m_listPartEquipArtifact.Add((ListPartEquipArtifact)cell);
			// 除外するときはNameを振る必要がある
			cell.gameObject.name = i.ToString("D3");
			// 深度を下げる
			UIUtil.SetBaseDepth(cell.gameObject, depth);
		}

		// Lays out the cells after all of them have been added.
		m_listTable.Reposition();
	}

	private void UpdateParts()
	{
		// Multi mode skips the refresh; OnTapPartyEdit also returns early in that mode.
		if (m_isMulti == true)
		{
			return;
		}

		int idx = 0;
		// Cell i is updated from m_viewData[i], matching the slot order LoadParts used when
		// creating the cells.
		for (int i = 0; i < m_listPartEquipArtifact.Count; i++)
		{
			m_listPartEquipArtifact[idx].UpdateData(m_viewData[idx].IsLock, m_viewData[idx].ArtifactId, m_viewData[idx].Level);
			idx++;
		}

	}

	private void UISetUp()
	{
		// 複数モードの場合
		if(m_isMulti)
		{
			wrapOtherDeckBtn.SetActive(true);
			wrapMyDeckBtn.SetActive(false);
		}
		else
		{
			wrapOtherDeckBtn.SetActive(false);
			wrapMyDeckBtn.SetActive(true);
		}
	}
	#region UIEventInterface

	public void OnTapClose()
	{
		Hide();
	}

	public void OnTapPartyEdit()
	{
		if (m_isMulti)
		{
			return;
		}

		// モンスター編集開始 パラメータ初期化
		int mode = (int)WindowMonsterPartyEdit.EDIT_MODE.ARTIFACT;
		Dictionary<string, object> _data = new Dictionary<string, object>();
		_data.Add("CurrentEditParty", m_partyIdx);
		_data.Add("EditMonsterMode", mode);
		_data.Add("SaveImmediately", true);
		_data.Add("tabType", WindowMonsterPartyEdit.TAB_TYPE.ARTIFACT);

		
		// IsOtherUI stays set while the edit modal is open. Its close callback clears it, rebuilds
		// the view data and refreshes the existing cells.
		GestureManager.Instance.IsOtherUI = true;
		UIManager.ShowModal("WindowMonsterPartyEdit", _data, (data) =>
		                                          {
			GestureManager.Instance.IsOtherUI = false;
			DataSetUp();
			UpdateParts();
		});
	}

	#endregion
}

/// <summary>
/// Per-slot display values; a new instance is an unlocked empty slot with id 0 and level 0.
/// </summary>
public class ViewData
{
	private int _ArtifactId;
	public int ArtifactId { get { return _ArtifactId; } set { _ArtifactId = value; } }

	private int _Level;
	public int Level { get { return _Level; } set { _Level = value; } }

	private bool _IsLock;
	public bool IsLock { get { return _IsLock; } set { _IsLock = value; } }

	public ViewData()
	{
		_ArtifactId = 0;
		_Level = 0;
		_IsLock = false;
	}
}
