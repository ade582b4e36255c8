/*
 * Holds the values of one access as public fields with no logic of their own; the ranking request
 * comes from the other part of this partial class. Each field starts at its type's default (0,
 * false or null), except the life-cost override, which starts at -1, and the two world use lists
 * and the parameter dictionary, which start empty. A caller sets only the fields its access reads
 * and leaves the rest at their defaults. The fields run in ordinal order of their names, with
 * capitals before lower case, so a new field's place follows from its name.
 */
using System.Collections.Generic;

// The parameters of one API access: the caller fills the fields its request needs, and
// APIAccessOnline hands them to the setRequestOnline_ method of the access id.
public partial class APIAccessParameter
{
	// The reason sent with a PvP report, as its number.
	public enum PVP_REASON_TYPE
	{
	}

	// The friend invite window's layouts, as the invite top's UseCode (SocialData's USE_CODE_TYPE)
	// names them: 1 and 2 the SNS invite, 3 the user code with the URL.
	public class FriendInviteDialogBgType
	{
		/// <summary>
		/// The values start at 1, so default(BGType), which is 0, is none of the named layouts.
		/// </summary>
		public enum BGType
		{
			NORMAL_A = 1,
			NORMAL_B = 2,
			/// <summary>
			/// BOX_ALL is 3, the user code with the URL, and the highest value named here.
			/// </summary>
			BOX_ALL = 3,
		}
	}

