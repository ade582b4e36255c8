/*
 * Holds game-wide state: mode, selected and previous dungeon, auto-button flags and the lobi share
 * values, reached through a lazily created static instance. Only the game mode and the selected
 * dungeon are saved, through LocalBaseData push/pop helpers, in an order that LoadDataString must
 * read back identically. The class also scores advent quests from four bonus formulas, each
 * floored to hundreds.
 */
using UnityEngine;


public class GameManager : LocalBaseData
{
	private static GameManager m_instance;


	public GameManager()
	{
		// The first object built becomes the instance. Later constructions return early, so their
		// fields keep C# defaults and m_instance is unchanged.
		if( m_instance != null ) {
			return;
		}

		m_instance = this;

		// ゲームのモード
		gameMode = GAME_MODE.GAME_MODE_NONE;

		resume = false;

		// Autoボタンのステータス
		autoButtonFlag = false;
		autoQuickButtonFlag = false;

		autoSelectMonsterId = 0;
	}


	// ゲームのモード
	public enum GAME_MODE
	{
		GAME_MODE_NONE,
		GAME_MODE_NORMAL,//! 通常冒険
		GAME_MODE_MULTI, //! マルチプレイ
		GAME_MODE_PVP,
		GAME_MODE_RUMBLE, //ランブル
	}

	// マナの泉を取得可能か（威力）
	public enum GET_MANA_WELL
	{
		GET_MANA_WELL_AVAILABLE,
		GET_MANA_WELL_UNAVAILABLE,
	}

	public enum GAME_BATTLE_RESULT
	{
		GAME_BATTLE_RESULT_NONE = -1,
		GAME_BATTLE_RESULT_WIN		=	0,
		GAME_BATTLE_RESULT_RETIRE	=	1,	
		GAME_BATTLE_RESULT_GAMEOVER =	2,	
	}

	/// <summary>
	/// The battle results under the names the share window reads lobiGameResult with.
	/// </summary>
	public static class GameResult
	{
		/// <summary>
		/// An alias for GAME_BATTLE_RESULT_WIN (value 0).
		/// </summary>
		public const GAME_BATTLE_RESULT RESULT_CLEAR = GAME_BATTLE_RESULT.GAME_BATTLE_RESULT_WIN;
	}

	// ゲームのモード
	GAME_MODE gameMode;
	
	GET_MANA_WELL getManaWell;
	
	// ゲームモード
	public GAME_MODE GameMode {
		get { return gameMode; }
		set { gameMode = value; }
	}


	
	// マナの泉を取得可能か
	public GET_MANA_WELL GetManaWell {
		get { return getManaWell; }
		set { getManaWell = value; }
	}

	bool resume;

	// 選択されたダンジョン
	int selectDungeonId;
	int prevDungeonId;

	// Borgキャンペーンが効くか→効いた回数
	int borgCampaignBonus;

	// ボタン押下時処理始まり
	bool autoButtonFlag;
	bool autoQuickButtonFlag;


	// ボタン押下時処理始まり
	int autoSelectMonsterId;

	public GAME_MODE lobiGameMode;
	public GAME_BATTLE_RESULT lobiGameResult;
	public int lobiStageId;
	public bool lobiNoContinue;
	public bool lobiUnhurt;
	/// <summary>
	/// Holds four entries that start at 0.
	/// </summary>
	public int[] lobiDeckMonsterId = new int[4];

	public int SelectDungeonId {
		get { return selectDungeonId; }
		set { selectDungeonId = value; }
	}
	
	public int PrevDungeonId {
		get { return prevDungeonId; }
		set { prevDungeonId = value; }
	}
	
	public int BorgCampaignBonus {
		get { return borgCampaignBonus; }
		set { borgCampaignBonus = value; }
	}

	public bool Resume {
		get { return resume; }
		set { resume = value; }
	}

	public bool AutoButtonFlag {
		get
		{
			return autoButtonFlag;
		} 
		set
		{
			autoButtonFlag = value;
		}
	}

	public bool AutoQuickButtonFlag {
		get
		{
			return autoQuickButtonFlag;
		} 
		set
		{
			autoQuickButtonFlag = value;
		}
	}

	public int AutoSelectMonsterId {
		get
		{
			return autoSelectMonsterId;
		} 
		set
		{
			autoSelectMonsterId = value;
		}
	}

	

	/// <summary>
	/// The constructor assigns m_instance itself, so the created object is not stored here.
	/// </summary>
	public static GameManager instance {
		get {
			if( m_instance == null ) {
				new GameManager();
			}
			return m_instance;
		}
	}

	public void DumpLog()
	{
	}

