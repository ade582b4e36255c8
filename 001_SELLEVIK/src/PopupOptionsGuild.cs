/*
 * Shows two on/off options and keeps the player's edits in a local array, writing them to client
 * data only when Decide is pressed. Initialize reads each option's stored value into both the
 * working and backup arrays, and the toggle buttons flip the working value and redraw its row.
 * Decide locks the window, writes the flags and sends the save request. While the window is
 * locked, Hide and a second Decide do nothing until SaveSuccess or SaveFail clears the lock.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Debug = UnityEngine.Debug;

public class PopupOptionsGuild : UIWindow
{
    private const int VALUES_NUM = 2;
    /// <summary>
    /// GetIdxByDataId, not this array's order, picks each key's slot. A new option needs a case
    /// there, a larger VALUES_NUM and matching entries in the three serialized arrays.
    /// </summary>
    private static readonly ClientDataMgr.DATA_ID[] m_optionKeys =
    {
        ClientDataMgr.DATA_ID.OTHER_GUILD_INVITE,
        ClientDataMgr.DATA_ID.PUSH_BROTHER_MULTI_CALL,
    };

    [SerializeField]
    GameObject m_brotherCallSettingObj;

    /// <summary>
    /// Holds the values being edited: 0 means off and any other value means on. m_backupValues
    /// keeps what Initialize read, so SaveFail can restore it.
    /// </summary>
    private int[] m_optionValues = new int[VALUES_NUM];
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

    private bool isLock;

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize( data,  cb );

        m_labelOn = UIManager.LocalizeKey("POPUP_OPTION_PUSH_ON", "ON");// on
        m_labelOff = UIManager.LocalizeKey("POPUP_OPTION_PUSH_OFF", "OFF");// off

        foreach (ClientDataMgr.DATA_ID dataid in m_optionKeys)
        {
            int idx = GetIdxByDataId(dataid);
            // Passes 0 as the fallback, so an option with no stored value starts as off.
            m_optionValues[idx] = ClientDataMgr.GetClientData(dataid, 0);
            m_backupValues[idx] = m_optionValues[idx];

            UpdateDisp(dataid);
        }

        if (m_brotherCallSettingObj != null)
        {
            // The brother call row is shown only when master data enables that guild control.
            m_brotherCallSettingObj.SetActive(masterDataManager.Instance.isEnableGuild(masterDataManager.CTRL_GUILD.PUSH_MULTI_CALL));
        }
    }

    private void UpdateDisp(ClientDataMgr.DATA_ID dataid)
    {
        int idx = GetIdxByDataId(dataid);
        bool on = (m_optionValues[idx] != 0) ? true : false;
        m_onoffLabels[idx].text = (on) ? m_labelOn : m_labelOff;
        m_onChecks[idx].SetActive(on);
        m_backSprites[idx].spriteName = (on) ? ON_SpriteName : OFF_SpriteName;
    }

    public override void Hide()
    {
        // Hide is blocked while a save request is pending, so the window stays open until a
        // response handler clears the lock.
        if (this.isLock)
        {
            return;
        }

        base.Hide();
    }

    private void SetClientFlagsByArray(int[] arints)
    {
        if (arints == null)
        {
            return;
        }

        int length = arints.Length;
        // Lengths outside 1..VALUES_NUM are logged and ignored, and no flag is written.
        if (length <= 0 || length > VALUES_NUM)
        {
            Debug.LogError("SetClientFlagsByArray illegular length=" + length);
            return;
        }

        foreach (ClientDataMgr.DATA_ID dataid in m_optionKeys)
        {
            int idx = GetIdxByDataId(dataid);
            ClientDataMgr.SetClientFlag(dataid, (arints[idx]!=0) ? true :false);
        }
    }

    private void ChangeToggle( ClientDataMgr.DATA_ID dataId )
    {
        int idx = GetIdxByDataId( dataId );
        // Any nonzero value counts as on, so both 1 and 5 become 0, and 0 becomes 1.
        m_optionValues[idx] = (m_optionValues[idx] != 0) ? 0 : 1;

        UpdateDisp(dataId);
    }

    public void But_Decide()
    {
        if (isLock)
        {
            return;
        }
        isLock = true;

        // Flags are written locally before the request, which sends them. SaveFail restores the
        // backup.
        SetClientFlagsByArray(m_optionValues);
        APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_SET_OPTION
            , this
            , "SaveSuccess"
            , "SaveFail"
            , null
            , false
            );
    }

    public void But_OTHERGUILDINVITE()
    {
        ChangeToggle(ClientDataMgr.DATA_ID.OTHER_GUILD_INVITE);
    }

    public void But_BROTHERCALL()
    {
        ChangeToggle(ClientDataMgr.DATA_ID.PUSH_BROTHER_MULTI_CALL);
    }


    private	void SaveSuccess()
    {
        // The lock must be cleared before Hide, because Hide returns early while isLock is set.
        isLock = false;
        Hide();
    }

    private	void SaveFail()
    {
        isLock = false;
        // Only the client flags go back to the backup. The window stays open with the edited
        // toggles, so pressing Decide again resends them.
        SetClientFlagsByArray(m_backupValues);
    }

    private int GetIdxByDataId(ClientDataMgr.DATA_ID dataid)
    {
        int ret = 0;
        switch (dataid)
        {
            case ClientDataMgr.DATA_ID.OTHER_GUILD_INVITE:
                ret = 0;
                break;
            case ClientDataMgr.DATA_ID.PUSH_BROTHER_MULTI_CALL:
                ret = 1;
                break;
            // An unknown id is logged and falls back to slot 0.
            default:
                Debug.LogError("GetIdxByDataId illegular dataid=" + (int)dataid);
                break;
        }
        return ret;
    }

    /// <summary>
    /// Because of Conditional, calls to this method are compiled out unless DEBUG_PUSH_DIALOG is
    /// defined.
    /// </summary>
    [Conditional("DEBUG_PUSH_DIALOG")]
    private void _DebugLogPUSH(object message)
    {
        Debug.Log("<color=yellow>" + message + "</color>");
    }
}
