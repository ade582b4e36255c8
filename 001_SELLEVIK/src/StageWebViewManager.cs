using System.Collections.Generic;

/// <summary>
/// The web pages some stages have (a stage master's special flag 1): shown once on the stage's
/// first visit and again from its help button.
/// </summary>
public class StageWebViewManager
{
	private const int FLAG_HINT_PAGE = 1;
	private const string SHOWN_KEY = "STAGE_WEBVIEW_SHOWN_";

	private static StageWebViewManager s_instance;

	public static StageWebViewManager Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = new StageWebViewManager();
			}
			return s_instance;
		}
	}

	private static bool HasHintPage(int stageId)
	{
		WorldStageTable.WorldStageData stage = MasterDataAssets.GetWorldStageMasterByDungeonID(stageId);
		return stage != null && (stage.SpecialFlg & FLAG_HINT_PAGE) > 0;
	}

	/// <summary>
	/// Whether the stage's event window offers its page.
	/// </summary>
	public bool IsShowHintAtPublicity(int stageId)
	{
		return HasHintPage(stageId);
	}

	/// <summary>
	/// Shows the stage's page on the first visit only.
	/// </summary>
	public void CheckFirstPop(int stageId, bool atPublicity)
	{
		if (!HasHintPage(stageId) || ElestPrefs.GetInt(SHOWN_KEY + stageId) != 0)
		{
			return;
		}
		ElestPrefs.SetInt(SHOWN_KEY + stageId, 1);
		ElestPrefs.Save();
		ShowHint(stageId);
	}

	public void ShowHint(int stageId)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("url", APIAgent.Instance.GetUrlBasePath() + "stage/StageHintView?stageId=" + stageId);
		data.Add("title", QuestManager.Instance.GetNormalQuestTitle(stageId));
		UIManager.ShowModal("ModalWebType2", data);
	}
}