	/// <summary>
	/// Pops in the same order GetDataString pushes: mode first, then the dungeon id. No other field
	/// is restored.
	/// </summary>
	public override bool LoadDataString(string strData)
	{
		SetStringData(strData);
		gameMode = (GAME_MODE)PopInt();
		selectDungeonId = PopInt();
		return true;
	}

	public override string GetDataString()
	{
		// Starts from ResetWork so the string contains only the two values below, in the order
		// LoadDataString expects.
		ResetWork();
		PushData((int)gameMode);
		PushData(selectDungeonId);
		return m_oStrData;
	}



	//獲得経験値計算用の関数。
	//Combos:コンボ数
	//Turns:戦闘回数
	//Floors:進んだフロア数
	//Contimues:コンティニューした回数
	//NoDead:死者0人でクリアしたならTrue
	//UnitSkill:ユニットスキルを1回以上使用していたならTrue
	//AllPieceClear:残っているパズルヘッドが0ならばTrue
	//この関数でセットされた数値は、
	//RewardPanel.m_oResultBonusTable[2].m_nExp
	public static int AdventQuestTotalScore(int Combos,int Turns,int Floors,int Continues,bool NoDead,bool UnitSkill,bool AllPieceClear)
    {
		// Uses the static m_instance directly, so an instance must already exist. The four bonuses
		// are summed and then clamped at 0.
		int Experience = 0;
		Experience += m_instance.Formula1(Combos,Turns);
		Experience += m_instance.Formula2(Turns,Floors);
		Experience += m_instance.Formula3(Continues);
		Experience += m_instance.Formula4(NoDead,UnitSkill,AllPieceClear);

		if(Experience<0)
			Experience = 0;

        return Experience;
	}

	//数式A
	private int Formula1(float Combos,float Turns)
	{
		// Zero or negative turns return 0 before dividing. For example, 30 combos over 10 turns
		// gives d = 3, 3^2.6 ≈ 17.4, floored to 17, so (15 + 17) * 100 = 3200.
		if(Turns <= 0)
			return 0;

		float d = Combos/Turns;
		float bonus1 = (d * 5f + Mathf.Floor( Mathf.Pow(d,2.6f) )) * 100f;

		//一の位、十の位の数値を丸める処理
		int ret = RoundByDigit(bonus1,2);
		// 念のためMinus値を0にしておく.
		if( ret < 0 ) ret = 0 ;
		Debug.Log( "<color=green>Formula1:"+ret+"</color>");
		return ret;
	}

	//数式B
	private int Formula2(int Turns,int Floors)
	{
		// 30 or more turns give 0. For example, 12 turns and 10 floors give a = 2, so 20000 * 28²
		// / 500 = 31360, which rounds down to 31300. More floors than turns make a negative and
		// the bonus larger.
		if(Turns >= 30)
			return 0;

		float a = Turns - Floors;
		float bonus2 = 20000f * ( (30f-a) * (30f-a) / 500f );

		//一の位、十の位の数値を丸める処理
		int ret = RoundByDigit(bonus2,2);
        // 念のためMinus値を0にしておく.
        if( ret < 0 ) ret = 0 ;
		Debug.Log( "<color=green>Formula2:"+ret+"</color>");
		return ret;
	}

    //数式C
    private int Formula3(int Continues)
    {
		int a = Continues;
		// Decreases with continues: 0 gives 20000, 1 gives 5000, and 2 gives 2222.2, which rounds
		// down to 2200.
		float bonus3 = 20000f / Mathf.Pow(a+1,2f);

		//一の位、十の位の数値を丸める処理
		int ret = RoundByDigit(bonus3,2);
        // 念のためMinus値を0にしておく.
        if( ret < 0 ) ret = 0 ;
		Debug.Log( "<color=green>Formula3:"+ret+"</color>");
		return ret;
    }

    //数式D
    private int Formula4(bool NoDead,bool UnitSkill,bool AllPieceClear)
    {
		// Adds 5000 per true condition, from 0 up to 15000.
		int ret=0;

		if(NoDead)
			ret +=5000;
		if(UnitSkill)
			ret+=5000;
		if(AllPieceClear)
			ret+=5000;

		// 念のためMinus値を0にしておく.
		if( ret < 0 ) ret = 0 ;
		Debug.Log( "<color=green>Formula4:"+ret+"</color>");
		return ret;
    }

	/// <summary>
	/// Floors to a multiple of 10^Digit. With Digit 2, 3199.9 becomes 3100, and a negative value
	/// such as -150 becomes -200, which the callers then clamp to 0.
	/// </summary>
	private int RoundByDigit(float Source,int Digit)
	{
		float d = Mathf.Pow(10f,Digit);
		int ret = (int)(Mathf.Floor(Source/d)*d);
		return ret;
	}
}
