/*
 * Shows how many news items there are, and its button plays the OK sound, opens the PopupNews
 * modal and then closes this alert.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupNewsAlert : UIWindow
{
	[SerializeField]
	private UILabel NewsCount;

	public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
	{
		base.Initialize( data, cb );

		if ( data != null && data.ContainsKey( "News" ) )
		{
			// The News value must be a boxed int, because any other type makes this cast throw.
			int count = (int)data[ "News" ];
			NewsCount.text = count.ToString();
		}
	}

	public void OpenNewsList()
	{
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3 );

		UIManager.ShowModal( "PopupNews" );
		Hide();
	}
}
