/*
 * Runs a multi-step guild edit form as slides. Each step's widget name and data come from
 * ParamList, and two containers take turns holding the current step while position tweens slide
 * one in and the other out. index counts the steps shown so far, so after step k appears it is
 * k+1. Setup must run before the first Next, because it collects the tweens and prepares the guild
 * copy that the step widgets edit. Next, Back, Hide and NameErrorAction are passed to each step
 * widget as actions.
 */
using System;
using System.Collections.Generic ;
using UnityEngine;
using UnityEngine.UI ;

public class PopupSlideGuildEdit : UIWindow {

	/// <summary>
	/// Read from the "from" key and passed to every step as fromType.
	/// </summary>
	public enum FROM_TYPE{
		OTHER,
		MULTI_RESULT,
	};

	[SerializeField] private List<GameObject> WidgetContainerList ;
	[SerializeField] private List<GameObject> StepOnList ;
	[SerializeField] private List<GameObject> StepOffList ;

	/// <summary>
	/// Filled in Setup from each container's TweenPosition components, which must be in the order
	/// enter, leave, back enter, back leave.
	/// </summary>
	private List<TweenPosition> EnterTweenList = new List<TweenPosition>();
	private List<TweenPosition> LeaveTweenList = new List<TweenPosition>();
	private List<TweenPosition> BackEnterTweenList = new List<TweenPosition>();
	private List<TweenPosition> BackLeaveTweenList = new List<TweenPosition>();

	private List<Dictionary<string, object>> _ParamList = null ;
	private List<Dictionary<string, object>> ParamList
	{
		get
		{
			if( _ParamList == null )
			{
				_ParamList = UIUtil.GetData<List<Dictionary<string, object>>>( m_data, "ParamList", new List<Dictionary<string, object>>() ) ;
			}
			return _ParamList ;
		}
	}

	private int index = 0 ;

	private FROM_TYPE m_fromType = FROM_TYPE.OTHER;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		Setup();
		Next();
	}

	private void Setup()
	{
		foreach( GameObject step in WidgetContainerList )
		{
			if(step == null)
			{
				continue;
			}
			var tweens = step.GetComponents<TweenPosition>();
			
			EnterTweenList.Add(tweens[0]);
			LeaveTweenList.Add(tweens[1]);
			BackEnterTweenList.Add(tweens[2]);
			BackLeaveTweenList.Add(tweens[3]);
		}

		m_fromType = UIUtil.GetData<FROM_TYPE>(m_data, "from", FROM_TYPE.OTHER);

		GuildData data;
		if( Singleton<GuildManager>.Instance.IsInGuild() )
		{
			// The edit copy starts from the player's current guild when they are in one, and
			// otherwise from an empty GuildData.
			data = new GuildData(Singleton<GuildManager>.Instance.GetMyGuild());
		}
		else
		{
			data = new GuildData();
		}
		Singleton<GuildManager>.Instance.SetEditGuild(data);
	}

	private void UpdateStepDisp()
	{
		// Called before index is incremented, so index here is the step just shown; StepOffList
		// must have at least as many entries as StepOnList.
		for( int i = 0 ; i < StepOnList.Count ; ++i )
		{
			StepOnList[i].SetActive( index == i ) ;
			StepOffList[i].SetActive( index != i ) ;
		}
	}

	public override void OnBack(){
		Back() ;
	}

	public override void Hide()
	{
		base.Hide();
	}
	
	private void Next()
	{
		// Once every step has been shown, moving forward closes the popup.
		if(index >= ParamList.Count)
		{
			Hide();
			return;
		}
		
		// Even steps go to container 0 and odd steps to container 1, while the other container
		// leaves; for example, step 2 enters container 0 as container 1 slides out.
		int containerIndex = index % 2 == 0 ? 0 : 1;
		GameObject container = WidgetContainerList[containerIndex];
		TweenPosition enterTween = EnterTweenList[containerIndex];
		TweenPosition leaveTween = LeaveTweenList[index % 2 == 0 ? 1 : 0];

		foreach(Transform child in container.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
		
		
		Dictionary<string, object> widgetData = ParamList[index];
		// A step can be shown again through Back or NameErrorAction with the same dictionary, so
		// keys are added only on the first visit; Add would throw on a duplicate key.
		if( widgetData.ContainsKey("HasNext") == false )
		{
			widgetData.Add("HasNext", index < ParamList.Count - 1) ;
			widgetData.Add("HasBack", index > 0) ;
			widgetData.Add("NextAction", new Action(this.Next));
			widgetData.Add("BackAction", new Action(this.Back));
			widgetData.Add("HideAction", new Action(this.Hide));
			widgetData.Add("NameErrorAction", new Action(this.NameErrorAction));
			widgetData.Add("fromType", this.m_fromType);
		}
		UIManager.LoadCommonWidget(UIUtil.GetData<string>(widgetData, "WidgetName"), widgetData, container.transform);	// スライド距離の正確性保持のためWholeのチェックは行わない

		enterTween.gameObject.SetActive(true);	// 現場で非活性していても任せてOK
		enterTween.ResetToBeginning() ;
		enterTween.PlayForward();

		leaveTween.gameObject.SetActive(true);
		leaveTween.ResetToBeginning();
		leaveTween.PlayForward();

		UpdateStepDisp();
		index++;
	}

	private void Back()
	{
		// With only the first step shown, there is nothing to go back to.
		if(index <= 1)
		{//	戻る手段は無いので終了
			Hide();
			return;
		}

		// Steps back two because index is one past the shown step. For example, with step 2 shown,
		// index goes from 3 to 1, step 1 loads into container 0, and index ends at 2.
		index -= 2;

		int containerIndex = index % 2 == 0 ? 1 : 0;
		GameObject container = WidgetContainerList[containerIndex];
		TweenPosition enterTween = BackEnterTweenList[containerIndex];
		TweenPosition leaveTween = BackLeaveTweenList[index % 2 == 0 ? 0 : 1];

		foreach(Transform child in container.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
		
		Dictionary<string, object> widgetData = ParamList[index];
		UIManager.LoadCommonWidget(UIUtil.GetData<string>(widgetData, "WidgetName"), widgetData, container.transform);	// スライド距離の正確性保持のためWholeのチェックは行わない

		enterTween.gameObject.SetActive(true);	// 現場で非活性していても任せてOK
		enterTween.ResetToBeginning() ;
		enterTween.PlayForward();

		leaveTween.gameObject.SetActive(true);
		leaveTween.ResetToBeginning();
		leaveTween.PlayForward();
		
		UpdateStepDisp();

		index++;
	}

	private void NameErrorAction()
	{
		// Returns to the first step in container 0 while container 1 leaves, which leaves index at
		// 1.
		index = 0;

		int containerIndex = 0;
		GameObject container = WidgetContainerList[containerIndex];
		TweenPosition enterTween = EnterTweenList[containerIndex];
		TweenPosition leaveTween = LeaveTweenList[1];
		
		foreach(Transform child in container.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
		
		Dictionary<string, object> widgetData = ParamList[index];
		UIManager.LoadCommonWidget(UIUtil.GetData<string>(widgetData, "WidgetName"), widgetData, container.transform);	// スライド距離の正確性保持のためWholeのチェックは行わない
		
		enterTween.gameObject.SetActive(true);	// 現場で非活性していても任せてOK
		enterTween.ResetToBeginning() ;
		enterTween.PlayForward();
		
		leaveTween.gameObject.SetActive(true);
		leaveTween.ResetToBeginning();
		leaveTween.PlayForward();

		UpdateStepDisp();
		index++;
	}
}
