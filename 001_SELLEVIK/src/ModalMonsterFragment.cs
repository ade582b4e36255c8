using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The monster pieces got (the ModalMonsterPiece window): shows each piece of the list in turn
/// (its monster with that piece lit, its name and count) until a tap or a while passes; then, for
/// each monster whose pieces the list completed, the monster get animation. A skip shows no more
/// pieces and returns "isSkipAnim". At the end the callback of Init or SetAnimCallBack is called
/// and the window closes.
/// </summary>
public class ModalMonsterFragment : UIWindow
{
	[SerializeField] private Transform m_pieceRoot;
	[SerializeField] private UILabel m_nameLabel;
	[SerializeField] private UILabel m_numLabel;
	[SerializeField] private float m_showSeconds = 1.2f;

	private List<ResultItem> m_items = new List<ResultItem>();
	private Action m_animCallback;
	private GameObject m_pieceObj;
	private bool m_tapped;
	private bool m_skip;

	public void Init(List<ResultItem> items, Action animCallback = null)
	{
		m_items = items ?? new List<ResultItem>();
		if (animCallback != null)
		{
			m_animCallback = animCallback;
		}
		StopAllCoroutines();
		StartCoroutine(PlayPieces());
	}

	public void SetAnimCallBack(Action animCallback)
	{
		m_animCallback = animCallback;
	}

	private IEnumerator PlayPieces()
	{
		List<int> completed = new List<int>();
		foreach (ResultItem item in m_items)
		{
			MonsterChunkTable.MonsterChunkData chunk = MasterDataAssets.GetMonsterChunkRecord(item.AssetId);
			if (chunk == null)
			{
				continue;
			}
			if (!m_skip)
			{
				ShowPiece(chunk, item.Num);
				m_tapped = false;
				float end = Time.realtimeSinceStartup + m_showSeconds;
				while (!m_tapped && Time.realtimeSinceStartup < end)
				{
					yield return null;
				}
			}
			if (!completed.Contains(chunk.MonsterId) && Singleton<StageResultManager>.Instance.CompleteMonsterChunk(chunk.MonsterId, m_items))
			{
				completed.Add(chunk.MonsterId);
			}
		}

		foreach (int monsterId in completed)
		{
			bool closed = false;
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("MonsterBaseId", monsterId);
			param.Add("SoulNum", 1);
			UIManager.ShowModalNoBgmFade("ModalMonsterGetAnimation", param, delegate
			{
				closed = true;
			});
			while (!closed)
			{
				yield return null;
			}
		}

		if (m_skip)
		{
			AddToReturnData("isSkipAnim", true);
		}
		Action callback = m_animCallback;
		m_animCallback = null;
		if (callback != null)
		{
			callback();
		}
		Hide();
	}

	private void ShowPiece(MonsterChunkTable.MonsterChunkData chunk, int num)
	{
		if (m_pieceObj != null)
		{
			Destroy(m_pieceObj);
		}
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("MonsterID", chunk.MonsterId);
		param.Add("Unique", true);
		param.Add("UniqueID", chunk.SortId);
		m_pieceObj = UIManager.LoadCommonWidget("WidgetMonsterPiece", param, m_pieceRoot).gameObject;
		if (m_nameLabel != null)
		{
			m_nameLabel.text = QuestManager.Instance.GetChunkLabel(chunk.MonsterId, chunk.SortId);
		}
		if (m_numLabel != null)
		{
			m_numLabel.text = "x" + num;
		}
	}

	/// <summary>
	/// A tap shows the next piece at once.
	/// </summary>
	public void OnTap()
	{
		m_tapped = true;
	}

	public void OnSkip()
	{
		m_skip = true;
		m_tapped = true;
	}
}
