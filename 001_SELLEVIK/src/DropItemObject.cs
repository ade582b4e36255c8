/*
 * Shows one drop reward as an icon tile, and opens a detail popup when the tile is tapped without
 * scrolling. Initialize and OnUpdateData copy a DropItem and display flags out of a dictionary.
 * BuildUI then hides every child display, turns on the one that matches the drop type through a
 * Build method, and lays ribbons, a seasonal tag and a progress bar on top. OnPress records each
 * linked scroll view's position and OnRelease compares against it, so a detail modal opens only
 * when no scroll view moved. A PopupQuestConfirm passed in carries a wait flag that
 * _ShowDropItemDetail sets and OnEndShowDropItemDetail clears, so presses are ignored while a
 * detail window is pending.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DropItemObject : UICommonWidget
{
	#region -Vars
	/// <summary>
	/// Each GameObject field from here down to Weapon is the display root for one drop type or
	/// overlay. ArenaCoin is shared by ITEM and ARENA_COIN drops, and SoulChunk by seeds and
	/// berries.
	/// </summary>
	[SerializeField]
	private GameObject Monster = null;
	[SerializeField]
	private GameObject Material = null;
	[SerializeField]
	private GameObject Chunk = null;
	[SerializeField]
	private GameObject Treasure = null;
	[SerializeField]
	private GameObject Crystal = null;
	[SerializeField]
	private GameObject Mana = null;
	[SerializeField]
	private GameObject SpecialRibon = null;
	[SerializeField]
	private GameObject SpecialRibonWide = null;
	[SerializeField]
	private GameObject MaterialChunk = null;
	[SerializeField]
	private GameObject SoulChunk = null;
	/// <summary>
	/// This is always entry 0 of dragScrollViewList, and its scrollView decides whether OnPress and
	/// OnRelease compare positions at all.
	/// </summary>
	[SerializeField]
	private UIDragScrollView dragScrollView;
	[SerializeField]
	private GameObject ArenaCoin = null;
	[SerializeField]
	private GameObject MaxBatchCoin = null;
	[SerializeField]
	private GameObject CrownObject = null;
	[SerializeField]
	private GameObject ProgressBarObject = null;
	[SerializeField]
	private GameObject BackgroundFrame = null;
	[SerializeField]
	private GameObject Artifact = null;
	[SerializeField]
	private GameObject Weapon = null;

	/// <summary>
	/// This is the fill inside ProgressBarObject; its value is DropRewardProgress divided by 100.
	/// </summary>
	[SerializeField]
	private UIProgressBar ProgressBar = null;

	[SerializeField]
	public int MyIndex = 0;

	[SerializeField]
	private GameObject SeasonalTag;

	/// <summary>
	/// This is the drop being shown. When it is null, Initialize stops before building and
	/// OnUpdateData hides everything.
	/// </summary>
	private DropItem DataSource = null;

	/// <summary>
	/// This list runs parallel to onPressPosList: index i in both lists refers to the same scroll
	/// view, so entries are added in pairs.
	/// </summary>
	private List<UIDragScrollView> dragScrollViewList;

	private List<Vector3> onPressPosList;

	/// <summary>
	/// Only Initialize reads this; OnUpdateData keeps the earlier value.
	/// </summary>
	private bool m_useBgFrame = true; // 背景フレーム使用可否

	/// <summary>
	/// When false, SetIconNum writes an empty count. BuildItem can also clear it, and it then stays
	/// cleared until IsUseText is read again.
	/// </summary>
	private bool m_isUseText = false;
	/// <summary>
	/// Only Initialize sets this; when true, BuildUI shrinks the built icon and the background
	/// frame.
	/// </summary>
	private bool m_isMirage = false;
	private bool m_isForceDispNum = false;
	/// <summary>
	/// Like m_isMirage and m_isMonsterInfoRebirthTab, this is read only in Initialize; it enables
	/// the skill-pattern icon in BuildWeapon.
	/// </summary>
	private bool m_isWeaponSkillPattern = false;
	/// <summary>
	/// Sets a uniform local scale, so with the default rate a 1x1x1 object becomes 0.75x0.75x0.75.
	/// A null object is skipped, so an unassigned serialized reference does nothing here.
	/// </summary>
	private void SetScaleForMirage( GameObject _reseizeObject, float _rate=0.75f )	
	{
		Vector3 _scale = new Vector3( _rate,_rate,_rate );
		if( _reseizeObject!=null )
		{
			_reseizeObject.transform.localScale = _scale;
		}
	}
	private bool m_isMonsterInfoRebirthTab = false;

	/// <summary>
	/// -1 means no stage is known; the detail popups pass DungeonID only when the value is above 0.
	/// </summary>
	private int	m_stageId = -1; // ドロップしているステージのID

	/// <summary>
	/// Stays null when the key is absent, which makes the wait-flag steps in the detail flow skip.
	/// </summary>
	private PopupQuestConfirm m_PopupQuestConfirm;

	#endregion
	#region -Base Method
	public override void
	Initialize( Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb )
	{
		base.Initialize( data, cb );

		// The lists are created here, so AddDragScrollView must not run before Initialize. Slot 0
		// holds the serialized dragScrollView with a zero press position.
		dragScrollViewList = new List<UIDragScrollView>();
		onPressPosList = new List<Vector3>();

		dragScrollViewList.Add( dragScrollView );
		onPressPosList.Add( Vector3.zero );

		// This default only lasts while data is null; with data, a missing IsUseText key sets it
		// to false below.
		m_isUseText = true;
		// Read with true as the fallback, so the tile draws its background frame unless the caller
		// passes useBgFrame as false.
		m_useBgFrame = UIUtil.GetData<bool>( data, "useBgFrame", true );

		if( data != null )
		{
			// Each flag falls back to false when its key is absent, and each cast expects the
			// stored value to have the matching type.
			DataSource = data.ContainsKey( "DropItem" ) ? (DropItem)data[ "DropItem" ] : null;
			m_isUseText = data.ContainsKey( "IsUseText" ) ? (bool)data[ "IsUseText" ] : false;
			m_isForceDispNum = data.ContainsKey( "IsForceDispNum" ) ? (bool)data[ "IsForceDispNum" ] : false;
			m_isWeaponSkillPattern = data.ContainsKey( "IsWeaponSkillPattern" ) ? (bool)data[ "IsWeaponSkillPattern" ] : false;
			m_isMonsterInfoRebirthTab = data.ContainsKey( "IsMonsterInfoRebirthTab" ) ? (bool)data[ "IsMonsterInfoRebirthTab" ] : false;
			// Read from m_data rather than from the data argument.
			m_isMirage = UIUtil.GetData<bool>( m_data, "mirage", false );
			m_stageId = UIUtil.GetData<int>( data, "stageId", -1 );
			if( data.ContainsKey("PopupQuestConfirm") )
            {
				// 現在開いているDropItemObjectのボタンがPopupQuestConfirmのものであれば
				//  問題なくモーダルを開けるようPopupQuestConfirmを保持しておく
				m_PopupQuestConfirm = (PopupQuestConfirm)data[ "PopupQuestConfirm" ];
            }
		}

		// Without a drop, nothing is built and the child objects keep whatever state they already
		// had.
		if( DataSource == null ) { return; }
		BuildUI();
		// This runs after BuildUI, so the wrap collider ends disabled whatever the Build methods
		// set.
		setTouchenabled( false );
	}

	/// <summary>
	/// Refreshes a reused tile. Only DropItem, IsUseText, IsForceDispNum and stageId are read
	/// again; mirage, weapon skill pattern, rebirth tab, background frame and PopupQuestConfirm
	/// keep their Initialize values.
	/// </summary>
	protected override void OnUpdateData( Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb = null )
	{
		base.OnUpdateData( data, cb );

		if( data != null )
		{
			DataSource = data.ContainsKey( "DropItem" ) ? (DropItem)data[ "DropItem" ] : null;
			m_isUseText = data.ContainsKey( "IsUseText" ) ? (bool)data[ "IsUseText" ] : false;
			m_isForceDispNum = data.ContainsKey( "IsForceDispNum" ) ? (bool)data[ "IsForceDispNum" ] : false;
			m_stageId = UIUtil.GetData<int>( data, "stageId", -1 );
		}
		else
		{
			DataSource = null;
		}

		if( DataSource == null )
		{
			// A null drop hides every display object rather than leaving the previous drop
			// visible.
			ResetAll();
			return;
		}

		BuildUI();
	}
	#endregion

	/// <summary>
	/// Toggles the BoxCollider on the child named wrap; that child and its collider must exist.
	/// </summary>
	public void setTouchenabled( bool value )
	{
		transform.FindChild("wrap").GetComponent<BoxCollider>().enabled = value;
	}

	/// <summary>
	/// Adds another UIDragScrollView to wrap so that dragging this tile also drags scrollView. It
	/// registers the new component with a zero press position for the moved-check in OnRelease.
	/// </summary>
	public void AddDragScrollView( UIScrollView scrollView )
	{
		UIDragScrollView dragScrollView = this.transform.FindChild( "wrap" ).gameObject.AddComponent<UIDragScrollView>();

		dragScrollView.scrollView = scrollView;

		dragScrollViewList.Add( dragScrollView );
		onPressPosList.Add( Vector3.zero );
	}

	#region - UI構成
	/// <summary>
	/// UI構築
	/// </summary>
	private void BuildUI()
	{
		//フレーム部分の削除
		ResetAll();
		// ResetAll runs first, so the display of a previous drop type disappears when OnUpdateData
		// switches types.
		if( DataSource == null ) { return; }

		// The frame follows m_useBgFrame, but BuildMonster hides it again for monster drops.
		if( BackgroundFrame != null )
		{
			//戦闘勝利時はフレーム部分の削除
			if( m_useBgFrame )
			{
				BackgroundFrame.SetActive( true );
			}
			else
			{
				BackgroundFrame.SetActive( false );
			}
		}

		// At most one Build method runs per type; unlisted types build nothing and leave only the
		// overlays. Shared roots explain why ITEM scales ArenaCoin and both soul types scale
		// SoulChunk.
		switch( DataSource.Type )
		{
		case DropItem.DROPTYPE.MONSTER:		BuildMonster();			if( m_isMirage ){ SetScaleForMirage( Monster ); } break;
		case DropItem.DROPTYPE.MATERIAL:	BuildMaterial();		if( m_isMirage ){ SetScaleForMirage( Material ); } break;
		case DropItem.DROPTYPE.CHUNK:		BuildChunk();			if( m_isMirage ){ SetScaleForMirage( Chunk ); } break;
		case DropItem.DROPTYPE.TREASURE:	BuildTreasure();		if( m_isMirage ){ SetScaleForMirage( Treasure ); } break;
		case DropItem.DROPTYPE.MATERIAL_CHUNK:	BuildMaterialChunk();	if( m_isMirage ){ SetScaleForMirage( MaterialChunk ); } break;
		case DropItem.DROPTYPE.SOUL_SEED:	BuildSoulSeed();		if( m_isMirage ){ SetScaleForMirage( SoulChunk ); } break;
		case DropItem.DROPTYPE.SOUL_BERRY:	BuildSoulBerry();		if( m_isMirage ){ SetScaleForMirage( SoulChunk ); } break;
		case DropItem.DROPTYPE.ARENA_COIN:	BuildArenaCoin();		if( m_isMirage ){ SetScaleForMirage( ArenaCoin ); } break;
		case DropItem.DROPTYPE.ITEM:		BuildItem();			if( m_isMirage ){ SetScaleForMirage( ArenaCoin ); } break;
		case DropItem.DROPTYPE.CRYSTAL:		BuildCrystal();			if( m_isMirage ){ SetScaleForMirage( Crystal ); } break;
		case DropItem.DROPTYPE.MANA:		BuildMana();			if( m_isMirage ){ SetScaleForMirage( Mana ); } break;
		case DropItem.DROPTYPE.TITLE:		BuildTitle();			if( m_isMirage ){ SetScaleForMirage( CrownObject ); } break;
		case DropItem.DROPTYPE.ARTIFACT:	BuildARTIFACT();		if( m_isMirage ){ SetScaleForMirage( Artifact ); } break;
		case DropItem.DROPTYPE.WEAPON:		BuildWeapon();			if( m_isMirage ){ SetScaleForMirage( Weapon ); } break; 
		}

		// The frame is scaled together with the icon, so both shrink by the same rate.
		if( m_isMirage ){ SetScaleForMirage( BackgroundFrame ); }

		// 報酬UI ==============
		if( SpecialRibon != null )
		{
			// 特別条件報酬だったら
			if( DataSource.prizeCategory == 6 )
			{
				// Category 6 shows the ribbon: prize 50 gets the DEFIND_REWARD text and any other
				// prize gets the TAG_SPECIAL text.
				UIUtil.LocalizeObject( SpecialRibon, false );
				SpecialRibon.SetActive( true );
				Transform ribonLabelTrans = SpecialRibon.transform.FindChild( "Label" );
				if( ribonLabelTrans != null )
				{
					UILabel ribonLabel = ribonLabelTrans.GetComponent<UILabel>();
					if( ribonLabel != null )
					{
						if( DataSource.prizeId == 50 ) // 特別条件報酬(難易度毎)
						{ 
							ribonLabel.text = UIManager.LocalizeKey( "DEFIND_REWARD", null );
						}
						else
						{ 
							ribonLabel.text = UIManager.LocalizeKey( "TAG_SPECIAL", "特別条件報酬" );
						}
					}
				}
			}
			else if( DataSource.prizeCategory == 10 )
			{
				// Category 10 uses the same ribbon, with the STAGE_CLEAR_REQUIREMENT_REWARD text.
				UIUtil.LocalizeObject( SpecialRibon, false );
				SpecialRibon.SetActive( true );
				Transform ribonLabelTrans = SpecialRibon.transform.FindChild( "Label" );
				if( ribonLabelTrans != null )
				{
					UILabel ribonLabel = ribonLabelTrans.GetComponent<UILabel>();
					if( ribonLabel != null )
					{
						ribonLabel.text = UIManager.LocalizeKey( "STAGE_CLEAR_REQUIREMENT_REWARD", "チャレンジ報酬" );
					}
				}
			}
			else
			{
				// Any other category hides the ribbon.
				SpecialRibon.SetActive( false );
			}
		}

		// ライバル報酬
		if( SpecialRibonWide != null )
		{
			// Only category 1 with prize 12 shows the wide ribbon, and that branch hides the
			// seasonal tag so the two are not shown together.
			if( DataSource.prizeCategory == 1 && DataSource.prizeId == 12 )
			{
				UIUtil.LocalizeObject( SpecialRibonWide, false );
				Transform ribonLabelTrans = SpecialRibonWide.transform.FindChild( "Label" );
				if( ribonLabelTrans != null )
				{
					UILabel ribonLabel = ribonLabelTrans.GetComponent<UILabel>();
					if( ribonLabel != null )
					{
						ribonLabel.text = UIManager.LocalizeKey( "DROP_INFO_BRPTHER_BONUS_RIBBON", "フレンドで追加ボーナス" );
					}
				}
				UIUtil.SetActive( SpecialRibonWide, true );
				UIUtil.SetActive( SeasonalTag, false );
			}
			else
			{
				UIUtil.SetActive( SpecialRibonWide,		false );
				// Otherwise the seasonal tag shows only when IsSeasonal is true and the IsMulti
				// flag in m_data is not set.
				UIUtil.SetActive( SeasonalTag, DataSource.IsSeasonal && !UIUtil.GetData<bool>( m_data, "IsMulti", false ) ); 
			}
		}

		/// プログレスバー情報がない場合は非表示に
		if( ProgressBarObject != null && DataSource.DropRewardProgress > -1 )
		{
			UIUtil.LocalizeObject( ProgressBarObject, false );
			ProgressBarObject.SetActive( true );
			// Progress is a percentage: 40 gives a bar value of 0.4, while -1 or less sends
			// control to the else branch, which hides the whole block.
			ProgressBar.value = (float)DataSource.DropRewardProgress / 100.0f;

			// At exactly 0 the container stays visible but the fill object is hidden.
			if( DataSource.DropRewardProgress <= 0 )
			{
				ProgressBar.gameObject.SetActive( false );
			}
			else
			{
				ProgressBar.gameObject.SetActive( true );
			}
		}
		else
		{
			if( ProgressBarObject != null )
			{
				ProgressBarObject.SetActive( false );
			}
		}
	}

	/// <summary>
	/// 一旦全部Offにする
	/// </summary>
	private void
	ResetAll()
	{
		// SeasonalTag is not reset here; BuildUI sets it on each build.
		if( BackgroundFrame != null ) BackgroundFrame.SetActive( false );
		if( Monster != null ) Monster.SetActive( false );
		if( Chunk != null ) Chunk.SetActive( false );
		if( Material != null ) Material.SetActive( false );
		if( Treasure != null ) Treasure.SetActive( false );
		if( MaterialChunk != null ) MaterialChunk.SetActive( false );
		if( SoulChunk != null ) SoulChunk.SetActive( false );
		if( ArenaCoin != null ) ArenaCoin.SetActive( false );
		if( Crystal != null ) Crystal.SetActive( false );
		if( Mana != null ) Mana.SetActive( false );
		if( SpecialRibon != null ) SpecialRibon.SetActive( false );
		if( SpecialRibonWide != null ) SpecialRibonWide.SetActive( false );
		if( MaxBatchCoin != null ) MaxBatchCoin.SetActive( false );
		if( ProgressBarObject != null ) ProgressBarObject.SetActive( false );
		if( CrownObject != null ) CrownObject.SetActive( false );
		if( Artifact != null ) Artifact.SetActive( false );
		if( Weapon != null ) Weapon.SetActive( false );
	}
	/// <summary>
	/// [モンスター]の初期化
	/// </summary>
	private void
	BuildMonster()
	{
		// When Monster is unassigned, this returns before touching the frame, so the frame state
		// chosen in BuildUI stands.
		if( Monster == null ) { return; }
		//戦闘勝利時はフレーム部分の削除
		if( BackgroundFrame != null )
			BackgroundFrame.SetActive( false );

		UIUtil.LocalizeObject( Monster, false );
		Monster.SetActive( true );

		UITexture m_Texture = GetUITexture( Monster, "Texture" );

		UITexture m_Border = GetUITexture( Monster, "Border" );

		// The icon comes from IconID. The count label gets Num through SetIconNum, with
		// IsForceDispNum passed on as SetText's last argument.
		MonsterManager.SetMonsterIconTexture( DataSource.IconID, m_Texture );

		SetIconNum( Monster, DataSource.Num, "Num", m_isForceDispNum );
	}

	/// <summary>
	/// [素材]の初期化
	/// </summary>
	private void
	BuildMaterial()
	{
		if( Material == null ) { return; }
		UIUtil.LocalizeObject( Material, false );

		Material.SetActive( true );

		UITexture Texture = GetUITexture( Material, "Texture" );

		// The evolution animation is enabled only when MaterialState is RIGHT_NOW.
		DropItem.SetEvolutionAnim( Material, DataSource.MaterialState == DropItem.MATERIAL_STATE.RIGHT_NOW );

		MonsterManager.SetEvolutionMaterialIconTexture( DataSource.IconID, Texture );

		// An already-obtained material is grayed and shown with NORMAL rarity, whatever its real
		// rarity. Other materials are drawn white with the rarity from GetMaterialRarity.
		if( DataSource.State == DropItem.ITEM_STATE.ALREADY_GET )
		{
			Texture.color = Color.gray;

			DropItem.ITEM_STATE state = DataSource.State;
			DropItem.ToogleMaterialRarity( Material, DropItem.MATERIAL_RARITY.NORMAL, state );
		}
		else
		{
			Texture.color = Color.white;
			DropItem.ToogleMaterialRarity( Material, DataSource.GetMaterialRarity(), DataSource.State );
		}
	}

	/// <summary>
	/// [素材のかけら]の初期化
	/// </summary>
	private void
	BuildChunk()
	{
		if( Chunk == null ) { return; }
		UIUtil.LocalizeObject( Chunk, false );
		Chunk.SetActive( true );

		UITexture Texture = GetUITexture( Chunk, "Texture" );

		// Without ChunkData, the texture is left as it was.
		if( DataSource.ChunkData != null )
		{
			MonsterManager.SetMonsterChunkPartTexture( DataSource.ChunkData.MonsterId, DataSource.ChunkData.SortId, Texture );
		}

		// During the tutorial, the tile's collider is turned off.
		if( TutorialManager.Instance.IsTutorial )
			setTouchenabled( false );
	}

	/// <summary>
	/// [トレジャー]の初期化
	/// </summary>
	private void
	BuildTreasure()
	{

		if( Treasure == null ) { return; }
		UIUtil.LocalizeObject( Treasure, false );

		Treasure.SetActive( true );

		UITexture Texture = GetUITexture( Treasure, "Texture" );

		// The treasure texture is chosen from IconID alone; treasures show no count.
		TreasureEventInfo.SetEventItemTexture( DataSource.IconID, Texture );
	}

	/// <summary>
	/// [クリスタル]の初期化
	/// </summary>
	private void
	BuildCrystal()
	{
		if( Crystal == null ) { return; }
		UIUtil.LocalizeObject( Crystal, false );

		Crystal.SetActive( true );
		// A crystal has no texture lookup; only its count label is set, and Mana below works the
		// same way.
		SetIconNum( Crystal, DataSource.Num, "Num", m_isForceDispNum );
	}

	/// <summary>
	/// [マナ]の初期化
	/// </summary>
	private void
	BuildMana()
	{
		if( Mana == null ) { return; }
		UIUtil.LocalizeObject( Mana, false );

		Mana.SetActive( true );
		SetIconNum( Mana, DataSource.Num, "Num", m_isForceDispNum );
	}

	/// <summary>
	/// [アーティファクト]の初期化
	/// </summary>
	private void
	BuildARTIFACT()
	{
		if( Artifact == null ) { return; }
		UIUtil.LocalizeObject( Artifact, false );

		Artifact.SetActive( true );

		UITexture Texture = GetUITexture( Artifact, "Texture" );

		// The artifact icon is chosen by IconID, followed by the count label.
		AssetManager.SetArtifactIconTexture( DataSource.IconID, Texture );

		SetIconNum( Artifact, DataSource.Num, "Num", m_isForceDispNum );
	}

	/// <summary>
	/// [武器]の初期化
	/// </summary>
	private void BuildWeapon()
	{
		if( Weapon == null ) { return; }
		UIUtil.LocalizeObject( Weapon, false );

		Weapon.SetActive( true );

		UITexture texture = GetUITexture( Weapon, "Texture" );

		AssetManager.SetWeaponIconTexture( DataSource.IconID, texture );

		SetIconNum( Weapon, DataSource.Num, "Num", m_isForceDispNum );

		// SkillPatterns is looked up by path and read through gameObject, so that child must exist
		// under Weapon.
		GameObject skillPatterns = this.Weapon.transform.FindChild( "SkillPatterns" ).gameObject;

		// The pattern icon appears only when counts are not forced and IsWeaponSkillPattern was
		// set. The icon comes from the first growth record for the weapon's IconID and stays blank
		// if there is none.
		if( !m_isForceDispNum && m_isWeaponSkillPattern && skillPatterns != null )
		{
			UITexture skillTexture = skillPatterns.transform.FindChild( "SkillPatternTexture" ).GetComponent<UITexture>();
			if( skillTexture != null )
			{
				skillPatterns.SetActive( true );

				WeaponGrowthMasterCache growthData = Singleton<WeaponManager>.Instance.GetWeaponGrowthMasterFirst( DataSource.IconID );
				if( growthData != null )
				{
					MonsterManager.SetSkillPatternIconTexture( growthData.SkillMaster, skillTexture );
				}
			}
		}
		else if( skillPatterns != null )
		{
			// In the other cases the pattern child is hidden, so a reused tile does not keep an
			// old pattern.
			skillPatterns.SetActive( false );
		}
	}

	/// <summary>
	/// [かけら]の初期化
	/// </summary>
	private void
	BuildMaterialChunk()
	{
		if( MaterialChunk == null ) { return; }
		UIUtil.LocalizeObject( MaterialChunk, false );

		MaterialChunk.SetActive( true );

		UISprite stoneTexturesSprite = GetUISprite( MaterialChunk, "wrap/StoneTexture" );
		UITexture tribeTexture = MaterialChunk.transform.FindChild( "wrap/TribeTexture" ).GetComponent<UITexture>();

		// The count label lives under wrap, so SetIconNum receives the wrap object instead of the
		// root.
		SetIconNum( MaterialChunk.transform.FindChild( "wrap" ).gameObject, DataSource.Num, "Num" );

		if( stoneTexturesSprite != null && tribeTexture != null )
		{
			// The sprite name is built from the stone's rank, so rank 3 gives evolve_stone_3; the
			// tribe texture comes from the stone's tribe.
			stoneTexturesSprite.spriteName = "evolve_stone_" + DataSource.MaterialStone.Rank.ToString();
			MonsterManager.SetTribeTexture( DataSource.MaterialStone.Tribe, tribeTexture );
		}
	}

	/// <summary>
	/// [魂の種]の初期化
	/// </summary>
	private void
	BuildSoulSeed()
	{
		if( SoulChunk == null ) { return; }
		UIUtil.LocalizeObject( SoulChunk, false );
		SoulChunk.SetActive( true );

		UISprite seedSprite = GetUISprite( SoulChunk, "wrap/SeedTexture" );
		UISprite elementSprite = GetUISprite( SoulChunk, "wrap/ElementTexture" );
		UITexture tribeTexture = SoulChunk.transform.FindChild( "wrap/TribeTexture" ).GetComponent<UITexture>();

		//魂の種の場合値を周す必要はない
		GameObject obj = SoulChunk.transform.FindChild( "wrap/SoulAddNum" ).gameObject;
		if( obj != null )
		{
			obj.SetActive( false );
		}

		if( SoulChunk.transform.FindChild( "wrap/SoulAddNum" ) )
		{
			SoulChunk.transform.FindChild( "wrap/SoulAddNum" ).gameObject.SetActive( false );
		}

		// As with MaterialChunk, the count label sits under wrap.
		SetIconNum( SoulChunk.transform.FindChild( "wrap" ).gameObject, DataSource.Num, "Num", m_isForceDispNum );

		if( seedSprite != null && elementSprite != null && tribeTexture != null )
		{
			// Rank, attribute and tribe of SoulSeed pick the three images, and nothing is drawn
			// unless all three targets were found.
			MonsterManager.SetSeedImage( DataSource.SoulSeed.Rank, DataSource.SoulSeed.Attribute, DataSource.SoulSeed.Tribe, seedSprite, elementSprite, tribeTexture );
		}
	}

	/// <summary>
	/// [魂の実]の初期化
	/// </summary>
	private void
	BuildSoulBerry()
	{
		// Unlike a seed, a berry needs SoulBerry data; without it, the shared SoulChunk root stays
		// hidden from ResetAll.
		if( SoulChunk == null || DataSource.SoulBerry == null ) { return; }
		UIUtil.LocalizeObject( SoulChunk, false );
		SoulChunk.SetActive( true );

		UISprite seedSprite = GetUISprite( SoulChunk, "wrap/SeedTexture" );
		UISprite elementSprite = GetUISprite( SoulChunk, "wrap/ElementTexture" );
		UITexture tribeTexture = SoulChunk.transform.FindChild( "wrap/TribeTexture" ).GetComponent<UITexture>();
		UILabel soulNumLabel = SoulChunk.transform.FindChild( "wrap/SoulAddNum" ).GetComponent<UILabel>();

		if( SoulChunk.transform.FindChild( "wrap/Num" ) )
		{
			// The count shows only when counts are forced and Num is above 0, and its text stays
			// empty unless m_isUseText is also true. For example, Num 3 with both flags gives x3.
			if( m_isForceDispNum && DataSource.Num > 0 )
			{
				SoulChunk.transform.FindChild( "wrap/Num" ).gameObject.SetActive( true );
				UILabel numLabel = SoulChunk.transform.FindChild( "wrap/Num" ).GetComponent<UILabel>();

				string numString = string.Empty;
				if( m_isUseText && DataSource.Num > 0 )
				{
					numString = string.Format( "x{0:n0}", DataSource.Num );
				}

				numLabel.text = numString;
			}
			else
			{
				SoulChunk.transform.FindChild( "wrap/Num" ).gameObject.SetActive( false );
			}
		}

		{
			UILabel soulAddNum = SoulChunk.transform.FindChild( "wrap/SoulAddNum" ).GetComponent<UILabel>();
			if( soulAddNum != null )
			{
				// With L from getSoulLimit(0), a Soul of L-1 or more reads MAX, and lower values
				// show +Soul capped at L-2. For example, if L were 100, Soul 99 would give MAX and
				// Soul 40 would give +40.
				string soulAddNumBuf = string.Empty;

				// 魂の値が最大値である場合90になる可能性があるので
				if( DataSource.SoulBerry.Soul >= ( masterDataManager.Instance.getSoulLimit( 0 ) - 1 ) )
				{ 
					soulAddNumBuf = UIManager.LocalizeKey( "SOULBERRY_MAX_ADD_TEXT", "MAX" );
					soulAddNum.text = soulAddNumBuf;
				}
				else
				{ 
					soulAddNumBuf = UIManager.LocalizeKey( "SOULBERRY_ADD_TEXT", "+{0:n0}" );
					soulAddNum.text = string.Format( soulAddNumBuf, Mathf.Min( DataSource.SoulBerry.Soul, ( masterDataManager.Instance.getSoulLimit(0) - 2 ) ) );
				}
			}
		}

		if( seedSprite != null && elementSprite != null && tribeTexture != null )
		{
			MonsterManager.SetBerryImage( DataSource.SoulBerry.Rank, DataSource.SoulBerry.Attribute, DataSource.SoulBerry.Tribe, seedSprite, elementSprite, tribeTexture );
		}

		// soulNumLabel is the same SoulAddNum label, so this text replaces the one set just above:
		// +Soul below 98, MAX from 98 up.
		if( soulNumLabel != null )
		{
			soulNumLabel.gameObject.transform.gameObject.SetActive( true );
			string soul = "+" + DataSource.SoulBerry.Soul.ToString();
			if( DataSource.SoulBerry.Soul >= 98 ) //かんたん
			{
				soul = "MAX";
			}
			soulNumLabel.text = soul;
		}
	}

	private void
	BuildItem()
	{
		if( ArenaCoin == null ) { return; }
		UIUtil.LocalizeObject( ArenaCoin, false );
		ArenaCoin.SetActive( true );


		// The item master record for IconID decides both the max badge and whether a count is
		// shown.
		ItemTable.ItemData data = MasterDataAssets.GetItemData( DataSource.IconID );

		// The badge shows the owned count only when the item has a positive MaxNum and Owned has
		// reached it. For example, MaxNum 99 with Owned 99 shows 99 on MaxBatchCoin.
		if( data != null && data.MaxNum > 0 && DataSource.Owned >= data.MaxNum )
		{
			UIUtil.LocalizeObject( MaxBatchCoin, false );
			MaxBatchCoin.SetActive( true );
			DropItem.SetText( MaxBatchCoin, DataSource.Owned.ToString(), "Num", false );
		}

		// This clears the field itself, so for a missing record or an item of Type 22 the count
		// stays hidden on later rebuilds until IsUseText is read again.
		m_isUseText &= data != null && data.Type != 22;
		SetIconNum( ArenaCoin, DataSource.Num, "Num" );


		// Items draw into the Texture child, while BuildArenaCoin uses the ArenaCoin child of the
		// same root.
		UITexture texture = ArenaCoin.transform.FindChild( "Texture" ).GetComponent<UITexture>();
		if( texture != null )
		{
			texture.gameObject.SetActive( true );
			UserItemData.SetItemTexture( DataSource.IconID , texture );
		}
	}


	private void
	BuildArenaCoin()
	{
		if( ArenaCoin == null ) { return; }
		UIUtil.LocalizeObject( ArenaCoin, false );
		ArenaCoin.SetActive( true );

		SetIconNum( ArenaCoin, DataSource.Num, "Num" );

		UITexture texture = ArenaCoin.transform.FindChild( "ArenaCoin" ).GetComponent<UITexture>();
		if( texture != null )
		{
			texture.gameObject.SetActive( true );
			UserItemData.SetItemTexture( DataSource.IconID , texture );
		}
	}

	private void
	BuildTitle()
	{
		if( CrownObject == null )
		{
			return;
		}
		UIUtil.LocalizeObject( CrownObject, false );
		UIUtil.SetActive( CrownObject, true );

		UISprite Crown = CrownObject.transform.FindChild( "Sprite" ).GetComponent<UISprite>();
		UITexture Avatar = CrownObject.transform.FindChild( "MonsterIcon" ).GetComponent<UITexture>();
		UILabel Title = CrownObject.transform.FindChild( "Label" ).GetComponent<UILabel>();

		// SetupTitle fills the label, crown and avatar from IconID.
		UserTitle.SetupTitle( Title, Crown, Avatar, DataSource.IconID, true );
		if( DataSource.prizeCategory == 6 || DataSource.prizeCategory == 10 )
		{
			// For categories 6 and 10, the title label is hidden after setup.
			UIUtil.SetActive( Title.gameObject, false );
		}
	}
	#endregion

	#region -Object キャッシュっぽい奴
	/// <summary>
	/// Returns null when the parent, the child path or the component is missing.
	/// </summary>
	private UITexture GetUITexture( GameObject Parent, string ChildName = "Texture" )
	{
		UITexture uiTexture = null;
		if( Parent != null )
		{
			Transform Child = Parent.transform.FindChild( ChildName );
			if( Child != null )
			{
				uiTexture = Child.GetComponent<UITexture>();
			}
		}

		return uiTexture;
	}

	/// <summary>
	/// Same lookup as GetUITexture, but for a UISprite.
	/// </summary>
	private UISprite GetUISprite( GameObject Parent, string ChildName = "Texture" )
	{
		UISprite uiSprite = null;
		if( Parent != null )
		{
			Transform Child = Parent.transform.FindChild( ChildName );
			if( Child != null )
			{
				uiSprite = Child.GetComponent<UISprite>();
			}
		}

		return uiSprite;
	}
	#endregion

	#region -UIAction
	/// <summary>
	/// Records each linked scroll view's local position at press time, so OnRelease can tell a tap
	/// from a drag. Nothing is recorded when the first scroll view is unset.
	/// </summary>
	public void OnPress()
	{
		if( dragScrollView.scrollView != null )
		{
			for( int i = 0; i < dragScrollViewList.Count; i++ )
			{
				onPressPosList[i] = dragScrollViewList[i].scrollView.transform.localPosition;
			}
		}
	}

	public void OnRelease()
	{
		// No detail opens while a quest request is pending.
		if( QuestManager.Instance.IsWaitingResponse ) { return; }
		if( dragScrollView.scrollView != null )
		{
			bool changed = false;
			for( int i = 0; i < dragScrollViewList.Count; i++ )
			{
				// A scroll view that moved more than 10 units since OnPress marks a drag; a move
				// of exactly 10 still counts as a tap.
				float distance = Vector3.Distance( onPressPosList[i], dragScrollViewList[i].scrollView.transform.localPosition );

				if( distance > 10f )
				{
					changed = true;
				}
			}

			if( changed == false )
			{
				_ShowDropItemDetail();
			}
		}
		else
		{
			// Without a scroll view, every release counts as a tap.
			_ShowDropItemDetail();
		}
	}

	/// <summary>
	/// This is the close callback for every detail modal. It clears the PopupQuestConfirm wait flag
	/// so the next press works, and outside the tutorial it clears the IsOtherUI flag set by
	/// ShowDefaultDetail and ShowSpecialDetail.
	/// </summary>
	private void OnEndShowDropItemDetail( Dictionary<string, object> data )
	{
		if( m_PopupQuestConfirm )
		{
			m_PopupQuestConfirm.setWaitResponse( false );
		}
		if( TutorialManager.Instance.IsTutorial )
		{
			return;
		}

        GestureManager.Instance.IsOtherUI = false;
    }

    private void _ShowDropItemDetail()
	{
		// 2度押しで2つ画面が開かないように
		if( m_PopupQuestConfirm )
		{
			// While the flag is set, every press is ignored; only OnEndShowDropItemDetail clears
			// it.
			if( m_PopupQuestConfirm.getWaitResponse() )
			{
				return;
			}
			m_PopupQuestConfirm.setWaitResponse( true );
		}

		//特別詳細の表示が望ましいものを目皿
		if( ( !( DataSource.prizeCategory == 6 && DataSource.prizeId == 50 ) &&
			( DataSource.prizeCategory == 6 || DataSource.prizeCategory == 10 ) ) ||
			( DataSource.prizeCategory == 1 && DataSource.prizeId == 12 ) )
		{
			// The special popup is used for category 10, for category 6 except prize 50, and for
			// category 1 prize 12. Category 6 prize 50 falls through to the type checks below.
			ShowSpecialDetail(); 
		}
		else if( DataSource.Type == DropItem.DROPTYPE.MONSTER )
		{
			//モンスター詳細はウインドウ名もポップアップの引数も調整
			int MonsterID = MonsterManager.GetLastEvolutionMonsterId( DataSource.IconID );
			// The popup opens on the monster's last evolution, found from IconID, rather than on
			// the dropped form.
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add( "MonsterId", MonsterID );
			parameters.Add( "auraOff", false );
			parameters.Add( "IsRebirthTab", m_isMonsterInfoRebirthTab );	// 転生タブを見ているか
			UIManager.ShowModal( "ModalMonsterInformation", parameters, OnEndShowDropItemDetail, false );
		}
		else if( DataSource.Type == DropItem.DROPTYPE.WEAPON )
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add( "WeaponId", DataSource.IconID );
			parameters.Add( "ShopDetail", true );

			// The close callback clears the PopupQuestConfirm wait flag set above when this
			// popup closes.
			UIManager.ShowModal( "ModalWeaponInformation", parameters, OnEndShowDropItemDetail, false );
		}
		else if( DataSource.Type == DropItem.DROPTYPE.TREASURE )
		{
			// The first treasure event's informationId selects a news entry; the -1 stays when
			// there is no event data, which routes to the default detail.
			int id = -1;
			if( masterDataManager.Instance.worldQuestData != null && masterDataManager.Instance.worldQuestData.treasureEventInfo != null && masterDataManager.Instance.worldQuestData.treasureEventInfo.Count > 0 )
			{
				id = masterDataManager.Instance.worldQuestData.treasureEventInfo[0].informationId;
			}
			//information
			if( id > 0 )
			{
				bool isMulti = UIUtil.GetData<bool>( m_data, "IsMulti", false );

				// The matching news item's array index, not its ID, is passed to PopupNewsInfo.
				for( int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++ )
				{
					if( masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == id )
					{
						Dictionary<string, object> data = new Dictionary<string, object>();
						data.Add( "index", i );
						data.Add( "IsMulti", isMulti );
						UIManager.ShowModal( "PopupNewsInfo", data, OnEndShowDropItemDetail, false );
						break;
					}
				}
				// OnEndShowDropItemDetail also runs here directly, whether or not a news popup was
				// opened.
				OnEndShowDropItemDetail( null );
			}
			else
			{
				ShowDefaultDetail();	//特殊クエストの宝箱を空できた
			}
		}
		else
		{
			ShowDefaultDetail();
		}
	}

	private void ShowDefaultDetail()
	{
		// Nothing opens when a window like PopupItemListDetail already exists.
		if( UIManager.GetWindowLike( "PopupItemListDetail" ) == null )
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add( "DropItem", DataSource );

			// stageId defaults to -1, so DungeonID is sent only for a positive stage ID.
			if( m_stageId > 0 ) { parameters.Add( "DungeonID", m_stageId ); }

			// IsOtherUI is set before the modal opens and is cleared in OnEndShowDropItemDetail
			// outside the tutorial.
			GestureManager.Instance.IsOtherUI = true;
			UIManager.ShowModal( "PopupItemListDetail", parameters, OnEndShowDropItemDetail, false );
		}
	}

	private void ShowSpecialDetail()
	{
		// Same flow as ShowDefaultDetail, but with PopupItemListDetailSpecial.
		if( UIManager.GetWindowLike( "PopupItemListDetailSpecial" ) == null )
		{
			Dictionary<string, object> parameters = new Dictionary<string, object>();
			parameters.Add( "DropItem", DataSource );

			if( m_stageId > 0 ) { parameters.Add( "DungeonID", m_stageId ); }

			GestureManager.Instance.IsOtherUI = true;
			UIManager.ShowModal( "PopupItemListDetailSpecial", parameters, OnEndShowDropItemDetail, false );
		}
	}

	private void CloseDropItemPopup()
	{
	}

	/// <summary>
	/// Waits for two end-of-frame points before calling CloseDropItemPopup.
	/// </summary>
	private IEnumerator WaitAndClose()
	{
		yield return new WaitForEndOfFrame();    //'ウィンドウ終了を待つ
		yield return new WaitForEndOfFrame();    //'ウィンドウ終了を待つ

		CloseDropItemPopup();
	}
	#endregion
	#region - 共通処理
	/// <summary>
	/// 共通処理 個数テキストの処理
	/// </summary>
	private void SetIconNum( GameObject obj, int num, string labelName, bool isSetActive = false )
	{
		// The count text is x plus Num with group separators, so 1234 gives x1,234 under an
		// English culture. Zero, a negative count or m_isUseText false give an empty string, which
		// is still passed to SetText.
		string numString = string.Empty;
		if( m_isUseText && num > 0 )
		{
			numString = string.Format( "x{0:n0}", num );
		}

		DropItem.SetText( obj, numString, labelName , isSetActive );
	}
	#endregion
}
