#if (UNITY_DEBUG || UNITY_DEVELOPMENT_BUILD) && !UNITY_7_3_0
#define DEBUG_LPART_GACHA_RESULT
#endif
using System;
using System.Collections.Generic;
using UnityEngine;

public class ListPartGachaResult : UICommonWidget
{
	/*! @enum Status */
	public enum Status
	{
		FallBall,
		BallStatic,
		Revealed,
		Hide		// 順番待ちで非表示(初期アニメーションなし)
	}

	/*! @enum TweenIndex */
	enum TweenIndex
	{
		First,
		Blink
	}

	/*! @enum BlinkStatus */
	public enum BlinkStatus
	{
		None,
		SoulHide,
		AbilityAppear,
		Wait,
		SoulFirst,
		SoulBlink,
		AbilityBlink,
		MonsterWrapBlink,
		WeaponWrapBlink
	}

	/*! @brief interface for status strategy */
	interface IStatusStrategy
	{
		Action InitAnimation { get; }  //!< @return initAnimation
	}

	/*! @brief abstract strategy for status */
	abstract class AbstractStatusStrategy : IStatusStrategy
	{
		protected ListPartGachaResult Part;	//!< @param Part 

		//! @return initAnimation
		public abstract Action InitAnimation{ get; }

		/*! @brief contractor
		 * 
		 * @param	part 
		 */
		public AbstractStatusStrategy( ListPartGachaResult part )
		{
			this.Part = part;
		}
	}
		
	class FallBallStrategy : AbstractStatusStrategy
	{
		/*! @brief contractor
		 * 
		 * @param	part 
		 */
		public FallBallStrategy( ListPartGachaResult part ) : base( part ) {}

		//!< @return initAnimation
		public override Action InitAnimation{ get { return Part.FallBall; } }
	}

	class BallStaticStrategy : AbstractStatusStrategy
	{
		/*! @brief contractor
		 * 
		 * @param	part 
		 */
		public BallStaticStrategy( ListPartGachaResult part ) : base( part ) {}

		//! @return initAnimation
		public override Action InitAnimation{ get { return Part.ShowBall; } }
	}

	class RevealedStrategy : AbstractStatusStrategy
	{
		/*! @brief contractor
		 * 
		 * @param	part 
		 */
		public RevealedStrategy( ListPartGachaResult part ) : base( part ) {}

		//! @return initAnimation
		public override Action InitAnimation{ get { return Part.Revealed; } }
	}

	class NullStatusStrategy : IStatusStrategy
	{
		//! @return InitAnimation
		public Action InitAnimation
		{
			get
			{
				return () => {};
			}
		}
	}

	/*! @brief interface for ActionType strategy */
	interface IActionTypeStrategy
	{
		Action SetUpAdditional { get; }			//!< SetUpAdditional
		Action BallOpen { get; }				//!< BallOpen 
		Action AfterReveal { get; }				//!< AfterReveal
		bool IsPlaySoulEffect { get; }			//!< IsPlaySoulEffect
		bool IsBlink { get; }					//!< IsBlink
		TweenAlpha GetBlinkTween(BlinkStatus status);	//!< Tween action for each blinkstatus
	}

	/*! @brief abstract ActionType strategy */
	abstract class AbstractActionTypeStrategy : IActionTypeStrategy
	{
		//! @params tween actions
		private TweenAlpha[] _SoulTweenArray;
		private TweenAlpha[] _AbilityTweenArray;

		protected ListPartGachaResult Part;

		protected abstract GachaResult.ResultIconType IconType{ get; }

		public virtual Action SetUpAdditional
		{
			get
			{
				return () => {};
			}
		}

		public abstract Action BallOpen{ get; }
		public abstract Action AfterReveal{ get; }
		public abstract bool IsPlaySoulEffect{ get; }
		public abstract bool IsBlink{ get; }

		/*! @brief contractor
		 * 
		 * @param	part 
		 */
		public AbstractActionTypeStrategy( ListPartGachaResult part )
		{
			this.Part = part;
		}

		/*! @brief get tween action for each blinkstatus
		 * 
		 * @param	status 
		 * @return tween action
		 */
		public TweenAlpha GetBlinkTween( BlinkStatus status )
		{
			if ( !IsBlink ) return null;

			switch ( status )
			{
			case BlinkStatus.SoulHide:
				return SoulTweenFirst;

			case BlinkStatus.AbilityAppear:
				return AbilityTweenFirst;

			case BlinkStatus.SoulFirst:
				return SoulTweenFirst;

			case BlinkStatus.SoulBlink:
				return SoulTweenBlink;

			case BlinkStatus.AbilityBlink:
				return AbilityTweenBlink;
				
			case BlinkStatus.MonsterWrapBlink:
				return Part.MonsterWrap.GetComponent<TweenAlpha>();

			case BlinkStatus.WeaponWrapBlink:
				return Part.WeaponWrap.GetComponent<TweenAlpha>();
				
			default:
				return null;
			}
		}

		//! @return SoulTweenFirst, first TweenAlpha of SoulTween
		TweenAlpha SoulTweenFirst
		{
			get
			{
				return GetSoulTween( TweenIndex.First );
			}
		}

		//! @return SoulTweenBlink, 2nd TweenAlpha of SoulTween
		TweenAlpha SoulTweenBlink
		{
			get
			{
				return GetSoulTween( TweenIndex.Blink );
			}
		}

		/*! @brief get soultween
		 * 
		 * @param	index 
		 * @return Tween actions
		 */
		TweenAlpha GetSoulTween( TweenIndex index )
		{
			int idx = (int)index;
			if ( SoulTweenArray.Length > idx )
			{
				return SoulTweenArray[ idx ];
			}
			return null;
		}

		TweenAlpha[] SoulTweenArray
		{
			get
			{
				if ( _SoulTweenArray == null )
				{
					List<GameObject> list = Part.GetIconList( Part.Result.m_hitAssetCategory );
					_SoulTweenArray = list[ ( int )IconType ].GetComponents<TweenAlpha>();
				}
				return _SoulTweenArray;
			}
		}

		//! @return AbilityTweenFirst, first TweenAlpha of AbilityTween
		TweenAlpha AbilityTweenFirst
		{
			get
			{
				return GetAbilityTween( TweenIndex.First );
			}
		}

