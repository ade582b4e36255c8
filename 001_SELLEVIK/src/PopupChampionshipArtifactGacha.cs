using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The championship's artifact box (data["viewType"]): after a match, the monsters knocked down
/// ("IDList") fill the box ("baseDownNum" of "baseOpenNum", "addNum" more) and the artifacts it gives
/// ("getArtiNum", "addArtiClassUP" more by class) are shown; the box's state alone from the top
/// screen ("boxState", "openTime"); or only the artifacts an extra reward gave
/// ("extraRewardOverall"). Closing after a result that gave artifacts returns "GetArtifact".
/// </summary>
public class PopupChampionshipArtifactGacha : UIWindow
{
	public enum ViewType
	{
		SHOW_RESULT,
		SHOW_ARTIFACT_ONLY,
		SHOW_STATUS,
	}

	[SerializeField] private GameObject m_resultObj;
	[SerializeField] private GameObject m_statusObj;
	[SerializeField] private GameObject m_artifactObj;
	[SerializeField] private UITexture[] m_monsterIcons = new UITexture[0];
	[SerializeField] private UILabel m_boxCountLabel;
	[SerializeField] private UILabel m_artifactNumLabel;
	[SerializeField] private UILabel m_openTimeLabel;

	private ViewType m_viewType;
	private int m_getArtifactNum;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_viewType = UIUtil.GetData<ViewType>(data, "viewType", ViewType.SHOW_STATUS);
		int openNum = UIUtil.GetData<int>(data, "baseOpenNum", 0);
		int downNum = UIUtil.GetData<int>(data, "baseDownNum", 0) + UIUtil.GetData<int>(data, "addNum", 0);
		m_getArtifactNum = UIUtil.GetData<int>(data, "getArtiNum", 0) + UIUtil.GetData<int>(data, "addArtiClassUP", 0);
		UIUtil.SetActive(m_resultObj, m_viewType == ViewType.SHOW_RESULT);
		UIUtil.SetActive(m_statusObj, m_viewType == ViewType.SHOW_STATUS);
		UIUtil.SetActive(m_artifactObj, m_viewType != ViewType.SHOW_STATUS);
		int[] monsterIds = UIUtil.GetData<int[]>(data, "IDList", new int[0]);
		for (int i = 0; i < m_monsterIcons.Length; i++)
		{
			bool show = i < monsterIds.Length && monsterIds[i] > 0;
			UIUtil.SetActive(m_monsterIcons[i], show);
			if (show)
			{
				MonsterManager.SetMonsterIconTexture(monsterIds[i], m_monsterIcons[i]);
			}
		}
		if (m_boxCountLabel != null)
		{
			m_boxCountLabel.text = Mathf.Min(downNum, openNum) + "/" + openNum;
		}
		if (m_artifactNumLabel != null)
		{
			m_artifactNumLabel.text = "x" + m_getArtifactNum;
		}
		if (m_openTimeLabel != null)
		{
			double openTime = UIUtil.GetData<double>(data, "openTime", 0.0);
			m_openTimeLabel.text = UIUtil.GetTimeString((int)openTime, true);
		}
	}

	public override void Hide()
	{
		if (m_viewType == ViewType.SHOW_RESULT && m_getArtifactNum > 0)
		{
			AddToReturnData("GetArtifact", true);
		}
		base.Hide();
	}
}
