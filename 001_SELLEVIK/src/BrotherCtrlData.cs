/*
 * Decides whether a notification call may be sent. It combines one cooldown length shared by all
 * instances with two pieces of per-instance state: the time of the last call and a once-only flag.
 * SetCalled records a call, CheckCallable reports the first reason that blocks another call, and
 * ClearCalledOnce lifts the once-only block so that only the cooldown still applies.
 */
using UnityEngine;

/// <summary>
/// 紋様の通知制御に使う情報
/// </summary>
public class BrotherCtrlData
{
	/// <summary>
	/// どれでも声かけできる、状態。
	/// 通知を未設定なら初期化する必要がある
	/// </summary>
	/// <returns>初期化が必要ならtrue</returns>
	static int s_coolDownSec = 0;
	public static bool IsNeedInit()
	{
		// A cooldown of zero or less, which holds until SetCoolDownSec is given a positive value,
		// means setup is still needed.
		if( 0 >= s_coolDownSec )
		{
			return true;
		}
		return false;
	}

	public static void SetCoolDownSec( int _cooldownSec )
	{
		s_coolDownSec = _cooldownSec;
	}

	public BrotherCtrlData()
	{
	}
	
	public void SetCalled()
	{
		// Times are whole seconds from UIUtil.GetNowTime, and CheckCallable compares them by
		// subtraction.
		m_lastCalledUnixTime = UIUtil.GetNowTime();
		m_isCalledOnce = true;
	}

	public struct PushMultiCallable
	{
		public DISCALL_REASON discallReason;
		public int discallOtherVariable;
	}

	public enum DISCALL_REASON
	{
		NONE,
		PUSH_OFF,			//通知オフ
		ALREADY_CALLED,	// 一回部屋を選択した状態で、戻った後
		COOLINGDOWN,		// クールタイム中
		OTHER_VARIABLE_BORDER = 1000, // 個別確定する要因はここ以下の番号に設定
	}

	public PushMultiCallable CheckCallable()
	{
		int coolDownSec = s_coolDownSec;

		PushMultiCallable ret = new PushMultiCallable();

		// 通知一回、選択時だけ
		if ( m_isCalledOnce )
		{
			ret.discallReason = DISCALL_REASON.ALREADY_CALLED;
			return ret;
		}

		// クールタイム
		bool isCoolDown = false;
		// A zero timestamp means no call was ever recorded, so no cooldown applies.
		if ( 0 < m_lastCalledUnixTime )
		{
			int passed = UIUtil.GetNowTime() - m_lastCalledUnixTime;
			// The boundary is inclusive. With a 60 second cooldown and a last call at 1000, the
			// call is still cooling down at 1060 (60 passed) and becomes allowed at 1061.
			isCoolDown = ( passed <= coolDownSec );
		}
		if ( isCoolDown )
		{
			ret.discallReason = DISCALL_REASON.COOLINGDOWN;
			return ret;
		}

		ret.discallReason = DISCALL_REASON.NONE;
		return ret;
	}

	/// <summary>
	/// ゲームシーンから戻ったときに呼ぶ
	/// </summary>
	public void ClearCalledOnce()
	{
		m_isCalledOnce = false;
	}

	int m_lastCalledUnixTime = 0;	// たまに呼べるようになるのでクールダウン計算にnowTIme
	bool m_isCalledOnce = false;	// 画面に出る数秒を待たずに消えた場合、とりあえず一回だけ呼べる
}
