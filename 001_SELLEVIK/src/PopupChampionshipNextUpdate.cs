/*
 * Places the web view over the m_WebViewField sprite before the modal web window initializes. The
 * window rect takes the sprite's local positions summed up its parent chain and moved 1000 units
 * down, plus the sprite's size.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupChampionshipNextUpdate : ModalWebWindow
{
    [Header("WebView")]
    [SerializeField]
    private UISprite m_WebViewField;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        m_WebViewField.pivot = UIWidget.Pivot.Center;

        Vector3 pos = GetPosition(m_WebViewField.gameObject.transform) + new Vector3(0, -1000, 0);

        Rect wrect = new Rect(pos.x, pos.y, m_WebViewField.width, m_WebViewField.height);

        setWindowRect(wrect);

        base.Initialize(data, cb);
    }

    Vector3 GetPosition(Transform transform)
    {
        if (transform == null)
        {
            return Vector3.zero;
        }

        return transform.localPosition + GetPosition(transform.parent);
    }
}
