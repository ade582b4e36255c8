using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pieces of a monster (six, or four for an evolution), with one piece picked out when a
/// single piece is meant.
/// </summary>
public class WidgetMonsterPiece : UIBase
{
	/// <summary>
	/// Evolution: the six pieces of a monster; Trans: the four of a transfer.
	/// </summary>
	public enum PIECETYPE
	{
		Evolution = 0,
		Trans = 1,
	}

	[SerializeField]
	private GameObject[] m_pieceSets;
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
		PIECETYPE type = UIUtil.GetData<PIECETYPE>(m_data, "Type", PIECETYPE.Evolution);
		bool unique = UIUtil.GetData<bool>(m_data, "Unique", false);
		int uniqueId = UIUtil.GetData<int>(m_data, "UniqueID", 0);
		int monsterId = UIUtil.GetData<int>(m_data, "MonsterID", 0);
		MonsterManager.SetMonsterIconTexture(monsterId, m_monsterTexture);
		for (int i = 0; m_pieceSets != null && i < m_pieceSets.Length; i++)
		{
			GameObject set = m_pieceSets[i];
			UIUtil.SetActive(set, i == (int)type);
			if (set == null || i != (int)type)
			{
				continue;
			}
			// Each piece is lit when it is the one meant (or all are, without a single piece).
			int piece = 1;
			foreach (Transform t in set.transform)
			{
				t.gameObject.SetActive(!unique || piece == uniqueId);
				piece++;
			}
		}
	}
}
