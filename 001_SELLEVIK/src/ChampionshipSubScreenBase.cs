/*
 * Base for the championship sub screens, driving their show and hide transitions over several
 * frames. Initialize stores the owning screen and passes parameters to the subclass, which calls
 * InitializeFinish when ready; a frame later SwitchObject stays active only if this sub screen is
 * the current one. EnterSubScreen and LeaveSubScreen run the Before hook, then set the Animator's
 * IsDisplay flag; EnterAnimationEnd and LeaveAnimationEnd run the After hook and fire the stored
 * callback. The data properties query the shared ChampionshipDataManager on every access.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public abstract class ChampionshipSubScreenBase : MonoBehaviour, IChampionshipSubScreen
{
	protected IScreenChampionship m_Screen { get; private set; }

	/// <summary>
	/// Each holds the callback of the transition in progress; a second call before the animation
	/// end replaces it, and it is cleared after firing so it runs at most once.
	/// </summary>
	System.Action EnterCallback = null;
	System.Action LeaveCallback = null;

	// 画面遷移用Animator
	[SerializeField]
	[Header("For SubScreen")]
	Animator SwitchAnimator = null;

	/// <summary>
	/// 登録作成情報
	/// </summary>
	protected ChampionshipTopInfo TopInfo
	{
		get { return Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipTopInfo>(APIAccessForChampionship.ManagementKey.TOP); }
	}

	/// <summary>
	/// スケジュール情報
	/// </summary>
	protected ChampionshipScheduleInfo ScheduleInfo
	{
		get { return Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipScheduleInfo>(APIAccessForChampionship.ManagementKey.SCHEDULE); }
	}

	/// <summary>
	/// 今日の開催情報
	/// </summary>
	protected ChampionshipScheduleRecord TodaySchedule
	{
		get
		{
			if (ScheduleInfo == null) return null;
			return ScheduleInfo.TodaySchedule;
		}
	}

	/// <summary>
	/// 開催状況
	/// </summary>
	protected ChampionshipMatchStatus MatchStatus
	{
		get { return Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipMatchStatus>(APIAccessForChampionship.ManagementKey.MATCH_STATUS); }
	}

	/// <summary>
	/// コラボ情報
	/// </summary>
	protected ChampionshipCollaboInfo CollaboInfo
	{
		get
		{
			// Null unless the common info marks a collaboration championship.
			if (!Singleton<ChampionshipDataManager>.Instance.CommonInfo.IsChampionshipCollabo) return null;
			return Singleton<ChampionshipDataManager>.Instance.GetData<ChampionshipCollaboInfo>(EventData.EVENT_TYPE.COLLABO);
		}
	}

	public abstract ScreenChampionship.SubScreen SubScreen { get; }
	protected abstract void InitializeSubScreen(Dictionary<string, object> param);
	GameObject IChampionshipSubScreen.gameObject { get { return gameObject; } }

	public virtual bool CanUpdate { get { return true; } }

	protected virtual GameObject SwitchObject { get { return gameObject; } }

	public void Initialize(IScreenChampionship screen, Dictionary<string, object> param)
	{
		m_Screen = screen;
		InitializeSubScreen(param);
	}

	protected void InitializeFinish()
	{
		StartCoroutine(InitializeActive());
	}

	private IEnumerator InitializeActive()
	{
		yield return 0;
		// Deferred one frame; non-current sub screens are switched off here.
		SwitchObject.SetActive(m_Screen.CurrentSubScreen == SubScreen);
	}

	public IEnumerator EnterSubScreen(System.Action callback = null)
	{
		yield return 0;

		EnterCallback = callback;

		// 一旦 gameObject を表示
		SwitchObject.SetActive(true);

		// ワンフレーム開けて、GameObject が Active 状態への遷移を待つ
		yield return 0;

		// 遷移前に呼ばれるメソッド
		BeforeEnter();

		// ワンフレーム後に Animation Start !
		yield return 0;

		SwitchAnimator.SetBool("IsDisplay", true);
	}

	public virtual void EnterAnimationEnd()
	{
		AfterEnter();
		if (EnterCallback != null)
		{
			EnterCallback();
			EnterCallback = null;
		}
	}

	public IEnumerator LeaveSubScreen(System.Action callback = null)
	{
		yield return 0;

		// Unlike entering, leaving does not activate SwitchObject.
		LeaveCallback = callback;

		// ワンフレーム開けて、GameObject が Active 状態への遷移を待つ
		yield return 0;

		// 遷移前に呼ばれるメソッド
		BeforeLeave();

		// ワンフレーム後に Animation Start !
		yield return 0;

		SwitchAnimator.SetBool("IsDisplay", false);
	}

	public virtual void LeaveAnimationEnd()
	{
		AfterLeave();
		if (LeaveCallback != null)
		{
			LeaveCallback();
			LeaveCallback = null;
		}

		// Deactivation waits one more frame, after AfterLeave and the callback have run.
		StartCoroutine(WaitFrame(()=>{
			// 表示オブジェクトを非アクティブに
			SwitchObject.SetActive(false);
		}));
	}

	protected virtual void BeforeEnter()
	{
	}

	protected virtual void AfterEnter()
	{
	}

	protected virtual void BeforeLeave()
	{
	}

	protected virtual void AfterLeave()
	{
	}

	private IEnumerator WaitFrame(System.Action action)
	{
		// A null action ends the coroutine at once, without waiting a frame.
		if(action == null)
			yield break;
		yield return 0;

		action();
	}
}
