/*
 * Lets the player pick one of the artifact categories shown as buttons, and hands the chosen index
 * to a callback when the decision button is tapped. Initialize restores the earlier choice by
 * running the same selection routine that taps use.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;


public class PopupArtifactViewSettings : UIWindow 
{
	private const string ON_SpriteName  = "Button_Square_Alt";
	private const string OFF_SpriteName = "Button_Square_Normal";

    [SerializeField]
    private GameObject[] m_buttons = new GameObject[5];
    
    // 現在選択されているアーティファクトカテゴリ
    int m_selAfGrepCategory = 0;
    // ボタンが押されたときに呼ばれるコールバック
    private Action<int> m_tapCallBack;


    public override void Initialize(Dictionary<string,object> data, Action<Dictionary<string,object>> cb)
	{
		base.Initialize(data, cb);

        m_selAfGrepCategory = UIUtil.GetData<int>(data, "selAfGrepCategory", 0);
        m_tapCallBack = UIUtil.GetData<Action<int>>(data, "tapCallBack", null);
        
        OnClickObject(m_selAfGrepCategory);
	}

	// シーンをHideさせる前処理
	public override void Hide()
	{
		base.Hide();
	}


    /// <summary>
    /// Switches the stored button off, then switches the tapped one on and stores its index. With
    /// the same index, as from Initialize, that button ends up on. The index must not be negative;
    /// one at or past the array length only switches the old button off and keeps the stored index.
    /// Each button needs a UISprite, a UIButton and a child named check.
    /// </summary>
    public void OnClickObject(int _keyValue)
    {
        // 以前選択しているものの表示を変更
        if (m_selAfGrepCategory < m_buttons.Length)
        {
            UISprite    sprite = m_buttons[m_selAfGrepCategory].GetComponent<UISprite>();
            UIButton    button = m_buttons[m_selAfGrepCategory].GetComponent<UIButton>();
            sprite.spriteName  = OFF_SpriteName;
            button.normalSprite= OFF_SpriteName;

            GameObject  obj    = m_buttons[m_selAfGrepCategory].transform.FindChild("check").gameObject;
            obj.SetActive(false);
        }

        // ボタン表示とValue更新
        if (_keyValue < m_buttons.Length)
        {
            UISprite    sprite = m_buttons[_keyValue].GetComponent<UISprite>();
            UIButton    button = m_buttons[_keyValue].GetComponent<UIButton>();
            sprite.spriteName  = ON_SpriteName;
            button.normalSprite= ON_SpriteName;

            GameObject  obj    = m_buttons[_keyValue].transform.FindChild("check").gameObject;
            obj.SetActive(true);

            m_selAfGrepCategory = _keyValue;
        }
    }


    // 決定ボタンが押された時に呼ばれる
    public void OnClickDecisionButton()
    {
        // The callback gets the stored index even if no tap changed it.
        if (m_tapCallBack != null)
        {
            m_tapCallBack(m_selAfGrepCategory);
        }

        this.Hide();
    }
}
