using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The push options (OtherScreenController.GoPushOptions): the device's notices when the life is
/// full again and when the mana well is full (APIAgent.LocalPushForStaminaRecovery,
/// LocalPushForFullOfManaWell), toggled here and saved with SYSTEM_SET_OPTION, as
/// PopupOptionsGuild does the guild's.
/// </summary>
public class PopupOptionsPush : UIWindow
{
    private const int VALUES_NUM = 2;
    private static readonly ClientDataMgr.DATA_ID[] m_optionKeys =
    {
        ClientDataMgr.DATA_ID.PUSH_LIFE,
        ClientDataMgr.DATA_ID.PUSH_MANA_WELL,
    };

    private int[] m_optionValues = new int[VALUES_NUM];
    /// <summary>
    /// Values as loaded on open, written back to the client flags after a failed save.
    /// </summary>
    private int[] m_backupValues = new int[VALUES_NUM];

    [SerializeField]
    UILabel[] m_onoffLabels;

    [SerializeField]
    GameObject[] m_onChecks;

    [SerializeField]
    UISprite[] m_backSprites;

    private string m_labelOn;
    private string m_labelOff;

    private const string ON_SpriteName = "Button_Square_Alt";
    private const string OFF_SpriteName = "Button_Square_Normal";

    /// <summary>
    /// Set while a save request is pending: no closing and no second submit until it ends.
    /// </summary>
    private bool isLock;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        m_labelOn = UIManager.LocalizeKey("POPUP_OPTION_PUSH_ON", "ON");
        m_labelOff = UIManager.LocalizeKey("POPUP_OPTION_PUSH_OFF", "OFF");

        for (int idx = 0; idx < VALUES_NUM; idx++)
        {
            m_optionValues[idx] = ClientDataMgr.GetClientData(m_optionKeys[idx], 0);
            m_backupValues[idx] = m_optionValues[idx];
            UpdateDisp(idx);
        }
    }

    private void UpdateDisp(int idx)
    {
        bool on = m_optionValues[idx] != 0;
        m_onoffLabels[idx].text = on ? m_labelOn : m_labelOff;
        m_onChecks[idx].SetActive(on);
        m_backSprites[idx].spriteName = on ? ON_SpriteName : OFF_SpriteName;
    }

    public override void Hide()
    {
        if (isLock)
        {
            return;
        }
        base.Hide();
    }

    private void SetClientFlagsByArray(int[] values)
    {
        for (int idx = 0; idx < VALUES_NUM; idx++)
        {
            ClientDataMgr.SetClientFlag(m_optionKeys[idx], values[idx] != 0);
        }
    }

    private void ChangeToggle(int idx)
    {
        // Only the local copy; nothing is stored until Decide.
        m_optionValues[idx] = (m_optionValues[idx] != 0) ? 0 : 1;
        UpdateDisp(idx);
    }

    public void But_Decide()
    {
        if (isLock)
        {
            return;
        }
        isLock = true;
        SetClientFlagsByArray(m_optionValues);
        APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_SET_OPTION, this, "SaveSuccess", "SaveFail", null, false);
    }

    public void But_LIFE()
    {
        ChangeToggle(0);
    }

    public void But_MANAWELL()
    {
        ChangeToggle(1);
    }

    private void SaveSuccess()
    {
        isLock = false;
        ClientDataMgr.SaveAll();
        Hide();
    }

    private void SaveFail()
    {
        isLock = false;
        SetClientFlagsByArray(m_backupValues);
    }
}
