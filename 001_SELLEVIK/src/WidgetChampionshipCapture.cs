using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The championship's strategy page: the advice for today's league, asked of the advice API
/// ({title, text, monsterIds}), its recommended monsters shown as icons; data["InitializeFinish"]
/// runs once it is filled (or the advice could not be had).
/// </summary>
public class WidgetChampionshipCapture : UICommonWidget
{
	[SerializeField] private UILabel m_titleLabel;
	[SerializeField] private UILabel m_textLabel;
	[SerializeField] private UITexture[] m_monsterIcons = new UITexture[0];

	private Action m_initializeFinish;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_initializeFinish = UIUtil.GetData<Action>(data, "InitializeFinish", null);
		APIAgent.Instance.Access(APIAccessId.ID.CHAMPIONSHIP_ADVICE, this, "AdviceDone", "AdviceDone", null, false);
	}

	private void AdviceDone()
	{
		JSONObject advice = Singleton<ChampionshipDataManager>.Instance.GetData<JSONObject>(APIAccessForChampionship.ManagementKey.ADVICE);
		if (advice != null)
		{
			if (m_titleLabel != null)
			{
				m_titleLabel.text = advice.GetString("title", string.Empty);
			}
			if (m_textLabel != null)
			{
				m_textLabel.text = UIUtil.ReplaceLine(advice.GetString("text", string.Empty));
			}
			int[] monsterIds = advice.GetIntArray("monsterIds") ?? new int[0];
			for (int i = 0; i < m_monsterIcons.Length; i++)
			{
				bool show = i < monsterIds.Length && monsterIds[i] > 0;
				UIUtil.SetActive(m_monsterIcons[i], show);
				if (show)
				{
					MonsterManager.SetMonsterIconTexture(monsterIds[i], m_monsterIcons[i]);
				}
			}
		}
		if (m_initializeFinish != null)
		{
			m_initializeFinish();
		}
	}
}
