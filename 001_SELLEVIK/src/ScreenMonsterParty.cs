/*
 * Swipeable party carousel. Three WidgetMonsterParty copies sit at x 0, 900 and -900 and are
 * reused as a ring: CurrentIndex is the centred copy, PartyIndex is the party it shows, and its
 * neighbours hold the next and previous parties modulo PartyMax. A swipe tweens the centre copy
 * out and a neighbour into the centre. After both tweens finish, the copy on the far side moves to
 * the opposite edge and is refilled.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class ScreenMonsterParty : UIScreen, IAlviVoTweenListener
{
	
	[SerializeField] private GameObject Container;
	[SerializeField] private GameObject m_swipePanel;
	[SerializeField] private GameObject IndicatorSpawnPoint;

	private List<GameObject> m_pMonsterParty;
	private GameObject RawMonsterParty;
	private WindowIndicator Indicator;
	private PageIndicator PartyIndicator;
	private DIRECTION m_tmpDirection;
	/// <summary>
	/// Swipe guard: 0 means idle, a swipe sets it to 1, and each of the two tween completions adds
	/// one, wrapping back to 0 at 3.
	/// </summary>
	private int m_sTweenCount;
	public	int CurrentIndex = 0;
	private int VisibleItem = 3;
	/// <summary>
	/// The same array instance is passed to every WidgetMonsterParty.UpdateParty call.
	/// </summary>
	private bool[] DirtyFlags = { true, true, true,true };
	
	public float TweenTime = 0.4f;
	public int[] PartyCenterIndexs = new int[5];
	
	//for party number
	[NonSerialized] public int PartyIndex;
	public int PartyMax;
	
	private const float PARTYSIZE = 900f;
	private enum DIRECTION
	{
		LEFT = -1, RIGHT = 1
	}
	
	public static bool ChangeToMonsterCamp = false;
	
	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		MonsterManager.PartyEditFrom = MonsterManager.FROM_PARTY_EDIT.FROM_MONSTER_CAMP;
		GameSoundManager.Instance.playBGM (GameSoundManager._SOUND_BGM._SOUND_BGM_MYPAGE, -1, 0f, 0f, true, true);
		GestureManager.Instance.IsOtherUI = false;
		
		Indicator = UIManager.ShowCommonWindow("WindowIndicator", null, null) as WindowIndicator;
		UIManager.ShowCommonWindow ("BackgroundWindow", null, null);
		Indicator.footer.SwitchFooterTab (false);
		Indicator.footer.SwitchBackButton (true);
		Indicator.header.SwitchMembers (false);

		MonsterManager.UpdateMonsterData ();
		MonsterManager.UpdateMonsterParty ();

		CurrentIndex = 0;
		
		// A pending party number in TempPartyNumber takes priority over LastUsedParty and is
		// cleared, so it applies only once.
		if (DataAgent.Instance.TempPartyNumber.Value)
		{
			PartyIndex = DataAgent.Instance.TempPartyNumber.Key;
			DataAgent.Instance.TempPartyNumber = new KeyValuePair<int, bool>(0, false);
		}
		else
		{
			PartyIndex = DataAgent.Instance.LastUsedParty;
		}
		
        ChangeToMonsterCamp = false;
		// The first run builds the copies and the indicator; later runs only refill the existing
		// copies with the parties around the new PartyIndex.
		if (null == m_pMonsterParty)
		{
        	LoadParty ();
			LoadPartyIndicator ();
		}
		else
		{
			ReupdateMonsterParty();
		}
		SetSwipe ();
		
		// The screen is deactivated and marked LOADING here, and WaitAFrame reactivates it and
		// marks it READY after the frame ends. The coroutine runs on UIManager.Internal because
		// coroutines stop on a deactivated object.
		UIManager.Internal.StartCoroutine(WaitAFrame());
		rq = UIState.LOADING ;
		gameObject.SetActive(false) ;
		
	}
	
	private IEnumerator WaitAFrame()
	{
		yield return new WaitForEndOfFrame(); 
		gameObject.SetActive(true) ; 
		rq = UIState.READY ;
	}
	
	private void ReupdateMonsterParty()
	{
		// Copy 0 is recentred with PartyIndex, copy 1 at +900 gets the next party and copy 2 at
		// -900 the previous one, which undoes any positions left by earlier swipes.
		int Index = 0;
		foreach (GameObject gob in m_pMonsterParty)
		{
			int party_num = GetPartyNumber (Index);
			WidgetMonsterParty gob_party = gob.GetComponent<WidgetMonsterParty> ();
			
			UpdateParty (party_num, gob, (Index == 0));
			
			ArragePosition (Index, gob);
			Index++;
		}
		
		PartyIndicator.UpdateIndicator(PartyIndex);
	}
	
	public void ChangeToMonsterListScreen()
	{
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3 );
		GestureManager.Instance.IsOtherUI = true;
		
		System.Action<Dictionary<string, object>> cb = (Dictionary<string, object> dict) => 
        { 
		    GestureManager.Instance.IsOtherUI = false;
        };

		UIManager.ShowModal("ModalMonsterList", null, cb, false);
	}
	
	private void LoadPartyIndicator()
	{
		UIBase uiBase = UIManager.LoadCommonWidget("PartyIndicator");
		
		PartyIndicator = uiBase.GetComponent<PageIndicator>();
		PartyIndicator.BuildIndicator(5, 4);
		
		UIUtil.RecursiveLayerChange(uiBase.gameObject.transform, UIManager.LayerBlur);
		
		NGUITools.AddChildWithoutInstantiate(IndicatorSpawnPoint, uiBase.gameObject);
		PartyIndicator.UpdateIndicator(PartyIndex);
	}
	
	public void OnMonsterAlbum()
	{
		UIManager.ChangeScreen("ScreenMonsterAlbumList");
	}
	
	public override void OnBack ()
	{
		base.OnBack ();
		GestureManager.Instance.FinishSwipe();
	}

	private void LoadParty ()
	{
		m_pMonsterParty = new List<GameObject> ();
		
		if (null == m_swipePanel)
		{
			return ;
		}
		
		PartyMax = MonsterManager.MonsterPartyMax;
		UIBase uiBase = UIManager.LoadCommonWidget ("WidgetMonsterParty");
		RawMonsterParty = uiBase.gameObject;
		if (null != RawMonsterParty)
		{
			for (int Index = 0; Index < VisibleItem; Index++)
			{
				// Each copy is instantiated from the loaded widget, which serves as a template and
				// is destroyed once all copies exist.
				GameObject Instantiated = NGUITools.AddChild (Container, RawMonsterParty);
				Instantiated.name = "MonsterParty" + (Index + 1);
				WidgetMonsterParty MonsterParty = Instantiated.GetComponent<WidgetMonsterParty> ();
				MonsterParty.ParentScreen = this;

				int party_num = GetPartyNumber(Index);
				MonsterParty.PartyNumber = party_num;
				if (0 == Index) MonsterParty.IsCenter = true;

				// Battle ready
				MonsterParty.BuildParty();
				
				ArragePosition (Index, Instantiated);
				m_pMonsterParty.Add (Instantiated);
			}

			UnityEngine.Object.Destroy( RawMonsterParty );
		}

	}
	
	/// <summary>
	///  0,1,2만을 허용한다.
	/// </summary>
	private int GetPartyNumber (int i)
	{
		// Slot 0 shows PartyIndex, slot 1 the next party and slot 2 the previous one; for example,
		// PartyIndex 0 with PartyMax 5 gives 0, 1 and 4. Adding PartyMax before subtracting keeps
		// the remainder non-negative.
		int PartyNumber = 0;
		if (0 == i)
		{
			PartyNumber = PartyIndex;
		}
		else if (i < (VisibleItem - 1))
		{
			PartyNumber = Mathf.Abs ((PartyIndex + 1) % PartyMax);
		}
		else
		{
			PartyNumber = Mathf.Abs ((PartyIndex + PartyMax - 1) % PartyMax);
		}
		return PartyNumber;
	}
	
	
	private void ArragePosition (int Index, GameObject go)
	{
		// Slot 0 is the centre, slot 1 the right and slot 2 the left; any other index leaves the
		// position unchanged.
		Transform TransFormGameObject = go.transform;

		switch (Index)
		{
		case 0:
			Util.SetLocalX (TransFormGameObject, 0f);
			break;
		case 1:
			Util.SetLocalX (TransFormGameObject, PARTYSIZE);
			break;
		case 2:
			Util.SetLocalX (TransFormGameObject, -PARTYSIZE);
			break;
		}
	}
	
	private void SetSwipe()
	{
		List<Action> funcs = new List<Action>();
		funcs.Add(() => { MoveParty(DIRECTION.LEFT); } );
		funcs.Add(() => { MoveParty(DIRECTION.RIGHT); } );

		GestureManager.Instance.SetSwipeInfo(m_swipePanel, funcs);
	}

	private void MoveParty (DIRECTION direction)
	{
		// A swipe is ignored while an earlier one is still tweening, because m_sTweenCount stays
		// nonzero until both tweens finish.
		if (0 == m_sTweenCount)
		{
			m_sTweenCount++;
			ToogleButtonOnSwipe (false);
			switch (direction)
			{
			case DIRECTION.LEFT:
			{
				m_tmpDirection = DIRECTION.LEFT;
				int IndicatorNum = 0;
				// LEFT brings in the copy on the right: CurrentIndex 0 gives copy 1, and
				// PartyIndex 4 of 5 wraps to 0.
				IndicatorNum = Mathf.Abs ((CurrentIndex + 1) % VisibleItem);
				PartyIndex = Mathf.Abs ((PartyIndex + 1) % PartyMax);
				Move (IndicatorNum, direction);
			}
			break;
			case DIRECTION.RIGHT:
			{
				m_tmpDirection = DIRECTION.RIGHT;
				int IndicatorNum = 0;
				// RIGHT brings in the copy on the left: CurrentIndex 0 gives copy 2, and
				// PartyIndex 0 of 5 wraps to 4.
				IndicatorNum = Mathf.Abs ((CurrentIndex + VisibleItem - 1) % VisibleItem);
				PartyIndex = Mathf.Abs ((PartyIndex + PartyMax - 1) % PartyMax);
				Move (IndicatorNum, direction);
			}
			break;
			}
			
			PartyIndicator.UpdateIndicator(PartyIndex);
			
			// The centre flag is cleared on all copies, then SetCenterAura runs on the copy that
			// Move just made current.
			foreach(GameObject gob in m_pMonsterParty)
				gob.GetComponent<WidgetMonsterParty>().IsCenter = false;
			m_pMonsterParty[CurrentIndex].GetComponent<WidgetMonsterParty>().SetCenterAura();
		}
	}
	
	private void Move (int NextOrBack, DIRECTION direction)
	{
		GameObject SwipId = m_pMonsterParty[Mathf.Abs(CurrentIndex)];
		GameObject RightLeftId = m_pMonsterParty[NextOrBack];
		Vector3 SwipIdPos = SwipId.transform.localPosition;
		Vector3 RightLeftIdPos = RightLeftId.transform.localPosition;
		// The panel's drag offset is added into both copies' positions and the panel's x is set to
		// 0, so the tweens start where the copies currently appear.
		float panelPosition = m_swipePanel.transform.localPosition.x;
		Util.SetX(m_swipePanel.transform, 0f);

		SwipIdPos.x += panelPosition;
		RightLeftIdPos.x += panelPosition;

		SwipId.transform.localPosition = SwipIdPos;
		RightLeftId.transform.localPosition = RightLeftIdPos;
		
		// The outgoing copy tweens to direction times PARTYSIZE, so a LEFT swipe sends it to -900,
		// while the incoming copy tweens to 0; both tweens report back to this screen.
		AlviVoTween TweenI = SwipId.GetComponent<AlviVoTween> ();
		TweenI.Listener = this;
		((AlviVoTweenMoveXTo)TweenI.Tween).End = (int)direction * PARTYSIZE;
        TweenI.DurationTime = TweenTime;
        TweenI.Play();
		
		AlviVoTween TweenJ = RightLeftId.GetComponent<AlviVoTween> ();
		TweenJ.Listener = this;
		((AlviVoTweenMoveXTo)TweenJ.Tween).End = 0;
        TweenJ.DurationTime = TweenTime;
        TweenJ.Play();
		
		// CurrentIndex changes before the tweens finish, so finish works from the new centre.
		CurrentIndex = NextOrBack;
		return ;
	}
	
	public void OnTweenStart (AlviVoTween context)
	{
		
	}
	
	public void OnTweenUpdate (float value, AlviVoTween context)
	{}
	
	public void OnTweenComplete (AlviVoTween context)
	{
		finish ();
	}
	
	public void OnTweenPause (AlviVoTween context)
	{
		
	}
	
	private void finish ()
	{
		// After a swipe sets the count to 1, the two completions take it to 2 and then 3, which
		// wraps to 0 and runs the refill below.
		m_sTweenCount++;
		m_sTweenCount %= 3;
		
		if (m_sTweenCount < 1)
		{
			GestureManager.Instance.CanSwipe = true;
			// On LEFT, the copy after the new centre is the old left neighbour, which now sits at
			// -900 with the slid-out copy; it moves to +900 and gets the next party. RIGHT mirrors
			// this on the left side.
			int IndicatorNumRight = Mathf.Abs ((CurrentIndex + 1) % VisibleItem);
			int IndicatorNumLeft = Mathf.Abs ((CurrentIndex + VisibleItem - 1) % VisibleItem);
			
			if (m_tmpDirection == DIRECTION.LEFT)
			{
				m_pMonsterParty[IndicatorNumRight].SetActive(true);
				m_pMonsterParty[IndicatorNumRight].transform.localPosition = new Vector3 (PARTYSIZE, 0f, 0f);
				
				int PartyIndexforUpdate = Mathf.Abs ((PartyIndex + 1) % PartyMax);
				
				
				UpdateParty (PartyIndexforUpdate, m_pMonsterParty [IndicatorNumRight]);
				
			}
			else
			{
				m_pMonsterParty[IndicatorNumLeft].SetActive(true);
				m_pMonsterParty[IndicatorNumLeft].transform.localPosition = new Vector3 (-PARTYSIZE, 0f, 0f);
				
				int PartyIndexforUpdate = Mathf.Abs ((PartyIndex + PartyMax - 1) % PartyMax);
				
				UpdateParty (PartyIndexforUpdate, m_pMonsterParty [IndicatorNumLeft]);
				
			}
			ToogleButtonOnSwipe (true);
		}
		
		
	}
	
	/// <summary>
	/// The parameter hides the PartyIndex field, so only the passed party number is used here.
	/// </summary>
	private void UpdateParty(int PartyIndex, GameObject PartyGameObject, bool IsCenter = false)
	{
		WidgetMonsterParty MonsterPartyInstance = PartyGameObject.GetComponent<WidgetMonsterParty> ();
		MonsterPartyInstance.PartyNumber = PartyIndex;
		Dictionary<string, object> dict = new Dictionary<string, object>();
		dict.Add("IsCenter", IsCenter);
		dict.Add("DirtyFlags", DirtyFlags);
		MonsterPartyInstance.UpdateParty(dict);
		MonsterPartyInstance.SetPartyLabel ();
	}
	
	private void ToogleButtonOnSwipe (bool flag)
	{
		foreach (GameObject MonsterParty in m_pMonsterParty)
		{
			WidgetMonsterParty MonsterPartyInstance = MonsterParty.GetComponent<WidgetMonsterParty>();
			MonsterPartyInstance.AllowCallback = flag;
		}
	}

	public override void OnFinal ()
	{
		Singleton<MonsterManager>.Instance.ResetPrefabCacheParent (null);
		// The party is saved as last used only when it is not empty.
		if (!MonsterManager.IsEmptyParty (PartyIndex))
		{
			MonsterManager.SaveLastUsedParty (PartyIndex);
		}
		
		foreach (GameObject gob in m_pMonsterParty) {
			WidgetMonsterParty wmp = gob.GetComponent<WidgetMonsterParty> ();
			
			if (null != wmp) {
				wmp.ResetAura ();
				wmp.ResetCenter ();
				wmp.RemoveTextures ();
			}
		}
		
		// All entries of PartyCenterIndexs are reset to 0.
		for (int i = 0; i < PartyCenterIndexs.Length; i++) {
			PartyCenterIndexs [i] = 0;
		}
	}
}
