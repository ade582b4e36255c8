/*
 * Hides itself as soon as it is initialized; isLock lets the base Hide run only once, and the
 * detail button opens the URL held in master data.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;



public class PopupBackupDetail : UIWindow 
{
	
	//バナーTEXTURE
	[SerializeField] UITexture m_bannerTex;

	private bool isLock;

	public override void Initialize(Dictionary<string,object> data, Action<Dictionary<string,object>> cb)
	{
		base.Initialize(data, cb);
		this.Hide();
	}


	// シーンをHideさせる前処理
	public override void Hide()
	{
		if(isLock){
			return;
		}
		isLock = true;
		
		base.Hide();
	}

	public void OnDetailBtn()
	{
		 Application.OpenURL(masterDataManager.Instance.icloudDescSiteUrl);
	}
}
