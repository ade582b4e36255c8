/*
 * Confirms a LINE post or invite in one of three modes, chosen by keys in the init data.
 * LineConnect copies the post text and marks the lobby as a private LINE room. LineInvite and
 * LineBrother start the LINE flow through SocialManager in a coroutine. The return data starts as
 * cancel and becomes success only when the post button is tapped. ClickedFlag keeps the post and
 * copy actions from running twice, and Update can tap the post button on its own during a forced
 * multiplayer-join transition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModalLineConfirm : UIWindow
{
    [SerializeField]
    private UILabel m_labelPostTitle;				// 投稿タイトルLabel
    [SerializeField]
    private UILabel m_labelPostText;				// 投稿テキストLabel
    [SerializeField]
    private UILabel m_labelNoticeText;              // 注意テキストLabel

    /// <summary>
    /// Mode flags set only from keys present in the data. Several can be set at once, but
    /// TapPostButton acts on the first in the order connect, invite, brother.
    /// </summary>
    private bool m_lineConnect;
    private bool m_lineInvite;
    private bool m_lineBrother;

    /// <summary>
    /// True when the window was opened with null data; Update then never runs the forced-transition
    /// check.
    /// </summary>
    private bool m_isPreloadInit;

    /// <summary>
    /// Guards TapPostButton and TapCopy against repeated taps. TapCopy clears it again when its
    /// overlay is tapped; TapPostButton never clears it.
    /// </summary>
    private bool ClickedFlag = false;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        m_isPreloadInit = data == null;

        m_lineInvite = false;
        m_lineConnect = false;
        m_lineBrother = false;
        ClickedFlag = false;
        // This is the answer the caller receives if the window closes any way other than through
        // the post button.
        AddToReturnData("Response", "cancel");

        //タイトル
        m_labelPostTitle.text = UIManager.LocalizeTitleKey("MODAL_MULTI_SELECT_BTN03", string.Empty);

        if (data != null)
        {
            if (data.ContainsKey("LineConnect"))
            {
                m_lineConnect = true;
            }
            if (data.ContainsKey("LineInvite"))
            {
                m_lineInvite = true;
                m_labelNoticeText.text = UIManager.LocalizeKey("MULTI_LINE_CONFIRM_NOTICE_INVITE", null);
            }
            if (data.ContainsKey("LineBrother"))
            {
                m_lineBrother = true;
                // If both keys are present, brother mode overwrites the invite notice set just
                // above, and a Title key below overrides either title.
                m_labelPostTitle.text = UIManager.LocalizeTitleKey("BROTHER_LINE_CONFIRM_NOTICE", null);
                m_labelNoticeText.text = UIManager.LocalizeKey("BROTHER_LINE_CONFIRM_NOTICE", null);
            }
            //タイトル
            if (data.ContainsKey("Title"))
            {
                m_labelPostTitle.text = (string)data["Title"];
            }
            // 投稿テキスト
            if (data.ContainsKey("Message"))
            {
                m_labelPostText.text = UIUtil.ReplaceLine((string)data["Message"]);
            }
            else
            {
                m_labelPostText.text = string.Empty;
            }
        }
    }

    void Update()
    {
        // Does nothing until the window is ready and its animation has finished.
        if (m_state != UIState.READY) {
            return;
        }
        if (this.IsAnimationPlaying() || m_isPreloadInit) {
            return;
        }

        // In connect mode during a forced transition, the post button is tapped only if the scheme
        // names this user as host, is a multiplayer join and routes through this modal. In every
        // case the transition is then finished and the boot LINE step is marked to be skipped.
        if (m_lineConnect && Singleton<FirstExecManager>.Instance.isForceTransitActive())
        {
            FirstExecManager f = Singleton<FirstExecManager>.Instance;
            if (f.forceTransitSchemeData.isHostEqualSelf()
                && f.forceTransitSchemeData.GetTransitType == ForceTransitSchemeData.TransitType.MULTIJOIN
                && f.forceTransitSchemeData.transitedRoute("ModalLineConfirm"))
            {
                TapPostButton();
            }
            Singleton<FirstExecManager>.Instance.NeedSkipBootLine = true;
            Singleton<FirstExecManager>.Instance.finishForceTransit();
        }
    }
    
    /// <summary>
    /// Starts the brother or invite LINE flow, waits one frame, then hides the window.
    /// </summary>
    IEnumerator LineAction()
    {
        Debug.Log("LINE");
        if (m_lineBrother) {
            SocialManager.LineConnectForBrotherApply();
        }
        else {
            SocialManager.LineConnectForInvite();
        }
        yield return null;

        Hide();
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // Stopping by name works because LineAction is always started with its name string. On
        // resume after a post tap in invite or brother mode, the window hides even if the
        // coroutine was stopped before reaching Hide.
        StopCoroutine("LineAction");
        if (m_lineInvite || m_lineBrother)
        {
            if (!pauseStatus && ClickedFlag)
            {
                Hide();
            }
        }
    }

    /// <summary>
    /// Leaves the return data at cancel.
    /// </summary>
    public void TapBackButton(string failed)
    {
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_CANCEL , false , false , 3);
        //キャンセルボタン押下
        //ポスト未実行
        Hide();
    }

    public void TapPostButton()
    {
        if (ClickedFlag) {
            return;
        }
        ClickedFlag = true;


        // Set before the mode branches, so every mode reports success.
        AddToReturnData("Response", "success");
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK , false , false , 3);
        //OKボタン押下
        if (m_lineConnect)
        {
            //ポスト実行
            UIUtil.CopyClipBoard(m_labelPostText.text);
            MultiplayerSystem.Lobby.IsPublicRoom = false;
            MultiplayerSystem.Lobby.IsPrivateRoom = true;
            MultiplayerSystem.Lobby.IsLINERoom = true;
            Hide();
        }
        else if (m_lineInvite)
        {
            //ポスト実行
            if (AnalyzeQueue.GetInstance().Count() > 1) {
                UIBridgeCode.RecordAnalyzeData("LineInvite",null,null);
                APIAgent.Instance.Access(APIAccessId.ID.ANARIZE_FRIEND_INVITE, null, null, null, null,false);
            }
            StartCoroutine("LineAction");
        }
        else if (m_lineBrother) {
            UIUtil.CopyClipBoard(m_labelPostText.text);
            StartCoroutine("LineAction");
        }
    }
    /// <summary>
    /// Copies the post text and shows a message overlay. Tapping the overlay closes it and allows
    /// taps again, and the window itself stays open.
    /// </summary>
    public void TapCopy()
    {
        if (ClickedFlag) {
            return;
        }
        ClickedFlag = true;

        UIUtil.CopyClipBoard(m_labelPostText.text);
        TutorialOverlayManager overlay = UIManager.ShowOverlay("TutorialOverlay", null, null).GetComponent<TutorialOverlayManager>();
        overlay.ShowMessage(UIManager.LocalizeKey("CLIPBOARD_COPY", "クリップボードにコピーしました"), TutorialOverlayManager.Middle, true);
        overlay.OnTap = delegate() {
            UIManager.CloseOverlay("TutorialOverlay");
            ClickedFlag = false;
        };
     }
}
