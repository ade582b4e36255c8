using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The box opening of an artifact draw: the box's animation plays, and a tap or its end shows the
/// draw's results (ArtifactManager.GetArtifactGachaResultDatas), each artifact got in turn, then
/// goes back to the artifact gacha.
/// </summary>
public class ScreenArtifactGachaAnimation : UIScreen
{
	[SerializeField]
	private Animation m_boxAnimation;

	private bool m_isLeaving;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_isLeaving = false;
		if (m_boxAnimation != null)
		{
			m_boxAnimation.Play();
		}
	}

	void Update()
	{
		if (m_boxAnimation == null || !m_boxAnimation.isPlaying)
		{
			OnTap();
		}
	}

	public void OnTap()
	{
		if (m_isLeaving)
		{
			return;
		}
		m_isLeaving = true;
		ShowResult(0);
	}

	private void ShowResult(int index)
	{
		List<ArtifactGachaResultData> results = Singleton<ArtifactManager>.Instance.GetArtifactGachaResultDatas();
		if (index >= results.Count)
		{
			UIManager.ChangeScreen("ScreenArtifactGachaTop");
			return;
		}
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("extraRewardArtifact", results[index]);
		UIManager.ShowModalNoBgmFade("ModalArtifactGetAnimation", param, x => ShowResult(index + 1));
	}
}
