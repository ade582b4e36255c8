/*
 * Dialog for submitting a campaign code. The OK handler reads the text label, rejects blank input
 * with a modal, and sends the code through APIAgent. The isSend flag blocks resubmitting and
 * closing while a request is pending. The API calls back EntrySuccess or EntryError by name, and
 * both clear the flag. EntrySuccess reads the status and message from shared master data and shows
 * a localized modal, closing the dialog only on success.
 */
using UnityEngine;
using System.Collections.Generic;

public class PupupCampaignCodeDialog : UIWindow
{
    // ==================================================
    // 変数
    // ==================================================

    // キャンペーンコードのテキストインプット
    private GameObject		m_inputLabel;
    // 送信中（再送しない為）
    private bool isSend = false;

    /// <summary>
    /// APIレスポンス時のステータス
    /// </summary>
    public enum RESPONSE_STATUS {
        /// <summary>
        /// EntrySuccess compares the raw integer status against these values, so the numbers matter
        /// and are not sequential.
        /// </summary>
        FAILED_ERROR = 0,          // 予期せぬ内容でエラー
        SUCCESS = 1,               // 送信成功
        FAILED_RECEIVED = 2,       // 受取り済みで失敗
		FAILED_FREQUENT_ACCESS = 9,    // 頻繁なアクセスで失敗
    };


    // ==================================================

    // ==================================================
    // パブリック
    // ==================================================

    public PupupCampaignCodeDialog()
    {
    }

    void Start()
    {
        isSend = false;

        // GameObject.Find searches the whole scene by name and returns the first active match.
        // Both objects are emptied so the dialog opens blank.
        m_inputLabel = GameObject.Find("T_NameChange");
        m_inputLabel.GetComponent<UILabel>().text = string.Empty;
        GameObject.Find("Input").GetComponent<UIInput>().value = string.Empty;
    }

    void Update()
    {
    }

    /// <summary>
    /// バリデーション
    /// </summary>
    /// <param name="nickname"></param>
    /// <returns></returns>
    private bool IsValid(string nickname)
    {
        // Only null or empty input fails, so a code made only of spaces passes and is sent.
        bool result = true;

        // 空白チェック
        if (string.IsNullOrEmpty(nickname)) {
            result = false;
            var dic = new Dictionary<string, object> ();
            dic.Add("Message", UIManager.LocalizeKey ("CAMPAIGN_BLANK"));
            dic.Add("Title", UIManager.LocalizeTitleKey ("CAMPAIGN_BLANK"));
            UIManager.ShowModal ("ModalMessage", dic, null, false);
        }

        return result;
    }
    
    /// <summary>
    /// [ボタン] close
    /// </summary>
    public void CloseButton()
    {
        if (isSend) {
            return;
        }

        Hide();
    }
    
    /// <summary>
    /// [overload] バックボタン処理 
    /// </summary>
    public override void OnBack()
    {
    }
    
    /// <summary>
    /// キャンペーンコード送信
    /// </summary>
    /// <param name="code"></param>
    private void EnterName(string code)
    {
        // APIアクセス情報を作成
        var param = new APIAccessParameter();
        // The code travels to the API in the parameter object. The success and error handlers are
        // passed as method names on this class.
        param.m_oStrCampaignCode = code;
        
        // APIアクセスを実行
        APIAgent.Instance.Access(
            APIAccessId.ID.SOCIAL_SEND_CAMPAIGN_CODE,
            this,
            "EntrySuccess",
            "EntryError",
            param);
        
        // The flag is set after the request is issued. Until a callback clears it, OK and Close do
        // nothing.
        isSend = true;
    }

    /// <summary>
    /// [ボタン] OK
    /// </summary>
    public void OnNameSubmit()
    {
        if (isSend) {
            return;
        }

        if (m_inputLabel != null)
        {
            // The code is taken from the label's text, not from the Input component's value.
            string inputText = m_inputLabel.GetComponent<UILabel>().text;

            if (IsValid (inputText)) {
                EnterName (inputText);
            }
        }
    }

    /// <summary>
    /// キャンペーンコード送信完了
    /// </summary>
    private void EntrySuccess()
    {
        // The flag is cleared first so that the CloseButton call in the success case is not
        // blocked by the pending-send guard.
        isSend = false;
        int status = masterDataManager.Instance.socialData.SocialCampaignCodeData.campaignStatus;
        string message = masterDataManager.Instance.socialData.SocialCampaignCodeData.campaignMessage;
        Debug.Log("status: " + status + "  message :" + message);
        // Each known status shows the server message as a localized modal, and only SUCCESS also
        // closes the dialog. A status outside the enum shows nothing.
        switch (status) {
            // API成功
            case (int)RESPONSE_STATUS.SUCCESS:
                var dic = new Dictionary<string, object> ();
                dic.Add("Message", UIManager.LocalizeKey (message));
                dic.Add("Title", UIManager.LocalizeTitleKey (message));
                UIManager.ShowModal ("ModalMessage", dic, null, false);
                CloseButton ();
                break;
            // API 失敗[予期せぬエラー]
            case (int)RESPONSE_STATUS.FAILED_ERROR:
                var dic2 = new Dictionary<string, object>();
                dic2.Add ("Message", UIManager.LocalizeKey (message));
                dic2.Add ("Title", UIManager.LocalizeTitleKey (message));
                UIManager.ShowModal ("ModalMessage", dic2, null, false);
                break;
            // API 失敗[頻繁なアクセス]
			case (int)RESPONSE_STATUS.FAILED_FREQUENT_ACCESS:
                var dic3 = new Dictionary<string, object>();
                dic3.Add ("Message", UIManager.LocalizeKey (message));
                dic3.Add ("Title", UIManager.LocalizeTitleKey (message));
                UIManager.ShowModal ("ModalMessage", dic3, null, false);
                break;
            // API 失敗[受取り済み]
            case (int)RESPONSE_STATUS.FAILED_RECEIVED:
                var dic4 = new Dictionary<string, object>();
                dic4.Add ("Message", UIManager.LocalizeKey (message));
                dic4.Add ("Title", UIManager.LocalizeTitleKey (message));
                UIManager.ShowModal ("ModalMessage", dic4, null, false);
                break;
        };
    }
    
    /// <summary>
    /// キャンペーンコード送信失敗
    /// </summary>
    private void EntryError()
    {
        // On failure only the flag is reset, which leaves the dialog open so the code can be sent
        // again.
        isSend = false;
    }
    
    // ==================================================
}
