/*
 * Wraps a Facebook invite and feed-post dialog. Awake starts the Facebook SDK, and its init
 * callback sets m_buttonOK, which gates each button action. InviteButton and FeedButton start
 * coroutines that do their work in the first step and then yield once. A logged-in invite builds
 * its message from the master social data, while a logged-out user gets a localized modal instead.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class FBOptionsDialog : UIWindow
{
	protected void Awake()
	{
		FB.Init(delegate()
		{
			this.m_buttonOK = true;
		}, null, null);
	}

	private void Start()
	{
	}

	protected void Update()
	{
	}

	public void InviteButton()
	{
		base.StartCoroutine(this.Invite());
	}

	public void FeedButton()
	{
		base.StartCoroutine(this.Feed());
	}

	private IEnumerator Invite()
	{
		if (this.m_buttonOK)
		{
			if (FB.IsLoggedIn)
			{
				string text = masterDataManager.Instance.socialData.friendInviteData.inviteMessage;
				string msgUrl = masterDataManager.Instance.socialData.friendInviteData.inviteUrl + "&id=1";
				// The URL is appended as is to the message text.
				string message = text + " " + msgUrl;
				string inviteTitle = masterDataManager.Instance.socialData.friendInviteData.inviteTitle;
				FacebookAPIController.RequestJoinGame(message, inviteTitle);
			}
			else
			{
				Dictionary<string, object> parameter = new Dictionary<string, object>();
				string modalMsg = UIManager.LocalizeKey("ERROR_FACEBOOK_NOT_LOGIN", null);
				string modalTitle = UIManager.LocalizeKey("ERROR_FACEBOOK_NOT_LOGIN_TITLE", null);
				parameter.Add("Title", modalTitle);
				parameter.Add("Message", modalMsg);
				UIManager.ShowModal("ModalMessage", parameter, null, false);
			}
		}
		yield return null;
		yield break;
	}

	private IEnumerator Feed()
	{
		if (this.m_buttonOK)
		{
			// FeedByApiButton checks the flag again because it can also be called directly from a
			// button.
			this.FeedByApiButton();
		}
		yield return null;
		yield break;
	}

	public void FeedByApiButton()
	{
		if (this.m_buttonOK)
		{
			FacebookAPIController.FeedByAPi(masterDataManager.Instance.socialData.friendInviteData.inviteMessage, masterDataManager.Instance.socialData.friendInviteData.inviteUrl + "&id=1", string.Empty, masterDataManager.Instance.socialData.friendInviteData.inviteTitle);
		}
	}

	public void CloseBtn()
	{
		this.OnBack();
	}

	/// <summary>
	/// Stays false until the FB.Init callback runs, so presses before then do nothing.
	/// </summary>
	private bool m_buttonOK;
}
