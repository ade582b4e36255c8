/*
 * Places a player marker on a vertical ranking bar. Initialize loads a monster icon under the
 * player's "MonsterIcon" child and caches the "Upside" and "Downside" children. SetBarPlayerObj
 * must come after that: it picks one side, reads that side's icon anchor and its rank and score
 * labels, and shows only that side. It then writes the texts and moves the whole player object to
 * a height set by a percentage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WidgetRankingBarIcon : UICommonWidget {
    [SerializeField]
    private GameObject m_playerObj;

    [SerializeField]
    private GameObject m_borderObj;

    [SerializeField]
    private GameObject m_cutOffLineObj;

    [SerializeField]
    private GameObject m_topObj;

    [SerializeField]
    private GameObject m_selfObj;

    private MonsterIconLight m_playerMonsterIcon;

    private GameObject m_playerUpside;

    private GameObject m_playerDownSide;

    private UILabel m_rankLabel;

    private UILabel m_scoreLabel;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        initUI();
    }

    private void initUI()
    {
        // Each child lookup here is optional; a missing child leaves its field null, and later
        // steps skip that field.
        Transform iconParent = m_playerObj.transform.FindChild("MonsterIcon");
        if (iconParent != null) {
            m_playerMonsterIcon = (MonsterIconLight)(object)UIManager.LoadCommonWidget("WidgetMonsterIconLight", null, iconParent, true);
        }
        Transform upside = m_playerObj.transform.FindChild("Upside");
        if (upside != null) {
            m_playerUpside = upside.gameObject;
        }
        Transform downside = m_playerObj.transform.FindChild("Downside");
        if (downside != null) {
            m_playerDownSide = downside.gameObject;
        }
    }

    /// <summary>
    /// _heigttPercentage is read as a percentage of _widgetheight that sets the marker's height on
    /// the bar.
    /// </summary>
    public void SetBarPlayerObj(bool _isUpside, int _monsterIconId, int _heigttPercentage, float _widgetheight, int _rank, int _score)
    {
        if (m_playerMonsterIcon != null) {
            m_playerMonsterIcon.SetMonster(_monsterIconId, false, false, false);
        }
        Transform iconPos = null;
        // The labels are looked up again on every call, so switching sides points them at the new
        // side; if the new side lacks a label, the field keeps the previous side's label.
        if (_isUpside) {
            iconPos = m_playerObj.transform.FindChild("Upside/IconPos");
            Transform rankTransform = m_playerObj.transform.FindChild("Upside/rank");
            if (rankTransform != null) {
                m_rankLabel = rankTransform.GetComponent<UILabel>();
            }
            Transform scoreTransform = m_playerObj.transform.FindChild("Upside/score");
            if (scoreTransform != null) {
                m_scoreLabel = scoreTransform.GetComponent<UILabel>();
            }
        }
        else {
            iconPos = m_playerObj.transform.FindChild("Downside/IconPos");
            Transform rankTransform = m_playerObj.transform.FindChild("Downside/rank");
            if (rankTransform != null) {
                m_rankLabel = rankTransform.GetComponent<UILabel>();
            }
            Transform scoreTransform = m_playerObj.transform.FindChild("Downside/score");
            if (scoreTransform != null) {
                m_scoreLabel = scoreTransform.GetComponent<UILabel>();
            }
        }
        if (iconPos != null) {
            // Moves the monster icon to the chosen side's anchor height so that it lines up with
            // that side's labels.
            Util.SetLocalY(m_playerObj.transform.FindChild("MonsterIcon"), iconPos.localPosition.y);
            if (m_playerDownSide != null) {
                m_playerDownSide.SetActive(!_isUpside);
            }
            if (m_playerUpside != null) {
                m_playerUpside.SetActive(_isUpside);
            }
        }
        else {
            Debug.LogWarning("オブジェクトが見つからなかったので非表示非表示に m_infoBarBorderPlayerObj");
            // With no anchor the whole player object is hidden, but the label texts and the
            // position below are still written.
            m_playerObj.SetActive(false);
        }
        if (m_rankLabel != null) {
            m_rankLabel.text = UIUtil.Format(UIManager.LocalizeKey("RANKING_UNIT"), _rank);
        }
        if (m_scoreLabel != null) {
            // Uses a fixed format string, while the rank text goes through a localized key.
            m_scoreLabel.text = UIUtil.Format(" {0}pt", _score);
        }
        // Example: a height of 400 at 75 percent gives barY 300 and local Y 300 - 200 = 100; 0
        // percent gives -200 and 100 percent gives +200.
        float barY = _widgetheight * (float)_heigttPercentage / 100f;
        Util.SetLocalY(m_playerObj.transform, barY - _widgetheight * 0.5f);
    }
}
