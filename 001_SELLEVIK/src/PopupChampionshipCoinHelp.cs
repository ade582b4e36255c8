/*
 * Shows a coin help popup whose title, message, coin count, bonus and sprite come from the data
 * dictionary, read fresh through properties on each access. Labels are overwritten only when a
 * value is present, so absent values leave the prefab's own text. In tutorial mode Hide is blocked
 * for m_waitTime seconds by a flag that a coroutine clears.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupChampionshipCoinHelp : UIWindow
{
    [SerializeField]
    private UILabel m_TitleLabel;

    [SerializeField]
    private UILabel m_MessageLabel;

    [SerializeField]
    private UILabel m_CoinNumLabel;

    [SerializeField]
    private GameObject m_FirstGetCoinObj;

    [SerializeField]
    private UISprite m_coinSprite;

    [SerializeField]
    private GameObject m_BonusCoinObject;
    [SerializeField]
    private UILabel m_BonusCoinLabel;

    private bool m_lock = false;

    /// <summary>
    /// Seconds the tutorial lock holds before Hide works again.
    /// </summary>
    private float m_waitTime = 2.0f;

    string Title
    {
        get
        {
            return UIUtil.GetData<string>(m_data, "title", null);
        }
    }

    string Message
    {
        get
        {
            return UIUtil.GetData<string>(m_data, "msg", null);
        }
    }

    string SpriteName
    {
        get
        {
            return UIUtil.GetData<string>(m_data, "spriteName", null);
        }
    }

    int CoinNum
    {
        get
        {
            return UIUtil.GetData<int>(m_data, "coinNum", 0);
        }
    }

    /// <summary>
    /// ボーナスの表示
    /// </summary>
    int BonusNum
    {
        get
        {
            return UIUtil.GetData<int>(m_data, "bonusNum", 0);
        }
    }

    bool ShowCoinObj
    {
        get
        {
            return UIUtil.GetData<bool>(m_data, "showCoinObj", false);
        }
    }

    bool IsTutorial
    {
        get
        {
            return UIUtil.GetData<bool>(m_data, "isTuto");
        }
    }

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        if (!string.IsNullOrEmpty(Title))
        {
            UIUtil.SetText(m_TitleLabel, Title);
        }

        if (!string.IsNullOrEmpty(Message))
        {
            UIUtil.SetText(m_MessageLabel, Message);
        }

        if (CoinNum > 0)
        {
            // n0 adds group separators and no decimals, e.g. 12500 becomes "12,500" under an
            // English culture.
            UIUtil.SetText(m_CoinNumLabel, CoinNum.ToString("n0"));
        }

        if (BonusNum > 0)
        {
            UIUtil.SetActive(m_BonusCoinObject, true);
            UIUtil.SetText(m_BonusCoinLabel, "+" + BonusNum.ToString("n0"));
        }
        else
        {
            UIUtil.SetActive(m_BonusCoinObject, false);
        }


        if (IsTutorial)
        {
            // The lock is set before the coroutine starts, so a Hide call during the wait is
            // ignored rather than deferred. The window has to be hidden again afterwards.
            m_lock = true;
            StartCoroutine(_WaitTime());
        }

        if (!string.IsNullOrEmpty(SpriteName))
        {
            m_coinSprite.spriteName = SpriteName;
        }

        // The first-coin object is shown only when showCoinObj is true, and hidden otherwise,
        // including when the key is missing.
        UIUtil.SetActive(m_FirstGetCoinObj, ShowCoinObj);

    }

    IEnumerator _WaitTime()
    {
        yield return new WaitForSeconds(m_waitTime);

        m_lock = false;
    }

    public override void Hide()
    {
        if (m_lock)
        {
            return;
        }
        base.Hide();
    }

}
