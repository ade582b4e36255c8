/*
 * Confirms one brother action on a user: sending an application (Search), leaving (Cancel), or
 * approving or denying an application (Approval). Initialize reads the user, the type and a
 * callback from data. SetUp then shows the matching text plus the user's icon, arena class, name
 * plate and title. The done and cancel buttons set BrotherManager's target user id and call the
 * server. Both response handlers, success and failure, clear the manager's timer, run the callback
 * and hide.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupBrotherConfirm : UIWindow
{
    // Type
    public enum ConfirmType
    {
        Cancel,
        Search,
        Approval,
    }

    // Control Active
    [Header("ControlActive")]
    [SerializeField] private GameObject m_TextSearch;// 検索TEXT
    [SerializeField] private GameObject m_TextCancel;// 解除TEXT
    [SerializeField] private GameObject m_TextApproval;// 承認TEXT

    // Set Icon
    [Header("SetIcon")]
    [SerializeField] private UITexture m_MonsterIcon; // アイコン
    [SerializeField] private UISprite m_MonsterBorder;// ボーダー
    [SerializeField] private UISprite m_MonsterAwake;// 覚醒済み
    [SerializeField] private UISprite m_ArenaIcon;// 闘技場アイコン
    [SerializeField] private UISprite m_userNameFrame;//ネームプレートフレーム
    [SerializeField] private UISprite m_titleSprite;//称号背景
    [SerializeField] private UITexture m_titleSubTexture;//称号画像
    [SerializeField] private UILabel m_titleLabel;//称号名

    // Set Text
    [Header("SetText")]
    [SerializeField] private UILabel m_NameValue;// ユーザーネーム
    [SerializeField] private UILabel m_RankValue;// ユーザーレベル
    [SerializeField] private UILabel m_OrdealValue;// 試練Value
    [SerializeField] private UILabel m_LoginValue;// 最終ログインValue

    // DisplayParameter
    [Header("DisplayParameter")]
    [SerializeField] private ConfirmType Type;
    private BrotherData Brother;
    private System.Action Callback;

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
        // data must not be null, and brotherData is needed by SetUp.
        if (data.ContainsKey("brotherData"))
        {
            Brother = (BrotherData)data["brotherData"];
        }
        if (data.ContainsKey("type"))
        {
            Type = (ConfirmType)data["type"];
        }
        if (data.ContainsKey("callback"))
        {
            Callback = (System.Action)data["callback"];
        }
        SetUp();
    }

    private void SetUp()
    {
        // 表示コントロール
        m_TextSearch.SetActive(Type == ConfirmType.Search);
        m_TextCancel.SetActive(Type == ConfirmType.Cancel);
        m_TextApproval.SetActive(Type == ConfirmType.Approval);

        // モンスターアイコン
        monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData(Brother.LeadMonsterId);
        if (monsterData != null)
        {
            MonsterManager.SetMonsterIconTexture(monsterData.MonsterId, m_MonsterIcon);
            // The border uses the monster's attribute only when the lead monster is awakened, and
            // 0 otherwise.
            MonsterManager.SetMonsterBorderTexture(Brother.IsLeadMonsterAwake ? monsterData.Attribute : 0, m_MonsterBorder, m_MonsterAwake);
        }

        // 闘技場アイコン
        PvPUserClassInfo.SetupClassIcon(m_ArenaIcon, Brother.ArenaClassId);

        // テキスト
        m_NameValue.text = Brother.Nickname;
        m_RankValue.text = Brother.Level.ToString();
        m_OrdealValue.text = Brother.EventClrCnt.ToString();
        m_LoginValue.text = Brother.LoginTime;

        //ネームプレートフレーム
        m_userNameFrame.spriteName = UserFrame.GetNameFrameSprite(Brother.FrameId);
            
        // 称号紐付けデータをセットアップ
        UserTitle.SetupTitle(m_titleLabel, m_titleSprite, m_titleSubTexture, Brother.TitleId, false);
    }

    public override void OnFinal()
    {
        base.OnFinal();
    }

    public override void Hide()
    {
        base.Hide();
    }

    // 決定ボタンを押した時
    public void OnTapDone()
    {
        // Set on the manager before each request, since the request itself is given only this
        // window and the callback names.
        Singleton<BrotherManager>.Instance.requestTargetUserId = Brother.UserId;
        switch (Type)
        {
            case ConfirmType.Search:
                // The callback methods are passed by name as strings, so renaming them breaks the
                // link.
                APIAgent.Instance.Access(APIAccessId.ID.BROTHER_APPLY, this, "ApplySuccessCallback", "FailCallback");
                break;
            case ConfirmType.Cancel:
                APIAgent.Instance.Access(APIAccessId.ID.BROTHER_DEVIATE, this, "SuccessCallback", "FailCallback");
                break;
            case ConfirmType.Approval:
                APIAgent.Instance.Access(APIAccessId.ID.BROTHER_APPROVE, this, "SuccessCallback", "FailCallback");
                break;
            default:
                Hide();
                break;
        }
    }
    public void OnTapCancel()
    {
        // In Approval mode, cancel means deny, which also goes to the server; the other types just
        // close.
        if (Type == ConfirmType.Approval)
        {
            Singleton<BrotherManager>.Instance.requestTargetUserId = Brother.UserId;
            APIAgent.Instance.Access(APIAccessId.ID.BROTHER_DENY, this, "SuccessCallback", "FailCallback");
        }
        else
        {
            Hide();
        }
    }
    // Brother申請が成功したら呼ばれるコールバック
    private void ApplySuccessCallback()
    {
        var arg = new Dictionary<string, object>
        {
            { "Message", UIManager.LocalizeKey("BROTHER_SEARCH_COMPLETE") },
            { "Title", UIManager.LocalizeTitleKey("BROTHER_SEARCH_COMPLETE") }
        };
        // The success steps run only after the message is closed.
        UIManager.ShowModal("ModalMessage", arg, (Dictionary<string, object> x) => { SuccessCallback(); });
    }
    private void SuccessCallback()
    {
        Singleton<BrotherManager>.Instance.ClearTimer();
        if (Callback != null)
        {
            Callback();
        }
        Hide();
    }
    /// <summary>
    /// Same steps as on success, so the caller refreshes either way.
    /// </summary>
    private void FailCallback()
    {
        Singleton<BrotherManager>.Instance.ClearTimer();
        if (Callback != null)
        {
            Callback();
        }
        Hide();
    }
}
