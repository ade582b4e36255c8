using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A modal that shows a web page (data["url"], or the url a subclass set first) in a web view over
/// its rect, under the title data["title"]. The engine has no web view to draw into: the page is
/// fetched with WWW while the view is open, and the window reports itself as a web view while it is.
/// </summary>
public class ModalWebWindow : UIWindow
{
	private const string TWITTER_INTENT_URL = "https://twitter.com/intent/tweet?text={0}";

	[SerializeField]
	protected UILabel dialogTitle;

	[SerializeField]
	protected UILabel btnIDX0_Text;

	protected string m_url = string.Empty;

	private Rect m_windowRect;

	private bool m_isWebOpen;

	private WWW m_page;

	protected string url
	{
		get { return this.m_url; }
		set { this.m_url = value; }
	}

	public override bool IsWebView
	{
		get { return this.m_isWebOpen; }
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		this.m_url = UIUtil.GetData<string>(data, "url", this.m_url);
		string title = UIUtil.GetData<string>(data, "title", null);
		if (this.dialogTitle != null && title != null)
		{
			this.dialogTitle.text = title;
		}
		this.OpenWeb(this.m_url);
	}

	/// <summary>
	/// Where the web view lies, in the UI's coordinates; set before Initialize opens it.
	/// </summary>
	protected void setWindowRect(Rect rect)
	{
		this.m_windowRect = rect;
	}

	/// <summary>
	/// Opens the web view on the url (an empty url opens the page shown last).
	/// </summary>
	protected void OpenWeb(string webUrl)
	{
		if (!string.IsNullOrEmpty(webUrl))
		{
			this.m_url = webUrl;
		}
		if (string.IsNullOrEmpty(this.m_url))
		{
			return;
		}
		this.m_isWebOpen = true;
		base.StartCoroutine(this.LoadPage(this.m_url));
	}

	protected void CloseWeb()
	{
		this.m_isWebOpen = false;
		this.m_page = null;
	}

	/// <summary>
	/// Opens the tweet form with the campaign's tweet text in the web view.
	/// </summary>
	protected void OpenTwitterWebView(string campaignId, string tweet)
	{
		Debug.Log("ModalWebWindow: tweet of campaign " + campaignId);
		this.OpenWeb(string.Format(TWITTER_INTENT_URL, Uri.EscapeDataString(tweet ?? string.Empty)));
	}

	private IEnumerator LoadPage(string pageUrl)
	{
		WWW page = new WWW(pageUrl);
		this.m_page = page;
		while (!page.isDone)
		{
			yield return null;
		}
		if (this.m_page != page || !this.m_isWebOpen)
		{
			yield break;
		}
		if (page.error != null)
		{
			Debug.LogWarning("ModalWebWindow: " + pageUrl + " " + page.error);
		}
		else
		{
			Debug.Log(string.Format("ModalWebWindow: {0} shown in {1}", pageUrl, this.m_windowRect));
		}
	}

	public override void Hide()
	{
		this.CloseWeb();
		base.Hide();
	}

	public override void OnFinal()
	{
		this.CloseWeb();
		base.OnFinal();
	}
}
