/*
 * Tracks the progress of one skill presentation through three separate state machines: the main
 * skill sequence, effect loading and the cut-in animation. Alongside them it keeps the acting
 * unit, enemy and target indices, a float timer, a load counter and the cut-in type, skill id and
 * name text. The constructor starts every sequence at its first state with zeroed counters.
 */
using UnityEngine;

public class battleSkillData
{
	public enum SEQ_SKILL
	{
		SEQ_SKILL_ORDER_WAIT = 0,
		SEQ_SKILL_INIT,
		SEQ_SKILL_LOAD,
		SEQ_SKILL_EFFECT,
		SEQ_SKILL_EXEC,
		SEQ_SKILL_PIECE_STATE_CHECK,
		SEQ_SKILL_WAIT,
		SEQ_SKILL_ATTACK_END,				// ダメージ表記終了ブロック
		SEQ_SKILL_ATTACK_ALL_END,			// ダメージ表記終了待機
		SEQ_SKILL_PIECE_DELETE_END_CHECK,	// ピース消去後の演出
		SEQ_SKILL_PIECE_DROP,				// ピース落下
		SEQ_SKILL_PIECE_DROP_END_CHECK,		// ピース落下終了待機
		SEQ_SKILL_WEATHER_CHANGE,			// 天候変更演出
		SEQ_SKILL_METAMORPHOSE,				// メタモルフォーゼ
		SEQ_SKILL_END,
		SEQ_SKILL_END_ABILITY,
		SEQ_SKILL_DELEETE,//スキル演出終了ブロック
	};

	public enum SEQ_SKILL_ANIME
	{
		SEQ_SKILL_ANIME_INIT=0,				//初期化
		SEQ_SKILL_ANIME_SKILL_CUTIN_INIT,			//スキル発動カットイン初期化
		SEQ_SKILL_ANIME_SKILL_CUTIN,				//スキル発動カットイン演出
		SEQ_SKILL_ANIME_SKILL_SEALED_CUTIN_INIT,	//封印スキル発動カットイン初期化
		SEQ_SKILL_ANIME_SKILL_SEALED_CUTIN,		//封印スキル発動カットイン演出
		SEQ_SKILL_ANIME_SKILL_EFFECT_INIT,		//スキル発動エフェクト初期化
		SEQ_SKILL_ANIME_SKILL_EFFECT_LOAD,		//スキル発動エフェクトロード
		SEQ_SKILL_ANIME_SKILL_EFFECT,				//スキル発動エフェクト演出
		SEQ_SKILL_ANIME_END,						//スキル発動演出終了
	};

	/// <summary>
	/// Only three states, numbered 0 to 2, for the effect load of one skill.
	/// </summary>
	public enum SEQ_SKILL_LOAD
	{
		SEQ_SKILL_LOAD_INIT=0,						//初期化
		SEQ_SKILL_LOAD_MAIN=1,						//スキルエフェクトロード
		SEQ_SKILL_LOAD_END=2,						//スキルエフェクトロード終了
	};

	public SEQ_SKILL m_seq;
	public SEQ_SKILL_LOAD m_seq_load;
	public SEQ_SKILL_ANIME m_seq_anime;
	public int m_unit;
	public int m_enemy;
	public int m_targetPlayer;

	public float m_fTime;

	/// <summary>
	/// Counts loads for the current skill and starts at 0.
	/// </summary>
	public int	m_loadCount; 

	public int m_cutinType;
	public int m_cutinSkillId;
	public string m_cutinSkillNameText;
	
	public battleSkillData(){
		m_unit = 0;
		m_enemy = 0;
		m_targetPlayer = 0;
		
		m_fTime = 0.0f;

		m_loadCount = 0;
		
		// Each sequence starts at its first state, so a new instance is waiting for an order and
		// has loaded nothing.
		m_seq = SEQ_SKILL.SEQ_SKILL_ORDER_WAIT;
		m_seq_load = SEQ_SKILL_LOAD.SEQ_SKILL_LOAD_INIT;
		m_seq_anime = SEQ_SKILL_ANIME.SEQ_SKILL_ANIME_INIT;
		
		//cutin
		m_cutinType			= 0;
		m_cutinSkillId		= 0;
		// An empty name until a cut-in fills it in.
		m_cutinSkillNameText	= string.Empty;
	}
}