		//! @return AbilityTweenBlink, 2nd TweenAlpha of AbilityTween
		TweenAlpha AbilityTweenBlink
		{
			get
			{
				return GetAbilityTween( TweenIndex.Blink );
			}
		}

		/*! @brief get abilitytween
		 * 
		 * @param	index 
		 * @return 
		 */
		TweenAlpha GetAbilityTween( TweenIndex index )
		{
			int idx = ( int )index;
			if ( AbilityTweenArray.Length > idx )
			{
				return AbilityTweenArray[ idx ];
			}
			return null;
		}

		/*! @brief get abilitytweenarray
		 * 
		 * @return TweenArray
		 */
		TweenAlpha[] AbilityTweenArray
		{
			get
			{
				if ( _AbilityTweenArray == null )
				{
					_AbilityTweenArray = Part.AbilityIcon.GetComponents<TweenAlpha>();
				}
				return _AbilityTweenArray;
			}
		}
	}

	class GetStrategy : AbstractActionTypeStrategy
	{
		/*! @brief contractor
		 * 
		 * @param	part 
		 */
		public GetStrategy( ListPartGachaResult part ) : base( part ) {}

		protected override GachaResult.ResultIconType IconType{ get{ return GachaResult.ResultIconType.NEW; } }
		public override Action BallOpen{ get { return Part.Shake; } }
		public override Action AfterReveal 
		{
			get
			{
				if ( Part.IsSetResult )
				{
					return Part.ShowSetResultAnim;
				}
				else
				{
					return Part.ShowGetAnim;
				}
			} 
		}
		public override bool IsPlaySoulEffect { get { return false; } }
		public override bool IsBlink { get { return Part.IsSetResult; } }
	}

	class SoulStrategy : AbstractActionTypeStrategy
	{
		/*! @brief contractor
		 * 
		 * @param	part 
		 */
		public SoulStrategy( ListPartGachaResult part ) : base( part ) {}

		protected override GachaResult.ResultIconType IconType{ get{ return GachaResult.ResultIconType.SOUL_ADD; } }

		public override Action SetUpAdditional
		{
			get
			{
				return () =>
				{
					Part.SoulBefore.text = Part.OldSoul.ToString();
					Part.SoulAfter.text = Part.Result.m_userMonsterSoul.ToString();
				};
			}
		}
			
		public override Action BallOpen{ get { return Part.Reveal; } }
		public override Action AfterReveal 
		{
			get
			{
				if ( Part.IsSetResult )
				{
					return Part.ShowSetResultAnim;
				}
				else
				{
					return Part.GoToNext;
				}
			} 
		}
		public override bool IsPlaySoulEffect { get { return true; } }
		public override bool IsBlink { get { return Part.AbilityData != null || Part.IsSetResult; } }
	}

	class SoulMaxStrategy : AbstractActionTypeStrategy
	{
		/*! @brief contractor
		 * 
		 * @param	part 
		 */
		public SoulMaxStrategy( ListPartGachaResult part ) : base( part ) {}

		protected override GachaResult.ResultIconType IconType{ get{ return GachaResult.ResultIconType.SOUL_MAX; } }
		public override Action BallOpen{ get { return Part.Reveal; } }
		public override Action AfterReveal 
		{
			get
			{
				if ( Part.IsSetResult )
				{
					return Part.ShowSetResultAnim;
				}
				else
				{
					return Part.ShowSoulAnim;
				}
			} 
		}
		public override bool IsPlaySoulEffect { get { return true; } }
		public override bool IsBlink { get { return Part.AbilityData != null || Part.IsSetResult; } }
	}

	class ManaStrategy : AbstractActionTypeStrategy
	{
		/*! @brief contractor
		 * 
		 * @param	part 
		 */
		public ManaStrategy( ListPartGachaResult part ) : base( part ) {}

		protected override GachaResult.ResultIconType IconType{ get{ return GachaResult.ResultIconType.MANA_GET; } }
		public override Action BallOpen{ get { return Part.Reveal; } }
		public override Action AfterReveal 
		{
			get
			{
				if ( Part.IsSetResult )
				{
					return Part.ShowSetResultAnim;
				}
				else
				{
					return Part.ShowManaAnim;
				}
			}
		}
		public override bool IsPlaySoulEffect { get { return false; } }
		public override bool IsBlink { get { return Part.IsSetResult; } }
	}

	class ItemStrategy : AbstractActionTypeStrategy
	{
		/*! @brief contractor
		 * 
		 * @param	part 
		 */
		public ItemStrategy( ListPartGachaResult part ) : base( part ) {}

		protected override GachaResult.ResultIconType IconType{ get{ return GachaResult.ResultIconType.ITEM_GET; } }
		public override Action BallOpen{ get { return Part.Reveal; } }
		public override Action AfterReveal 
		{
			get
			{
				if ( Part.IsSetResult )
				{
					return Part.ShowSetResultAnim;
				}
				else
				{
					return Part.ShowItemPopup;
				}
			}
		}
		public override bool IsPlaySoulEffect { get { return false; } }
		public override bool IsBlink { get { return Part.IsSetResult; } }
	}

	class NullActionStrategy : IActionTypeStrategy
	{
		//! @return SetUpAdditional
		public Action SetUpAdditional
		{
			get
			{
				return () => {};
			}
		}

		//! @return BallOpen
		public Action BallOpen
		{
			get
			{
				return () => {};
			}
		}

		//! @return AfterReveal
		public Action AfterReveal
		{
			get
			{
				return () => {};
			}
		}

		//! @return IsPlaySoulEffect
		public bool IsPlaySoulEffect{ get { return false; } }

		//! @return IsBlink
		public bool IsBlink{ get { return false; } }

		/*! @brief get tween action for each BlickStatus
		 * 
		 * @param	status 
		 * @return null
		 */
		public TweenAlpha GetBlinkTween( BlinkStatus status )
		{
			return null;
		}
	}

