/*
 * Shows the contents of one gacha, split into monster and weapon tabs, in a wrapping scroll list.
 * Initialize reads selectLevel and gachaIndex, hides the info buttons and sets the monster tab
 * without loading. It then uses the cached gachaMonsterList entry or requests it from the server.
 * CbSuccess marks data present, shows the double or single button by event information, detects
 * weapon entries and loads the current tab. Tab buttons appear only when weapons exist, and
 * LoadList rebuilds the list from scratch on each load.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupGachaList : UIWindow
{
	enum TABSTATE
	{
		MONSTER = 0,
		WEAPON = 1,
	}

    [SerializeField] private UIPanel   m_scrollPanel;
    [SerializeField] private UIWrapContent m_wrapContent;
    /// <summary>
    /// The elements are toggled as a pair, and each one is dereferenced, so every slot needs an
    /// assigned object.
    /// </summary>
    [SerializeField] private GameObject[] m_buttonDouble = new GameObject[2];
    [SerializeField] private GameObject m_buttonSingle;
    [SerializeField] private GameObject m_wrapTab;
    [SerializeField] private GameObject m_monsterTabOn;
    [SerializeField] private GameObject m_monsterTabOff;
    [SerializeField] private GameObject m_weaponTabOn;
    [SerializeField] private GameObject m_weaponTabOff;
    private List<Dictionary<string, object>> m_paramList = new List<Dictionary<string, object>>();
    [SerializeField] private TABSTATE m_tabState;
    /// <summary>
    /// Key into gachaMonsterList and the theme id sent to the server. It defaults to 1.
    /// </summary>
    private int m_selectLevel = 1;
    private int m_gachaIndex;
    private GachaEventData m_gachaEventData;
    /// <summary>
    /// Set by CbSuccess. LoadList returns at once until then, so tab taps before that change only
    /// the tab visuals.
    /// </summary>
    private bool m_hasData;
    private bool m_hasWeapons;
    
    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        SetPanelDepthByParent(m_scrollPanel, 1);

        m_selectLevel = UIUtil.GetData<int>(m_data, "selectLevel", 1);
        m_gachaIndex = UIUtil.GetData<int>(m_data, "gachaIndex", masterDataManager.Instance.gachaData.GetDefaultIndex(GachaData.GachaCategory.Rare));
        if (m_buttonSingle != null)
            m_buttonSingle.SetActive(false);
        if (m_buttonDouble != null)
        {
            for (int i = 0; i < m_buttonDouble.Length; i++)
            {
                m_buttonDouble[i].SetActive(false);
            }
        }
        // loadList is false because no data exists yet; CbSuccess triggers the load later.
        TabChange(TABSTATE.MONSTER, false);

        UIManager.ShowOverlay("Spinner");
        // Cached data for this level skips the request and the OK sound, and CbSuccess runs at
        // once.
        if (masterDataManager.Instance.gachaData.gachaMonsterList.ContainsKey(m_selectLevel))
        {
            CbSuccess();
        }
        else
        {
            GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
            APIAccessParameter param = new APIAccessParameter();
            param.m_nGachaThemeId = m_selectLevel;
            APIAgent.Instance.Access(APIAccessId.ID.GACHA_GET_MONSTER_LIST, this, "CbSuccess", "CbFaild", param);
        }
	}

    public void OnTap_MonsterTab()
    {
        TabChange(TABSTATE.MONSTER, m_hasData);
    }

    public void OnTap_WeaponTab()
    {
        TabChange(TABSTATE.WEAPON, m_hasData);
    }

    private void TabChange(TABSTATE state, bool loadList = true)
    {
        if (state == TABSTATE.MONSTER)
        {
            if (m_hasWeapons) //四種属性ガチャとサモンガチャでは、武器はない
            {
                UIUtil.SetActive(m_monsterTabOn, true);
                UIUtil.SetActive(m_monsterTabOff, false);
                UIUtil.SetActive(m_weaponTabOn, false);
                UIUtil.SetActive(m_weaponTabOff, true);
                UIUtil.SetActive(m_wrapTab, true);
            }
            else
            {
                UIUtil.SetActive(m_monsterTabOn, false);
                UIUtil.SetActive(m_monsterTabOff, false);
                UIUtil.SetActive(m_weaponTabOn, false);
                UIUtil.SetActive(m_weaponTabOff, false);
                UIUtil.SetActive(m_wrapTab, false);
            }
            if (loadList)
            {
                StartCoroutine(LoadList(state));
            }
        }
        else if (state == TABSTATE.WEAPON)
        {
            if (m_hasWeapons) //四種属性ガチャとサモンガチャでは、武器はない
            {
                UIUtil.SetActive(m_monsterTabOn, false);
                UIUtil.SetActive(m_monsterTabOff, true);
                UIUtil.SetActive(m_weaponTabOn, true);
                UIUtil.SetActive(m_weaponTabOff, false);
                UIUtil.SetActive(m_wrapTab, true);
            }
            else
            {
                UIUtil.SetActive(m_monsterTabOn, false);
                UIUtil.SetActive(m_monsterTabOff, false);
                UIUtil.SetActive(m_weaponTabOn, false);
                UIUtil.SetActive(m_weaponTabOff, false);
                UIUtil.SetActive(m_wrapTab, false);
                // Without weapons the weapon tab is refused: the method returns before m_tabState
                // changes, so the previous tab state stays.
                return;
            }
            if (loadList)
            {
                StartCoroutine(LoadList(state));
            }
        }
        // LoadList filters on this field, not on its parameter. Setting it after StartCoroutine is
        // still in time, because the coroutine runs only up to its first yield before control
        // returns here.
        m_tabState = state;
    }

    private IEnumerator LoadList(TABSTATE state)
    {
        if (m_hasData == false)
        {
            yield break;
        }
        UIManager.ShowOverlay("Spinner");
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();
        m_paramList.Clear();
        // Every existing child is destroyed and the wrap content's record cleared, so each load
        // starts from an empty list. Destroy takes effect at frame end, which the following frame
        // wait covers.
        foreach (Transform obj in m_wrapContent.transform)
        {
            Destroy(obj.gameObject);
        }
        m_wrapContent.ClearChildren();
        yield return new WaitForEndOfFrame();
        List<GachaMonster> _gachaViewList = masterDataManager.Instance.gachaData.gachaMonsterList[m_selectLevel];
        foreach (var _gacha in _gachaViewList)
        {
            // Entries of the other asset category are skipped, so each tab lists only monsters or
            // only weapons.
            if (m_tabState == TABSTATE.MONSTER && _gacha.assetCategory != AssetData.CATEGORY.MONSTER)
            {
                continue;
            }
            if (m_tabState == TABSTATE.WEAPON && _gacha.assetCategory != AssetData.CATEGORY.WEAPON)
            {
                continue;
            }
            Dictionary<string, object> param = new Dictionary<string, object>()
            {
                { "GachaMonster", _gacha},
                { "gachaIndex", m_gachaIndex},
            };
            m_paramList.Add(param);
        }

        // At most seven widgets are created, and the wrap content recycles them.
        int maxObjectCache = 7;
        for (int i = 0; i < m_paramList.Count && i < maxObjectCache; i++)
        {
            GameObject newPart = UIManager.LoadCommonWidget("ListPartGachamonster", m_paramList[i], m_wrapContent.transform).gameObject;
            float posY = m_wrapContent.itemSize * (-i);
            newPart.transform.localPosition = new Vector3(newPart.transform.localPosition.x, posY, 0);
            UpdateSeriesListPart(newPart, i, i);
        }
        m_wrapContent.ResetFirstTime();
        m_wrapContent.onInitializeItem = UpdateSeriesListPart;
        // More than four rows force the scroll bar on, and four or fewer turn it off. The flag
        // stays on the component between loads, so both cases set it.
        if (m_paramList.Count > 4)
        {
            m_wrapContent.forceShowScrollBar = true;
        }
        else
        {
            m_wrapContent.forceShowScrollBar = false;
        }
        // Rows run downward with negative indices. For example, 12 rows give minIndex -11.
        m_wrapContent.minIndex = -(m_paramList.Count - 1);
        m_wrapContent.InitialSetup();
        UIScrollView _sv = m_scrollPanel.GetComponent<UIScrollView>();
        if (_sv != null)
        {
            // Spring and momentum are cleared around the jump to the origin, so the rebuilt list
            // starts at its top without sliding.
            _sv.DisableSpring();
            _sv.currentMomentum = Vector3.zero;
            _sv.MoveToPosition(Vector3.zero);
            _sv.DisableSpring();
        }
        UIManager.CloseOverlay("Spinner");
    }

    public void UpdateSeriesListPart(GameObject gobj, int index, int realIndex)
    {
        // Negative real indices are flipped to positive to address m_paramList, and indices out of
        // range are ignored.
        realIndex = realIndex < 0 ? -realIndex : realIndex;
        if (realIndex >= 0 && realIndex < m_paramList.Count)
        {
            Dictionary<string, object> param = m_paramList[realIndex];
            WidgetGachaList wrap = gobj.GetComponent<WidgetGachaList>();
			if (wrap != null)
			{
				wrap.UpdateData(param);
			}
        }
    }

    public override void OnFinal()
    {
        // Closes a spinner still open if the window is finalized mid-load.
        UIManager.CloseOverlay("Spinner");
        base.OnFinal();
    }

    void CbSuccess()
    {
        m_hasData = true;
        var _gachaIndex = m_gachaIndex;
        var _gachaData = masterDataManager.Instance.gachaData;
        if (_gachaData != null)
        {
            // The event data for this gacha decides the buttons. With Information, both double
            // buttons show; without it, the single button shows; with no event entry, neither
            // appears.
            if (_gachaData.gachaEventData.ContainsKey(_gachaIndex))
            {
                m_gachaEventData = _gachaData.gachaEventData[_gachaIndex];
                if (m_gachaEventData.Information != null)
                {
                    if (m_buttonDouble != null)
                    {
                        for (int i = 0; i < m_buttonDouble.Length; i++)
                        {
                            m_buttonDouble[i].SetActive(true);
                        }
                    }
                }
                else if (m_buttonSingle != null)
                    m_buttonSingle.SetActive(true);
            }
        }

        // Checked again because CbSuccess also runs after the API call. If this level is still
        // absent, only the spinner is closed and no tab loads.
        if (masterDataManager.Instance.gachaData.gachaMonsterList.ContainsKey(m_selectLevel))
        {
            List<GachaMonster> _gachaViewList = masterDataManager.Instance.gachaData.gachaMonsterList[m_selectLevel];
            foreach (var _gacha in _gachaViewList)
            {
                // One weapon entry is enough to enable the tabs.
                if (_gacha.assetCategory == AssetData.CATEGORY.WEAPON)
                {
                    m_hasWeapons = true;
                    break;
                }
            }
            // Loads the tab in m_tabState. After Initialize, a weapon tap before this point is
            // refused, because m_hasWeapons is still false then.
            TabChange(m_tabState, true);
        }
        else
        {
            UIManager.CloseOverlay("Spinner");
        }
    }

    void CbFaild()
    {
        UIManager.CloseOverlay("Spinner");
        Hide();
    }

    public void OpenWindow()
    {
        // Opens the information page only when CbSuccess found event data that carries
        // Information.
        if (m_gachaEventData != null && m_gachaEventData.Information != null)
        {
            var _prm = new Dictionary<string,object>()
            {
                { "info", m_gachaEventData.Information}
            };
            UIManager.ShowModal("WebViewInfo", _prm);
        }
    }
}
