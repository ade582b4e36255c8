/*
 * A smaller invite confirmation window. When friend invites are available, Initialize requests
 * SOCIAL_FRIEND_INVITE_TOP, and the request calls DataOK by name on success. DataOK stores the top
 * data, starts the header download and fills the reward boxes. The open button hides this window
 * and opens the full PopupInvite dialog.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FriendInviteDialogConfirm : UIWindow
{
    /// <summary>
    /// This is set only in DataOK. Until then it is null, which SetupUI and drowBgimage check for.
    /// </summary>
    private SocialFriendInviteTopData m_InviteTopData;

    // 背景
    [SerializeField]
    private UITexture headerBG = null; // ヘッダー画像

    // 箱の大きさ切り替え
    [SerializeField]
    private GameObject m_smallBox   = null;      // サイズ２
    [SerializeField]
    private GameObject m_largeBox   = null;      // サイズ３

    [SerializeField]
    private GameObject[] m_smallBoxObjects  = null; // サイズ２ボックスの中身
    [SerializeField]
    private GameObject[] m_largeBoxObjects  = null; // サイズ３ボックスの中身

    // Flag
    private bool IsHeaderbgDrawn = false; //headerbgを書き終えたかどうかのフラグ

    // background図を描く
    void drowBgimage(){
        // The header texture loads only when top data and its assetbundlePath exist and
        // AssetManager reports the image as present.
        if(!IsHeaderbgDrawn){
            if (m_InviteTopData != null && m_InviteTopData.assetbundlePath!=null) {
                if (AssetManager.IsImageExists (m_InviteTopData.assetbundlePath)) {
                    Debug.Log("headerimagedrow");
                    headerBG.mainTexture = AssetManager.LoadTexture (m_InviteTopData.assetbundlePath, 1, 1, TextureFormat.RGBA4444, false, false);
                }
            }
        }
    }

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>>cb)
	{
        base.Initialize (data, cb);

        // 友達招待利用可？
        if ( masterDataManager.Instance.isFriendInviteAvailable() ) {
            // Call api
            CallApi();
            IsHeaderbgDrawn=false;  //background図の描画
        }
        else {
            // When invites are unavailable the window hides and no request is sent.
            this.Hide();
        }
	}

    /*
     * UI更新
     */
    private void SetupUI() {
        if (m_InviteTopData != null) {
            if (m_InviteTopData.inviteList.Count > 0) {
                // More than 2 entries select m_largeBoxObjects, and 1 or 2 select
                // m_smallBoxObjects. For example, 3 entries activate m_largeBox.
                GameObject[] bSus_boxObjects = m_smallBoxObjects;
                if (m_InviteTopData.inviteList.Count > 2) {
                    bSus_boxObjects = m_largeBoxObjects;
                    m_largeBox.SetActive (true);
                } else {
                    m_smallBox.SetActive (true);
                }

                int bSus_boxindex = 0;

                for (int i=0; i<m_InviteTopData.inviteList.Count; i++) {
                    // Unlike the full dialog, only PatternFlg 1 takes a slot here. Entries beyond
                    // the slot count are skipped.
                    if (m_InviteTopData.inviteList[i].PatternFlg == 1) {
                        if (bSus_boxindex < bSus_boxObjects.Length && bSus_boxindex >= 0) {
                            SetupObject (bSus_boxObjects [bSus_boxindex], m_InviteTopData.inviteList [i]);
                            ++bSus_boxindex;
                        }
                    }
                }

            }
        }
    }

    /*
     * 各々の報酬アイコンへ渡し、外装に対してセットアップ
     */
    private void SetupObject(GameObject obj, SocialFriendInviteTopListData data) {

        // Child names here are lowercase, and the label shows AssetInfo rather than a number.
        // FRIEND and unknown categories leave the slot as it is.
        switch (data.AssetCategoryId) {
        case (int)Const.AssetCategory.CRYSTAL:   //クリスタル
		    {
                obj.transform.FindChild("reward_crystal").gameObject.SetActive (true);
                obj.transform.FindChild("label").gameObject.SetActive (true);
                obj.transform.FindChild("label").gameObject.GetComponent<UILabel> ().text =  data.AssetInfo;
			    break;
		    }

        case (int)Const.AssetCategory.MANA:   //アメジスト
            {
                obj.transform.FindChild("reward_mana").gameObject.SetActive (true);
                obj.transform.FindChild("label").gameObject.SetActive (true);
                obj.transform.FindChild("label").gameObject.GetComponent<UILabel> ().text =  data.AssetInfo;
                break;
            }

        case (int)Const.AssetCategory.TREASURE:  //イベントアイテム
            {
                obj.transform.FindChild("reward_texture").gameObject.SetActive (true);
                TreasureEventInfo.SetEventItemTexture( data.AssetValue, obj.transform.FindChild ("reward_texture").GetComponent<UITexture> ());
                obj.transform.FindChild("label").gameObject.SetActive (true);
                obj.transform.FindChild("label").gameObject.GetComponent<UILabel> ().text =  data.AssetInfo;
                break;
            }

        case (int)Const.AssetCategory.FRIEND:   //招待数アップ
            break;


        case (int)Const.AssetCategory.MONSTER:   //モンスター
            {
                obj.transform.FindChild("reward_texture").gameObject.SetActive (true);
                obj.transform.FindChild("label").gameObject.SetActive (true);
                obj.transform.FindChild("label").gameObject.GetComponent<UILabel> ().text =  data.AssetInfo;
                MonsterManager.SetMonsterIconTexture (data.AssetValue, obj.transform.FindChild ("reward_texture").GetComponent<UITexture> (), null);
                break;
            }

        case (int)Const.AssetCategory.MONSTER_EXCHANGE_POINT:   //進化ポイント
            {
                obj.transform.FindChild("reward_texture").gameObject.SetActive (true);
                obj.transform.FindChild("label").gameObject.SetActive (true);
                obj.transform.FindChild("label").gameObject.GetComponent<UILabel> ().text =  data.AssetInfo;
                MonsterManager.SetEvolutionMaterialIconTexture (data.AssetValue, obj.transform.FindChild ("reward_texture").GetComponent<UITexture> ());
                break;
            }

        case (int)Const.AssetCategory.ITEM:   //アイテム
            {

                obj.transform.FindChild("reward_texture").gameObject.SetActive (true);
                UserItemData.SetItemTexture (data.AssetValue, obj.transform.FindChild ("reward_texture").GetComponent<UITexture> ());
                obj.transform.FindChild("label").gameObject.SetActive (true);
                obj.transform.FindChild("label").gameObject.GetComponent<UILabel> ().text =  data.AssetInfo;
                break;
            }
        }
    }

    /*
     * UIに設定された名前から、Transformを取得する
     */
    private Transform FindInactiveChild(Transform t,string name){
        // Only direct children are checked, inactive ones included, and the first exact name match
        // is returned. It returns null when nothing matches.
        foreach (Transform child in t)
        {
            if (child.gameObject.name == name)
            {
                return child;
            }
        }
        return null;
    }

    /// <summary>
    /// Clicks the on open invite dialog.
    /// </summary>
    public void OnClick_OnOpenInviteDialog() {
        this.Hide ();
        UIManager.ShowModal("PopupInvite");

    }

    /// <summary>
    /// Calls the api.
    /// </summary>
    private void CallApi() {
        // No parameters are sent, so the server uses its own defaults for background and invite
        // type.
        APIAgent.Instance.Access( APIAccessId.ID.SOCIAL_FRIEND_INVITE_TOP, this, "DataOK", "DataFail");
    }

    /**
     * API通信成功
     */
    public void DataOK() {
        m_InviteTopData = masterDataManager.Instance.socialData.friendInviteTopData;
        Debug.Log ( "DATA OK" );
        // The header download starts before the reward boxes are filled, and it draws through
        // drowBgimage once it completes.
        DownLoadBannerImage ();
        SetupUI ( );
    }

    /**
     * API通信失敗
     */
    public void DataFail() {
    }

    /// <summary>
    /// ヘッダー画像をダウンロードする
    /// </summary>
    private void DownLoadBannerImage () {

        if (m_InviteTopData.assetbundlePath != null && m_InviteTopData.accessPath != null ) {
            Action callback = drowBgimage;
            // A separate key keeps this header download apart from the full dialog's InviteHeader
            // download.
            string key = DownloadManager.BackGroundImageKey.InviteHeaderConfirm;
            DownloadManager.Instance.StartDownloadRawImage(m_InviteTopData.assetbundlePath, m_InviteTopData.accessPath,key,callback);

        } else {
        }
    }
}
