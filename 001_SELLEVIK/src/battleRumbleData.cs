/// <summary>
/// Holds one rumble piece-selection payload: the target user and unit, combo count, random seed,
/// board arrays, and one RumbleSendPieceSelectMonsterData per monster with its attack, action-skill
/// and core counts. The constructor stores a default struct, so its arrays start out null. Because
/// the payload is a struct, the getter returns a copy; a change only takes effect when the whole
/// value is assigned back through the setter.
/// </summary>
public class battleRumbleData
{
	private battleRumbleData.RumbleSendPieceSelectData m_rumbleSendPieceSelectData;
	
	public battleRumbleData(){
		m_rumbleSendPieceSelectData = new RumbleSendPieceSelectData();
	}
	
	public battleRumbleData.RumbleSendPieceSelectData rumbleSendPieceSelectData
	{
		get { return m_rumbleSendPieceSelectData;  }
		set { m_rumbleSendPieceSelectData = value; }
	}
	
	public struct RumbleSendPieceSelectData
	{
		public int targetUserId;
		public int targetUnitId;
		public int comboNum;
		public int randSeed;
		
		public int[] pieceDeleteNum;
		public int[] boardPieceNum;
		public int[] boardCoreNum;
		public int[] boardPieceStatusNum;
		public battleRumbleData.RumbleSendPieceSelectMonsterData[] sendMonsterData;
	}
	
	public struct RumbleSendPieceSelectMonsterData
	{
		public int attackPzl;
		
		public int totalAttackPiece;
		public int subAttackPzl;
		public int totalSubAttackPiece;
		public int anotherAttackPzl;
		
		public bool actionSkillTrigger;
		public int actionSkillSelect;
		public int actionSkillAddPieceNum;
		public int actionSkillContinueId;
		public int actionSkillContinueNum;
		
		public int abilityTurnAtkUp;
		
		public int coreAttackNum;
		public int coreBarrierNum;
		public int coreHealNum;

		public int coreAttackPoint;
		public int coreBarrierPoint;
		public int coreHealPoint;
	}
}
