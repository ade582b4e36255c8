/*
 * Plain holder for one HP gimmick pattern: a type code, a count, a point value and a turn value.
 * All four are zero on construction, and the class has no string serialization of its own.
 */
using UnityEngine;

/*
	ゲームHPギミックの1パターン分のデータクラス
*/
public class DungeonGimmickData
{
	//
	//フィールドデータ部
	//
	int type;
	int num;
	int point;
	int turn;

	public int Type { set { type = value; } get { return type; } }
	public int Num { set { num = value; } get { return num; } }
	public int Point { set { point = value; } get { return point; } }
	public int Turn { set { turn = value; } get { return turn; } }

	//
	//コンストラクタ
	//
	public DungeonGimmickData()
	{
		type = 0;
		num = 0;
		point = 0;
		turn = 0;
	}
	//
	//ログ出力
	//
	public void DumpLog()
	{
	}
}
