/*
 * Runs a marker that cycles through a queue of popup kinds (pickup hand, pickup crystal, evolve,
 * rebirth, killer) and shows one group of child objects at a time. Callers queue kinds with the
 * Set methods and then call StartPop, which shows the first queued kind and starts the scale tween
 * after a three-second wait; NextPop then steps through the queue in a loop. The queue, the
 * current index and the wait flag are shared by these methods, and Clear empties only the queue.
 * The same kind can be queued more than once, and each copy is shown in turn.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PickupMarker : MonoBehaviour
{
	[SerializeField] private GameObject				m_pickupObj;
	[SerializeField] private GameObject				m_pickupHand;
	[SerializeField] private GameObject				m_pickupCrystal;
	[SerializeField] private GameObject				m_evoveObj;
	[SerializeField] private GameObject				m_rebirthObj;
	[SerializeField] private GameObject				m_killerObj;
	[SerializeField] private UITexture				m_killerTexture;
	[SerializeField] private UITexture				m_rebirthIconTexture;
	[SerializeField] private TweenScale				m_tweenScle;
	
	private enum POP_TYPE
	{
		PICKUP_HAND,
		PICKUP_CRYSTAL,
		EVOVE,
		REBIRTH,
		KILLER,
	}

	/// <summary>
	/// Kinds in the order they were queued; it may hold duplicates, and NextPop indexes into it
	/// with currentIndex.
	/// </summary>
	private List<POP_TYPE> popList = new List<POP_TYPE>();
	/// <summary>
	/// Only the last SetPicupRebirth call is kept, and every queued REBIRTH entry shows this one
	/// icon.
	/// </summary>
	private int m_rebirthMonsterIconId;
    private int m_killerMonsterIconId;
    private int currentIndex;

	/// <summary>
	/// Set while _waitDo is waiting, so only one delayed tween start can be pending at a time.
	/// </summary>
	private bool m_runningCoroutine;
	
	public void Clear()
	{
		popList.Clear();
	}

	public void SetPicupHand()
	{
		popList.Add(POP_TYPE.PICKUP_HAND);
	}
	
	public void SetPicupCrystal()
	{
		popList.Add(POP_TYPE.PICKUP_CRYSTAL);
	}
	
	public void SetPicupEvove()
	{
		popList.Add(POP_TYPE.EVOVE);
	}
	
	// Trigger visual change to "created monster" which is identified by
	// parameter _monsterId
	public void SetPicupRebirth(int _monsterId)
	{
		m_rebirthMonsterIconId = _monsterId;
		popList.Add(POP_TYPE.REBIRTH);
	}

	// Select a random monster from the list and set the killer icon
	public void SetKiller(int[] _monsterCategoryIds)
	{
		if( _monsterCategoryIds==null ) return;
		
		// collect all POSSIBLE killerIds
		List<int> killerIcons = new List<int>();
		
		for(int i=0; i<_monsterCategoryIds.Length; i++)
		{
			// Categories with no user monster are skipped. For example, with ids {10,20,30} where
			// only 10 and 30 resolve, the draw is between two MonsterIds.
			userMonsterData userData = masterDataManager.Instance.userMonster.getMonsterByCategory(_monsterCategoryIds[i]);
			if( userData!=null )
			{
				killerIcons.Add( userData.MonsterId );
			}
		}
		
		// choose one killerIcon
		m_killerMonsterIconId = (killerIcons.Count>0) ? killerIcons[ Random.Range(0,killerIcons.Count) ] : 0;
		
		// if valid add to pop up list
		if( m_killerMonsterIconId>0 )
			popList.Add(POP_TYPE.KILLER);
	}
	
	public void StartPop()
	{
		// An empty queue hides the whole marker instead of showing an empty popup.
		if (popList.Count == 0)
		{
			this.gameObject.SetActive(false);
			Debug.LogWarning("popList count is 0! at StartPop");
			return;
		}
		this.gameObject.SetActive(true);
		// Always shows the first entry, whatever currentIndex holds from earlier NextPop calls.
		ShowPop(popList[0]);
		// If a wait is already running, this coroutine ends at once, so a second StartPop only
		// redraws the first entry and does not restart the tween.
		StartCoroutine(_waitDo(3f,()=>{
			m_tweenScle.enabled = true;
			m_tweenScle.ResetToBeginning();
			m_tweenScle.PlayForward();
		}));
	}
	private void OnApplicationPause(bool pauseStatus)
	{
		// 起動直後はNullになるので一応チェック
		if (null == m_tweenScle)
		{
			return;
		}
		if (null == this.gameObject)
		{
			return;
		}
		// Pausing disables the tween, and resuming restarts the whole sequence through StartPop.
		if (pauseStatus)
		{
			m_tweenScle.enabled = false;
		}
		else
		{
			StartPop();
		}
	}

	IEnumerator _waitDo(float _time,System.Action _func) 
	{
		if (true == m_runningCoroutine)
		{
			yield break;
		}
		m_runningCoroutine = true;
		yield return new WaitForSeconds(_time);
		
		if(_func != null) {
			_func();
		}
		// The flag is cleared one frame after the tween starts. If the tween was disabled
		// meanwhile, for example by a pause, the sequence is restarted.
		yield return new WaitForEndOfFrame();
		m_runningCoroutine = false;

		if (false == m_tweenScle.enabled)
		{
			StartPop();
		}
	}
	
	private void OnDisable()
	{
		// Coroutines stop when the object is deactivated, so the wait flag is cleared here.
		m_runningCoroutine = false;
	}
	
	/// <summary>
	/// Restarts the tween on every call. With a single entry it stops there, so the same popup
	/// stays on screen.
	/// </summary>
	public void NextPop()
	{
		if (popList.Count == 0)
		{
			this.gameObject.SetActive(false);
			Debug.LogWarning("popList count is 0! at NextPop");
			return;
		}
		m_tweenScle.ResetToBeginning();
		m_tweenScle.PlayForward();
		
		if (popList.Count == 1)
		{
			return;
		}
		
		// The index wraps around: with three entries it goes 0, 1, 2 and back to 0.
		currentIndex++;
		if (popList.Count <= currentIndex)
		{
			currentIndex = 0;
		}
		
		ShowPop(popList[currentIndex]);
	}
	
	private void ShowPop(POP_TYPE _type)
	{
		if (popList.Count == 0)
		{
			this.gameObject.SetActive(false);
			Debug.LogWarning("popList count is 0!");
			return;
		}
		
		// All flags start false and each case turns on only its own group, so the earlier popup's
		// objects are hidden by the calls below.
		bool	isPickUp		= false;
		bool	isRebirth		= false;
		bool	isEvove			= false;
		bool	isPickUpHand	= false;
		bool	isPickUpCrystal	= false;
		bool	isKiller		= false;
		switch (_type)
		{
			case POP_TYPE.EVOVE:
				isEvove = true;
				break;
			case POP_TYPE.PICKUP_CRYSTAL:
				isPickUp		= true;
				isPickUpCrystal = true;
				break;
			case POP_TYPE.PICKUP_HAND:
				isPickUp	= true;
				isPickUpHand = true;
				break;
			case POP_TYPE.REBIRTH:
				isRebirth = true;

				// A rebirth icon id of 0 or less hides the icon but still shows the rebirth group.
				if (m_rebirthMonsterIconId > 0)
				{
					this.m_rebirthIconTexture.gameObject.SetActive(true);
					MonsterManager.SetMonsterIconTexture(m_rebirthMonsterIconId,this.m_rebirthIconTexture);
				}
				else
				{
					this.m_rebirthIconTexture.gameObject.SetActive(false);
				}

				break;
			case POP_TYPE.KILLER:
				// A KILLER entry with no valid icon id leaves every group hidden.
				if( m_killerMonsterIconId>0 )
				{
					isKiller = true;
					MonsterManager.SetMonsterIconTexture(m_killerMonsterIconId,this.m_killerTexture);					
				}
				break;
			
		}
		
		UIUtil.SetActive(m_pickupObj, isPickUp);
		UIUtil.SetActive(m_pickupHand, isPickUpHand);
		UIUtil.SetActive(m_pickupCrystal, isPickUpCrystal);
		UIUtil.SetActive(m_evoveObj, isEvove);
		UIUtil.SetActive(m_rebirthObj, isRebirth);
		UIUtil.SetActive(m_killerObj, isKiller);
	}
}
