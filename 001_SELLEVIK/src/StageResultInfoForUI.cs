using System.Collections.Generic;

/// <summary>
/// What the stage clear dialog shows: built by battleMain.getDialogInfo at the end of a stage and
/// completed by ModalStageClear from the server's DungeonResultData.
/// </summary>
public class StageResultInfoForUI
{
	public int stageID;
	public string worldName = string.Empty;
	public string stageName = string.Empty;

	// memberMonsterId holds user monster IDs, one per party slot.
	public int[] memberMonsterId = new int[0];
	public int[] memberMonsterCurrentLv = new int[0];
	public int[] memberMonsterCurrentExp = new int[0];
	public int[] memberMonsterGainedNetExp = new int[0];

	public int gainedExp;
	public int totalMana;

	// The boosts multiply: totalExpBoost and campaignBoost start at 1, a card EXP rate of 0 means no card.
	public int elementalCardBoost;
	public int totalExpBoost = 1;
	public int campaignBoost = 1;
	public bool isBorgCampaign;
	public bool isExpCampaign;

	public List<DungeonResultData.UserData> playUserList = new List<DungeonResultData.UserData>();

	public int awakenMonsterId;
	public int awakenAbilityId;
	public int ExAbilityUnlockMonsterId;
	public int ExAbilityUnlockAbilityId;

	public bool IsEnableAwaken
	{
		get { return awakenMonsterId > 0 && awakenAbilityId > 0; }
	}

	public bool IsEnableExtraEpisode
	{
		get { return ExAbilityUnlockMonsterId > 0 && ExAbilityUnlockAbilityId > 0; }
	}
}