	#pragma warning disable 0649
	//! @param IconListMonster
	[SerializeField]
	public List<GameObject> IconListMonster;
	//! @param IconListWeapon
	[SerializeField]
	public List<GameObject> IconListWeapon;
	//! @param AbilityIcon
	[SerializeField]
	public GameObject AbilityIcon;	// [OK] item or cassette icon
	//! @param MonsterWrap
	[SerializeField]
	public GameObject MonsterWrap;	// [OK] monster card
	//! @param WeaponWrap
	[SerializeField]
	public GameObject WeaponWrap;	// [OK] weapon card
	//! @param m_monsterIcon
	[SerializeField]
	public UITexture m_monsterIcon;		// [OK] monster card icon
	//! @param m_weaponIcon
	[SerializeField]
	public UITexture m_weaponIcon;		// [OK] weapon card icon
	//! @param RarityLevel
	[SerializeField]
	public UILabel RarityLevel;		// [OK] monster card rarity level
	//! @param SoulBefore
	[SerializeField]
	public UILabel SoulBefore;		// [OK] soul before
	//! @param SoulAfter
	[SerializeField]
	public UILabel SoulAfter;		// [OK] soul after
	//! @param AbilityName
	[SerializeField]
	public UILabel AbilityName;		// [OK] item icon and cassette icon

	[SerializeField]
	UITexture GachaBallTop;			//!< @param GachaBallTop
	[SerializeField]
	UITexture GachaBallBottom;		//!< @param GachaBallBottom
	[SerializeField]
	UITexture GachaBoxTop;			//!< @param GachaBoxTop
	[SerializeField]
	UITexture GachaBoxRight;		//!< @param GachaBoxRight
	[SerializeField]
	UITexture GachaBoxLeft;			//!< @param GachaBoxLeft

	[SerializeField]
	public Animator GachaAnimator;		//!< @param GachaAnimator
	[SerializeField]
	public ParticleSystem ShakeParticle;		//!< @param ShakeParticle
	[SerializeField]
	public ParticleSystem RevealParticle;		//!< @param RevealParticle
	[SerializeField]
	public ParticleSystem SoulParticle;		//!< @param SoulParticle
	[SerializeField]
	public ParticleSystem FixedParticle;		//!< @param FixedParticle
	[SerializeField]
	public ParticleSystem FixedParticleRoop;		//!< @param FixedParticleRoop
	[SerializeField]
	public ParticleSystem FixedParticleRainbow;		//!< @param FixedParticleRainbow
	[SerializeField]
	public ParticleSystem FixedParticleRainbowRoop;		//!< @param FixedParticleRainbowRoop

	[SerializeField]
	GameObject Rarity5Text;
	[SerializeField]
	GameObject Rarity6Text;

	// LvMax
	[SerializeField]
	GameObject LvMaxText1;
	[SerializeField]
	GameObject LvMaxText2;
	[SerializeField]
	ParticleSystem LvMaxParticle;

	//武器台座用
	[SerializeField]
	UILabel RarityLevelWeapon;
	[SerializeField]
	GameObject Rarity5TextWeapon;
	[SerializeField]
	GameObject Rarity6TextWeapon;
	[SerializeField]
	GameObject FixedBadge;
	[SerializeField]
	GameObject FixedThunder;
	#pragma warning restore 0649

	Status? _CurrentStatus;
	IStatusStrategy StatusStrategy;
	//! @brief to save the current blink status
	Status CurrentStatus
	{
		get{ return _CurrentStatus ?? Status.Revealed; }
		set
		{
			_CurrentStatus = value;
			StatusStrategy = CreateStatusStrategy( value );
		}
	}

	/*! @brief to get the next blinkstatus
	 * 
	 * @return NextBlinkStatus
	 */
	BlinkStatus NextBlinkStatus
	{
		get
		{
			switch( CurrentBlinkStatus )
			{
			case BlinkStatus.SoulHide:
				return BlinkStatus.AbilityAppear;

			case BlinkStatus.AbilityAppear:
				return BlinkStatus.Wait;

			case BlinkStatus.Wait:
				return BlinkStatus.Wait;
			
			case BlinkStatus.SoulFirst:
				return BlinkStatus.AbilityBlink;

			case BlinkStatus.AbilityBlink:
				return BlinkStatus.SoulBlink;

			case BlinkStatus.SoulBlink:
				return BlinkStatus.AbilityBlink;

			case BlinkStatus.MonsterWrapBlink:
				return BlinkStatus.WeaponWrapBlink;

			case BlinkStatus.WeaponWrapBlink:
				return BlinkStatus.MonsterWrapBlink;
				
			default:
				return BlinkStatus.None;
			}
		}
	}

	BlinkStatus? _CurrentBlinkStatus;
	//! @brief to save the current blink status
	public BlinkStatus CurrentBlinkStatus
	{
		get
		{
			return _CurrentBlinkStatus ?? ( ActionTypeStrategy.IsBlink ? BlinkStatus.SoulHide : BlinkStatus.None );
		}
		set
		{
			_CurrentBlinkStatus = value;
		}
	}

	Action BlinkCallback;								//!< @param BlinkCallback
	GachaResult _Result;
	IActionTypeStrategy ActionTypeStrategy;
	
	//! @brief to get the gacha result
	GachaResult Result
	{
		get
		{
			return _Result;
		}
		set
		{
			_Result = value;
			ActionTypeStrategy = CreateActionTypeStrategy( value.GetIconType( value.m_actionType, AssetData.CATEGORY.NONE ) );
		}
	}
	AbilityTable.AbilityData AbilityData;				//!< @param AbilityData
	int? _OldSoul;
	/*! @brief to get the old soul
	 * @return OldSoul
	 */
	int OldSoul
	{
		get
		{
			if ( _OldSoul == null )
			{
				if ( Result.m_userMonsterSoulOld >= 0 )
				{
					_OldSoul = Result.m_userMonsterSoulOld;
				}
				else if ( Result.m_userMonsterSoul < 99 )
				{
					_OldSoul = Result.m_userMonsterSoul - Result.m_hitMonsterSoul;
				}
				else
				{
					var list = masterDataManager.Instance.userMonster.GetUserMonsterCacheDataList();
					foreach ( int key in list.Keys )
					{
						if ( list[ key ].UserMonsterId == Result.m_userMonsterId )
						{
							_OldSoul = list[ key ].Souls;
							while ( _OldSoul + Result.m_hitMonsterSoul < 99 )
							{
								_OldSoul += Result.m_hitMonsterSoul;
							}
							break;
						}
					}
					if ( _OldSoul == null )
					{
						_OldSoul = Result.m_userMonsterSoul - Result.m_hitMonsterSoul;
					}
				}
			}
			return _OldSoul ?? 0;
		}
	}

