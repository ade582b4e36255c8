/*
 * Turns a news info modal into a tweet prompt: the button gets a localized tweet label, and the
 * campaign id and message come from the information item chosen by data's index.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ModalNewsTwitter : ModalNewsInfo {
	
	string m_twwit = string.Empty;
	string m_campaignId = string.Empty;
	
	// Use this for initialization
	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		//親モーダルを呼ぶ
		base.Initialize(data, cb);
		
		string STR_TWEET = UIManager.LocalizeKey("SNS＿TWITTER","SNS＿TWITTER");
		btnSprite.spriteName = "Button_Square_Emphasize";
		if(btnIDX0_Text != null){
			btnIDX0_Text.text = STR_TWEET;
		}
		// When index is past the end of informationListItems, the campaign id stays empty and a
		// tap only plays the sound.
		int idx = (int)data["index"];
		
		if(masterDataManager.Instance.userEtcData.informationListItems.Length > idx){
			informationListItem infoItem = masterDataManager.Instance.userEtcData.informationListItems[idx];
			m_campaignId = infoItem.ExValue;
			DebugEx.Assert(!m_campaignId.Equals(string.Empty), "campaign codeが無い");
			m_twwit	= infoItem.Message;
		}
		
	}
	
	public void OnButtonTap () {
		if(m_isLock) {
			return;
		}
		m_isLock = true;
		
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
		if(!m_campaignId.Equals(string.Empty)){
			m_isLock = false;
			// ツイートボタン
			OpenTwitterWebView(m_campaignId,m_twwit);
		}
		m_isLock = false;
	}
}
