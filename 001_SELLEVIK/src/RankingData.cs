using System.Collections.Generic;

/// <summary>
/// One ranked user: rank and score (with the text it is shown in), who they are (name, frame,
/// title, arena class), their leader monster and party, and whether it is the player.
/// </summary>
public class RankingData
{
	public int rank;
	public int userId;
	public int frameId;
	public int titleId;
	public int score;
	public int arenaClassId;
	/// <summary>
	/// The localization key of the format the score is shown in.
	/// </summary>
	public string dispValue;
	public string nickName;
	public int[] deckMonsterIds;
	public List<RankingUserMonsterDetail> monsterDetail;
	public int leaderMonsterId;
	public bool leaderMonsterAwaken;
	public int leaderMonsterLevel;
	public int leaderMonsterSouls;
	/// <summary>
	/// The extra value of the ranking (the week's coins of a championship).
	/// </summary>
	public int exval;
	public bool leaderMonsterExUnlock;
	public bool self;

	public RankingData()
	{
		dispValue = string.Empty;
		nickName = string.Empty;
		deckMonsterIds = new int[0];
		monsterDetail = new List<RankingUserMonsterDetail>();
	}

	public RankingData(int rank, int userId, int frameId, int titleId, int score, int arenaClassId, string dispValue, string nickName, int[] deckMonsterIds, List<RankingUserMonsterDetail> monsterDetail, int leaderMonsterId, bool leaderMonsterAwaken, int leaderMonsterLevel, int leaderMonsterSouls, int exval, bool leaderMonsterExUnlock)
	{
		this.rank = rank;
		this.userId = userId;
		this.frameId = frameId;
		this.titleId = titleId;
		this.score = score;
		this.arenaClassId = arenaClassId;
		this.dispValue = dispValue ?? string.Empty;
		this.nickName = nickName ?? string.Empty;
		this.deckMonsterIds = deckMonsterIds ?? new int[0];
		this.monsterDetail = monsterDetail ?? new List<RankingUserMonsterDetail>();
		this.leaderMonsterId = leaderMonsterId;
		this.leaderMonsterAwaken = leaderMonsterAwaken;
		this.leaderMonsterLevel = leaderMonsterLevel;
		this.leaderMonsterSouls = leaderMonsterSouls;
		this.exval = exval;
		this.leaderMonsterExUnlock = leaderMonsterExUnlock;
		this.self = userId == masterDataManager.Instance.userDataInfo.UserId;
	}

	/// <summary>
	/// True when the ranked party has a monster.
	/// </summary>
	public bool HasDeck()
	{
		if (deckMonsterIds == null)
		{
			return false;
		}
		foreach (int monsterId in deckMonsterIds)
		{
			if (monsterId > 0)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Shows the user's leader monster as it is now (for the player's own row).
	/// </summary>
	public void SetLeaderMonsterFromUserData(userData user)
	{
		leaderMonsterId = user.LeaderMonsterId;
		leaderMonsterAwaken = user.LeaderMonsterAwakend;
		leaderMonsterLevel = user.LeaderMonsterLevel;
		leaderMonsterSouls = user.LeaderMonsterSouls;
		leaderMonsterExUnlock = user.LeaderMonsterExUnlock;
	}
}