	bool IsRevealRare;					//!< @param IsRevealRare
	bool IsRevealLvMax;					//!< @param IsRevealLvMax
	bool IsRevealItemGet;				//!< @param IsRevealItemGet
	Func<bool> _IsFinish;				//!< @param _IsFinish
	Func<int, bool, bool, bool> _IsSkip;//!< @param _IsSkip

	/*! @brief get IsAbilityUnlocked
	 * 
	 * @return IsAbilityUnlocked
	 */
	bool IsAbilityUnlocked
	{
		get
		{
			if ( Result.m_hitAssetCategory == AssetData.CATEGORY.MONSTER )
			{
				monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData( Result.m_hitMonsterId );
				if ( monster != null )
				{
					return masterDataManager.Instance.isAbilityUnlocked( monster.SoulAbilityGroupId, OldSoul, Result.m_userMonsterSoul - OldSoul );
				}
				return false;
			}
			return false;
		}
	}

	/*! @brief get IsSetResult
	 * 
	 * @return IsSetResult
	 */
	bool IsSetResult
	{
		get
		{
			if ( Result.m_setAsset != null )
			{
				return true;
			}
			return false;
		}
	}

	bool IsFinish
	{
		get
		{
			_IsFinish = _IsFinish ?? ( m_data.ContainsKey( "IsFinish" ) ? (Func<bool>)m_data[ "IsFinish" ] : null ) ?? ( () => false );
			return _IsFinish();
		}
	}

	bool IsSkip
	{
		get
		{
			_IsSkip = _IsSkip ?? ( m_data.ContainsKey( "IsSkip" ) ? (Func<int, bool, bool, bool>)m_data[ "IsSkip" ] : null ) ?? ( ( rare, isNew, isSetResult ) => false );
			return _IsSkip( Result.GetHitRarity(), Result.GetIconType( Result.m_actionType, AssetData.CATEGORY.NONE ) == GachaResult.ResultIconType.NEW, IsSetResult );
		}
	}

	/*! @brief initialize gachaResult
	 * 
	 * @param	data 
	 * @param	cb 
	 */
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		if ( !m_data.ContainsKey( "result" ) || !m_data.ContainsKey( "status" ) ) return;

		Result = (GachaResult)m_data[ "result" ];
		CurrentStatus = (Status)(int)m_data[ "status" ];

		monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData( Result.m_hitMonsterId );
		if ( IsAbilityUnlocked && monster != null )
		{
			AbilityData = masterDataManager.Instance.getSoulAbilityMasterData( monster.SoulAbilityGroupId, Result.m_userMonsterSoul );
		}

