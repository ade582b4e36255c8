/*
 * Help dialog shown as a modal web window; BackButton hides it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HelpDialog : ModalWebWindow
{
	private const string m_url = "http://support.example/?project_id=313&support_id=1&k=YOUR_SUPPORT_KEY&p=local_monsteregg";

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
		url = m_url;
		// check
		if (data == null) {
			data = new Dictionary<string, object> ();
			url = "http://www.company.example";
			data["url"] = url;
			data ["title"] = "HELP";
		}
		base.Initialize (data, null);
	}

	public void BackButton() {
		Hide ();
	}

	public void QuestionButton() {

	}
}
