// Stands in for NGUI's UIEventTrigger: runs its delegate lists on the click, press and release messages its object gets.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();

	public void OnClick ()
	{
		if (enabled) EventDelegate.Execute(onClick);
	}

	public void OnPress (bool pressed)
	{
		if (enabled) EventDelegate.Execute(pressed ? onPress : onRelease);
	}
}
