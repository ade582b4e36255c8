using System.Collections.Generic;

/// <summary>
/// An area of a world as the user has it: the area master and the user's stages in it.
/// </summary>
public class UserAreaData
{
	private bool m_isBlocked;

	public UserAreaData(WorldAreaMasterData master)
	{
		AreaId = master.worldAreaId;
		StageDataList = new List<UserStageData>();
	}

	public int AreaId { get; private set; }
	public List<UserStageData> StageDataList { get; private set; }
	/// <summary>
	/// Not reached yet (an earlier area is not cleared).
	/// </summary>
	public bool IsLocked { get; set; }

	/// <summary>
	/// True when the area has stages and all of them are cleared.
	/// </summary>
	public bool IsClear
	{
		get
		{
			if (StageDataList.Count == 0)
			{
				return false;
			}
			foreach (UserStageData stage in StageDataList)
			{
				if (!stage.IsClear)
				{
					return false;
				}
			}
			return true;
		}
	}

	/// <summary>
	/// Its dungeons cannot be entered now.
	/// </summary>
	public bool IsBlocked { get { return m_isBlocked; } }

	public void SetDungeonBlockedAll()
	{
		m_isBlocked = true;
	}

	/// <summary>
	/// Opens the dungeons again once the area is reached.
	/// </summary>
	public void SetDungeonBlockedOffForIds()
	{
		if (!IsLocked)
		{
			m_isBlocked = false;
		}
	}
}
