/*
 * Logo splash screen: Initialize animates the logo's alpha from 0 to 1 and then loads the message
 * table asynchronously. Once the table is loaded, OnLogoEnd animates the alpha back to 0 and
 * changes to ScreenDownloadTitle. OnBack is empty, so back input does nothing here.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenAllalioLogo : UIScreen
{
    [SerializeField]
    private GameObject goLogo;

    public override void OnBack()
    {}

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
		base.Initialize(data, cb);

		Util.ToAlpha(goLogo, 0.0f, 1.0f, 0.9f, 0.0f, false, () => {

			StartCoroutine( LoadMessage() );
		});
        
    }

	private IEnumerator LoadMessage()
	{
		yield return StartCoroutine(DataAssetManager.Instance.LoadTable_Async("MessageTable", string.Empty));
		OnLogoEnd ();
		yield return null;
	}

    private void OnLogoEnd()
    {

		Util.ToAlpha(goLogo, 1.0f, 0.0f, 0.9f, 2.0f, false, () => {
			UIManager.ChangeScreen("ScreenDownloadTitle", null , string.Empty);
		});
    }
    
}
