/*
 * Shows a stage's three challenges as stars with labels, a complete mark and the prize for
 * finishing all three. Initialize reads the stage id and the status array from the window data and
 * hands its own serialized parts to the private LoadChallenges. Other windows call the public
 * overload with their own parts. That overload passes an empty status, so every star there shows
 * as not done.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The challenges of a stage ("stageId"): its three goals as stars, lit when done
/// ("newCompleteStatus" after a battle: 1 done, 2 done now), and the prize for doing all three.
/// LoadChallenges fills the same parts of the windows that show a stage's challenges.
/// </summary>
public class ModalChallenge : UIWindow
{
	private const int CHALLENGE_NUM = 3;
	private static readonly Color STAR_DONE = Color.white;
	private static readonly Color STAR_NOT_DONE = new Color(0.4f, 0.4f, 0.4f, 1f);

	[SerializeField]
	private UISprite[] m_challengeStars;
	[SerializeField]
	private UILabel[] m_challengeStarLabels;
	[SerializeField]
	private GameObject m_challengeComplete;
	[SerializeField]
	private GameObject m_challengeRewardLabel;
	[SerializeField]
	private GameObject m_challengeRewardItem;
	[SerializeField]
	private GameObject[] m_challengeRewardItemDouble;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		int stageId = UIUtil.GetData<int>(data, "stageId", 0);
		// A missing status gives an empty array, so every star starts not done.
		int[] status = UIUtil.GetData<int[]>(data, "newCompleteStatus", new int[0]);
		LoadChallenges(MasterDataAssets.GetStageChallengeData(stageId), stageId, status, m_challengeStars, m_challengeStarLabels,
			m_challengeComplete, m_challengeRewardLabel, m_challengeRewardItem, m_challengeRewardItemDouble);
	}

	public static void LoadChallenges(WorldChallengeTable.WorldChallengeData challengeData, int stageId, UISprite[] stars, UILabel[] starLabels,
		GameObject complete, GameObject rewardLabel, GameObject rewardItem, GameObject[] rewardItemDouble)
	{
		LoadChallenges(challengeData, stageId, new int[0], stars, starLabels, complete, rewardLabel, rewardItem, rewardItemDouble);
	}

	private static void LoadChallenges(WorldChallengeTable.WorldChallengeData challengeData, int stageId, int[] status, UISprite[] stars, UILabel[] starLabels,
		GameObject complete, GameObject rewardLabel, GameObject rewardItem, GameObject[] rewardItemDouble)
	{
		// A challenge whose formatted name is null or empty hides its star and label. With no
		// challenge data all three names stay null, so every slot is hidden.
		string[] names = new string[CHALLENGE_NUM];
		if (challengeData != null)
		{
			names[0] = UIUtil.Format(challengeData.WorldChallengePatternName1, challengeData.WorldChallengePatternValue1);
			names[1] = UIUtil.Format(challengeData.WorldChallengePatternName2, challengeData.WorldChallengePatternValue2);
			names[2] = UIUtil.Format(challengeData.WorldChallengePatternName3, challengeData.WorldChallengePatternValue3);
		}
		int done = 0;
		for (int i = 0; i < CHALLENGE_NUM; i++)
		{
			// Entries past the array's end count as not done, and any positive value lights the
			// star. For example, {1, 0, 2} gives two done, so the complete mark stays off.
			bool isDone = i < status.Length && status[i] > 0;
			done += isDone ? 1 : 0;
			bool shown = !string.IsNullOrEmpty(names[i]);
			// The part arrays may be shorter than three or hold nulls; those slots are skipped
			// without error.
			if (stars != null && i < stars.Length && stars[i] != null)
			{
				stars[i].gameObject.SetActive(shown);
				stars[i].color = isDone ? STAR_DONE : STAR_NOT_DONE;
			}
			if (starLabels != null && i < starLabels.Length && starLabels[i] != null)
			{
				starLabels[i].gameObject.SetActive(shown);
				starLabels[i].text = names[i] ?? string.Empty;
			}
		}
		// The complete mark needs challenge data and all three challenges done.
		UIUtil.SetActive(complete, challengeData != null && done == CHALLENGE_NUM);

		int prizes = 0;
		if (challengeData != null)
		{
			// Counts the prize categories above zero, giving 0, 1 or 2. One prize shows the single
			// item, two show each part of the double layout, and either count shows the label.
			prizes = (challengeData.prize_category1_ > 0 ? 1 : 0) + (challengeData.prize_category2_ > 0 ? 1 : 0);
		}
		UIUtil.SetActive(rewardLabel, prizes > 0);
		UIUtil.SetActive(rewardItem, prizes == 1);
		if (rewardItemDouble != null)
		{
			foreach (GameObject item in rewardItemDouble)
			{
				UIUtil.SetActive(item, prizes == 2);
			}
		}
	}
}
