/*
 * Help dialog window that runs only the base window setup on initialize and hides itself when its
 * back button is pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class InviteHelpDialog : UIWindow {

	void Start () {
	
    }
	public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
	{
		// Let base class do stuff first.
		base.Initialize( data, cb );
    }

    public void BackButton()
	{
        Hide();
    }
}