	/// <summary>
	/// Unlike the reference fields below, an int left unset reads as 0, so a request built from it
	/// sends 0 rather than leaving the value out.
	/// </summary>
	public int m_WorldSingleEventId;
	public string m_anarizeData;
	public bool m_bFree;
	public bool m_bResume;
	public bool m_bWorldDungeonMultiFlg;
	public int m_cost;
	public int m_inviteDialogBgId;
	public int m_inviteType;
	public int m_layerId;
	public int m_nActivityLogCategory;
	public int m_nActivityLogType;
	/// <summary>
	/// This is a ulong, while the tutorial step at m_nTutorialStep is an int, so a value cannot be
	/// passed between the two without a cast.
	/// </summary>
	public ulong m_nAdditionalTutorialStep;
	public int m_nAlbumPresentRewardId;
	public int m_nBindType;
	public int m_nBoostFlg;
	public int m_nExtendDeckNum;
	public int m_nFriendTargetUserId;
	public int m_nGachaId;
	public int m_nGachaPlayNum;
	public int m_nGachaThemeId;
	public int m_nGuerrilaDungeonId;
	public int m_nInformationId;
	public int m_nItemId;
	public int m_nItemIdForConsume;
	public int m_nItemNumForConsume;
	public int m_nKyoukaAddMonsterExp;
	public int m_nLobiRecStatus;
	public int m_nMerchantPopupViewId;
	public int m_nMonsterAlbumUserId;
	public int m_nMonsterFavoriteFlag;
	public int m_nMonsterId;
	public int m_nMonsterIdForFusionPartner;
	public int m_nMonsterPartyDefaultNo;
	public int m_nMonsterTargetId;
	public int m_nPlayType;
	public int m_nPresentRecieveType;
	public int m_nProfileCommentId;
	public int m_nProfileFavoriteSetType;
	public int m_nProfileFavoriteSetUpdateType;
	public int m_nProfileTargetMonsterId;
	public int m_nProfileTargetUserId;
	public int m_nProfileTargetUserMonsterId;
	public int m_nPurchaseNum;
	public int m_nPvpAPIType;
	public int m_nPvpBattleClearTurn;
	public int[] m_nPvpBattleCrushMonsterIds;
	public int m_nPvpBattleId;
	public int[] m_nPvpBattleLastAtkList;
	public int[] m_nPvpBattleLastHpList;
	public int m_nPvpBattleMaxDamage;
	public int m_nPvpBattleResult;
	public int m_nPvpBattleSkillCount;
	public int m_nPvpBattleTotalDamage;
	public int m_nPvpBeatMonsterNum;
	public int m_nPvpDeckNo;
	public string m_nPvpPassword;
	public int m_nPvpReachFloor;
	/// <summary>
	/// PVP_REASON_TYPE declares no members, so this field only ever holds a number cast to the
	/// enum; left unset it is 0.
	/// </summary>
	public PVP_REASON_TYPE m_nPvpReasonType;
	public int m_nPvpRoomId;
	public int m_nPvpType;
	public int m_nPvpUserId;
	public int m_nSecretAbilityId;
	public int m_nShopAgeType;
	public int m_nShopAssetIdForExchange;
	public int m_nShopAssetIdForPurchase;
	public int m_nShopExchangeIdForStage;
	public int m_nShopSaleCrystalItemId;
	public int m_nShopVipCardMerchantInfoStageId;
	public int m_nSoulBerryId;
	public int m_nSoulNum;
	public int m_nSphereId;
	public int m_nSubId;
	public int m_nTransferUserId;
	public int m_nTutorialStep;
	public int m_nUseCrystals;
	public int m_nWorldAreaId;
	public int m_nWorldDeckNoForHint;
	public int m_nWorldDeckNoForStart;
	public int m_nWorldDungeonAllCoreBreakPieceCount;
	public int m_nWorldDungeonAllRefreshPieceCount;
	public int m_nWorldDungeonAutoFlg;
	public int m_nWorldDungeonBattleFloorReached;
	public int m_nWorldDungeonBattleMaxChain;
	public int m_nWorldDungeonBattleMaxCombo;
	public int m_nWorldDungeonBattleMaxDamage;
	public int m_nWorldDungeonBattleResult;
	public int m_nWorldDungeonBattleScore;
	public int m_nWorldDungeonClearBorderTurnFlg;
	public int m_nWorldDungeonClearTurnNum;
	public int m_nWorldDungeonConfusionPieceNum;
	/// <summary>
	/// Every Dictionary field here except m_parameterDictionary starts null, so a caller must
	/// create it before adding entries or reading its Count.
	/// </summary>
	public Dictionary<int, int> m_nWorldDungeonContinueList;
	/// <summary>
	/// Each inner Dictionary&lt;string, int&gt; is a separate object that must also be created
	/// before its keys are set.
	/// </summary>
	public Dictionary<int, Dictionary<string, int>> m_nWorldDungeonEnemyInfo;
	public int m_nWorldDungeonFinalWaveTurnCount;
	public int m_nWorldDungeonGuestSingleMode;
	public int m_nWorldDungeonId;
	public int m_nWorldDungeonIdForRanking;
	public int m_nWorldDungeonIdForResult;
	public int m_nWorldDungeonIdForStart;
	public int m_nWorldDungeonLoadCount;
	public int m_nWorldDungeonNoContinueFlg;
	public int m_nWorldDungeonParalysisPieceNum;
	public Dictionary<int, Dictionary<string, int>> m_nWorldDungeonPartyInfo;
	public int m_nWorldDungeonPlayExtraEpisodeMonsterCategoryId;
	public int m_nWorldDungeonPoisonPieceNum;
	public int m_nWorldDungeonRecoverSkillCount;
	public int m_nWorldDungeonRoomID;
	public int m_nWorldDungeonSeed;
	public Dictionary<int, Dictionary<int, int>> m_nWorldDungeonSkillCount;
	public Dictionary<int, Dictionary<string, int>> m_nWorldDungeonSkillEventBonusPointDetail;
	public bool m_nWorldDungeonSoloFlag;
	public int m_nWorldDungeonStageSaveBossHp;
	/// <summary>
	/// Values are typed object, so a reader has to cast each one back to the type the writer
	/// stored.
	/// </summary>
	public Dictionary<string, object> m_nWorldDungeonStageSaveInfo;
	public bool m_nWorldDungeonStageSaveSend;
	public int m_nWorldDungeonStoneMoveFlg;
	public int m_nWorldDungeonUnhurtFlg;
	public Dictionary<int, int> m_nWorldDungeonUnitHp;
	public Dictionary<int, int> m_nWorldDungeonUnitMaxHp;
	public int m_nWorldDungeonUnitTotalDamage;
	public Dictionary<int, int> m_nWorldDungeonUnlockSecretAbility;
	public Dictionary<int, int> m_nWorldDungeonUnlockSecretAbilityStepLog;
	public int m_nWorldEventId;
	public int m_nWorldId;
	public int m_nWorldOverrideNeedLife = -1;	// negative: no override of the stage's life cost
	public int m_nWorldRewardStarNum;
	public Dictionary<string, int> m_nWorldScoreData;
	/// <summary>
	/// This list, the one below and m_parameterDictionary are created with each new parameter
	/// object, so callers can Add at once; every instance gets its own empty list.
	/// </summary>
	public List<int> m_nWorldUseItemList = new List<int>();
	public List<int> m_nWorldUseShopExchangeList = new List<int>();
	/// <summary>
	/// Arrays start null rather than empty, so code that reads their Length has to check for null
	/// first.
	/// </summary>
	public int[] m_naCampaignList;
	public int[] m_naFriendTargetUserIds;
	public int[] m_naMonsterIdsForConsume;
	public int[] m_naMonsterIdsForSynergyMonster;
	public int[] m_naMonsterPartyNos;
	public int[] m_naPresentRecieveIds;
	public int[] m_naPvpBattleClearUserList;
	public int[] m_naWorldDungeonClearUserList;
	public int[] m_naWorldDungeonLogCounts;
	public int[] m_naWorldDungeonLogScores;
	public int[] m_naWorldDungeonNervous;
	/// <summary>
	/// Each row of a jagged array is a separate array that may have its own length or be null.
	/// </summary>
	public int[][] m_naaMonsterIdsForPartys;
	public int[][] m_naaPvpDefeatMonsterFlags;
	public int[][] m_naaPvpMyFloorUserMonsterIds;
	public Dictionary<string, string> m_oDictRequest;
	public string m_oStrCampaignCode;
	public string m_oStrFriendCodeForSearch;
	public string m_oStrLobiMessage;
	public string m_oStrNewPlayerName;
	public string m_oStrPreRegisterCode;
	public string m_oStrProfileComment;
	public string m_oStrProfileMessage;
	public string m_oStrTransferCode;
	public string m_oStrTransferUserCode;
	/// <summary>
	/// Created empty like the two world use lists, so keys can be set without a null check.
	/// </summary>
	public Dictionary<string, object> m_parameterDictionary = new Dictionary<string, object>();
	public int m_prizeCategory;
	public int m_prizeId;
	public string m_productId;
	public string m_receiptData;
	public bool m_reloadGacha;
	public bool m_reloadInfo;
	public int m_reserveItemId;
	public int m_reserveStatus;
	public string m_signature;
	public int m_stageId;
	/// <summary>
	/// Stays 0 unless a caller sets it, like every int field here except m_nWorldOverrideNeedLife.
	/// </summary>
	public int m_version;
}
