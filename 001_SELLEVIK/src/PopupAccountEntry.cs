/*
 * Sends the text typed into m_entryCode as a SAVE_USER_MAIL_ADDRESS request, with Success and
 * Error passed by name as the callbacks, and reacts to the result read from
 * masterDataManager.Instance.userTemporary. m_isLock is set in OnPush and cleared by whichever
 * callback runs, so presses in between are ignored. A non-Ok result keeps the popup open with a
 * message and sets m_forceFlg, so the next press resends the same text with that flag set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupAccountEntry : UIWindow
{
    /// <summary>
    /// Success compares userTemporary.m_saveMailAddressResult against these members cast to int, so
    /// the values 0 to 3 must match the codes that field holds.
    /// </summary>
    private enum SaveResultStatus
    {
        Ok = 0,
        MyUser,
        OtherUser,
        OtherAddress,
    }

    //----------------------------------------------------------------
    #region	event

    [SerializeField]
    private UILabel m_entryCode;

    private bool m_isLock = false;

    /// <summary>
    /// Sent as m_nBoostFlg on each press. It is 0 at first and after an Ok result, and 1 after any
    /// of the three non-Ok results, so the retry carries the flag.
    /// </summary>
    private int m_forceFlg = 0;
    
	#endregion	//event

    //----------------------------------------------------------------
    //
    // OnPush
    //
    //----------------------------------------------------------------
    public void OnPush()
    {
        // Empty input returns before the lock is taken, so it never leaves the popup locked.
        if (m_entryCode.text.Length == 0)
            return;

        if (m_isLock)
            return;
        m_isLock = true;

        APIAccessParameter  wParam  = new APIAccessParameter();
        wParam.m_oStrNewPlayerName  = m_entryCode.text;
        wParam.m_nBoostFlg          = m_forceFlg;

        APIAgent.Instance.Access( APIAccessId.ID.SAVE_USER_MAIL_ADDRESS, this, "Success", "Error", wParam );
    }

    //----------------------------------------------------------------
    //
    // OnBack
    //
    //----------------------------------------------------------------
    override public void OnBack()
    {
    }


    //----------------------------------------------------------------
    //
    // Initialize
    //
    //----------------------------------------------------------------
    public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
    {
        base.Initialize( data, cb );
    }

    //----------------------------------------------------------------
    //
    // Success
    //
    //----------------------------------------------------------------
    private void Success()
    {
        Dictionary<string, object> w_data = new Dictionary<string, object>();

        UserTemporary wUserTemporary = masterDataManager.Instance.userTemporary;
        switch( wUserTemporary.m_saveMailAddressResult )
        {
        case (int)SaveResultStatus.Ok:
            m_forceFlg = 0;
            // 「OK」
            UIManager.ShowModal( "PopupAccountEntryClose" );
            Hide();
            break;
        case (int)SaveResultStatus.MyUser:
            m_forceFlg = 1;
            // 「自分自身のアカウント」
            w_data.Add( "Title", UIManager.LocalizeTitleKey( "SAVE_RESULT_STATUS_MY_USER" ) );
            w_data.Add( "Message", UIManager.LocalizeKey( "SAVE_RESULT_STATUS_MY_USER" ) );
            UIManager.ShowModal( "ModalMessage", w_data );
            break;
        case (int)SaveResultStatus.OtherUser:
            m_forceFlg = 1;
            // 「他ユーザと紐付いたアカウント」
            w_data.Add( "Title", UIManager.LocalizeTitleKey( "SAVE_RESULT_STATUS_OTHER_USER" ) );
            w_data.Add( "Message", UIManager.LocalizeKey( "SAVE_RESULT_STATUS_OTHER_USER" ) );
            UIManager.ShowModal( "ModalMessage", w_data );
            break;
        case (int)SaveResultStatus.OtherAddress:
            m_forceFlg = 1;
            // 「他ユーザに紐付いたメールアドレス」
            w_data.Add( "Title", UIManager.LocalizeTitleKey( "SAVE_RESULT_STATUS_OTHER_ADDRESS" ) );
            w_data.Add( "Message", UIManager.LocalizeKey( "SAVE_RESULT_STATUS_OTHER_ADDRESS" ) );
            UIManager.ShowModal( "ModalMessage", w_data );
            break;
        default:
            break;
        }

        // Reached for every result, including unknown codes that fall to default and leave
        // m_forceFlg unchanged, so the popup accepts presses again.
        m_isLock = false;
    }

    //----------------------------------------------------------------
    //
    // Error
    //
    //----------------------------------------------------------------
    private void Error()
    {
        m_isLock = false;
    }
}
