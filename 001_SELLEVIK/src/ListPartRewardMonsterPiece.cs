/*
 * Drives one reward row of a result list through a Unity Animator. The row has a treasure box
 * whose sprite pair depends on the prize category, a description label, one icon for the reward's
 * asset category, and optional soul-bonus and drop-boost badges. ShowTresureBox prepares the
 * closed box and badges, and stores the soul count that Display later passes to the animator, so
 * it should run first. Display sets animator flags for one DisplayState and loads the reward icon;
 * for some categories it only stores a deferred action that ShowItemName or EndCallback later runs
 * once. SkipDisplay does the whole sequence at once and fires the caller's callback before it
 * returns.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(Animator))]
public class ListPartRewardMonsterPiece : MonoBehaviour
{
	/// <summary>
	/// Label width when no badge is shown; ShowTresureBox switches to the narrower
	/// LABEL_WIDTH_BONUS whenever a boost ribbon or a soul bonus is visible.
	/// </summary>
	private const int LABEL_WIDTH_NORMAL = 350;		// 説明ラベルの幅
	private const int LABEL_WIDTH_BONUS = 250;		// 説明ラベルの幅
	/// <summary>
	/// Alpha that SetTreasureBoxDisable applies to the closed box sprite, dimming it to 40%
	/// opacity.
	/// </summary>
	private const float INACTIVE_TREASUREBOX_ALPHA = 0.4f;					// アイテムが空だったときの宝箱の明るさ

	[SerializeField]
	private Animator			anim;

	/// <summary>
	/// Caller's completion action, stored by Display and SkipDisplay. EndCallback invokes it after
	/// any pending deferred icon action, and each later Display or SkipDisplay call replaces it.
	/// </summary>
	private System.Action endCallback;		// 終了イベント

	[SerializeField]
	private UILabel				label;									// 説明

	[SerializeField]
	private UITexture			pieceTexture;							// ピースのテクスチャ
	[SerializeField]
	private UITexture			monsterTexture;							// モンスターのテクスチャ
	[SerializeField]
	private UITexture			materialTexture;						// 進化素材のテクスチャ
	[SerializeField]
	private UITexture			artifactTexture;						// 境界の書のテクスチャ
	[SerializeField]
	private GameObject			crystalIcon;							// 星の欠片のアイコン
	[SerializeField]
	private GameObject			m_SoulBounusObj;						// 魂ボーナスオブジェクト
	[SerializeField]
	private UITexture			m_SoulBounusMonsterTex;					// 魂ボーナスのモンスターテクスチャ
	[SerializeField]
	private UISprite			m_SoulBounusBorderTexture;				// 魂ボーナスの属性テクスチャ
	[SerializeField]
	private UISprite			m_SoulBounusAwakenTexture;				// 魂ボーナスの覚醒枠テクスチャ
	[SerializeField]
	private GameObject			m_SoulBounusContainer;					// 魂ボーナスオブジェクト
	[SerializeField]
	private UILabel				m_SoulBounusNumLabel;					// 魂ボーナスの数
	[SerializeField]
	private GameObject			m_SeasonalBonusObj;						// 季節限定ボーナスオブジェクト

	[SerializeField]
	private GameObject			m_SeedIconObj;							// アイコンオブジェクト

	[SerializeField]
	private GameObject			m_BoostItemObj;							// 戦利品ブーストアイコン
	[SerializeField]
	private GameObject			m_DropBoostItemObj;						// ドロップブーストアイコン
	[SerializeField]
	private GameObject			m_GuildBoostItemObj;					// ギルドドロップブーストアイコン
	[SerializeField]
	private GameObject			m_TribeBoostItemObj;					// ドロップブースト(部族)アイコン
	[SerializeField]
	private UITexture			m_TribeBoostItemTexture;				// ドロップブースト(部族)アイコン
	[SerializeField]
	private GameObject			m_campaignBoostObj;
	[SerializeField]
	private UITexture			m_campaignBoostTexture;
	[SerializeField]
	private UILabel				m_campaignBoostLabel;

	[SerializeField]
	private GameObject			m_campaignBoostObj_Large;
	[SerializeField]
	private UITexture			m_campaignBoostTexture_Large;
	[SerializeField]
	private UILabel				m_campaignBoostLabel_Large;

	[SerializeField]
	private UISprite			m_SeedSprite;							// Spriteは後で適応するため
	[SerializeField]
	private UISprite			m_ElemSprite;							// 属性スプライトも同様
	[SerializeField]
	private UITexture			m_SeedTribe;							// Spriteは後で適応するため

	[SerializeField]
	private GameObject			m_StoneIconObj;							// ストーンオブジェクト
	[SerializeField]
	private UISprite			m_StoneSprite;							// ストーンスプライト
	[SerializeField]
	private UITexture			m_TribeTexture;							// 系統テクスチャ

	[SerializeField]
	private UISprite			m_RewardIconSprite;						// アイテム区分アイコン

	[SerializeField]
	private UISprite			m_TreasureBoxClosedSprite;				// 宝箱からピースを開けたときのSprite
	[SerializeField]
	private UISprite			m_TreasureBoxOpenSprite;				// 宝箱からピースを開けたときのSprite

	[SerializeField]
	private	UILabel				m_SoulBerryAddSouls;					// ソウルベリー獲得魂数

	[SerializeField]
	private GameObject			m_ManaObj;

	/// <summary>
	/// Text the label switches to when the item is revealed. Display and SkipDisplay set it from
	/// the item's DisplayName, while ShowTresureBox first shows RewardDiscription.
	/// </summary>
	private string				RewardMessageDetail = string.Empty;
	/// <summary>
	/// Pending one-shot action that makes a deferred icon visible. Display clears it and sets it
	/// only for monster chunk, soul chunk, material chunk and game money rewards. ShowItemName or
	/// EndCallback runs it and sets it back to null, so it fires at most once.
	/// </summary>
	private System.Action		m_SetAvtiveItemTexture = null;			// Animationのアクティブフレーム終了までアイテムの名前がわからないため遅延させるようにする

	/// <summary>
	/// Prefix joined with the evolution piece rank, so rank 3 gives evolve_stone_3.
	/// </summary>
	private string				m_MaterialStoneSpriteName = "evolve_stone_";
	
	/// <summary>
	/// Normal box sprite names; InitTreasureBoxTexture uses the Ex variants instead for special,
	/// requirement reward and arena-with-player prizes.
	/// </summary>
	private string				m_TreasureBoxOpenSpriteName = "Foooter_gnavi_mission_empty";
	private string				m_TreasureBoxOpenSpriteNameEx = "Foooter_gnavi_mission_empty_special";
	private string				m_TreasureBoxClosedSpriteName = "Foooter_gnavi_mission_close";
	private string				m_TreasureBoxClosedSpriteNameEx = "Foooter_gnavi_mission_close_special";

	/// <summary>
	/// True once an eight-digit soul, ability or seasonal prize code resolved to known monster
	/// data. ShowTresureBox resets it and uses it to pick the label width.
	/// </summary>
	private bool				m_isSoulBounus = false;
	/// <summary>
	/// Soul count from digits 5-6 of the last decoded prize code. Display sends it to the
	/// animator's Souls parameter for a failed soul luck box; it is never reset, so it keeps the
	/// previous value when the current code is not decoded.
	/// </summary>
	private int					m_souls;

	/// <summary>
	/// Assigns both the open and the closed sprite in either branch, so a reused row never keeps
	/// part of the other pair.
	/// </summary>
	void InitTreasureBoxTexture( ResultItem _item )
	{
		if(ResultItem.PRIZE_CATEGORY.SPECIAL == _item.PrizeCategory || 
		   ResultItem.PRIZE_CATEGORY.REQUIREMENT_REWARD == _item.PrizeCategory ||
		   ResultItem.PRIZE_CATEGORY.ARENA_WITH_PLAYER == _item.PrizeCategory)
		{
			m_TreasureBoxOpenSprite.spriteName = m_TreasureBoxOpenSpriteNameEx;
			m_TreasureBoxClosedSprite.spriteName = m_TreasureBoxClosedSpriteNameEx;
		}
		else
		{
			m_TreasureBoxOpenSprite.spriteName = m_TreasureBoxOpenSpriteName;
			m_TreasureBoxClosedSprite.spriteName = m_TreasureBoxClosedSpriteName;
		}
	}

	/// <summary>
	/// Prepares the row before the reveal. It resets the animator, shows the description and the
	/// reward type icon, decodes the soul bonus badge, turns on at most one boost badge for the
	/// ribbon type, and sizes the label.
	/// </summary>
	public void ShowTresureBox( ResultItem _item )
	{
		//宝箱の状態を変える
		InitTreasureBoxTexture( _item );
		// Fires the animator's Reset trigger before any other state is set for the new item.
		anim.SetTrigger("Reset");

		m_isSoulBounus = false;
		label.text = _item.RewardDiscription;
		// SetRewardSprite's boolean result decides whether the type icon is shown at all.
		m_RewardIconSprite.gameObject.SetActive(ResultItem.SetRewardSprite(_item.RewardType, m_RewardIconSprite));

		// Hidden first, so the badge reappears only when the code below decodes to known monster
		// data.
		m_SoulBounusObj.SetActive(false);

		if(_item.RewardType == ResultItem.REWARD_TYPE.REWARD_SOUL || 
		   _item.RewardType == ResultItem.REWARD_TYPE.REWARD_ABILITY || 
		   _item.RewardType == ResultItem.REWARD_TYPE.REWARD_SEASONAL )
		{
			string code = _item.PrizeId.ToString();
			// Only eight-digit codes are decoded, and the first digit is skipped. Example:
			// 12345067 gives monster id 2345 from digits 1-4, souls 6 from "06", and state value 7
			// from the last digit.
			if( code.Length == 8 )
			{
				int monsterId = int.Parse( code.Substring(1, 4) );
				int souls = int.Parse( code.Substring(5, 2) );
				m_souls = souls;

				// The same last digit is tested against both the AWAKE and the EXABI flags.
				bool isAwaken = UserMonster.IsMState( int.Parse(code.Substring(7, 1)), UserMonster.MSTATE_BF.AWAKE );
				bool isExaw = UserMonster.IsMState( int.Parse(code.Substring(7, 1)), UserMonster.MSTATE_BF.EXABI );

				Debug.Log("MonsterID = " + monsterId);

				monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData( monsterId );
				// An unknown monster id leaves the badge hidden and m_isSoulBounus false.
				if(monsterData != null)
				{
					MonsterManager.SetMonsterIconTexture( monsterData.MonsterId, m_SoulBounusMonsterTex );
					// The monster's Attribute is passed only for awakened monsters; otherwise 0 is
					// passed.
					MonsterManager.SetMonsterBorderTexture( (isAwaken ? monsterData.Attribute : 0), m_SoulBounusBorderTexture, m_SoulBounusAwakenTexture, isExaw );

					// Soul rewards show the count container, seasonal rewards show the seasonal
					// object instead, and ability rewards show neither.
					if(_item.RewardType == ResultItem.REWARD_TYPE.REWARD_SOUL)
					{
						m_SoulBounusNumLabel.text = souls.ToString();	
						m_SoulBounusContainer.SetActive( true );
						m_SeasonalBonusObj.SetActive( false );
					}
					else if(_item.RewardType == ResultItem.REWARD_TYPE.REWARD_SEASONAL)		// 季節限定専用
					{
						m_SoulBounusContainer.SetActive( false );
						m_SeasonalBonusObj.SetActive( true );
					}
					else
					{
						m_SoulBounusContainer.SetActive( false );
						m_SeasonalBonusObj.SetActive( false );
					}

					m_isSoulBounus = true;
					m_SoulBounusObj.SetActive(m_isSoulBounus);
				}
			}
		}
		
		// Each ribbon branch turns on at most one of the six boost objects and turns off the other
		// five, so no badge from a previous item stays visible.
		bool isBoost = false;
		
		// ドロップブーストボーナス入ってる
		if (ResultItem.RIBBON_TYPE.TRIPLE == _item.RibbonType )
		{
			m_BoostItemObj.SetActive(true);
			m_TribeBoostItemObj.SetActive(false);
			m_GuildBoostItemObj.SetActive(false);
			m_DropBoostItemObj.SetActive(false);
			m_campaignBoostObj.SetActive(false);
			m_campaignBoostObj_Large.SetActive(false);
			
			isBoost = true;
		}
		// 部族ドロップブーストボーナス入ってる
		else if (ResultItem.RIBBON_TYPE.TRIBE_DROP == _item.RibbonType )
		{
			m_BoostItemObj.SetActive(false);
			m_TribeBoostItemObj.SetActive(true);
			m_GuildBoostItemObj.SetActive(false);
			m_DropBoostItemObj.SetActive(false);
			m_campaignBoostObj.SetActive(false);
			m_campaignBoostObj_Large.SetActive(false);
			MonsterManager.SetTribeTexture(_item.RibbonId,m_TribeBoostItemTexture);
			
			isBoost = true;
		}
		// ギルドドロップブーストボーナス入ってる
		else if (ResultItem.RIBBON_TYPE.GUILD_DOUBLE == _item.RibbonType )
		{
			m_GuildBoostItemObj.SetActive(true);
			m_BoostItemObj.SetActive(false);
			m_TribeBoostItemObj.SetActive(false);
			m_DropBoostItemObj.SetActive(false);
			m_campaignBoostObj.SetActive(false);
			m_campaignBoostObj_Large.SetActive(false);

			isBoost = true;
		}
		// DX戦ドロップブーストボーナス入ってる
		else if (ResultItem.RIBBON_TYPE.DUAL == _item.RibbonType )
		{
			m_GuildBoostItemObj.SetActive(false);
			m_BoostItemObj.SetActive(false);
			m_TribeBoostItemObj.SetActive(false);
			m_DropBoostItemObj.SetActive(true);
			m_campaignBoostObj.SetActive(false);
			m_campaignBoostObj_Large.SetActive(false);

			isBoost = true;
		}
		else if(ResultItem.RIBBON_TYPE.ADJUSTMENT_SMALL == _item.RibbonType ||
				ResultItem.RIBBON_TYPE.CAMPAIGN_SMALL == _item.RibbonType)
		{
			m_GuildBoostItemObj.SetActive(false);
			m_BoostItemObj.SetActive(false);
			m_TribeBoostItemObj.SetActive(false);
			m_DropBoostItemObj.SetActive(false);
			m_campaignBoostObj.SetActive(true);
			m_campaignBoostObj_Large.SetActive(false);
			// The localized format receives RibbonId as its argument. The large branch below uses
			// the same key with its own icon and label.
			m_campaignBoostLabel.text = UIUtil.Format(UIManager.LocalizeKey( "RESULT_DROP_BOOST_DOWN_CAMPAIGN", null ),_item.RibbonId);
			AssetManager.SetGeneralIcon("CMIcon_001",m_campaignBoostTexture);
			
			isBoost = true;
		}
		else if(ResultItem.RIBBON_TYPE.ADJUSTMENT_LARGE == _item.RibbonType ||
				ResultItem.RIBBON_TYPE.CAMPAIGN_LARGE == _item.RibbonType)
		{
			m_GuildBoostItemObj.SetActive(false);
			m_BoostItemObj.SetActive(false);
			m_TribeBoostItemObj.SetActive(false);
			m_DropBoostItemObj.SetActive(false);
			m_campaignBoostObj.SetActive(false);
			m_campaignBoostObj_Large.SetActive(true);
			m_campaignBoostLabel_Large.text = UIUtil.Format(UIManager.LocalizeKey( "RESULT_DROP_BOOST_DOWN_CAMPAIGN", null ),_item.RibbonId);
			AssetManager.SetGeneralIcon("CMIcon_002",m_campaignBoostTexture_Large);

			isBoost = true;
		}
		// それ以外(ボーナス無し)ならすべてのOBJを非表示にする
		else
		{
			m_GuildBoostItemObj.SetActive(false);
			m_BoostItemObj.SetActive(false);
			m_TribeBoostItemObj.SetActive(false);
			m_DropBoostItemObj.SetActive(false);
			m_campaignBoostObj.SetActive(false);
			m_campaignBoostObj_Large.SetActive(false);
		}
		
		// Either badge narrows the label to 250; with no badge it is 350.
		if(isBoost || m_isSoulBounus)
		{
			label.width = LABEL_WIDTH_BONUS;
		}
		else
		{
			label.width = LABEL_WIDTH_NORMAL;
		}
	}

	/// <summary>
	/// Swaps the label from the description to the item name, then runs the deferred icon action if
	/// Display left one. Clearing the action keeps EndCallback from running it a second time.
	/// </summary>
	public void ShowItemName()
	{
		Debug.Log ("show item name called!!!!!");
		label.text = RewardMessageDetail;
		if( m_SetAvtiveItemTexture != null )
		{
			m_SetAvtiveItemTexture();
			m_SetAvtiveItemTexture = null;
		}
	}

	/// <summary>
	/// Shows the final state without the reveal sequence: the item name and icon appear at once,
	/// and callback runs synchronously through EndCallback before this method returns.
	/// </summary>
	public void SkipDisplay( ResultItem item , System.Action callback = null)
	{
		ShowTresureBox(item);
		InitTreasureBoxTexture( item );

		endCallback = callback;

		// Sets only IsShowItem; the other flags that Display sets keep their earlier values.
		anim.SetBool("IsShowItem", true);

		// Every icon, including the optional seed, stone, mana and soul-berry objects, is hidden
		// before the switch shows the one that matches the category.
		pieceTexture.gameObject.SetActive(false);
		monsterTexture.gameObject.SetActive(false);
		materialTexture.gameObject.SetActive(false);
		artifactTexture.gameObject.SetActive(false);
		crystalIcon.gameObject.SetActive(false);
		if (m_SeedIconObj != null) m_SeedIconObj.SetActive(false);
		if (m_StoneIconObj != null) m_StoneIconObj.SetActive(false);
		if (m_ManaObj != null) m_ManaObj.SetActive(false);
		if (m_SoulBerryAddSouls != null) m_SoulBerryAddSouls.gameObject.SetActive(false);
		m_SoulBounusObj.SetActive(false);

		// Repeats the prize code decoding of ShowTresureBox, except that m_SeasonalBonusObj is
		// left as ShowTresureBox set it.
		if(item.RewardType == ResultItem.REWARD_TYPE.REWARD_SOUL || 
		   item.RewardType == ResultItem.REWARD_TYPE.REWARD_ABILITY ||
		   item.RewardType == ResultItem.REWARD_TYPE.REWARD_SEASONAL)
		{
			string code = item.PrizeId.ToString();
			if( code.Length == 8 )
			{
				int monsterId = int.Parse( code.Substring(1, 4) );
				int souls = int.Parse( code.Substring(5, 2) );
				m_souls = souls;
				
				bool isAwaken = UserMonster.IsMState( int.Parse(code.Substring(7, 1)), UserMonster.MSTATE_BF.AWAKE );
				bool isExaw = UserMonster.IsMState( int.Parse(code.Substring(7, 1)), UserMonster.MSTATE_BF.EXABI );

				Debug.Log("MonsterID = " + monsterId);
				
				monsterMasterData monsterData = masterDataManager.Instance.getMonsterMasterData( monsterId );
				if(monsterData != null)
				{
					MonsterManager.SetMonsterIconTexture( monsterData.MonsterId, m_SoulBounusMonsterTex );
					MonsterManager.SetMonsterBorderTexture( (isAwaken ? monsterData.Attribute : 0), m_SoulBounusBorderTexture, m_SoulBounusAwakenTexture, isExaw );
					
					if(item.RewardType == ResultItem.REWARD_TYPE.REWARD_SOUL)
					{
						m_SoulBounusNumLabel.text = souls.ToString();	
						m_SoulBounusContainer.SetActive( true );
					}
					else
					{
						m_SoulBounusContainer.SetActive( false );
					}
					
					m_isSoulBounus = true;
					m_SoulBounusObj.SetActive(m_isSoulBounus);
				}
			}
		}

		// The name replaces the description immediately, because no ShowItemName step happens when
		// skipping.
		RewardMessageDetail = item.DisplayName;
		label.text = RewardMessageDetail;

		// Each category shows its icon directly instead of deferring it as Display does.
		switch (item.AssetCategory)
		{
		case AssetData.CATEGORY.STAR_PIECE:
			{
				crystalIcon.SetActive(true);
				break;
			}
		case AssetData.CATEGORY.MATERIAL:
			{
				MonsterManager.SetEvolutionMaterialIconTexture( item.AssetId, materialTexture.GetComponent<UITexture>() );
				materialTexture.gameObject.SetActive(true);
				break;
			}
		case AssetData.CATEGORY.MONSTER:
			{
				MonsterManager.SetMonsterIconTexture( item.AssetId, monsterTexture.GetComponent<UITexture>() );
				monsterTexture.gameObject.SetActive(true);

				break;
			}
		case AssetData.CATEGORY.MONSTER_CHUNK:
			{
				MonsterChunkTable.MonsterChunkData chunkData = MasterDataAssets.GetMonsterChunkRecord( item.AssetId );
				int monsterId = chunkData.MonsterId;
				MonsterManager.SetMonsterChunkPartTexture( monsterId, chunkData.SortId, pieceTexture.GetComponent<UITexture>() ); 
				if (pieceTexture != null)
				{
					pieceTexture.gameObject.SetActive(true);
				}
				break;
			}
		case AssetData.CATEGORY.TREASURE_EVENT:
			{
				int itemId = item.AssetId;
				TreasureEventInfo.SetEventItemTexture(itemId, pieceTexture.GetComponent<UITexture>());
				pieceTexture.gameObject.SetActive(true);
				break;
			}
		case AssetData.CATEGORY.ITEM:
			{
				UserItemData.SetItemTexture( item.AssetId, pieceTexture.GetComponent<UITexture>() );
				pieceTexture.gameObject.SetActive( true );
				break;
			}
		case AssetData.CATEGORY.SOUL_CHUNK:
			{
				MonsterSoulPieceTable.MonsterSoulPieceData seedData = MasterDataAssets.GetMonsterSeed( item.AssetId); 
				MonsterManager.SetSeedImage(seedData.Rank, seedData.Attribute, seedData.Tribe, m_SeedSprite, m_ElemSprite, m_SeedTribe);
				if (m_SeedIconObj != null)
				{
					m_SeedIconObj.SetActive(true);
				}
				break;
			}
		case AssetData.CATEGORY.MATERIAL_CHUNK:
			{
				MonsterEvolutionPieceTable.MonsterEvolutionPieceData matData = MasterDataAssets.GetMonsterStone( item.AssetId ); 
			
                m_StoneSprite.spriteName = m_MaterialStoneSpriteName + matData.Rank.ToString();
				MonsterManager.SetTribeTexture(matData.Tribe,m_TribeTexture);

				if (m_StoneIconObj != null)
				{
					m_StoneIconObj.SetActive(true);
				}
				break;
			}
		case AssetData.CATEGORY.GAME_MONEY:
			{
				if ( m_ManaObj != null )
				{
					m_ManaObj.SetActive( true );
				}
				break;
			}
		case AssetData.CATEGORY.SOUL_BERRY:
			{
				MonsterSoulBerryTable.MonsterSoulBerryData berryData = MasterDataAssets.GetMonsterBerry(item.AssetId);
                MonsterManager.SetBerryImage(berryData.Rank, berryData.Attribute, berryData.Tribe, m_SeedSprite, m_ElemSprite, m_SeedTribe);
				
				if( m_SoulBerryAddSouls != null )
				{
					string strAddSouls = string.Empty;
					
					// The limit comes from getSoulLimit(0). With a limit of 100, a berry of 99
					// souls or more shows the MAX text, and a berry of 50 shows +50. In the else
					// branch Soul is at most limit-2, so Min returns Soul itself.
					if( berryData.Soul >= (masterDataManager.Instance.getSoulLimit(0)-1) )
					{
						strAddSouls = UIManager.LocalizeKey( "SOULBERRY_MAX_ADD_TEXT", "MAX" );
						m_SoulBerryAddSouls.text = strAddSouls;
					}
					else
					{
						// The fallback format +{0:n0} prints the number with group separators and
						// no decimals, for example +1,234 under an English culture.
						strAddSouls = UIManager.LocalizeKey( "SOULBERRY_ADD_TEXT", "+{0:n0}" );
						m_SoulBerryAddSouls.text = System.String.Format(strAddSouls, Mathf.Min( berryData.Soul, masterDataManager.Instance.getSoulLimit(0)-2 ) );
					}
					
					m_SoulBerryAddSouls.gameObject.SetActive( true );
				}
				
				if (m_SeedIconObj != null)
				{
					m_SeedIconObj.SetActive(true);
				}
				break;
			}

		case AssetData.CATEGORY.ARTIFACT:
			AssetManager.SetArtifactIconTexture( item.AssetId, artifactTexture.GetComponent<UITexture>() );
			artifactTexture.gameObject.SetActive(true);
			break;
		// An empty reward clears IsShowItem and sets IsEndFail through ShowTreasureSmashFailEnd.
		case AssetData.CATEGORY.NONE:
			anim.SetBool("IsShowItem", false);
			ShowTreasureSmashFailEnd();
			break;
		}

		// Runs any action still pending from an earlier Display, then the caller's callback.
		EndCallback();
	}

	/// <summary>
	/// Step of the reveal. For normal prizes Display maps ITEM, TREASUREMOVE and TREASUREOPEN to
	/// one animator flag each. For soul luck prizes, NONE, TREASUREMOVE and every other state each
	/// pick one of the smash flags.
	/// </summary>
	public enum DisplayState
	{
		NONE,
		TREASURECLOSED,		// 宝箱からピースを開けたときのSprite
		TREASUREMOVE,		// 宝箱から出現させるshader
		TREASUREOPEN,		// 開けたときの光
		ITEM,
	}

	/// <summary>
	/// Sets the animator for one state and loads the reward icon. With _active false, the icon
	/// stays hidden and the label keeps its text, though the texture is still loaded.
	/// </summary>
	public void Display( DisplayState state, ResultItem item, System.Action callback, bool _active = true )
	{
		InitTreasureBoxTexture( item );
		
		endCallback = callback;

		// Soul luck prizes use the smash flags, which are only ever set to true here. NONE also
		// passes m_souls, so ShowTresureBox or SkipDisplay must already have decoded the prize
		// code.
		if ( item.PrizeCategory == ResultItem.PRIZE_CATEGORY.SOUL_LUCK )
		{
			if ( state == DisplayState.NONE )
			{
				anim.SetBool("IsSmashFailBox", true );
				anim.SetInteger( "Souls" , m_souls );
			}
			else if(state == DisplayState.TREASUREMOVE)
			{
				anim.SetBool("IsSmashUpBox", true );
			}
			else
			{
				anim.SetBool("IsSmashOpenBox", true );
			}
		}
		else
		{
			// Exactly one of these three flags is true for ITEM, TREASUREMOVE or TREASUREOPEN, and
			// all three are false for TREASURECLOSED or NONE.
			anim.SetBool("IsShowItem", state == DisplayState.ITEM );
			anim.SetBool("IsMoveBox", state == DisplayState.TREASUREMOVE );
			anim.SetBool("IsOpenBox", state == DisplayState.TREASUREOPEN );
		}

		// The main textures are hidden and any pending action is dropped, so a repeated call for a
		// later state starts from a known base.
		pieceTexture.gameObject.SetActive(false);
		monsterTexture.gameObject.SetActive(false);
		materialTexture.gameObject.SetActive(false);
		artifactTexture.gameObject.SetActive(false);
		crystalIcon.SetActive(false);
		m_SetAvtiveItemTexture = null;
		
		// Also stored for the deferred cases, where the label changes only later, in ShowItemName
		// or EndCallback.
		RewardMessageDetail = item.DisplayName;
		
		switch (item.AssetCategory)
		{
		case AssetData.CATEGORY.STAR_PIECE:
			{
				crystalIcon.SetActive(_active);
				if (_active)
				{
					label.text = RewardMessageDetail;
				}
				break;
			}
		case AssetData.CATEGORY.MATERIAL:
			{
				MonsterManager.SetEvolutionMaterialIconTexture( item.AssetId, materialTexture.GetComponent<UITexture>() );
				materialTexture.gameObject.SetActive(_active);
				if(_active)
				{
					label.text = RewardMessageDetail;
				}
				break;
			}
		case AssetData.CATEGORY.MONSTER:
			{
				MonsterManager.SetMonsterIconTexture( item.AssetId, monsterTexture.GetComponent<UITexture>() );
				monsterTexture.gameObject.SetActive(_active);
				if(_active)
				{
					label.text = RewardMessageDetail;
				}
				break;
			}
		case AssetData.CATEGORY.MONSTER_CHUNK:
			{
				MonsterChunkTable.MonsterChunkData chunkData = MasterDataAssets.GetMonsterChunkRecord( item.AssetId );
				int monsterId = chunkData.MonsterId;
				// The texture loads now, but its visibility waits for the deferred action, which
				// uses the captured _active.
				MonsterManager.SetMonsterChunkPartTexture( monsterId, chunkData.SortId, pieceTexture.GetComponent<UITexture>() ); 
				// Lambdas capture _active and the fields. These deferred actions run at ShowItemName,
				// or at EndCallback when the name was never shown.
				m_SetAvtiveItemTexture = () => 
				{
					if (pieceTexture != null)
					{
						pieceTexture.gameObject.SetActive(_active);
					}
				};
				break;
			}
		case AssetData.CATEGORY.ITEM:
			{
				UserItemData.SetItemTexture( item.AssetId, pieceTexture.GetComponent<UITexture>() );	
				pieceTexture.gameObject.SetActive(_active);
				if(_active)
				{
					label.text = RewardMessageDetail;
				}
				break;
			}
		case AssetData.CATEGORY.TREASURE_EVENT:
			{
				int itemId = item.AssetId;
				TreasureEventInfo.SetEventItemTexture(itemId, pieceTexture.GetComponent<UITexture>());	
				pieceTexture.gameObject.SetActive(_active);
				if(_active)
				{
					label.text = RewardMessageDetail;
				}
				break;
			}
		case AssetData.CATEGORY.SOUL_CHUNK:
			{
				MonsterSoulPieceTable.MonsterSoulPieceData seedData = MasterDataAssets.GetMonsterSeed( item.AssetId);
				MonsterManager.SetSeedImage(seedData.Rank, seedData.Attribute, seedData.Tribe, m_SeedSprite, m_ElemSprite, m_SeedTribe);
				// Unlike the monster chunk case, this deferred action shows the seed icon
				// regardless of _active; the stone and mana cases below work the same way.
				m_SetAvtiveItemTexture = () => 
				{					
					if (m_SeedIconObj != null)
					{
						m_SeedIconObj.SetActive(true);	
					}
				};
				break;
			}
		case AssetData.CATEGORY.MATERIAL_CHUNK:
			{
				MonsterEvolutionPieceTable.MonsterEvolutionPieceData matData = MasterDataAssets.GetMonsterStone( item.AssetId );
				
                m_StoneSprite.spriteName = m_MaterialStoneSpriteName + matData.Rank.ToString();
				MonsterManager.SetTribeTexture(matData.Tribe,m_TribeTexture);
				m_SetAvtiveItemTexture = () => 
				{	
					if (m_StoneIconObj != null)
					{
						m_StoneIconObj.SetActive(true);	
					}					
				};
				break;
			}
		case AssetData.CATEGORY.GAME_MONEY:
			{				
				m_SetAvtiveItemTexture = () => 
				{
					if ( m_ManaObj != null )
					{
						m_ManaObj.SetActive( true );
					}
				};
				break;
			}
		case AssetData.CATEGORY.SOUL_BERRY:
			{
				MonsterSoulBerryTable.MonsterSoulBerryData berryData = MasterDataAssets.GetMonsterBerry(item.AssetId);
                MonsterManager.SetBerryImage(berryData.Rank, berryData.Attribute, berryData.Tribe, m_SeedSprite, m_ElemSprite, m_SeedTribe);
				// Berry rewards are shown immediately with the same MAX or +n rule as SkipDisplay.
				// The label changes only when _active is true and the soul label exists.
				if( m_SoulBerryAddSouls != null )
				{
					m_SoulBerryAddSouls.gameObject.SetActive( _active );
					if( _active )
					{
						string strAddSouls = string.Empty;
						
						if( berryData.Soul >= (masterDataManager.Instance.getSoulLimit(0)-1) )
						{
							strAddSouls = UIManager.LocalizeKey( "SOULBERRY_MAX_ADD_TEXT", "MAX" );
							m_SoulBerryAddSouls.text = strAddSouls;
						}
						else
						{
							strAddSouls = UIManager.LocalizeKey( "SOULBERRY_ADD_TEXT", "+{0:n0}" );
							m_SoulBerryAddSouls.text = System.String.Format(strAddSouls, Mathf.Min( berryData.Soul, masterDataManager.Instance.getSoulLimit(0)-2 ) );
						}

						label.text = RewardMessageDetail;
					}
				}
				if (m_SeedIconObj != null)
				{
					m_SeedIconObj.SetActive(_active);	
				}

				break;
			}
		case AssetData.CATEGORY.ARTIFACT:
			AssetManager.SetArtifactIconTexture( item.AssetId, artifactTexture.GetComponent<UITexture>() );
			artifactTexture.gameObject.SetActive(_active);
			if (_active)
			{
				label.text = RewardMessageDetail;
			}
			break;
		case AssetData.CATEGORY.NONE:
			break;
		}
		
		
		
	}
	
	/// <summary>
	/// Sets IsEndFail; SkipDisplay calls it for empty rewards.
	/// </summary>
	public void ShowTreasureSmashFailEnd()
	{
		anim.SetBool("IsEndFail", true );
	}

	/// <summary>
	/// Freezes the row: the disabled Animator no longer drives these objects, the label's scale is
	/// reset to 1, and the closed box is dimmed.
	/// </summary>
	public void SetTreasureBoxDisable()
	{
		anim.enabled = false;
		label.transform.localScale = Vector3.one;
		m_TreasureBoxClosedSprite.alpha = INACTIVE_TREASUREBOX_ALPHA;
	}

	/// <summary>
	/// Sets the label to the item name only when a deferred action is still pending, runs that
	/// action once, then invokes the stored callback if there is one.
	/// </summary>
	private void EndCallback()
	{

		Debug.Log("end callback called!!!!!!!!!!!!!! yeahojoiejfosjof");
		if ( m_SetAvtiveItemTexture != null)
		{
			label.text = RewardMessageDetail;
			m_SetAvtiveItemTexture();
			m_SetAvtiveItemTexture = null;
		}
		
		if( endCallback != null )
		{
			endCallback();
		}
	}

	/// <summary>
	/// Plays the piece fade-in sound with the arguments false, false and 3; the two methods below
	/// play the treasure list and soul-in sounds with the same arguments.
	/// </summary>
	private void SE_TreasureMove()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PIECE_FADEIN, false, false, 3);
	}

	private void SE_TreasureOpen()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_RESULT_TREASURE_LIST, false, false, 3);
	}

	private void SE_TreasureSmashOpen()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_SOUL_IN, false, false, 3);
	}
}
