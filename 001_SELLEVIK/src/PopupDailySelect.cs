using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks which daily gate to open with crystals: one row (ListPartDailySelect) a daily stage,
/// knowing which gates are open by key or by crystal now.
/// </summary>
public class PopupDailySelect : UIWindow
{
	[SerializeField]
	private UIGrid m_grid;

	/// <summary>
	/// The daily dungeon running now (with when its info was read).
	/// </summary>
	public WorldDailyEventInfo DailyEventInfo { get; private set; }
	public float InfoGetTime { get; private set; }
	/// <summary>
	/// The gate opened with a key, and the one opened with crystals.
	/// </summary>
	public WorldSeedEventInfo OpenEventInfo { get; private set; }
	public WorldSeedEventInfo OpenEventCrystalInfo { get; private set; }
	/// <summary>
	/// Called with whether to play the unlock effect once a gate was opened.
	/// </summary>
	public Action<bool> RefreshEvent { get; private set; }
	/// <summary>
	/// True while a row's request runs.
	/// </summary>
	public bool IsLock { get; set; }

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		DailyEventInfo = UIUtil.GetData<WorldDailyEventInfo>(data, "WorldDailyEventInfo", null);
		InfoGetTime = UIUtil.GetData<float>(data, "InfoGetTime", Time.time);
		RefreshEvent = UIUtil.GetData<Action<bool>>(data, "RefreshEvent", null);
		foreach (WorldSeedEventInfo info in masterDataManager.Instance.worldQuestData.worldSeedEventInfo.Values)
		{
			if (!info.IsValid)
			{
				continue;
			}
			if (info.SubId == (int)ForceStageInfo.SoulGateSubType.Crystal)
			{
				OpenEventCrystalInfo = info;
			}
			else if (info.SubId == (int)ForceStageInfo.SoulGateSubType.Key)
			{
				OpenEventInfo = info;
			}
		}
		WorldStageTable table = DataAssetManager.Instance.GetTable("WorldStageTable") as WorldStageTable;
		if (table == null)
		{
			return;
		}
		Transform parent = m_grid != null ? m_grid.transform : transform;
		foreach (WorldStageTable.WorldStageData stage in table.GetAllData)
		{
			if (stage.Type != (int)WorldStageMasterData.STAGE_TYPE.DAILY)
			{
				continue;
			}
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("StageData", stage);
			param.Add("PopupDailySelect", this);
			UIManager.LoadCommonWidget("ListPartDailySelect", param, parent);
		}
		if (m_grid != null)
		{
			m_grid.Reposition();
		}
	}
}
