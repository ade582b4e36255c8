/*
 * Renders one row of PvP battle history from the PvPHistory stored under "HistoryData". The row
 * shows the opponent's name, name plate and title, the battle time, a win or lose marker, an NPC
 * or player badge, the opponent's monster icon and the arena class icon. Both Initialize and
 * OnUpdateData call SetUp, so a row handed new data redraws everything and replaces the cached
 * historyData. Tapping the row uses that cached record to open the opponent's party popup, or an
 * error dialog when there is no monster list.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PvP対戦履歴 ウィジェット
/// </summary>
public class WidgetPvPHistory : DRVColumn{

    [SerializeField]
    private UILabel     userName;               // ユーザ名
    [SerializeField]
    private UISprite    userNamePlate;              // ネームプレート

	[SerializeField]
	private UISprite m_userMainTitleTexture;		// 上の文字部分
	[SerializeField]
	private UITexture m_userSubTitleTexture;		// 称号モンスター
	[SerializeField]
	private UILabel m_userTitleLabel;				// 称号の文字

    [SerializeField]
    private UILabel     vsDate;                 // 対戦日
    [SerializeField]
    private GameObject  winObject;              // 勝ち
    [SerializeField]
    private GameObject  loseObject;             // 負け

    [SerializeField]
    private UITexture monsterIcon;            // モンスターアイコン
    [SerializeField]
    private UISprite monsterAttribute;        // 属性

	[SerializeField]
	private UISprite m_CPUIconSprite;			// NPC

	[SerializeField]
	private GameObject m_EnemyRibbonObj;		// エネミーリボン

	[SerializeField]
	private MonsterIconLight m_IconLight;		// モンスターアイコン光表現

	[SerializeField]
	private UISprite ArenaClassSprite;

    /// <summary>
    /// Filled by SetUp. OnPush reads it without a null check, so SetUp must have run first.
    /// </summary>
    private PvPHistory historyData;

    /// <summary>
    /// アイテムプッシュ時
    /// </summary>
    public void OnPush(){

		// A null or empty monster list means there is no party to show, so the localized
		// ERROR_ENEMY_PARTY dialog opens instead of the popup.
		if(historyData.MonsterList == null || historyData.MonsterList.Count == 0){
            Dictionary<string, object> dialogData = new Dictionary<string, object>();
            dialogData.Add("Title",   UIManager.LocalizeTitleKey("ERROR_ENEMY_PARTY"));
            dialogData.Add("Message", UIManager.LocalizeKey("ERROR_ENEMY_PARTY"));
            UIManager.ShowModal("ModalMessage", dialogData);
            return;
        }

	    // The popup gets the opponent's monsters, artifacts and weapons exactly as stored in the
	    // record, plus the NPC flag and KEY_ARTIFACT_CON set to true.
	    Dictionary< string, object > parameters = new Dictionary< string, object >
	    {   
		    {"userId",                                              historyData.m_userId            },
		    {"IsCpu", 							                    historyData.m_IsNPC				},
		    {"MonsterDataList",                                     historyData.MonsterList         },
    		{"ArtifactDataList",                                    historyData.ArtifactList        },
    		{"WeaponDataList",                                      historyData.WeaponList          },
		    {PopupPartyDetail.KEY_ARTIFACT_CON,                 		true          					}
	    };
    	        
	    // 編成表示ポップアップ
	    UIManager.ShowModal("PopupPartyDetail", parameters);
    }

    /// <summary>
    /// データを設定した直後に一度だけ呼ばれる
    /// 各ウィジェットに引数で渡された情報をセットする
    /// コールバックがある場合は、別途登録すること
    /// </summary>
    /// <param name="data">ウィジェットに登録したインスタンスで持っておくデータ</param>
    /// <param name="cb">通信後に呼ばれるコールバック, CALLBACK_DIALOG_XXXX</param>
    public override void Initialize( Dictionary<string , object > data , System.Action< Dictionary< string, object > > cb = null ) {
        base.Initialize( data , cb );
        SetUp();
    }

    /// <summary>
    /// 表示更新
    /// </summary>
    /// <param name="data">リストデータ</param>
    /// <param name="cb">コールバック</param>
    protected override void OnUpdateData( Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb = null ) {
        base.OnUpdateData( data, cb );
        SetUp();
    }
    
    /// <summary>
    /// 各種セットアップ
    /// </summary>
    private void SetUp(){

        // Throws if the entry is missing, because the dictionary indexer throws
        // KeyNotFoundException, and also if the entry is not a PvPHistory, because the cast is
        // unchecked.
        historyData = ( PvPHistory )m_data[ "HistoryData" ];

        userName.text       = historyData.m_targetName;   // 名前
        userNamePlate.spriteName = UserFrame.GetNameFrameSprite( historyData.m_frameId );   // ネームプレート

        // 称号テクスチャを設定.
        UserTitle.SetupTitle( m_userTitleLabel, m_userMainTitleTexture, m_userSubTitleTexture, historyData.m_titleId, false );        

        // The creation time is a Unix timestamp shown in local time as month/day hour:minute.
        vsDate.text         = GlobalTime.GetLocalDateFromUnixTimestamp( historyData.m_createUxTime ).ToString( "MM/dd HH:mm" );   // 日付


        // Only a result of 1 counts as a win. Any other value shows the lose marker.
        if ( historyData.m_result == 1 ) {  // Win
            winObject.SetActive( true );
            loseObject.SetActive( false );
       
        } else {                            // Lose
            winObject.SetActive( false );
            loseObject.SetActive( true );

        }

		//--------------------------------------------------
		//	NPC戦？
		if ( historyData.m_IsNPC == true )
		{
			//NPC勢ならNPC表示
			UIUtil.SetActive( m_CPUIconSprite.gameObject, true );
            // NPC opponents show the CPU icon and hide the enemy ribbon, and real players get the
            // reverse.
            UIUtil.SetActive( m_EnemyRibbonObj, false );
		}
		else
		{
			UIUtil.SetActive( m_CPUIconSprite.gameObject, false );
            UIUtil.SetActive( m_EnemyRibbonObj, true );
		}
		//--------------------------------------------------
		//	アイコン情報設定
		//		モンスター情報
        m_IconLight.SetMonster(historyData.m_targetMonsterId, false, historyData.m_isArousal, false);
		// The monster icon uses the record's m_isArousal flag, and the class sprite is picked from
		// m_targetArenaClassId.
		PvPUserClassInfo.SetupClassIcon( ArenaClassSprite , historyData.m_targetArenaClassId );
    }
}
