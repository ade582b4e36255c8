/*
 * Shows help pages as slides from ParamList, alternating two containers whose tweens slide the new
 * page in and the old one out. After the last page, the popup closes. index is the number of pages
 * shown, and OnBack also calls Next, so the back key moves forward too.
 */
using System;
using System.Collections.Generic ;
using UnityEngine;
using UnityEngine.UI ;

public class PopupSlideHelp : UIWindow {
	[SerializeField] private List<GameObject> WidgetContainerList ;

	private List<TweenPosition> EnterTweenList = new List<TweenPosition>();
	private List<TweenPosition> LeaveTweenList = new List<TweenPosition>();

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

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		Setup();
		Next();
	}

	private void Setup()
	{
		// Each container needs its enter tween first and its leave tween second.
		foreach( GameObject step in WidgetContainerList )
		{
			if(step == null)
			{
				continue;
			}
			var tweens = step.GetComponents<TweenPosition>();
			
			EnterTweenList.Add(tweens[0]);
			LeaveTweenList.Add(tweens[1]);
		}
	}

	public override void OnBack(){
		Next() ;
	}

	private void Next()
	{
		if(index >= ParamList.Count)
		{
			Hide();
			return;
		}
		
		// Even pages use container 0 and odd pages use container 1; for example, page 3 enters
		// container 1 while container 0 leaves.
		int containerIndex = index % 2 == 0 ? 0 : 1;
		GameObject container = WidgetContainerList[containerIndex];
		TweenPosition enterTween = EnterTweenList[containerIndex];
		TweenPosition leaveTween = LeaveTweenList[index % 2 == 0 ? 1 : 0];

		foreach(Transform child in container.transform)
		{
			GameObject.Destroy(child.gameObject);
		}
		
		Dictionary<string, object> widgetData = ParamList[index];
		// Each page's dictionary receives HasNext and NextAction through Add, since pages are only
		// ever shown going forward.
		widgetData.Add("HasNext", index < ParamList.Count - 1) ;
		widgetData.Add("NextAction", new Action(this.Next));
		UIManager.LoadCommonWidget(UIUtil.GetData<string>(widgetData, "WidgetName"), widgetData, container.transform);	// スライド距離の正確性保持のためWholeのチェックは行わない

		enterTween.gameObject.SetActive(true);	// 現場で非活性していても任せてOK
		enterTween.ResetToBeginning() ;
		enterTween.PlayForward();

		leaveTween.gameObject.SetActive(true);
		leaveTween.ResetToBeginning();
		leaveTween.PlayForward();
		
		index++;
	}
}
