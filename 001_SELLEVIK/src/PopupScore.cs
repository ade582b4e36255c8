/*
 * Shows the event score breakdown after a stage. Three score rows and three bonus rows are filled
 * from the world quest's ranking score, and each point value counts up in turn with a looping
 * sound, followed by the total and a best-record mark. AnimationDone gates Hide, so the popup
 * cannot close until the sequence ends, unless there is no quest data. On close, a best score
 * opens the ranking list and the caller's ResultCB runs after that list closes; otherwise ResultCB
 * runs at once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PopupScore : UIWindow 
{
	[SerializeField] private UILabel			AreaNameLbl;
	[SerializeField] private UILabel			StageNameLbl;
	[SerializeField] private GameObject[]		m_scoreList;
	[SerializeField] private UILabel[]			m_scoreName;
	[SerializeField] private UILabel[]			m_scoreCount;
	[SerializeField] private UILabel[]			m_scorePoint;
	[SerializeField] private GameObject[]		m_bonusList;
	[SerializeField] private UILabel[]			m_bonusName;
	[SerializeField] private UILabel[]			m_bonusPoint;
	[SerializeField] private UILabel			TotalScoreLbl;
	[SerializeField] private GameObject			BestRecordGO;

	EventRankingScore ERS;
	DungeonResultData DRD;
	bool AnimationDone = false;
	bool IsBestScore = false;
	System.Action ResultCallBack;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string,object>> cb) 
	{
		base.Initialize(data, cb);

		// ResultCB is read without a key check, so the data must contain it.
		ResultCallBack = (System.Action)data["ResultCB"];
		WorldQuestData worldQuestData = masterDataManager.Instance.worldQuestData;
		if (worldQuestData != null)
		{
			ERS = worldQuestData.eventRankingScore;
			AreaNameLbl.text = QuestManager.Instance.GetAreaName(ERS.StageId);
			StageNameLbl.text = QuestManager.Instance.GetNormalQuestTitle(ERS.StageId);

			StartCoroutine(ShowScore());
		}
		else
		{
			// With no quest data the labels stay as they are and the popup may close at once.
			AnimationDone = true;
		}
	}

	IEnumerator ShowScore()
	{
		// Every count and point label is reset to 0 before any row animates.
		foreach(UILabel lbl in m_scoreCount)
		{
			lbl.text = "0";
		}
		foreach(UILabel lbl in m_scorePoint)
		{
			lbl.text = "0";
		}
		foreach(UILabel lbl in m_bonusPoint)
		{
			lbl.text = "0";
		}

		UpdateNames();
		
		// A row is shown only when its result string is non-empty; results 1 to 3 feed the score
		// rows and 4 to 6 the bonus rows.
		m_scoreList[0].SetActive(!string.IsNullOrEmpty(ERS.calc_result1));
		m_scoreList[1].SetActive(!string.IsNullOrEmpty(ERS.calc_result2));
		m_scoreList[2].SetActive(!string.IsNullOrEmpty(ERS.calc_result3));

		m_bonusList[0].SetActive(!string.IsNullOrEmpty(ERS.calc_result4));
		m_bonusList[1].SetActive(!string.IsNullOrEmpty(ERS.calc_result5));
		m_bonusList[2].SetActive(!string.IsNullOrEmpty(ERS.calc_result6));

		// Each yield waits for that row's count-up to finish, so the rows animate one after
		// another.
		yield return StartCoroutine(UpdateScore(ERS.calc_result1, ERS.scoreCount_1, 0));

		yield return StartCoroutine(UpdateScore(ERS.calc_result2, ERS.scoreCount_2, 1));

		yield return StartCoroutine(UpdateScore(ERS.calc_result3, ERS.scoreCount_3, 2));

		yield return StartCoroutine(UpdateBonus(ERS.calc_result4, 0));

		yield return StartCoroutine(UpdateBonus(ERS.calc_result5, 1));

		yield return StartCoroutine(UpdateBonus(ERS.calc_result6, 2));
		// Tower stages never show the best-record mark, but IsBestScore is still set, and Hide
		// reads it.
		bool bestFlg = true;
		WorldStageMasterData wsmd = masterDataManager.Instance.getWorldStageMasterData(ERS.StageId);
		if(wsmd != null && wsmd.Type == MasterDataTable.STAGE_TYPE.NORMAL_TOWER_STAGE){
			bestFlg = false;
		}
		TotalScoreLbl.text = string.Format("{0:n0}", ERS.totalScore);
		IsBestScore = (ERS.BestScore == 1);
		if(bestFlg && IsBestScore)
		{
			GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_RANK_UP_CRACKER);
			BestRecordGO.SetActive(true);
		}
		else
		{
			BestRecordGO.SetActive(false);
		}

		AnimationDone = true;
	}

	IEnumerator UpdateScore(string stringValue, string scoreValue, int index)
	{
		int resultValue = -1;
		bool Done = false;

		//スコアは常に表示
		int intValue;
		// The count is shown as an integer when it parses as one, otherwise with one decimal, so
		// "12.34" becomes 12.3. If neither parses, the label keeps 0.
		if(Int32.TryParse (scoreValue, out intValue))
		{//文字で修飾しているものが整数として受け取れるなら
			m_scoreCount [index].text = string.Format ("{0:n0}", intValue);
		}
		else
		{//それでもダメなら小数として受け取る
			float floatValue;
			if(float.TryParse (scoreValue, out floatValue))
				m_scoreCount [index].text = floatValue.ToString("n1");
		}
		System.Action CountUp = () => {Done = true;GameSoundManager.Instance.stopLoopSe();};
		if(!string.IsNullOrEmpty(stringValue))
		{
			// A point string that is not an integer becomes -1, so it is shown as raw text instead
			// of animated.
			if(Int32.TryParse (stringValue, out resultValue))
			{//文字で修飾しているものが整数として受け取れるなら
			}
			else
			{//それでもダメなら-1
				resultValue = -1;
			}

			// Values of 0 or more count up from 0 over one second, and CountUp sets Done and stops
			// the loop sound. For example, "250" counts from 0 to 250 while the sound is replayed
			// each frame. With 0 the wait loop is skipped.
			if(resultValue >= 0)
			{
				m_scorePoint[index].InterpolateNumbers(0, resultValue, 1f, CountUp, 0, "{0:n0}", GameSoundManager._SOUND_SE._SOUND_SE_NONE);
				while (!Done && resultValue > 0)
				{
					GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_EXP_GAUGE_UP, true);
					yield return new WaitForEndOfFrame ();
				}
			}
			else
			{
				// Negative or non-numeric text, such as "-5", is shown as given.
				m_scorePoint[index].text = stringValue;
			}
		}
		else
		{
			// An empty result hides the row again.
			m_scoreList[index].SetActive(false);
		}
	}

	/// <summary>
	/// Uses the same parsing and count-up as the point column of UpdateScore, but there is no count
	/// column.
	/// </summary>
	IEnumerator UpdateBonus(string stringValue, int index)
	{
		int resultValue = -1;
		bool Done = false;
		System.Action CountUp = () => {Done = true;GameSoundManager.Instance.stopLoopSe();};
		if(!string.IsNullOrEmpty(stringValue))
		{
			if(Int32.TryParse (stringValue, out resultValue))
			{//文字で修飾しているものが整数として受け取れるなら
			}
			else
			{//それでもダメなら-1
				resultValue = -1;
			}

			if(resultValue >= 0)
			{
				m_bonusPoint[index].InterpolateNumbers(0, resultValue, 1f, CountUp, 0, "{0:n0}", GameSoundManager._SOUND_SE._SOUND_SE_NONE);
				while (!Done && resultValue > 0)
				{
					GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_EXP_GAUGE_UP, true);
					yield return new WaitForEndOfFrame ();
				}
			}
			else
			{
				m_bonusPoint[index].text = stringValue;
			}
		}
		else
		{
			m_bonusList[index].SetActive(false);
		}
	}

	/// <summary>
	/// An empty name leaves the label's existing text.
	/// </summary>
	void UpdateNames()
	{
		if(!string.IsNullOrEmpty(ERS.scoreName_1))
		{
			m_scoreName[0].text = ERS.scoreName_1;
		}
		
		if(!string.IsNullOrEmpty(ERS.scoreName_2))
		{
			m_scoreName[1].text = ERS.scoreName_2;
		}
		
		if(!string.IsNullOrEmpty(ERS.scoreName_3))
		{
			m_scoreName[2].text = ERS.scoreName_3;
		}
		
		if(!string.IsNullOrEmpty(ERS.scoreName_4))
		{
			m_bonusName[0].text = ERS.scoreName_4;
		}
		
		if(!string.IsNullOrEmpty(ERS.scoreName_5))
		{
			m_bonusName[1].text = ERS.scoreName_5;
		}
		
		if(!string.IsNullOrEmpty(ERS.scoreName_6))
		{
			m_bonusName[2].text = ERS.scoreName_6;
		}
	}

	public override void Hide()
	{
		// Until the score sequence finishes, Hide does nothing.
		if(AnimationDone)
		{
			if(IsBestScore)
			{
				int eventId = 0;
				int eventType = 0;
				string eventName;
				bool isStageName = true;
				// Tower events are ranked by the tower event id and title; other stages rank the
				// selected dungeon as a normal quest, titled by stage name.
				if(masterDataManager.Instance.worldQuestData.eventRankingScore.EventType == (int)EventData.EVENT_TYPE.NORMAL_TOWER){
					eventId = masterDataManager.Instance.worldQuestData.towerEventInfo.WorldTowerEventId;
					eventType = masterDataManager.Instance.worldQuestData.eventRankingScore.EventType;
					eventName = masterDataManager.Instance.worldQuestData.towerEventInfo.WorldTowerEventTitle;
					isStageName = false;
				}
				else{
					eventName = QuestManager.Instance.GetNormalQuestTitle(GameManager.instance.SelectDungeonId);
					eventId = GameManager.instance.SelectDungeonId;
					eventType = MasterDataTable.QUEST_TYPE.QUEST_NORMAL;
				}

				System.Action<Dictionary<string,object>> cb = (dict) => {
					if(ResultCallBack != null)
					{
						ResultCallBack();
					}
				};

				// The request data must be set before the list opens; ResultCallBack runs only
				// when the ranking list closes. A stage's list shows the ranking the game has, so
				// the stage's ranking is asked first.
				RankingManager.Instance.SetupRequestData(eventId, eventType);
				System.Action open = () => RankingManager.OpenRankingList((EventData.EVENT_TYPE)eventType, eventName, isStageName, cb, false);
				if(isStageName)
				{
					// open is passed as both completion callbacks, so the list opens whether the
					// stage request succeeds or fails.
					RankingManager.Instance.RequestStageRanking(eventId, RankingManager.ViewType.SELFRANK, null, open, open);
				}
				else
				{
					open();
				}
			}
			else
			{
				if(ResultCallBack != null)
				{
					ResultCallBack();
				}
			}
			// The popup hides right away in both branches; with a best score, ResultCallBack waits
			// until the ranking list closes.
			base.Hide();
		}
	}
}
