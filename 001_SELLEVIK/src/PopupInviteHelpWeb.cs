/*
 * Web popup that falls back to a fixed URL when opened with null data; otherwise the data must
 * hold a "title" string before ModalWebWindow takes over.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupInviteHelpWeb : ModalWebWindow {
	
	[SerializeField]
	private GameObject m_webviewContainer = null;
	
	/* 初期化処理 継承したクラスの最初 */
	public override void Initialize(Dictionary<string, object> data,System.Action<Dictionary<string, object>> cb)
	{
		if( data == null) {
			data = new System.Collections.Generic.Dictionary<string, object>();
			m_url = "http://www.company.example";
			data["url"] = m_url;
		} else {
			dialogTitle.text = (string)data["title"];
		}
		
		// The caller's callback is not passed on; null goes to the base instead.
		base.Initialize(data, null);
	}
	
	public void BackButton() {
		this.Hide ();
	}
}
