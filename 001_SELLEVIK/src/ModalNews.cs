/*
 * Shows the news list. Initialize shows a spinner and turns off header blur. Update waits for the
 * window animation to play and finish, then calls NewsList once. NewsList closes the spinner and
 * either adds the DrumRollViewNews list or shows the no-news text. CheckOpen sets isKaifeng when
 * any information item has prize receive ids and picks the button sprite to match; the list view
 * also calls it back. OnAllKaifeng, only when isKaifeng is set, requests all presents and on
 * success shows PopupNewsPresent and hides.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ModalNews : UIWindow
{
	[SerializeField]
	private GameObject goListViewObject;

	[SerializeField]
	private GameObject noNewsText;

	[SerializeField]
	private UISprite receiveBtn;

	private bool isKaifeng;

	private bool isOpen;

	private bool isAnimation;

	private Header m_header;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		noNewsText.SetActive(false);
		UIManager.ShowOverlay("Spinner");
		isOpen = false;
		isAnimation = false;
		noNewsText.SetActive(false);
		WindowIndicator windowIndicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
		if (windowIndicator != null)
		{
			m_header = windowIndicator.header;
			m_header.ToggleBlur(false);
		}
	}

	public override void OnFinal()
	{
		if (m_header != null)
		{
			m_header.ToggleBlur(true);
		}
		base.OnFinal();
	}

	private void Update()
	{
		// isAnimation latches true while any animation plays; isOpen makes the list build happen
		// only once per Initialize.
		if (base.animation.isPlaying)
		{
			isAnimation = base.animation.isPlaying;
		}
		if (!base.animation.isPlaying && !isOpen && isAnimation)
		{
			isOpen = true;
			isAnimation = false;
			NewsList();
		}
	}

	private void NewsList()
	{
		UIManager.CloseOverlay("Spinner");
		if (masterDataManager.Instance.userEtcData.informationListItems.Length > 0)
		{
			noNewsText.SetActive(false);
			GameObject gameObject = NGUITools.AddChild(base.gameObject, goListViewObject);
			DrumRollViewNews component = gameObject.GetComponent<DrumRollViewNews>();
			component.SetCallback(CheckOpen);
			SetPanelDepthByParent(component.Panel);
		}
		else
		{
			noNewsText.SetActive(true);
		}
		CheckOpen();
	}

	public override void Hide()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_CANCEL);
		// The spinner is closed here too because the window can hide before NewsList has run.
		UIManager.CloseOverlay("Spinner");
		base.Hide();
	}

	public void OnAllKaifeng()
	{
		if (isKaifeng)
		{
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
			APIAccessParameter aPIAccessParameter = new APIAccessParameter();
			// Receive type 1 is sent with an empty id array.
			aPIAccessParameter.m_nPresentRecieveType = 1;
			aPIAccessParameter.m_naPresentRecieveIds = new int[0];
			APIAgent.Instance.Access(APIAccessId.ID.INFORMATION_GET_PRESENT, this, "OpnePresentResult", "Error", aPIAccessParameter);
		}
	}

	private void OpnePresentResult()
	{
		isKaifeng = false;
		receiveBtn.spriteName = "Button_Square_deactive";
		UIManager.ShowModal("PopupNewsPresent");
		Hide();
	}

	private void Error()
	{
	}

	private void CheckOpen()
	{
		isKaifeng = false;
		informationListItem[] informationListItems = masterDataManager.Instance.userEtcData.informationListItems;
		foreach (informationListItem informationListItem in informationListItems)
		{
			if (informationListItem.PrizeReceiveIds.Length > 0)
			{
				isKaifeng = true;
				break;
			}
		}
		if (isKaifeng)
		{
			receiveBtn.spriteName = "Button_Square_Emphasize";
		}
		else
		{
			receiveBtn.spriteName = "Button_Square_deactive";
		}
	}
}
