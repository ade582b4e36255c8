/*
 * Each button opens an external page in the device browser, reading its address from a
 * localization key.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupOptionsSites : UIWindow
{
	public void OnOfficialSite()
	{
		// Every button passes the same second argument with its key, so they all share that one
		// address.
		string url = UIManager.LocalizeKey("URL_OFFICIAL_SITE","http://www.game-site.example");
		Application.OpenURL(url);
	}
	public void OnFacebook()
	{
		string url = UIManager.LocalizeKey("URL_FACEBOOK_PAGE", "http://www.game-site.example");
		Application.OpenURL(url);
	}

	public void OnLine()
	{
		string url = UIManager.LocalizeKey("URL_MISSION_LINEAT", "http://www.game-site.example");
		Application.OpenURL(url);
	}
	public void OnTwitter()
	{
		string url = UIManager.LocalizeKey("URL_MISSION_TWITTER", "http://www.game-site.example");
		Application.OpenURL(url);
	}

	public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
	{
		// Only the base initialization runs, because the buttons need no setup data.
		base.Initialize( data, cb );
	}
}
