/*
 * One floor-monster AI skill: integer settings that round-trip through a '/'-separated string,
 * plus further properties and a puzzle-board layout that are only set and read in memory.
 * LoadDataString and GetDataString cover eight fields in this order: worldEnemyAiSkillId, type,
 * attribute, tribe, range_type, num, turn and point. The layout is kept both as an
 * underscore-joined string and as an int array that the PuzzleBoardForm setter derives from it.
 */
using UnityEngine;

public class DungeonFloorMonsterAISkill : LocalBaseData
{
	//
	//フィールドデータ部
	//
	int worldEnemyAiSkillId;
	string name;
	int type;
	int attribute;
	int tribe;
	int range_type;
	int target_EnemyId;
	int num;
	int turn;
	int point;
	int hp;
	int skillNameViewFlg;
	int optionValue1;
	int optionValue2;
	int animationId;
	string puzzleBoardForm; // 使用時のパズルの状態


	public int WorldEnemyAiSkillId { set { worldEnemyAiSkillId = value; } get { return worldEnemyAiSkillId; } }
	public string Name { set { name = value; } get { return name; } }
	public int Type { set { type = value; } get { return type; } }
	public int Attribute { set { attribute = value; } get { return attribute; } }
	public int Tribe { set { tribe = value; } get { return tribe; } }
	public int Range_type { set { range_type = value; } get { return range_type; } }
	public int Target_EnemyId { set { target_EnemyId = value; } get { return target_EnemyId; } }
	public int Num { set { num = value; } get { return num; } }
	public int Turn { set { turn = value; } get { return turn; } }
	public int Point { set { point = value; } get { return point; } }
	public int Hp { set { hp = value; } get { return hp; } }
	public int SkillNameViewFlg { set { skillNameViewFlg = value; } get { return skillNameViewFlg; } }
	public int OptionValue1 { set { optionValue1 = value; } get { return optionValue1; } }
	public int OptionValue2 { set { optionValue2 = value; } get { return optionValue2; } }
	public int AnimationId { set { animationId = value; } get { return animationId; } }
	// The skill's ranges as the server's skill data gives them: its target and how many, how many
	// times it acts, how long it lasts and its power (each with a minimum and a maximum), its size
	// and its target and result kinds.
	public int Target { set; get; }
	public int TargetNumMin { set; get; }
	public int TargetNumMax { set; get; }
	public int MotionCountMin { set; get; }
	public int MotionCountMax { set; get; }
	public int EffectiveTimeMin { set; get; }
	public int EffectiveTimeMax { set; get; }
	public int PointMin { set; get; }
	public int PointMax { set; get; }
	public int Size { set; get; }
	public int Target_type { set; get; }
	public int Target_attribute { set; get; }
	public int Target_detail { set; get; }
	public int Result_type { set; get; }
	public int Result_attribute { set; get; }
	public int Result_detail { set; get; }
	/// <summary>
	/// Setting the string rebuilds the array straight away, so both stay in step. The constructor
	/// writes the field directly, so PuzzleBoardFormArray stays null until this setter runs. A null
	/// value fails inside the split.
	/// </summary>
	public string PuzzleBoardForm { set { puzzleBoardForm = value; puzzleBoardFormArray = getPuzzleBoardFormArray(); } get { return puzzleBoardForm; } }
	int[] puzzleBoardFormArray;
	public int[] PuzzleBoardFormArray {
		get {
			return puzzleBoardFormArray;
		}
	}

	/// <summary>
	/// Splits on '_' and parses each piece, writing 0 for any piece that is not an integer. For
	/// example "3_x_-2" gives [3, 0, -2], and an empty string gives the one-element array [0].
	/// </summary>
	int[] getPuzzleBoardFormArray()
	{
		string[] splittedStr = puzzleBoardForm.Split('_');
		int[] intArray = new int[splittedStr.Length];
		for( int i = 0; i < splittedStr.Length; i++ ) {
			int tryInt;
			if( int.TryParse( splittedStr[i], out tryInt ) ) {
				intArray[i] = tryInt;
			}
			else {
				intArray[i] = 0;
			}
		}
		return intArray;
	}

	//////////////////////////////////////////////////////////////////////////////
	//
	//メソッドデータ部
	//
	//////////////////////////////////////////////////////////////////////////////

	//
	//コンストラクタ
	//
	public DungeonFloorMonsterAISkill()
	{
		worldEnemyAiSkillId = 0;
		name = string.Empty;
		type = 0;
		attribute = 0;
		tribe = 0;
		range_type = 0;
		target_EnemyId = 0;
		num = 0;
		turn = 0;
		point = 0;
		hp = 0;
		skillNameViewFlg = 0;
		optionValue1 = 0;
		optionValue2 = 0;
		animationId = 0;
		// A layout made only of zeros, so once parsed every cell reads 0.
		puzzleBoardForm = "0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0_0";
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
		// Only these eight values are read, in the order GetDataString writes them. The name, hp,
		// the range properties and the layout are left as they were.
		SetStringData(strData);

		worldEnemyAiSkillId 	 = PopInt(); 
		type				 = PopInt(); 
		attribute			 = PopInt(); 
		tribe 				 = PopInt(); 
		range_type			 = PopInt(); 
		num 				 = PopInt(); 
		turn 				 = PopInt(); 
		point 			 = PopInt(); 
		
		return true;
	}


	//
	//stringに変換
	//
	public override string GetDataString()
	{
		// Writes the same eight fields in the load order, so properties that live only in memory
		// are lost on a round trip through the string.
		ResetWork();
		PushData(worldEnemyAiSkillId);
		PushData(type);
		PushData(attribute);
		PushData(tribe);
		PushData(range_type);
		PushData(num);
		PushData(turn);
		PushData(point);

		return m_oStrData;
	}
}
