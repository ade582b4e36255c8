/*
 * One AI pattern of a floor monster, a set of integer settings that round-trips through a
 * '/'-separated string via LocalBaseData. Only nine fields take part in that string, in the order
 * firstFlg, type, minHpRange, maxHpRange, priority, rate, attackTargetType, worldEnemyAiSkillId,
 * actionUsed. The remaining properties are set and read only through their accessors.
 */
using UnityEngine;

/*
	EnemyAIの1パターン分のデータクラス
*/
public class DungeonFloorMonsterAIPattern : LocalBaseData
{
	//
	//フィールドデータ部
	//
	int firstFlg;
	int type;
	int minHpRange;
	int maxHpRange;
	int priority;
	int rate;
	int attackTargetType;
	int optionType;
	int optionNum;
	int partyNum;
	int enemyNum;
	int targetMonsterId;
	int worldEnemyAiSkillId;
	int continueActAiSkillId1;
	int continueActAiSkillId2;
	int actionUsed;
	
	public int FirstFlg { set { firstFlg = value; } get { return firstFlg; } }
	public int Type { set { type = value; } get { return type; } }
	public int MinHpRange { set { minHpRange = value; } get { return minHpRange; } }
	public int MaxHpRange { set { maxHpRange = value; } get { return maxHpRange; } }
	public int Priority { set { priority = value; } get { return priority; } }
	public int Rate { set { rate = value; } get { return rate; } }
	public int AttackTargetType { set { attackTargetType = value; } get { return attackTargetType; } }
	public int OptionType { set { optionType = value; } get { return optionType; } }
	public int OptionNum { set { optionNum = value; } get { return optionNum; } }
	public int PartyNum { set { partyNum = value; } get { return partyNum; } }
	public int EnemyNum { set { enemyNum = value; } get { return enemyNum; } }
	public int TargetMonsterId { set { targetMonsterId = value; } get { return targetMonsterId; } }
	public int WorldEnemyAiSkillId { set { worldEnemyAiSkillId = value; } get { return worldEnemyAiSkillId; } }
	public int ContinueActAiSkillId1 { set { continueActAiSkillId1 = value; } get { return continueActAiSkillId1; } }
	public int ContinueActAiSkillId2 { set { continueActAiSkillId2 = value; } get { return continueActAiSkillId2; } }
	public int ActionUsed { set { actionUsed = value; } get { return actionUsed; } }

	//
	//コンストラクタ
	//
	public DungeonFloorMonsterAIPattern()
	{
		// A new pattern holds zero in every serialized field, so GetDataString on it yields nine
		// zero values.
		firstFlg = 0;
		type = 0;
		minHpRange = 0;
		maxHpRange = 0;
		priority = 0;
		rate = 0;
		attackTargetType = 0;
		optionType = 0;
		optionNum = 0;
		partyNum = 0;
		enemyNum = 0;
		targetMonsterId = 0;
		worldEnemyAiSkillId = 0;
		actionUsed = 0;
		SetSepVal("/");
	}
	//
	//ログ出力
	//
	public void DumpLog(int id)
	{
	}

	//
	//stringからロード
	//
	public override bool LoadDataString(string strData)
	{
		SetStringData(strData);

		// A loaded string must carry these nine values in this order. Fields outside the list keep
		// whatever they held before the call, since the load does not reset them.
		firstFlg 		 = PopInt();
		type 			 = PopInt();
		minHpRange 		 = PopInt();
		maxHpRange 		 = PopInt();
		priority 		 = PopInt();
		rate 			 = PopInt();
		attackTargetType = PopInt();
		worldEnemyAiSkillId = PopInt();
		actionUsed = PopInt();
		
		return true;
	}


	//
	//stringに変換
	//
	public override string GetDataString()
	{
		// Pushes the same nine fields in the same order LoadDataString pops them, so a string from
		// here reloads into an equal set of those fields.
		ResetWork();
		PushData(firstFlg);
		PushData(type);
		PushData(minHpRange);
		PushData(maxHpRange);
		PushData(priority);
		PushData(rate);
		PushData(attackTargetType);
		PushData(worldEnemyAiSkillId);
		PushData(actionUsed);

		return m_oStrData;
	}
}
