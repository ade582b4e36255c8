using UnityEngine;

/// <summary>
/// Where the battle places a skill effect: in the middle of the screen, or in the middle at the
/// acting player's or the target's height, then moved by AdjustPos.
/// </summary>
public class BattleEffectPosition : MonoBehaviour
{
	public enum POSITION_TYPE
	{
		_CENTER = 0,		// 画面中央
		_PLAYER_CENTER,		// 中央・プレイヤーの高さ
		_ENEMY_CENTER,		// 中央・敵の高さ
	};

	[SerializeField]
	private POSITION_TYPE m_positionType = POSITION_TYPE._CENTER;
	[SerializeField]
	private Vector2 m_adjustPos = Vector2.zero;

	public POSITION_TYPE PositionType
	{
		get { return m_positionType; }
	}

	public Vector2 AdjustPos
	{
		get { return m_adjustPos; }
	}
}
