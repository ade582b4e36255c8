
/*
 * Web-view hint window whose URL and title come from the init data, with the web view placed at
 * widgetWebviewSize's local position and size. SetUp shows the championship button when
 * CanGoToChampionship is true and the arena button otherwise. Either button hides the window and
 * changes screen, and m_isLock keeps a double tap from running that twice.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class PopupArtifactArenaHint : ModalWebWindow
{
    #region ControlActive

    [Header("ControlActive")]
    [SerializeField]
    private GameObject m_BtnArena;

    [SerializeField]
    private GameObject m_BtnChampionship;

    #endregion

    #region VALIABLE

    [Header("WebView"), SerializeField]
    private UIWidget widgetWebviewSize; 

    [Header("")]
    [SerializeField]
    private UILabel m_title;

    private bool m_isLock = false;

    #endregion

    #region UIWindow_methods

    // 初期起動時に呼ばれます
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        // Writes the url entry back so it exists, as an empty string when missing. data must not
        // be null, since it is indexed directly.
        data["url"] = UIUtil.GetData<string>(data, "url", string.Empty);
        m_title.text = UIUtil.GetData<string>(data, "title", string.Empty); ;

        setWindowRect(new Rect(widgetWebviewSize.transform.localPosition.x,
                                        widgetWebviewSize.transform.localPosition.y
                                        , widgetWebviewSize.width
                                        , widgetWebviewSize.height));

        base.Initialize(data, cb);

        // Each Initialize clears the lock, so the buttons accept taps again.
        m_isLock = false;

        SetUp();
    }

    /// <summary>
    /// ローカルポジションを得る
    /// </summary>
    /// <param name="transform"></param>
    /// <returns></returns> 
    private Vector3 GetPosition(Transform transform)
    {
        // Recursively adds local positions up the parent chain, and the null parent above the root
        // ends it with zero. For example, a child at (10,0,0) under a root at (5,5,0) gives
        // (15,5,0).
        if (transform == null)
            return Vector3.zero;

        Vector3 localPos = transform.localPosition;

        return localPos + GetPosition(transform.parent);
    }

    // 終了時
    public override void OnFinal()
    {
        base.OnFinal();
    }

    public override void Hide()
    {
        base.Hide();
    }

    /// <summary>
    /// 設定
    /// </summary>
    private void SetUp()
    {
        bool canChamp = Singleton<ChampionshipDataManager>.Instance.CommonInfo.CanGoToChampionship;

        if (canChamp)
        {
            m_BtnArena.SetActive(false);
            m_BtnChampionship.SetActive(true);
        }
        else
        {
            m_BtnArena.SetActive(true);
            m_BtnChampionship.SetActive(false);
        }
    }

    /// <summary>
    /// バトルアリーナに移動
    /// </summary>
    public void GoToBattleArena()
    {
        if (m_isLock)
        {
            return;
        }

        m_isLock = true;

        Hide();
        UIManager.ChangeScreen("ScreenArena");
    }

    /// <summary>
    /// チャンピオンシップに移動
    /// </summary>
    public void GoToChampionship()
    {
        if (m_isLock)
        {
            return;
        }

        m_isLock = true;

        Hide();
        UIManager.ChangeScreen("ScreenChampionship");
    }

    #endregion
}
