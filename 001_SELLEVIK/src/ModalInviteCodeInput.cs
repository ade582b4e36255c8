/*
 * Takes an invite code typed by the player and registers it through the SOCIAL_INVITE_REGIST API
 * call. It then reports the server's status in a message window. isLock blocks a second send until
 * either callback runs.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ModalInviteCodeInput : UIWindow
{
	[SerializeField]
	private UILabel inputCode;

	private bool isLock = false;

    /**
    */
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {	
        //元になるデータを保存
        base.Initialize(data, cb);
    }

	public void OnSendCode()
	{
		if(isLock) return;
		isLock = true;
		APIAccessId.ID id = APIAccessId.ID.SOCIAL_INVITE_REGIST;
		APIAccessParameter param = new APIAccessParameter();
		// The typed code is sent in the transfer-code field of the request.
		param.m_oStrTransferCode = inputCode.text;

		APIAgent.Instance.Access(id, this, "AccessCb", "ErrorCb", param);
	}

	void AccessCb()
	{
		SocialData socialData = masterDataManager.Instance.socialData;
		//**** 成功 ****
		if(socialData.inviteRegistStatus == 1){
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("Title", UIManager.LocalizeTitleKey("INVITE_INPUT_SUCCESS"));
			param.Add("Message", UIManager.LocalizeKey("INVITE_INPUT_SUCCESS"));
			UIManager.ShowModal("ModalMessage", param, (cb)=>{
				Hide();
			});
		}
		//**** 失敗 すでに紹介されている ****
		else if(socialData.inviteRegistStatus == 2){
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("Title", UIManager.LocalizeTitleKey("INVITE_INPUT_OVERLAP"));
			param.Add("Message", UIManager.LocalizeKey("INVITE_INPUT_OVERLAP"));
			UIManager.ShowModal("ModalMessage", param, (cb)=>{
				Hide();
			});
		}
		//**** 失敗 存在しない引継コード ****
		else if(socialData.inviteRegistStatus == 0){
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("Title", UIManager.LocalizeTitleKey("INVITE_INPUT_FAILURE"));
			param.Add("Message", UIManager.LocalizeKey("INVITE_INPUT_FAILURE"));
			UIManager.ShowModal("ModalMessage", param, null);
		}
		isLock = false;
	}

	void ErrorCb()
	{
		isLock = false;
	}
}
