/*
 * Generic message dialog configured from keys in the init data: title, message, button layout and
 * confirm text. Further options lock closing, delay the cancel button, or gray both buttons for a
 * time. Initialize sets defaults, reads the keys, then turns child objects found by path under
 * wrap on or off for the chosen layout. The return data starts as cancel and becomes success only
 * through NextButton. With LockClose set, Hide reports through the callback and leaves the window
 * open.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ModalMessage : UIWindow
{
    /// <summary>
    /// ONE_BUTTON shows only Btn_Yes_Single. TWO_BUTTON shows yes and no with their texture art.
    /// TWO_BUTTON_TEXT shows yes and no with text labels taken from NoBtnText and YesBtnText.
    /// </summary>
    public enum Layout
    {
        ONE_BUTTON,
        TWO_BUTTON,
        TWO_BUTTON_TEXT,
    }

    [SerializeField]
    private UILabel m_yesLabel;
    [SerializeField]
    private UILabel m_noLabel;
    [SerializeField]
    private GameObject m_updateHowTo;
    [SerializeField]
    private GameObject m_updateHowToDefault;
    [SerializeField]
    private UILabel m_updateHowToBtnLbl;
    [SerializeField]
    private UILabel m_updateHowToDescription;

    /// <summary>
    /// When true, Hide calls the callback with the return data instead of closing, so the caller
    /// decides when the dialog goes away.
    /// </summary>
    private bool LockClose = false;

    private Layout m_layoutType = Layout.ONE_BUTTON;

    /// <summary>
    /// Seconds left until the no button is enabled. A value of 0 or less means no countdown is
    /// running.
    /// </summary>
    private float m_lockCancelTimer = -1f;

    public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);

        LockClose = false;
        m_layoutType = Layout.ONE_BUTTON;
        AddToReturnData("Response", "cancel");

        // The update-help section starts hidden and the default content shown; NeedUpdateHowTo
        // swaps the two.
        if (m_updateHowTo != null) {
            m_updateHowTo.SetActive(false);
        }
        if (m_updateHowToDefault != null) {
            m_updateHowToDefault.SetActive(true);
        }

        string confirmLabel = null;
        bool disabled = false;
        if (m_data != null)
        {
            if (m_data.ContainsKey("Title"))
            {
                // Labels and buttons are found by path under wrap, so those child names must match
                // the window's hierarchy.
                UILabel label = transform.Find("wrap/Title").GetComponent<UILabel>();
                label.text = (string)m_data["Title"];
            }
            if (m_data.ContainsKey("Message"))
            {
                UILabel label = transform.Find("wrap/Message").GetComponent<UILabel>();
                label.text = UIUtil.ReplaceLine((string)m_data["Message"]);
            }
            if (m_data.ContainsKey("Layout"))
            {
                // Layout must be boxed as the Layout enum or its int value. LockClose must be a
                // bool, and both timers must be floats, or the unboxing casts throw.
                m_layoutType = (Layout)m_data["Layout"];
            }
            if (m_data.ContainsKey("ConfirmText"))
            {
                confirmLabel = (string)m_data["ConfirmText"];
            }
            if (m_data.ContainsKey("LockClose"))
            {
                LockClose = (bool)m_data["LockClose"];
            }
            if (m_data.ContainsKey("NeedUpdateHowTo") && m_updateHowTo != null)
            {
                m_updateHowTo.SetActive(true);
                if (m_updateHowToDefault != null) {
                    m_updateHowToDefault.SetActive(false);
                }
                if (m_updateHowToBtnLbl != null) {
                    m_updateHowToBtnLbl.text = UIManager.LocalizeKey("UPDATE_HOWTO_BUTTON", "説明画面へ");
                }
                if (m_updateHowToDescription != null) {
                    m_updateHowToDescription.text = UIManager.LocalizeKey("UPDATE_HOWTO_DESC", "正常にアップデートが\nできない場合はこちらへ");
                }
            }
            // The no button's component is disabled and grayed here, and Update re-enables it when
            // the timer runs out. For example, a value of 3 makes cancel possible about three
            // seconds after opening. The button object itself stays active.
            if (m_data.ContainsKey("LockCancelTimer")) {
                // m_lockCancelTimer秒後にキャンセルが可能になる
                m_lockCancelTimer = (float)m_data["LockCancelTimer"];
                GameObject btnNo = transform.Find("wrap/Btn_No").gameObject;
                UIButton btnComponent = btnNo.GetComponent<UIButton>();
                if (btnComponent != null) {
                    btnComponent.enabled = false;
                    btnComponent.gameObject.GetComponent<UISprite>().color = Color.grey;
                    btnComponent.gameObject.GetComponent<UIPlayTween>().enabled = false;
                }
            }
            if (m_data.ContainsKey("DisableTimer"))
            {
                // Marks the buttons to be grayed in the layout step below; WaitDisableEnd restores
                // them after this many seconds.
                float t = (float)m_data["DisableTimer"];
                disabled = true;
                StartCoroutine(WaitDisableEnd(t));
            }
        }

        // Each case sets every button object it uses explicitly, active or inactive, rather than
        // relying on their previous state.
        switch (m_layoutType)
        {
            case Layout.TWO_BUTTON:
                {
                    GameObject btnNo = transform.Find("wrap/Btn_No").gameObject;
                    GameObject btnYes = transform.Find("wrap/Btn_Yes").gameObject;

                    btnNo.SetActive(true);
                    btnYes.SetActive(true);

                    // Shows the texture art, hides the text labels, and null-checks these optional
                    // children.
                    Transform cancelTex = transform.Find("wrap/Btn_No/CancelBtnTex");
                    if (cancelTex != null) { cancelTex.gameObject.SetActive(true); }
                    Transform doneTex = transform.Find("wrap/Btn_Yes/DoneBtnTex");
                    if (doneTex != null) { doneTex.gameObject.SetActive(true); }
                    if (m_noLabel != null) { m_noLabel.gameObject.SetActive(false); }
                    if (m_yesLabel != null) { m_yesLabel.gameObject.SetActive(false); }
                    Transform back = transform.Find("wrap/BackBtn");
                    if (back != null) { back.gameObject.SetActive(true); }

                    // Btn_Yes_Single is looked up without a null check here and in the other
                    // layouts, so it must exist.
                    transform.Find("wrap/Btn_Yes_Single").gameObject.SetActive(false);

                    if (disabled)
                    {
                        UIUtil.SetGray(btnNo, true);
                        UIUtil.SetGray(btnYes, true);
                    }
                }
                break;
            case Layout.TWO_BUTTON_TEXT:
                {
                    transform.Find("wrap/Btn_No").gameObject.SetActive(true);
                    transform.Find("wrap/Btn_Yes").gameObject.SetActive(true);
                    transform.Find("wrap/Btn_No/CancelBtnTex").gameObject.SetActive(false);
                    transform.Find("wrap/Btn_Yes/DoneBtnTex").gameObject.SetActive(false);
                    Transform back = transform.Find("wrap/BackBtn");
                    if (back != null) { back.gameObject.SetActive(true); }
                    transform.Find("wrap/Btn_Yes_Single").gameObject.SetActive(false);

                    m_noLabel.gameObject.SetActive(true);
                    m_yesLabel.gameObject.SetActive(true);
                    // Without NoBtnText or YesBtnText, a label keeps whatever text it already had.
                    if (m_data.ContainsKey("NoBtnText")) { m_noLabel.text = (string)m_data["NoBtnText"]; }
                    if (m_data.ContainsKey("YesBtnText")) { m_yesLabel.text = (string)m_data["YesBtnText"]; }

                    if (disabled)
                    {
                        UIUtil.SetDisableButtonWithLabel(transform.Find("wrap/Btn_No").gameObject, true, false, 0.6f, false);
                        UIUtil.SetDisableButtonWithLabel(transform.Find("wrap/Btn_Yes").gameObject, true, false, 0.6f, false);
                    }
                }
                break;
            default:
                {
                    // Hides the button pair and the back button. ConfirmText, if given, replaces
                    // the single button's text.
                    Transform no = transform.Find("wrap/Btn_No");
                    if (no != null) { no.gameObject.SetActive(false); }
                    Transform yes = transform.Find("wrap/Btn_Yes");
                    if (yes != null) { yes.gameObject.SetActive(false); }
                    Transform back = transform.Find("wrap/BackBtn");
                    if (back != null) { back.gameObject.SetActive(false); }

                    transform.Find("wrap/Btn_Yes_Single").gameObject.SetActive(true);
                    if (confirmLabel != null)
                    {
                        transform.Find("wrap/Btn_Yes_Single/Text").GetComponent<UILabel>().text = confirmLabel;
                    }
                }
                break;
        }
    }

    void Update() {
        // Counts down by frame time. Re-enabling happens once, on the frame the timer crosses
        // zero, and after that the timer stays at or below zero so the check is skipped.
        if (m_lockCancelTimer > 0f) {
            m_lockCancelTimer -= Time.deltaTime;
            if (m_lockCancelTimer <= 0f) {
                GameObject btnNo = transform.Find("wrap/Btn_No").gameObject;
                UIButton btnComponent = btnNo.GetComponent<UIButton>();
                if (btnComponent != null) {
                    btnComponent.enabled = true;
                    btnComponent.gameObject.GetComponent<UISprite>().color = Color.white;
                    btnComponent.gameObject.GetComponent<UIPlayTween>().enabled = true;
                }
            }
        }
    }


    /// <summary>
    /// Undoes the graying from Initialize for the current layout once the wait ends.
    /// </summary>
    private IEnumerator WaitDisableEnd(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        switch (m_layoutType)
        {
            case Layout.TWO_BUTTON:
                {
                    GameObject btnNo = transform.Find("wrap/Btn_No").gameObject;
                    GameObject btnYes = transform.Find("wrap/Btn_Yes").gameObject;
                    UIUtil.SetGray(btnNo, false);
                    UIUtil.SetGray(btnYes, false);
                }
                break;
            case Layout.TWO_BUTTON_TEXT:
                {
                    GameObject btnNo = transform.Find("wrap/Btn_No").gameObject;
                    GameObject btnYes = transform.Find("wrap/Btn_Yes").gameObject;
                    UIUtil.SetDisableButtonWithLabel(btnNo, false, false, 0.6f, false);
                    UIUtil.SetDisableButtonWithLabel(btnYes, false, false, 0.6f, false);
                } 
                break;
            default:
                Debug.LogError("unsupport yet");
                break;
        }
    }

    public override void Hide()
    {
        // With LockClose, every Hide call fires the callback again, each time with the current
        // return data.
        if (LockClose)
        {
            if (m_callback != null)
            {
                m_callback(m_returnData);
            }
        }
        else
        {
            base.Hide();
        }
    }

    public void UpdateHowTo() {
        // Opens the localized update help address, falling back to a fixed one.
        UnityEngine.Application.OpenURL(UIManager.LocalizeKey("UpdateHelpURL", "http://help.example/?p=32138"));
    }

    public void NextButton(string success)
    {
        // Set before Hide so the callback receives success.
        AddToReturnData("Response", "success");
        Debug.Log("success is pushed");
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK , false , false , 3);
        Hide();
    }

    /// <summary>
    /// Hides without touching the return data. The answer stays cancel unless NextButton ran
    /// earlier while LockClose kept the window open.
    /// </summary>
    public void BackButton(string failed)
    {
        GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_CANCEL , false , false , 3);
        Hide();
    }
}