		SetUpAll();
	}

	//! @brief function to set up all
	void SetUpAll()
	{
		SetUpMonsterIcon();
		SetUpTypeIcon();
		SetUpInfo();
		SetUpGachaBall();
		SetUpFixedObject();
		SetUpAnimation();

		ActionTypeStrategy.SetUpAdditional();
	}

	//! @brief to set up monster icon
	void SetUpMonsterIcon()
	{
		UIUtil.SetActive( MonsterWrap, Result.m_hitAssetCategory == AssetData.CATEGORY.MONSTER );
		UIUtil.SetActive( WeaponWrap, Result.m_hitAssetCategory == AssetData.CATEGORY.WEAPON );

		UIUtil.SetActive( m_monsterIcon.gameObject, false );
		UIUtil.SetActive( m_weaponIcon.gameObject, false );

		SetResultIcon( Result );
		if ( IsSetResult )
		{
			SetResultIcon( Result.m_setAsset );
		}
	}

	/*! @brief to set up result icon
	 * 
	 * @param	result 	result image
	 */
	void SetResultIcon( GachaResult result )
	{
		if ( result == null ) return;

		switch ( result.m_hitAssetCategory )
		{
		case AssetData.CATEGORY.MONSTER:
			MonsterManager.SetMonsterIconTexture( result.m_hitMonsterId, m_monsterIcon );
			UIUtil.SetActive( m_monsterIcon.gameObject, true );
			break;

		case AssetData.CATEGORY.WEAPON:
			AssetManager.SetWeaponIconTexture( result.m_hitMonsterId, m_weaponIcon );
			UIUtil.SetActive( m_weaponIcon.gameObject, true );
			break;
		}
	}

	/*! @brief get the icon list
	 * 
	 * @param	category 
	 * @return IConList
	 */
	public List<GameObject> GetIconList( AssetData.CATEGORY category )
	{
		switch( category )
		{
		case AssetData.CATEGORY.MONSTER:
			return IconListMonster;
		case AssetData.CATEGORY.WEAPON:
			return IconListWeapon;
		}

		return null;
	}

	//! @brief function to set up the attribute icon
	void SetUpTypeIcon()
	{
		List<GameObject> list = GetIconList( Result.m_hitAssetCategory );
		if ( list == null ) return;

		for ( int i = 0; i < list.Count; i++ )
		{
			list[ i ].SetActive( i == (int)Result.GetIconType( Result.m_actionType, AssetData.CATEGORY.NONE ) );

			// 演出判定
			if ( Result.GetIconType( Result.m_actionType, AssetData.CATEGORY.NONE ) == GachaResult.ResultIconType.NEW )
			{
				TweenColor color = list[ ( int )Result.GetIconType( Result.m_actionType, AssetData.CATEGORY.NONE ) ].GetComponent<TweenColor>();
				TweenScale scale = list[ ( int )Result.GetIconType( Result.m_actionType, AssetData.CATEGORY.NONE ) ].GetComponent<TweenScale>();

				if ( Result.GetHitRarity() >= masterDataManager.Instance.gachaData.GachaTapLimitRare  && CurrentStatus == Status.Revealed )
				{	// 演出を行う場合
					if ( color != null )
					{
						color.enabled = true;
						color.ResetToBeginning();
						color.PlayForward();
					}

					if ( scale != null )
					{
						scale.enabled = true;
						scale.ResetToBeginning();
						scale.PlayForward();
					}
				}
				else
				{	// 演出を行わない場合
					if ( color != null )
					{
						color.enabled = false;
					}
					if ( scale != null )
					{
						scale.enabled = false;
					}
				}
			}
		}

		if ( ActionTypeStrategy.IsBlink && AbilityData != null )
		{
			AbilityName.text = AbilityData.Name;

			if ( CurrentStatus == Status.Revealed && !IsFinish )
			{
				AbilityIcon.SetActive( true );
				AbilityIcon.GetComponent<UISprite>().alpha = 1.0f;

				list[ ( int )Result.GetIconType( Result.m_actionType, AssetData.CATEGORY.NONE ) ].SetActive( false );    // アビリティがアンロックされる場合は、Revealタイミングで表示OFF
			}
		}

		if ( IsSetResult )
		{
			// ガチャ結果ではないが見た目の都合上選んだほうを表示するのでSetResultにかんけなく変更
			List<GameObject> list2 = GetIconList( Result.m_setAsset.m_hitAssetCategory );
			GameObject weapon = list[ ( int )Result.GetIconType( Result.m_actionType, AssetData.CATEGORY.NONE ) ];
			weapon.SetActive( true );
			if ( weapon.GetComponent<UISprite>() != null )
			{
				weapon.GetComponent<UISprite>().alpha = 1.0f;
			}
			if ( weapon.GetComponent<UIWidget>() != null )
			{
				weapon.GetComponent<UIWidget>().alpha = 1.0f;
			}
			list2[ ( int )Result.m_setAsset.GetIconType( Result.m_setAsset.m_actionType, AssetData.CATEGORY.NONE ) ].SetActive( true );
			UIUtil.SetActive( AbilityIcon, false );
		}
		else if ( Result.GetIconType( Result.m_actionType, AssetData.CATEGORY.NONE ) == GachaResult.ResultIconType.ITEM_GET )
		{
			if ( CurrentStatus != Status.Revealed )
			{
				list[ 5 ].SetActive( false );
				list[ 4 ].SetActive( true );
			}
		}
	}

	//! @brief function to set up the info
	void SetUpInfo()
	{
		int rarity = Result.GetHitRarity();
		RarityLevel.text = rarity.ToString();

		if ( CurrentStatus == Status.Revealed )
		{
			if ( Result.m_lvUpdateFlg )
			{
				LvMaxText1.SetActive( true );
				LvMaxText2.SetActive( true );
				Rarity5Text.SetActive( false );
				Rarity6Text.SetActive( false );
			}
			else
			{
				if ( rarity >= 6 )
				{
					Rarity6Text.SetActive( true );
				}
				else if ( rarity >= 5 )
				{
					Rarity5Text.SetActive( true );
				}
			}

			LvMaxParticle.gameObject.SetActive( false );
		}
		else
		{
			if ( Result.m_lvUpdateFlg )
			{
				LvMaxText1.SetActive( true );
				LvMaxText2.SetActive( true );
			}
			if ( rarity >= 6 )
			{
				Rarity6Text.SetActive( true );
			}
			else if ( rarity >= 5 )
			{
				Rarity5Text.SetActive( true );
			}
		}

		if ( Result.m_setAsset != null )
		{
			rarity = Result.m_setAsset.GetHitRarity();
			RarityLevelWeapon.text = rarity.ToString();
			if ( rarity >= 6 )
			{
				Rarity6TextWeapon.SetActive( true );
				Rarity5TextWeapon.SetActive( false );
			}
			else if ( rarity >= 5 )
			{
				Rarity6TextWeapon.SetActive( false );
				Rarity5TextWeapon.SetActive( true );
			}
			else
			{
				Rarity6TextWeapon.SetActive( false );
				Rarity5TextWeapon.SetActive( false );
			}
		}
	}

	//! @brief function to set up gachaball
	void SetUpGachaBall()
	{
		int rarity = Result.GetHitRarity();
		GachaBallType type = GachaBallType.Normal;
		if ( rarity >= 7 ) type = GachaBallType.SuperRainbow;
		else if ( rarity >= 6 ) type = GachaBallType.RareRainbow;
		else if ( rarity >= 5 ) type = GachaBallType.Rainbow;
		else if ( rarity == 4 ) type = GachaBallType.Gold;
		else if ( rarity == 3 ) type = GachaBallType.Silver;

		switch ( Result.m_hitAssetCategory )
		{
		case AssetData.CATEGORY.MONSTER:
			Func<GachaBallType, Texture> getGachaTextureTop = (Func<GachaBallType, Texture>)m_data[ "GetGachaTextureTop" ];
			Func<GachaBallType, Texture> getGachaTextureBottom = (Func<GachaBallType, Texture>)m_data[ "GetGachaTextureBottom" ];
			GachaBallTop.mainTexture = getGachaTextureTop( type );
			GachaBallBottom.mainTexture = getGachaTextureBottom( type );
			GachaBoxTop.mainTexture = null;
			GachaBoxRight.mainTexture = null;
			GachaBoxLeft.mainTexture = null;
			break;

		case AssetData.CATEGORY.WEAPON:
			Func<GachaBallType, Texture> getGachaBoxTextureTop = (Func<GachaBallType, Texture>)m_data[ "GetGachaBoxTextureTop" ];
			Func<GachaBallType, Texture> getGachaBoxTextureRight = (Func<GachaBallType, Texture>)m_data[ "GetGachaBoxTextureRight" ];
			Func<GachaBallType, Texture> getGachaBoxTextureLeft = (Func<GachaBallType, Texture>)m_data[ "GetGachaBoxTextureLeft" ];
			GachaBoxTop.mainTexture = getGachaBoxTextureTop( type );
			GachaBoxRight.mainTexture = getGachaBoxTextureRight( type );
			GachaBoxLeft.mainTexture = getGachaBoxTextureLeft( type );
			GachaBallTop.mainTexture = null;
			GachaBallBottom.mainTexture = null;
			break;
		}
	}

	//! @brief function to set up fixed
	void SetUpFixedObject()
	{
		if ( Result.GetHitRarity() >= 6 )
		{
			FixedBadge.SetActive( Result.m_fixedFlag );
			FixedThunder.SetActive( Result.m_fixedFlag );
			if ( CurrentStatus == Status.Revealed )
			{
				if ( !FixedParticleRainbow.gameObject.activeSelf )
				{
					FixedParticleRainbowRoop.gameObject.SetActive( true );
					FixedParticleRainbowRoop.Play();
				}
				else
				{
					FixedParticleRainbowRoop.gameObject.SetActive( false );
				}
			}
		}
		else
		{
			FixedBadge.SetActive( Result.m_fixedFlag );
			FixedThunder.SetActive( Result.m_fixedFlag );
			if ( CurrentStatus == Status.Revealed )
			{
				if ( Result.m_fixedFlag && !FixedParticle.gameObject.activeSelf )
				{
					FixedParticleRoop.gameObject.SetActive( true );
					FixedParticleRoop.Play();
				}
				else
				{
					FixedParticleRoop.gameObject.SetActive( false );
				}
			}
		}
	}

	void SetUpAnimation()
	{
		StatusStrategy.InitAnimation();
	}

	//! @brief callback function for TweenColor.
	public void OnInfo()
	{
		if ( !IsFinish ) return;

		if ( IsSetResult && CurrentBlinkStatus == BlinkStatus.WeaponWrapBlink )
		{
			var data = new Dictionary<string, object>()
			{
				{ "userWeaponData", Singleton<WeaponManager>.Instance.GetUserWeaponDataByMasterId( Result.m_setAsset.m_hitMonsterId ) },
				{ "ForceDispSoul", Result.m_setAsset.m_userMonsterSoul }
			};
			UIManager.ShowModal( "ModalWeaponInformation", data, null, false );
		}
		else
		{
			monsterMasterData masterData = masterDataManager.Instance.getMonsterMasterData( Result.m_hitMonsterId );
			var data = new Dictionary<string, object>()
			{
			{ "monster:userMonsterData",	masterDataManager.Instance.userMonster.getMonsterByCategory( masterData.MonsterCategoryId )}
		};
			UIManager.ShowModal( "ModalMonsterInformation", data, null, false );
		}
	}


	// ----------------------------- animation events -----------------------------

	//! @brief function to play the gacha ball falls in
	void FallBall()
	{
		GachaAnimator.SetBool( "isFallBall", true );
	}

	//! @brief show gachaball
	void ShowBall()
	{
		GachaAnimator.SetBool( "IsShowGachaBall", true );
		GachaAnimator.SetBool( "IsShakeGacha", false );
		GachaAnimator.SetBool( "IsRevealGacha", false );
		GachaAnimator.SetBool( "IsSpecial", false );
	}

	/*! @brief to prepare to open the ball
	 * 
	 */
	public void BallOpen()
	{
		if ( IsSkip )
		{
			EndReveal();
			return;
		}

		if ( IsSetResult )
		{
			Shake();
		}
		else
		{
			ActionTypeStrategy.BallOpen();
		}
	}

	//! @brief to play the shaking animation
	void Shake()
	{
		GachaAnimator.SetBool( "IsShowGachaBall", true );
		GachaAnimator.SetBool( "IsShakeGacha", true );
		GachaAnimator.SetBool( "IsRevealGacha", false );
		GachaAnimator.SetBool( "IsSpecial", false );
	}

	//! @brief to play the ball expand animation
	void Reveal()
	{
		GachaAnimator.SetBool( "IsShowGachaBall", true );
		GachaAnimator.SetBool( "IsShakeGacha", false );
		GachaAnimator.SetBool( "IsRevealGacha", true );
		GachaAnimator.SetBool( "IsSpecial", false );

		if ( Result.GetHitRarity() >= 5 )
		{
			IsRevealRare = true;
		}

		if ( Result.m_lvUpdateFlg )
		{
			IsRevealLvMax = true;
		}
		if ( Result.GetIconType( Result.m_actionType, AssetData.CATEGORY.NONE ) == GachaResult.ResultIconType.ITEM_GET && Result.SoulOverItems != null )
		{
			IsRevealItemGet = true;
		}
	}

	void LevelMax()
	{
		GachaAnimator.SetBool( "IsShowGachaBall", false );
		GachaAnimator.SetBool( "isLevelMax", true );
		GachaAnimator.SetBool( "IsShakeGacha", false );
		GachaAnimator.SetBool( "IsRevealGacha", false );
		GachaAnimator.SetBool( "IsSpecial", false );
		GachaAnimator.SetBool( "isItemGet", false );
	}

	void RevealRare()
	{
		GachaAnimator.SetBool( "IsShowGachaBall", false );
		GachaAnimator.SetBool( "isRare", true );
		GachaAnimator.SetBool( "IsShakeGacha", false );
		GachaAnimator.SetBool( "IsRevealGacha", false );
		GachaAnimator.SetBool( "IsSpecial", false );
		GachaAnimator.SetBool( "isItemGet", false );
	}

	void RevealItemGet()
	{
		GachaAnimator.SetBool( "IsShowGachaBall", false );
		GachaAnimator.SetBool( "isRare", false );
		GachaAnimator.SetBool( "IsShakeGacha", false );
		GachaAnimator.SetBool( "IsRevealGacha", false );
		GachaAnimator.SetBool( "IsSpecial", false );
		GachaAnimator.SetBool( "isItemGet", true );
	}

	void Revealed()
	{
		GachaAnimator.SetBool( "IsRevealedGacha", true );
		GachaAnimator.SetBool( "isItemGet", false );
	}
		
	/*! @brief function for blinking effect.
	 * 
	 * @param	status 
	 * @param	callback 
	 */
	public void Blink( BlinkStatus? status = null, Action callback = null )
	{
		if (!ActionTypeStrategy.IsBlink)
		{
			OnBlinkEnd();
			return;
		}
		
		if (status != null)
		{
			switch (CurrentBlinkStatus)
			{
				case BlinkStatus.SoulBlink:
					if (status != BlinkStatus.SoulBlink ||  status == null)
						if (status != BlinkStatus.AbilityBlink || status == null)
							status = BlinkStatus.SoulBlink;
					break;

				case BlinkStatus.AbilityBlink:
					if (status != BlinkStatus.SoulBlink || status == null)
						if (status != BlinkStatus.AbilityBlink || status == null)
							status = BlinkStatus.AbilityBlink;
					break;

				case BlinkStatus.MonsterWrapBlink:
					if (status != BlinkStatus.MonsterWrapBlink || status == null)
						if (status != BlinkStatus.WeaponWrapBlink || status == null)
							status = BlinkStatus.MonsterWrapBlink;
					break;

				case BlinkStatus.WeaponWrapBlink:
					if (status != BlinkStatus.MonsterWrapBlink || status == null)
						if (status != BlinkStatus.WeaponWrapBlink || status == null)
							status = BlinkStatus.WeaponWrapBlink;
					break;
			}

			CurrentBlinkStatus = status.Value;
		}

		if ( callback != null )
		{
			BlinkCallback = callback;
		}

		if ( IsSetResult && CurrentBlinkStatus != BlinkStatus.MonsterWrapBlink && CurrentBlinkStatus != BlinkStatus.WeaponWrapBlink )
		{	// 複合ガチャをしてかつ輝いていない(アビリティ・魂出現)
			CurrentBlinkStatus = BlinkStatus.MonsterWrapBlink;
		}

		TweenAlpha tween = ActionTypeStrategy.GetBlinkTween( CurrentBlinkStatus );
		if ( tween == null )
		{
			OnBlinkEnd();
			return;
		}

		if ( !IsSetResult )
		{
			// ガチャ結果ではない見た目の都合上選んだアイコンの透明度を0.01fにする
			var list = GetIconList( Result.m_hitAssetCategory );
			if ( list == null ) return;
			UISprite sprite = list[ ( int )Result.GetIconType( Result.m_actionType, AssetData.CATEGORY.NONE ) ].GetComponent<UISprite>();
			if ( sprite != null )
			{
				sprite.alpha = 0.01f;
			}
			AbilityIcon.GetComponent<UISprite>().alpha = 0.01f;
		}

		tween.gameObject.SetActive( true );
		tween.ResetToBeginning();
		tween.PlayForward();
	}

	public void BlinkWrap()
	{
		UIUtil.SetActive( WeaponWrap, true );    // 初期状態はOFFなのでON
		WeaponWrap.GetComponent<UIWidget>().alpha = 0.01f;    // 最初はウェポンラップを不可視化しておく

		TweenAlpha tweenMonster = MonsterWrap.GetComponent<TweenAlpha>();
		TweenAlpha tweenWeapon = WeaponWrap.GetComponent<TweenAlpha>();
		if ( tweenMonster == null || tweenWeapon == null ) return;
		tweenMonster.enabled = false;
		tweenWeapon.enabled = false;
	}

	//! @brief function to play a particle at a shake
	void ShakeEffect()
	{
		if ( Result.GetHitRarity() < 5 ) return;
		ShakeParticle.gameObject.SetActive( true );
		ShakeParticle.Play();
	}

	//! @brief function to play a particle at a reveal
	void RevealEffect()
	{
		RevealParticle.gameObject.SetActive( true );
		RevealParticle.Play();
	}

	//! @brief function to play a particle at a soul
	void SoulEffect()
	{
		if ( !ActionTypeStrategy.IsPlaySoulEffect ) return;

		SoulParticle.gameObject.SetActive( true );
		SoulParticle.Play();
	}

	void LvMaxEffect()
	{
		if ( LvMaxParticle != null )
		{
			LvMaxParticle.gameObject.SetActive( true );
			LvMaxParticle.Play();

			GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_GACHA_MONSTER_GET, false, false, 3 );
		}
	}

	//! @brief function to play a particle at a fixed
	void FixedEffect()
	{
		if ( Result.GetHitRarity() >= 6 )
		{
			FixedParticleRainbow.gameObject.SetActive( true );
			FixedParticleRainbow.Play();
		}
		else if ( Result.m_fixedFlag )
		{
			FixedParticle.gameObject.SetActive( true );
			FixedParticle.Play();
		}
	}

	// Sound ※ガチャ演出用の仕様により優先度を下げています
	void SE_BallOpen()
	{
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_GACHA_BALL_OPEN, false, false, 3 );
	}
	void SE_MonsterGet()
	{
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_GACHA_MONSTER_GET_SHORT, false, false, 3 );
	}
	void SE_TreasureDrop()
	{
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_GACHA_LIGHT_MOVE, false, false, 3 );
	}

	//! @brief function to after reveal
	void EndReveal()
	{
		GachaAnimator.SetBool("IsShowGachaBall", false);
		GachaAnimator.SetBool("IsRevealGacha", false);
		GachaAnimator.SetBool("IsShakeGacha", false);
		GachaAnimator.SetBool("IsSpecial", false);

		if (IsRevealRare)
		{
			RevealRare();
			IsRevealRare = false;
		}
		else if (IsRevealLvMax)
		{
			LevelMax();
			IsRevealLvMax = false;
		}
		else if (IsRevealItemGet)
		{
			RevealItemGet();
			IsRevealItemGet = false;
		}
		else
		{
			CurrentStatus = Status.Revealed;
			SetUpAll();

			Revealed();
			if (IsSetResult)
			{
				BlinkWrap();
			}

			if (ActionTypeStrategy.IsBlink && CurrentBlinkStatus == BlinkStatus.SoulHide)
			{
				Action callback = () => Blink();
				Blink(callback: callback);
			}

			if ( m_data.ContainsKey( "EndAnimation" ) )
			{
				var endAnimation = (Action<GachaResult>)m_data[ "EndAnimation" ];
				if ( endAnimation != null )
				{
					endAnimation( Result );
				}
			}

			if (IsSkip)
			{
				if (Result.m_fixedFlag)
				{
					FixedBadge.SetActive( false );
					StartCoroutine( WaitAndSetBadge() );
				}

				GoToNext();
				return;
			}

			ActionTypeStrategy.AfterReveal();
		}
	}

	System.Collections.IEnumerator WaitAndSetBadge()
	{
		yield return null;
		FixedBadge.SetActive( true );
	}

	//! @brief function to go to next
	void GoToNext()
	{
		var goToNext = (Action)m_data[ "GoToNext" ];
		if ( goToNext != null )
		{
			goToNext();
		}
	}

	//! @brief show modal get animation
	void ShowGetAnim()
	{
		var copy = new Dictionary<string, object>()
		{
			{ "GachaResult", Result },
			{ "AddSoul", Result.m_userMonsterSoul - OldSoul },
			{ "MaxSoul", Result.m_userMonsterSoul },
			{ "FixedFlag", Result.m_fixedFlag },
			{ "AnimType", ScreenGachaMachineMain.AnimType.New }
		};

		var modalHide = (Action<Dictionary<string, object>>)m_data[ "ModalHide" ];
		if ( modalHide != null )
		{
			modalHide( copy );
		}
	}

	//! @brief show modal soul animation
	void ShowSoulAnim()
	{
		int addSoul = Result.m_userMonsterSoul - OldSoul;
		int manaSoul = Result.m_hitMonsterSoul - addSoul;

		var copy = new Dictionary<string, object>()
		{
			{ "MonsterBaseId", Result.m_hitMonsterId },
			{ "SoulNum", addSoul },
			{ "MaxSoul", Result.m_userMonsterSoul },
			{ "IsGacha", true },
		};

		if ( Result.SoulOverItems == null && manaSoul > 0 )
		{
			copy[ "ManaSoul" ] = manaSoul;
		}

		copy[ "UseBlur" ] = false;
		copy[ "DefaultSounds" ] = false;

		switch ( Result.m_hitAssetCategory )
		{
		case AssetData.CATEGORY.MONSTER:
			// ガチャ結果で魂の数が変化するのでStageResultManagerにアタリの結果を登録しておく
			monsterMasterData monster = masterDataManager.Instance.getMonsterMasterData( Result.m_hitMonsterId );
			userMonsterData data = masterDataManager.Instance.userMonster.getMonsterByCategory( monster.MonsterCategoryId );
			data.Souls = OldSoul;
			Singleton<StageResultManager>.Instance.addUserMonsterData( data );

			UIManager.ShowModalNoBgmFade( "ModalMonsterGetAnimation", copy, ( x ) =>
				{
					GoToNext();
				}, false );
			break;
			
		case AssetData.CATEGORY.WEAPON:
			ExtraRewardWeapon extraRewardWeapon = null;
			if ( Result.m_hitExtraRewardOverall != null )
			{
				extraRewardWeapon = Result.m_hitExtraRewardOverall.NextWeapon();
			}
			
			if (extraRewardWeapon != null)
			{
				var weaponData = new Dictionary<string, object>()
						{
							{ "extraRewardWeapon", extraRewardWeapon },
							{ "getType", ModalWeaponGetAnimation.GET_TYPE.GACHA }
						};
				UIManager.ShowModalNoBgmFade( "ModalWeaponGetAnimation", weaponData, ( y ) =>
						{
							GoToNext();
						}, false );
			}
			else
			{
				GoToNext();
			}
			break;
		}
	}

	//! @brief show modal mana animation
	void ShowManaAnim()
	{
		var copy = new Dictionary<string, object>()
		{
			{ "MonsterBaseId", Result.m_hitMonsterId },
			{ "SoulNum", Result.m_hitMonsterSoul },
			{ "UseBlur", false },
			{ "IsGacha", true },
			{ "CanSkip", true },
			{ "DefaultSounds", false }
		};

		UIManager.ShowModalNoBgmFade( "ModalMonsterGetAnimation", copy, ( x ) =>
			{
				GoToNext();
			}, false );
	}

	//! @brief function to show setresult animation
	void ShowSetResultAnim()
	{
		var copy = new Dictionary<string, object>()
		{
			{ "GachaResult", Result },
			{ "AddSoul", Result.m_userMonsterSoul - OldSoul },
			{ "MaxSoul", Result.m_userMonsterSoul },
			{ "FixedFlag", Result.m_fixedFlag },
			{ "AnimType", ScreenGachaMachineMain.AnimType.Set }
		};

		var modalHide = (Action<Dictionary<string, object>>)m_data[ "ModalHide" ];
		if ( modalHide != null )
		{
			modalHide( copy );
		}
	}

	//! @brief to show the itempopup
	void ShowItemPopup()
	{
		GoToNext();
	}

	//============================
	// blink
	//============================
	/*! @brief called from an animation event
	 *
	 * SoulHide→AbilityAppear→Wait
	 * or
	 * SoulFirst→AbilityBlink→SoulBlink→…
	 * or
	 * MonsterWrapBlink→WeaponWrapBlink→…
	 * 
	 * animationの最後のフレームにかならず入れる
	 * 1つ前にnextのステータスがかならず入っていることが前提
	 */
	public void OnBlinkEnd()
	{
		if (CurrentBlinkStatus == NextBlinkStatus)
		{
			BlinkCallback = null;
			return;
		}
		CurrentBlinkStatus = NextBlinkStatus;
		if ( BlinkCallback != null )
		{
			BlinkCallback();
		}
	}

	#region CreateStatusStrategy
	static readonly IDictionary< Status, Func< ListPartGachaResult, IStatusStrategy > > StatusStrategyFactoryDic = new Dictionary< Status, Func< ListPartGachaResult, IStatusStrategy > >()
	{
		{ Status.FallBall, 		( part ) => new FallBallStrategy( part ) },
		{ Status.BallStatic, 	( part ) => new BallStaticStrategy( part ) },
		{ Status.Revealed, 		( part ) => new RevealedStrategy( part ) }
	};
	IStatusStrategy CreateStatusStrategy( Status status )
	{
		if ( !StatusStrategyFactoryDic.ContainsKey( status ) )
		{
			return new NullStatusStrategy();
		}

		return StatusStrategyFactoryDic[ status ]( this );
	}
	#endregion

	#region CreateActionTypeStrategy
	static readonly IDictionary< GachaResult.ResultIconType, Func< ListPartGachaResult, IActionTypeStrategy > > ActionTypeStrategyFactoryDic = new Dictionary< GachaResult.ResultIconType, Func< ListPartGachaResult, IActionTypeStrategy > >()
	{
		{ GachaResult.ResultIconType.NEW, 			( part ) => new GetStrategy( part ) },
		{ GachaResult.ResultIconType.SOUL_ADD, 		( part ) => new SoulStrategy( part ) },
		{ GachaResult.ResultIconType.SOUL_MAX, 		( part ) => new SoulMaxStrategy( part ) },
		{ GachaResult.ResultIconType.MANA_GET, 		( part ) => new ManaStrategy( part ) },
		{ GachaResult.ResultIconType.ITEM_GET,		( part ) => new ItemStrategy( part ) }
	};
	IActionTypeStrategy CreateActionTypeStrategy( GachaResult.ResultIconType iconType )
	{
		if ( !ActionTypeStrategyFactoryDic.ContainsKey( iconType ) )
		{
			return new NullActionStrategy();
		}

		return ActionTypeStrategyFactoryDic[ iconType ]( this );
	}
	#endregion

	//! @brief デバッグ用
	[System.Diagnostics.Conditional ( "DEBUG_LPART_GACHA_RESULT" )]
	void _DebugLog (System.Object message)
	{
		Debug.Log ("<color=lime>[LPGachaResult]" + message + "</color>");
	}
}
