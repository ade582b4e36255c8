using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pieces of a monster with those the user holds lit.
/// </summary>
public class WidgetMonsterPieceR : UIBase
{
	[SerializeField]
	private GameObject[] m_pieces;
	[SerializeField]
	private UITexture m_monsterTexture;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		Setup();
	}

	protected override void OnUpdateData(Dictionary<string, object> data = null, Action<Dictionary<string, object>> callback = null)
	{
		Setup();
	}

	private void Setup()
	{
		MonsterManager.SetMonsterIconTexture(UIUtil.GetData<int>(m_data, "monsterId", 0), m_monsterTexture);
		List<int> held = UIUtil.GetData<List<int>>(m_data, "sortIdList", new List<int>());
		for (int i = 0; m_pieces != null && i < m_pieces.Length; i++)
		{
			// Pieces are numbered from 1 (their sort id).
			UIUtil.SetActive(m_pieces[i], held.Contains(i + 1));
		}
	}
}
