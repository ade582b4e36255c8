/*
 * Lets the player pick a PvP class. Initialize builds one button for each entry of
 * PvPSystem.Instance.ClassList. Tapping a button stores that button's class under "SelectClass" in
 * the return data and closes the window.
 */
using UnityEngine;
using System.Collections.Generic;
using System;


public class PopupPvPClassSort : UIWindow
{
	[SerializeField]
	private GameObject TableView;

	[SerializeField]
	private GameObject ListPartClassSort;

	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);
		LoadClassButtons ();
	}

	public override void Hide ()
	{
		base.Hide ();
	}

	public void ClassSelect(int Class)
	{
		GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_OK);
		AddToReturnData ("SelectClass", Class);
		base.Hide ();
	}



	private void LoadClassButtons ()
	{
		int[] list = PvPSystem.Instance.ClassList;
		if (list == null) {
			return;
		}
		// A null list leaves the table empty. Sorting puts the buttons in ascending class order.
		Array.Sort (list);
		foreach (var index in list) {
			var obj = NGUITools.AddChild (TableView, ListPartClassSort);
			obj.transform.localScale = new Vector3 (0.8f, 0.8f, 0.8f);
			obj.GetComponent<UIButton> ().ButtonValue = index;
			List<EventDelegate> ls = new List<EventDelegate> ();
			EventDelegate ev = new EventDelegate (this, "ClassSelect");
			// Binds the delegate's single parameter to the class value that ClassSelect receives
			// when the button is tapped.
			ev.parameters [0] = new EventDelegate.Parameter () { value = obj.GetComponent<UIButton> ().ButtonValue };
			ls.Add (ev);
			obj.GetComponent<UIButton> ().onClick = ls;
			SetClassButton (index, obj);
		}
		TableView.GetComponent<UITable> ().Reposition ();
	}

	private void SetClassButton (int index, GameObject button)
	{
		// Searches descendants at any depth for children named "RankIcon" that carry a UISprite.
		foreach (Transform t in button.transform) {
			if (t.name == "RankIcon") {
				var sprite = t.GetComponent<UISprite> ();
				if (sprite != null) {
					PvPUserClassInfo.SetupClassIcon (sprite, index);
				}
			}
			SetClassButton (index, t.gameObject);
		}
	}
}
