/*
 * Immutable pair of a ribbon label and the remaining seconds for one time-limited mission; both
 * values can be set only by a constructor.
 */
using UnityEngine;

public class LimitationMission
{
	//--------------------------------------------------------------------------------
	// プロパティ
	//--------------------------------------------------------------------------------
	public string ribbon { get; private set; }			// リボン
	/// <summary>
	/// This class never counts the value down; it stays whatever number was passed in when the
	/// object was built.
	/// </summary>
	public int remainingSecond { get; private set; }	// 残り秒

	//--------------------------------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public LimitationMission()
	{
		ribbon = string.Empty;
		remainingSecond = 0;
	}

	//--------------------------------------------------------------------------------
	// コンストラクタ
	//--------------------------------------------------------------------------------
	public LimitationMission(string _ribbon, int _remainingSecond)
	{
		ribbon = _ribbon;
		remainingSecond = _remainingSecond;
	}
}
