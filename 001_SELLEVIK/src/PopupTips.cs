/*
 * Shows a tip in one of two areas chosen by whether the init data holds "TipsImage": WidgetTips1
 * in wrap1, or WidgetTips2 in wrap2. Each widget is loaded once and reinitialized with the new
 * data on later Initialize calls. Its scale is reset to one, and the other area is hidden.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopupTips : UIWindow {

	UIBase m_tipsWidget1;
	UIBase m_tipsWidget2;

	[SerializeField]
	GameObject wrap1;			//スケールの大きいTIPの表示領域
	[SerializeField]
	GameObject wrap2;			//スケールの小さいTIPの表示領域

    
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        if (data.ContainsKey("TipsImage"))
        {
            // Reusing the widget lets the same popup instance show a new tip without loading
            // another copy into the area.
            if (m_tipsWidget1 == null)
            {
                m_tipsWidget1 = UIManager.LoadCommonWidget("WidgetTips1", data, wrap1.transform);
            }
            else
            {
                m_tipsWidget1.Initialize(data, cb);
            }
            m_tipsWidget1.transform.localScale = Vector3.one;
            wrap1.SetActive(true);
            wrap2.SetActive(false);
        }
        else
        {
            if (m_tipsWidget2 == null)
            {
                m_tipsWidget2 = UIManager.LoadCommonWidget("WidgetTips2", data, wrap2.transform);
            }
            else
            {
                m_tipsWidget2.Initialize(data, cb);
            }
            m_tipsWidget2.transform.localScale = Vector3.one;
            wrap1.SetActive(false);
            wrap2.SetActive(true);
        }
    }
}
