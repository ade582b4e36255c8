/*
 * Tracks which world map stages the mini gacha targets and whether the map should focus on them.
 * The JSON constructor reads the stage list, compares it through CheckNeedMinigachaFocus with the
 * list stored in ElestPrefs, and stores the new list right away only when no focus is needed.
 * SetFocusevent clears the flag, and the class holds one map event object that DeactivateMapEvent
 * shuts down.
 */
using UnityEngine;

public class WorldMinigachaInfo
{
	public JSONObject	targetJson;
	public int[]		targetStages;

	private bool NeedMinigachaFocus;
	private MapEventCheckMinigachaEvents	minigachaMapEvent;

	public WorldMinigachaInfo()
	{
		targetStages = new int[0];
		targetJson = new JSONObject();
		NeedMinigachaFocus = false;
	}
	public WorldMinigachaInfo(JSONObject _json)
	{
		if (_json == null || _json.IsNull || _json.IsEmpty)
		{
			return;
		}

		targetStages = _json.GetIntArray("miniGachaStageIdList");
		targetJson = _json.GetJSONObject("miniGachaStageIdList");
		// Both target fields must be set before this call, because the check reads them.
		NeedMinigachaFocus = CheckNeedMinigachaFocus();
		if (!NeedMinigachaFocus)
		{
			// When focus is needed the list is not stored here, so later comparisons keep
			// reporting a change until SaveMinigachaJson is called.
			SaveMinigachaJson();
		}
	}

	public bool GetNeedMinigachaFocus()
	{
		return NeedMinigachaFocus;
	}

	public void SetMinigachaMapEvent(MapEventCheckMinigachaEvents _mapEvent)
	{
		minigachaMapEvent = _mapEvent;
	}

	/// <summary>
	/// The reference is cleared, so a second call does nothing.
	/// </summary>
	public void DeactivateMapEvent()
	{
		if (minigachaMapEvent != null)
		{
			minigachaMapEvent.DeactivateMapEvent();
			minigachaMapEvent = null;
		}
	}

	public void SetFocusevent()
	{
		NeedMinigachaFocus = false;
	}

	/// <summary>
	/// Focus goes to the first listed stage; 0 means there is none.
	/// </summary>
	public int GetFocusStageId()
	{
		if (targetStages.Length > 0)
		{
			return targetStages[0];
		}
		return 0;
	}

	public bool IsContainMinigachaStage(int _stageId)
	{
		for (int i = 0; i < targetStages.Length; ++i)
		{
			if (targetStages[i] == _stageId)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Order of decisions: an empty stage list never focuses, the current-place setting always
	/// focuses, a missing stored record focuses, and otherwise focus is needed only when the
	/// serialized lists differ.
	/// </summary>
	public bool CheckNeedMinigachaFocus()
	{
		// Read before the early exits, so the stored record is fetched even when it goes unused.
		JSONObject recordJson = GetMinigachaJson();

		if (targetStages.Length == 0)
		{
			return false;
		}
		//自マシンだったら必ずフォーカスかける
		if (masterDataManager.Instance.minigachaUseCurrentPlace)
		{
			return true;
		}
		if (targetJson == null)
		{
			Debug.LogWarning("targetJson is null");
			return false;
		}
		if (recordJson == null)
		{
			Debug.LogWarning("beforeJson is null");
			return true;
		}
		string recordString = recordJson.ToString();
		string targetString = targetJson.ToString();

		// Comparison is on serialized text, so the same stages in a different order count as a
		// change.
		return !(recordString == targetString);
	}

	public void SaveMinigachaJson()
	{
		if (targetJson == null || targetJson.IsNull || targetJson.IsEmpty)
		{
			Debug.LogWarning("WorldMinigachaInfo SaveJson json is null or empty");
			return;
		}
		ElestPrefs.SaveJson(ElestPrefs.JsonId.MINIGACHA_STAGE_ID, targetJson);
	}

	private JSONObject GetMinigachaJson()
	{
		return ElestPrefs.GetJson(ElestPrefs.JsonId.MINIGACHA_STAGE_ID);
	}
}
