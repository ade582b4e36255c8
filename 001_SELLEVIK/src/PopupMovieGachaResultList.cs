using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The draws of a movie gacha to choose from (the gacha's last results), one ball part
/// (ListPartMovieGachaResult) each: the balls up to the one opened last ("OpenedIndex") show their
/// monster; choosing a monster asks to take it (PopupMovieGachaConfirm), and taking it closes the
/// list back to the monsters ("ReturnToMonsterTop"). A ball whose monster is too rare to open in
/// the list closes it with that draw, for the machine to reveal.
/// </summary>
public class PopupMovieGachaResultList : UIWindow
{
	[SerializeField]
	private ScrollViewSystem m_viewSystem;

	private int m_selectIndex = -1;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_selectIndex = -1;
		int openedIndex = UIUtil.GetData<int>(data, "OpenedIndex", -1);

		List<GachaResult> results = masterDataManager.Instance.gachaData.m_gachaResultList;
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		for (int i = 0; i < results.Count; i++)
		{
			bool overlap = false;
			for (int j = 0; j < i; j++)
			{
				overlap |= results[j].m_hitMonsterId == results[i].m_hitMonsterId;
			}
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("PopupMovieGachaResultList", this);
			param.Add("GachaResult", results[i]);
			param.Add("ListIndex", i);
			param.Add("isOverlap", overlap);
			param.Add("isOpened", i <= openedIndex);
			list.Add(param);
		}
		m_viewSystem.Init();
		m_viewSystem.SetData("ListPartMovieGachaResult", list, null, true);
	}

	public int GetSelectIndex()
	{
		return m_selectIndex;
	}

	/// <summary>
	/// The player chose the monster of the ball: asks whether to take it.
	/// </summary>
	public void OnSelectMonster(int index)
	{
		m_selectIndex = index;
		foreach (ScrollViewSystem.PoolObject pool in m_viewSystem.ObjectList)
		{
			ListPartMovieGachaResult part = pool.MyGameObject.GetComponent<ListPartMovieGachaResult>();
			if (part != null && (int)pool.Data["ListIndex"] != index)
			{
				part.OnUnselect();
			}
		}
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("GachaThemeId", UIUtil.GetData<int>(m_data, "GachaThemeId", -1));
		param.Add("SelectedMonster", masterDataManager.Instance.gachaData.m_gachaResultList[index]);
		param.Add("PopupMovieGachaResultList", this);
		param.Add("SelectedIndex", index);
		param.Add("NextReplayText", UIUtil.GetData<string>(m_data, "NextReplayText", string.Empty));
		UIManager.ShowModal("PopupMovieGachaConfirm", param);
	}

	/// <summary>
	/// The chosen monster was taken: back to the monsters.
	/// </summary>
	public void MovieGachaFinish()
	{
		AddToReturnData("ReturnToMonsterTop", true);
		Hide();
	}

	/// <summary>
	/// Closes the list with the draw of the ball for the machine to reveal, and the ball as the
	/// one opened last.
	/// </summary>
	public void ModalHide(int index)
	{
		GachaResult result = masterDataManager.Instance.gachaData.m_gachaResultList[index];
		bool isNew = result.GetIconType(result.m_actionType, AssetData.CATEGORY.NONE) == GachaResult.ResultIconType.NEW;
		AddToReturnData("GachaResult", result);
		AddToReturnData("AddSoul", result.m_hitMonsterSoul);
		AddToReturnData("MaxSoul", result.m_userMonsterSoul);
		AddToReturnData("FixedFlag", result.m_fixedFlag);
		AddToReturnData("AnimType", isNew ? ScreenGachaMachineMain.AnimType.New : ScreenGachaMachineMain.AnimType.Soul);
		AddToReturnData("OpenedIndex", index);
		Hide();
	}
}
