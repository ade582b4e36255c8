/*
 * One danger entry of a floor monster's AI: an HP range, a type code and a point value, read from
 * and written to a '/'-separated string in the fixed order min, max, type, point.
 */
using UnityEngine;

public class DungeonFloorMonsterAIDanger : LocalBaseData
{
	//////////////////////////////////////////////////////////////////////////////
	//
	//フィールドデータ部
	//
	//////////////////////////////////////////////////////////////////////////////
	public enum DANGER_TYPE
	{
		NONE = 0,
		ATTACK_UP     = 1,    // 攻撃アップ
		DEFENSE_UP    = 2,    // 防御アップ
		DAMAGE_CUT    = 3,    // ダメージカット
	}

	int minHpRange;
	int maxHpRange;
	/// <summary>
	/// Stored as a plain int; compare it with DANGER_TYPE by casting, for example
	/// (int)DANGER_TYPE.DEFENSE_UP is 2.
	/// </summary>
	int type;
	int point;

	//////////////////////////////////////////////////////////////////////////////
	//
	//メソッドデータ部
	//
	//////////////////////////////////////////////////////////////////////////////

	//
	//コンストラクタ
	//
	public DungeonFloorMonsterAIDanger()
	{
		minHpRange = 0;
		maxHpRange = 0;
		type = 0;
		point = 0;
		SetSepVal("/");
	}

	//
	//プロパティ
	//
	public int MinHpRange { set { minHpRange = value; } get { return minHpRange; } }

	public int MaxHpRange { set { maxHpRange = value; } get { return maxHpRange; } }

	public int Type { set { type = value; } get { return type; } }

	public int Point { set { point = value; } get { return point; } }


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
		// Reads the four values in the same order GetDataString writes them; changing one order
		// without the other misreads every field after the change.
		SetStringData(strData);

		minHpRange = PopInt();
		maxHpRange = PopInt();
		type       = PopInt();
		point      = PopInt();

		return true;
	}


	//
	//stringに変換
	//
	public override string GetDataString()
	{
		ResetWork();
		PushData(minHpRange);
		PushData(maxHpRange);
		PushData(type);
		PushData(point);

		return m_oStrData;
	}
}
