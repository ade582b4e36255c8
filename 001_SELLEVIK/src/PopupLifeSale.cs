/*
 * Popup announcing a campaign: Initialize resolves a localized title and body, each with a
 * Japanese fallback text, and SetMessage writes them into the two labels.
 */
using UnityEngine;
using System.Collections.Generic;

public class PopupLifeSale : UIWindow {

    [SerializeField]
    private UILabel m_TitleLabel;
    [SerializeField]
    private UILabel m_MainLabel;

    private string m_TitleMessage;
    private string m_MainMessage;

    /* 初期化処理 継承したクラスの最初 */
    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        m_TitleMessage = UIManager.LocalizeTitleKey("LIFE_SALE", "ライフ消費0キャンペーン");
        m_MainMessage = UIManager.LocalizeKey("LIFE_SALE", "ランクが30以下の方は、消費ライフが0になります\nどんどんステージを進めて友達と差をつけよう");

        SetMessage();
    }

    /// <summary>
    /// Copies the resolved strings into the labels, once per Initialize.
    /// </summary>
    void SetMessage()
    {
        if (m_TitleMessage != null)
        {
            m_TitleLabel.text = m_TitleMessage;
        }
        if (m_MainLabel != null)
        {
            m_MainLabel.text = m_MainMessage;
        }
    }


    /* 何も演出なしで消える */
    public override void Hide()
    {
        // Closes at once through the base window; no lock is checked here.
        base.Hide();
    }

}
