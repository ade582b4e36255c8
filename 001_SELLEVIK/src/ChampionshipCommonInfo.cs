/// <summary>
/// Answers championship questions from masterDataManager's event list: a championship is running
/// only when a championship event item exists, and challenging it also needs the user's
/// CanChallengeChampionship flag. Collaboration info is built from the COLLABO event on first read
/// and stored in ChampionshipDataManager, so later reads reuse it. IsGoToArena chooses the arena
/// once after SetForceGoToArenaOnce, clearing that flag on the same call; otherwise it chooses the
/// arena only while no championship runs.
/// </summary>
public class ChampionshipCommonInfo
{
	private bool m_CanGoToChampionship = false;
	private bool m_ForceGoToArena = false;

	/// <summary>
	/// 大会開催中かどうか
	/// </summary>
	public bool IsEnableChampionship
	{
		get
		{
			if (masterDataManager.Instance.userEtcData == null) return false;

			EventListItem item = masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.EVENT_CHAMPIONSHIP);
			return (item == null) ? false : true;
		}
	}

	/// <summary>
	/// 勝負できる状態かどうか
	/// </summary>
	public bool CanGoToChampionship
	{
		get {
			if (!IsEnableChampionship) return false;
			return masterDataManager.Instance.userDataInfo.CanChallengeChampionship;
		}
	}


	/// <summary>
	/// 大会コラボ中かどうか
	/// </summary>
	public bool IsChampionshipCollabo
	{
		get
		{
			ChampionshipCollaboInfo collaborationInfo = ChampionshipDataManager.Instance.GetData<ChampionshipCollaboInfo>(EventData.EVENT_TYPE.COLLABO);
			// Without a COLLABO event nothing is cached, so the next read looks it up again.
			if (collaborationInfo == null) {
				EventListItem item = masterDataManager.Instance.userEtcData.GetEventItemFromEventType(EventData.EVENT_TYPE.COLLABO);
				if (item == null) return false;

				collaborationInfo = new ChampionshipCollaboInfo(item);
				ChampionshipDataManager.Instance.SetData(EventData.EVENT_TYPE.COLLABO, collaborationInfo);
			}
			return collaborationInfo.IsEnabaleChampionshipCollabo;
		}
	}

	/// <summary>
	/// 一回だけ闘技場に行くようにフラグを立てる
	/// </summary>
	public void SetForceGoToArenaOnce()
	{
		m_ForceGoToArena = true;
	}

	/// <summary>
	/// 闘技場行き先制御
	/// </summary>
	public bool IsGoToArena()
	{
		// フラグが立っていたら一回だけ闘技場に行くようにする
		if (m_ForceGoToArena) {
			m_ForceGoToArena = false;
			return true;
		}

		// 大会開催中でなければ闘技場にいく
		if (!IsEnableChampionship) {
			return true;
		}

		return false;
	}
}
