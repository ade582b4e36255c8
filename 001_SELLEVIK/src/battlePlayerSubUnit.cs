/*
 * Holds a helper unit's monster id, copied from a BattleRumbleInstatMonsterList, together with an
 * action-skill list that the constructor leaves empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class battlePlayerSubUnit {

	/// <summary>
	/// ガーディアンのオートスキルデータ
	/// </summary>
	public struct SUB_ACTIONSKILL_DATA
	{
		public int actionSkillId;	// ガーディアンのオートスキルID
		public actionSkillMasterData actionSkillData;	// オートスキルデータ
	}

	public int m_monsterId;											// （助っ人が使用可能な）モンスターのID
	public List<SUB_ACTIONSKILL_DATA> m_actionSkillList = new List<SUB_ACTIONSKILL_DATA>();	// ガーディアンアビリティリスト

	/// <summary>
	/// コンストラクタ
	/// </summary>
	public battlePlayerSubUnit(
		BattleRumbleInstatMonsterList _battleRumbleInstatMonsterList)
	{
		m_monsterId = _battleRumbleInstatMonsterList.MonsterId;
		// The field initializer has already created an empty list, so Clear removes nothing.
		m_actionSkillList.Clear();
	}
}
