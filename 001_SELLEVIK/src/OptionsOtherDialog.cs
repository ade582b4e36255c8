/*
 * Opens the credit popup and the web-policy popup from option buttons. Each policy button adds a
 * "url" entry only when its serialized field is non-empty; otherwise it passes an empty
 * dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

public class OptionsOtherDialog : UIWindow
{
	[SerializeField]
	private string m_b1url;

	[SerializeField]
	private string m_b2url;

	[SerializeField]
	private string m_b3url;

	private void Start()
	{
	}

	private void Update()
	{
	}

	public void ButtonCredit()
	{
		UIManager.ShowModal("PopupCredit");
		Debug.Log("LOAD CREDIT POPUP");
	}

	public void ButtonPolicy()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		// m_b1url only decides whether a URL is passed; the URL itself comes from APIAgent.
		if (!string.IsNullOrEmpty(m_b1url))
		{
			dictionary["url"] = APIAgent.Instance.GetUrlForSupportAgreement();
		}
		UIManager.ShowModal("PopupOptionsWebPolicy", dictionary);
		Debug.Log("LOAD POLICY POPUP");
	}

	public void ButtonRule1()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		if (!string.IsNullOrEmpty(m_b2url))
		{
			dictionary["url"] = m_b2url;
		}
		UIManager.ShowModal("PopupOptionsWebPolicy", dictionary);
		Debug.Log("LOAD Rule 1");
	}

	public void ButtonRule2()
	{
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		if (!string.IsNullOrEmpty(m_b3url))
		{
			dictionary["url"] = m_b3url;
		}
		UIManager.ShowModal("PopupOptionsWebPolicy", dictionary);
		Debug.Log("LOAD Rule 2");
	}

	public void ButtonClose()
	{
		Hide();
	}
}
