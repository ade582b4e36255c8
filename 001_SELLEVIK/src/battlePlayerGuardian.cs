/*
 * Builds a guardian's battle data from a BattleRumbleGuardianMonster. The constructor copies the
 * monster id, leaves the ability list empty, and parses the underscore-separated board form into
 * an int array.
 */
using UnityEngine;
using System.Collections.Generic;

public class battlePlayerGuardian {

	/// <summary>
	/// ガーディアンのアビリティデータ
	/// </summary>
	public struct GUARDIAN_ABILITY_DATA
	{
		public int autoSkillId;		// オートスキルID
		public AbilityTable.AbilityData autoSkillData;	// オートスキルデータ
	}
	
	public int m_monsterId;		// モンスターのID

	private string m_boardForm;				// モンスターが攻撃に必要なパズルの形.
	public int[] m_boardFormArray;				// パズルの形（int型配列版）

	public List<GUARDIAN_ABILITY_DATA> m_abilityList = new List<GUARDIAN_ABILITY_DATA>();	// ガーディアンアビリティリスト

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public battlePlayerGuardian(
		BattleRumbleGuardianMonster _battleRumbleGuardianMonster)
	{
		m_monsterId = _battleRumbleGuardianMonster.MonsterId;
		m_abilityList.Clear();
		

		// 攻撃に必要なパズルの形を設定.
		// モンスターマスターから切り出す
		m_boardForm = _battleRumbleGuardianMonster.BoardForm;

		char[] delimiterChars = { '_' };
		// Split without options keeps empty parts, so the array has one more entry than the string
		// has underscores.
		string[] strBoardForm = m_boardForm.Split( delimiterChars );

		m_boardFormArray	= new int[strBoardForm.Length];

		for (int i = 0; i < strBoardForm.Length; i++) {
			int intForm;
			// Any part that is not an integer, including an empty one, is stored as 0. Example:
			// "1_x_3" gives [1, 0, 3].
			if (int.TryParse (strBoardForm[i], out intForm)) {
				m_boardFormArray[i] = intForm;
			} else {
				m_boardFormArray[i] = 0;
			}
		}
	}
}
