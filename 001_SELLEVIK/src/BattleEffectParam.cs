using UnityEngine;

/// <summary>
/// Timings and sounds of a unit's attack effect; a negative time (or a sound id of 0) leaves the
/// battle's own default.
/// </summary>
public class BattleEffectParam : MonoBehaviour
{
	public float StartWait = -1.0f;				// 最初の攻撃までの待ち
	public float AttackInterval = -1.0f;		// 攻撃間隔
	public float AttackLastInterval = -1.0f;	// 最後の攻撃の間隔
	public float DamageWait = -1.0f;			// ダメージ表示までの待ち
	public float LastDamageWait = -1.0f;		// 最後のダメージ表示までの待ち
	public int AtkSpecialSeId = 0;				// 攻撃SE
	public int LastAtkSpecialSeId = 0;			// 最後の攻撃SE
	public bool IsLastEffect = false;			// 最後の攻撃だけエフェクトを出す
	public bool IsSlashEffect = false;			// 斬撃エフェクト
}
