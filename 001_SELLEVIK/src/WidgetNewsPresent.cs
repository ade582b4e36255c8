/*
 * Fills one news or present row. Initialize hides every icon group, then reads whichever of the
 * "AssetData", "PrizeData" and "result" entries the row data holds, and sets the date, content,
 * reason and long-reason labels from it. Each data shape is turned into a category and a value by
 * its own SetGameObject and GetRewardMessage overloads. All of them end in the one category
 * switch, so the icon choice and the reward text follow the same category for all three sources.
 * The switch mostly turns objects on rather than off, which is why the reset at the top of
 * Initialize has to come first.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WidgetNewsPresent : UICommonWidget {

    [SerializeField]
	private UITexture					newsIcon;			// アイコンテクスチャ
    /// <summary>
    /// Switched on together with the newsIcon texture by the monster, ability, monster chunk,
    /// treasure event and evolution material cases.
    /// </summary>
    [SerializeField]
    private GameObject                  iconObject;
    [SerializeField]
    private GameObject                  iconCrystalIcon;	// 通常ガチャ引換券用オブジェクト
    [SerializeField]
    private GameObject                  iconManalcon;		// マナルコイン用オブジェクト
    [SerializeField]
    private GameObject                  iconMonster;		// モンスターアイコン用オブジェクト
    /// <summary>
    /// Carries its own UITexture. The item, grade frame, artifact and weapon cases fetch it with
    /// GetComponent instead of drawing into newsIcon.
    /// </summary>
    [SerializeField]
    private GameObject                  iconItem;			// アイテムアイコン用オブジェクト
    [SerializeField]
    private GameObject					iconStone;			// 進化素材チャンク用オブジェクト
    [SerializeField]
    private GameObject					iconSeed;			// 絆の種用オブジェクト
    [SerializeField]
    private GameObject					iconManawell;		// マナ井戸用オブジェクト
    [SerializeField]
    private UITexture					speciesTexture;		// 種族のテクスチャ
    [SerializeField]
    private UISprite					stoneSprite;		// 石
    [SerializeField]
    private UISprite					seedSprite;			// 種の花弁
    [SerializeField]
    private UISprite					elementSprite;		// 種の属性
    [SerializeField]
    private UITexture					seedTribeTexture;	// 種の種族
    [SerializeField]
    private UILabel						date;				// 日付ラベル
    [SerializeField]
    private UILabel						content;			// コンテンツラベル
    [SerializeField]
    private UILabel						reason;				// 理由ラベル(短いバージョン)
    [SerializeField]
    private UILabel						longReason;			// 理由ラベル(長いバージョン)
	[SerializeField]
	private UILabel						labelBerryText;		// 実表記ラベル
	/// <summary>
	/// Optional in the prefab, so both uses check it for null. The title case expects children
	/// named Sprite, MonsterIcon and Label under it.
	/// </summary>
	[SerializeField]
	private GameObject					m_CrownObject;		// 称号用

    /// <summary>
    /// 初期化
    /// </summary>
    /// <param name="data">リストデータ</param>
    /// <param name="cb">コールバック</param>
    public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb ) {
        base.Initialize( data, cb );

		// オブジェクトをすべて消す
        iconObject.SetActive( false );
        iconCrystalIcon.SetActive( false );
        iconManalcon.SetActive( false );
        iconMonster.SetActive( false );
        iconItem.SetActive( false );
		iconStone.SetActive( false );
		iconSeed.SetActive( false );
		iconManawell.SetActive( false );
		labelBerryText.gameObject.SetActive( false );
		if ( m_CrownObject != null ) {
			m_CrownObject.SetActive( false );
		}

        // Only the PrizeData branch writes longReason, so clearing it here keeps it empty for the
        // other two sources.
        longReason.text = string.Empty;

        // The three keys are checked independently rather than with else-if. If more than one is
        // present, the later branch overwrites the labels, while icons switched on by an earlier
        // branch stay on.
        if ( data.ContainsKey( "AssetData" ) ) {                   // アセットリスト更新時

            AssetData personal      = ( AssetData )data[ "AssetData" ];
            SetGameObject( personal.AssetCategoryId, personal.AssetValue );
            content.text            = AssetData.GetRewardMessage( personal.AssetCategoryId, personal.AssetValue, personal.AssetNum );
            date.text               = string.Empty;

            // A missing description leaves the short reason blank instead of keeping text from a
            // previous entry.
            if ( !string.IsNullOrEmpty( personal.Description ) ) {
                reason.text         = personal.Description;
            } else {
                reason.text         = string.Empty;
            }
        }

        if ( data.ContainsKey( "PrizeData" ) ) {                    // クエスト・ダンジョンの報酬

            // The cast throws InvalidCastException unless the stored object really is a
            // MissionPrizeData.
            MissionPrizeData personalQuestDungeon   = ( MissionPrizeData )data[ "PrizeData" ];
            date.text                               = string.Empty;
            SetGameObject( personalQuestDungeon );
            content.text                            = GetRewardMessage( personalQuestDungeon );
            reason.text                             = string.Empty;
            longReason.text                         = personalQuestDungeon.resultMessage;
        }

        if ( data.ContainsKey( "result" ) ) {                       // 運営よりお知らせ
            informationDetailItem result    = ( informationDetailItem )data[ "result" ];
            // updateTime is a string holding a Unix timestamp, and long.Parse throws on a null or
            // non-numeric value. The result is shown in local time as month/day hour:minute, for
            // example 03/07 14:05.
            date.text                       = GlobalTime.GetLocalDateFromUnixTimestamp( long.Parse( result.updateTime ) ).ToString( "MM/dd HH:mm" );
            SetGameObject( result );
            content.text                    = GetRewardMessage( result );
            reason.text                     = result.message;
        }
    }

    /// <summary>
    /// アイコン、アトラスをセットする
    /// </summary>
    /// <param name="assetCategory">アセットカテゴリータイプ</param>
    /// <param name="assetValue">アセットの値</param>
    private void SetGameObject( AssetData.CATEGORY assetCategory, int assetValue ) {

        // Picks the icon group from the category, using assetValue as the id looked up in each
        // case. USER_EXP, MAX_STAMINA and any unlisted category leave every icon hidden.
        switch ( assetCategory ) {
            case AssetData.CATEGORY.MONSTER:                // モンスターカード

                iconObject.SetActive( true );
                iconMonster.SetActive( true );
                MonsterManager.SetMonsterIconTexture( assetValue, newsIcon );
                break;

            case AssetData.CATEGORY.STAR_PIECE:             // 通常ガチャ引換券

                iconCrystalIcon.SetActive( true );
                break;

            case AssetData.CATEGORY.GAME_MONEY:             // マナルコイン

                iconManalcon.SetActive( true );
                break;

            case AssetData.CATEGORY.USER_EXP:               // User経験値

                break;

            case AssetData.CATEGORY.ABILITY:				// アビリティ

				// モンスターのマスターデータ
				monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData ( assetValue );
				// 外枠
				UISprite wakuSprite = iconMonster.GetComponent<UISprite> ();

				// The icon and its attribute frame are shown only when both the master record and
				// the frame sprite exist. Otherwise this reward keeps no icon.
				if ( monsterData != null && wakuSprite != null ) {
					iconObject.SetActive ( true );
					iconMonster.SetActive( true );
					MonsterManager.SetMonsterIconTexture ( assetValue, newsIcon );
					MonsterManager.SetMonsterBorderTexture ( monsterData.Attribute, wakuSprite, null, false );
				}

				break;
                
            case AssetData.CATEGORY.MONSTER_CHUNK:			// モンスター欠片

                // モンスター欠片のマスターデータ
                MonsterChunkTable.MonsterChunkData chunkData = MasterDataAssets.GetMonsterChunkRecord( assetValue );
                iconObject.SetActive( true );
                MonsterManager.SetMonsterChunkPartTexture( chunkData.MonsterId, chunkData.SortId, newsIcon );
                break;

			case AssetData.CATEGORY.MANA_LEVELUP:			// マナ井戸レベルアップ

				iconManawell.SetActive ( true );
				break;
			
			case AssetData.CATEGORY.TREASURE_EVENT:			// ハンターイベント景品

				// Event items draw into newsIcon and explicitly turn off the crystal, coin and
				// monster groups.
				iconObject.SetActive ( true );
				iconCrystalIcon.SetActive ( false );
				iconManalcon.SetActive ( false );
				iconMonster.SetActive ( false );
				TreasureEventInfo.SetEventItemTexture ( assetValue, newsIcon );
				break;
			
    		case AssetData.CATEGORY.GRADE_FRAME:			// ユーザー枠

				// アイテムアイコン
				UITexture itemIcon1 = iconItem.GetComponent<UITexture> ();
				AssetManager.SetGeneralIcon ( UserFrame.GetFrameIconImage( assetValue ), itemIcon1 );
				
				// オブジェクト表示
				iconItem.SetActive ( true );
				iconCrystalIcon.SetActive ( false );
				iconManalcon.SetActive ( false );
				iconMonster.SetActive ( false );
				break;
			
    		case AssetData.CATEGORY.MAX_STAMINA:			// 最大コスト

				break;
                
            case AssetData.CATEGORY.ITEM:					// ユーザーアイテム

				iconItem.SetActive ( true );
				UITexture itemIcon = iconItem.GetComponent<UITexture> ();
				UserItemData.SetItemTexture ( assetValue, itemIcon );
				break;
				
			case AssetData.CATEGORY.MATERIAL:				// 進化素材

                iconObject.SetActive( true );
                MonsterManager.SetEvolutionMaterialIconTexture( assetValue, newsIcon );
                break;
                
            case AssetData.CATEGORY.MATERIAL_CHUNK:			// 石のかけら -> 種族属性でアイコン決める
                
				iconStone.SetActive ( true );
	            // The stone piece record supplies the rank and tribe that pick the stone sprite
	            // and the species texture overlay.
	            MonsterEvolutionPieceTable.MonsterEvolutionPieceData stoneData  = MasterDataAssets.GetMonsterStone( assetValue );
                MonsterManager.SetStoneImage( stoneData.Rank, stoneData.Tribe, stoneSprite, speciesTexture );
                break;
                
            case AssetData.CATEGORY.SOUL_CHUNK:				// 種のかけら
                
				iconSeed.SetActive ( true );
                // Seed pieces split rank, attribute and tribe across three parts: the petal
                // sprite, the element sprite and the tribe texture.
                MonsterSoulPieceTable.MonsterSoulPieceData seedData = MasterDataAssets.GetMonsterSeed( assetValue );
                MonsterManager.SetSeedImage( seedData.Rank, seedData.Attribute, seedData.Tribe, seedSprite, elementSprite, seedTribeTexture );
                break;
                
            case AssetData.CATEGORY.SOUL_BERRY:				// 実
                
				// Berries reuse the seed layout and add labelBerryText for the amount.
				iconSeed.SetActive( true );
                MonsterSoulBerryTable.MonsterSoulBerryData berryData = MasterDataAssets.GetMonsterBerry( assetValue );
				labelBerryText.gameObject.SetActive( true );
                MonsterManager.SetBerryImage( berryData.Rank, berryData.Attribute, berryData.Tribe, seedSprite, elementSprite, seedTribeTexture );

				string str = string.Empty;
				labelBerryText.gameObject.SetActive( true );
		
				// Compares Soul against getSoulLimit(0) minus one. With a limit of 100, a berry
				// with Soul 99 or more shows the localized MAX text, while Soul 40 shows +40.
				// Mathf.Min caps the shown number at limit minus two, 98 here, and n0 adds group
				// separators, such as +1,234.
				if ( berryData.Soul >= masterDataManager.Instance.getSoulLimit( 0 ) -1 ) {
					// MAX以上
					str = UIManager.LocalizeKey ( "SOULBERRY_MAX_ADD_TEXT", "MAX");
					labelBerryText.text = str;
				} else {
					// MAXより少ない
					str = UIManager.LocalizeKey ( "SOULBERRY_ADD_TEXT", "+{0:n0}");
					labelBerryText.text = string.Format ( str, Mathf.Min(berryData.Soul, masterDataManager.Instance.getSoulLimit( 0 ) -2));
				}

                break;

			case AssetData.CATEGORY.TITLE:					// 称号
                
				if ( m_CrownObject != null )
				{
					// FindChild looks up the title parts by name and the results are not
					// null-checked, so the crown prefab must keep children called Sprite,
					// MonsterIcon and Label.
					UIUtil.LocalizeObject( m_CrownObject, false );
					UIUtil.SetActive(m_CrownObject, true);
				
					// 称号テクスチャを設定
					UISprite crownSprite = m_CrownObject.transform.FindChild( "Sprite" ).GetComponent<UISprite>();
					UITexture monsterTexture = m_CrownObject.transform.FindChild( "MonsterIcon" ).GetComponent<UITexture>();
					UILabel crownLabel = m_CrownObject.transform.FindChild( "Label" ).GetComponent<UILabel>();				
					UserTitle.SetupTitle ( crownLabel, crownSprite, monsterTexture, assetValue, true );			
				}
                break;
                
            case AssetData.CATEGORY.ARTIFACT:				// 聖痕
                
				// Artifacts and weapons share the iconItem texture with items and frames, and each
				// fills it through its own AssetManager call.
				iconItem.SetActive( true );
				UITexture artifactIcon = iconItem.GetComponent<UITexture>();
                AssetManager.SetArtifactIconTexture( assetValue, artifactIcon );
                break;
                
            case AssetData.CATEGORY.WEAPON:					// 武器
                
				iconItem.SetActive( true );
				UITexture weaponIcon = iconItem.GetComponent<UITexture>();
                AssetManager.SetWeaponIconTexture( assetValue, weaponIcon );
                break;
                
    		default:										// 例外

				break;
        }
    }

    /// <summary>
    /// 報酬内容を文章にして返す
    /// </summary>
    /// <param name="result">報酬データ</param>
    /// <returns>報酬内容の文章</returns>
    private string GetRewardMessage( MissionPrizeData result ) {
        // prizeCategory is stored as a number and cast to AssetData.CATEGORY, so its values must
        // line up with the enum. The text is built from prizeValue and prizeNum.
        return AssetData.GetRewardMessage( ( AssetData.CATEGORY )result.prizeCategory, result.prizeValue, result.prizeNum );
    }
    
    /// <summary>
    /// アイコン、アトラスをセットする
    /// </summary>
    /// <param name="result">クエスト報酬データ</param>
    private void SetGameObject( MissionPrizeData result ) {

        // When the prize category value is 6, the icon is keyed by prizeExtraValue. Every other
        // category uses prizeValue.
        if ( result.prizeCategory == 6 ) {
            SetGameObject( ( AssetData.CATEGORY )result.prizeCategory, result.prizeExtraValue );
        } else {
            SetGameObject( ( AssetData.CATEGORY )result.prizeCategory, result.prizeValue );
        }
    }

    /// <summary>
    /// 報酬内容を文章にして返す
    /// </summary>
    /// <param name="result">報酬データ</param>
    /// <returns>報酬内容の文章</returns>
    private string GetRewardMessage( informationDetailItem result ) {
        // Same conversion as the prize overload, reading the assetCategoryId, assetValue and
        // assetNum fields of the notice item.
        return AssetData.GetRewardMessage((AssetData.CATEGORY)result.assetCategoryId, result.assetValue, result.assetNum);
    }

    /// <summary>
    /// アイコン、アトラスをセットする
    /// </summary>
    /// <param name="result">報酬データ</param>
    private void SetGameObject( informationDetailItem result ) {
        // Notices always key the icon by assetValue, with no extra-value case.
        SetGameObject( ( AssetData.CATEGORY )result.assetCategoryId, result.assetValue );
    }
}
