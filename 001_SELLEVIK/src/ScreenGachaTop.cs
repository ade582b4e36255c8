/*
 * Runs the gacha top screen. Initialize chooses a gacha index from the shared gacha data and the
 * tutorial state, builds three pickup widgets and one page indicator per gacha, then calls
 * SwitchingGacha, which refreshes every panel for that index. The widgets form a carousel:
 * MoveParty picks the next slot and page, Move tweens two of them, and finish refills the third
 * once both tweens end. OnPressGacha turns a press into a play count and a cost, then shows a
 * confirm modal or a shop prompt, or calls RunGacha, whose success handler moves to
 * ScreenGachaMachine. isBtnLock and holderCollider.enabled gate input, and UnLockButton releases
 * them as the usual modal callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// ガチャトップ画面
/// </summary>
public class ScreenGachaTop : UIScreen
{
	/// <summary>
	/// Seconds of idle time, counted in the time field by Update, after which the carousel slides
	/// by itself using autoDirection. Idle time only grows while no fade runs and the buttons are
	/// unlocked, and it is reset while a swipe is in progress.
	/// </summary>
	[SerializeField]
	private float autoSlideTime = 3.0f;				// 自動スライド時間
	/// <summary>
	/// The enum's numeric sign is used directly by Move as the target x of the outgoing widget, so
	/// LEFT (-1) sends the current centre widget to -PARTYSIZE and brings in the widget on the
	/// right.
	/// </summary>
	[SerializeField]
	private DIRECTION autoDirection = DIRECTION.LEFT;	// 自動スライド方向

	/// <summary>
	/// Duration of both halves of the gacha switch fade: FadeIn tweens fadeTexture alpha from 0 to
	/// 1 and FadeOut tweens it back from 1 to 0.
	/// </summary>
	[SerializeField]
	private float fadeTime		 = 0.4f;			// フェードインアウトの時間

	/// <summary>
	/// Duration of the alpha tween on gachaBgRareRainbow, used when the centre item's rarity
	/// crosses RARITY_RARE_RAINBOW in either direction.
	/// </summary>
	[SerializeField]
	private float fadeTimeRareBg = 0.5f;			// フェードインアウトの時間

	/// <summary>
	/// Duration of the x-scale tween in ScalingDiscoLight, which collapses every disco light to
	/// width 0 and grows it back to DISCO_LIGHT_BASE_SCALE.
	/// </summary>
	[SerializeField]
	private float scalingTimeDiscoLight = 0.5f;		// Discoライトのスケーリングの時間
	
	[SerializeField]
    [Header("For Monster")]
	private Transform m_monsterNameBox;				// モンスター名前のヘッダー
	[SerializeField]
	private GameObject m_monsterStatusObject;		// モンスターの非表示
	[SerializeField]
	private UILabel V_MONSTERNAME;					// モンスター名前	
	[SerializeField]
	private UILabel V_MONSTERNAME1;					// モンスター名前1
	[SerializeField]
	private UILabel T_Tribe;						// モンスター種族「石族」とか
	[SerializeField]
	private UILabel T_Species;						// モンスター種別「オフレーンタイル」とか
	[SerializeField]
	private List<GameObject> rarityStar;			// レアリテイの星
	[SerializeField]
	private GameObject rarityNumSprite;				// rareityをそのままスプライトで表示する
	[SerializeField]
	private UITexture tribe;						// 種族アイコン
	[SerializeField]
	private UISprite attribut;						// 属性
	[SerializeField]
	private UISprite m_subAttribute;				// 副属性
	[SerializeField]
	private UISprite m_wpnAttribute;				// 武器属性
	[SerializeField]
	private GameObject m_crystalMonster;			// クリスタルモンスター表示SP
	
	[SerializeField]
	private	GameObject m_genderIcon;				// モンスター性別アイコン
	[SerializeField]
	private UILabel m_genderName;					// モンスター性別テキスト化 2014/10/30変更点


	[SerializeField]
	private	GameObject m_statusFrame;				// ステータス枠
	[SerializeField]
	private	GameObject m_statusFrameRareRainbow;	// レアリティレインボー枠
	[SerializeField]
	private	UISprite m_statusFrameBg;				// ステータス枠（背景）

	[SerializeField]
	private	GameObject m_SeasonalButton;			// 季節型用バナーボタン
	[SerializeField]
	private	UITexture m_SeasonalTexture;			// 季節型用バナーテクスチャ

	/// <summary>
	/// Front and back ball textures are indexed by rarity minus one, so rarity 6 reads entry 5;
	/// SetupMonster only swaps textures when both lists have at least that many entries.
	/// </summary>
	[SerializeField]
	private List<Texture> gachaBallSpritesFront;	// レアリティガチャ玉の色
	[SerializeField]
	private List<Texture> gachaBallSpritesBack;		// レアリティガチャ玉の色
	/// <summary>
	/// The three box face lists are indexed the same way as the ball lists and are only read when
	/// all three are long enough for the weapon's rarity.
	/// </summary>
	[SerializeField]
	private List<Texture> gachaBoxSpritesTop;		// レアリティガチャボックスの色
	[SerializeField]
	private List<Texture> gachaBoxSpritesRight;		// レアリティガチャボックスの色
	[SerializeField]
	private List<Texture> gachaBoxSpritesLeft;		// レアリティガチャボックスの色

	[SerializeField]
	private GameObject m_gachaBall;					// レアリティガチャ玉
	[SerializeField]
	private GameObject m_gachaBallFront;			// レアリティガチャ玉（表面）
	[SerializeField]
	private GameObject m_gachaBallBack;				// レアリティガチャ玉（背面）
	[SerializeField]
	private GameObject m_gachaBallRareRainbow;		// レアリティレインボー用ガチャ玉
	[SerializeField]
	private GameObject m_gachaBallFrontRareRainbow;	// レアリティレインボー用ガチャ玉（表面）
	[SerializeField]
	private GameObject m_gachaBallBackRareRainbow;	// レアリティレインボー用ガチャ玉（背面）

	[SerializeField]
	private GameObject recommendObject;				// vs設定
	[SerializeField]
	private UITexture vsEnemyIcon;					// vs設定敵アイコン
	[SerializeField]
	private UILabel vsEnemyArea;					// vs設定敵該当エリア
	[SerializeField]
	private UILabel vsEnemyName;					// vs設定敵名称
	
	// マーキー設定
	[SerializeField]
	private GameObject m_marqueeObject;				// マーキー
	[SerializeField]
	private GameObject m_brotherHave01Object;		// マーキー兄弟枠持ち１
	/// <summary>
	/// SetupTopItem writes marquee object texts into these labels in order; objects beyond the
	/// array length, or landing on a null label, are not shown.
	/// </summary>
	[SerializeField]
	private UILabel[] m_marqueeBrotherHave01Labels;	// マーキー兄弟枠持ち１ラベル配列
	[SerializeField]
	private GameObject m_brotherHave02Object;		// マーキー兄弟枠持ち２
	[SerializeField]
	private UILabel[] m_marqueeBrotherHave02Labels;	// マーキー兄弟枠持ち２ラベル配列
	[SerializeField]
	private UISprite m_marqueeBrotherFrame;			// マーキー兄弟枠持ち２枠
	[SerializeField]
	private GameObject m_topRankerHaveObject;		// マーキーランカー枠持ち
	[SerializeField]
	private UILabel[] m_marqueeTopRankerHaveLabels;	// マーキーランカー枠持ラベル配列
	[SerializeField]
	private UISprite m_marqueeFrame;				// マーキー枠ランカー枠
	[SerializeField]
	private UISprite m_marqueeIcon;                 // マーキー枠称号メインアイコン
	[SerializeField]
	private UITexture m_marqueeSubIcon;				// マーキー枠称号サブアイコン


	/// <summary>
	/// SetPickUp shows entry 0 for PICKUP_ON and entry 1 for PICKUP_OFF, so the array needs at
	/// least two entries.
	/// </summary>
	[SerializeField]
	private GameObject[] m_pickUpIcon;				// ピックアップアイコン

	[SerializeField]
	private GameObject m_rareRainbowIcon;			// レアリティレインボーアイコン

	[Header("For Header")]
	[SerializeField]
	private GameObject summonHeaderLogo;			// ガチャヘッダー画像（画像化する場合）
	[SerializeField]
	private GameObject summonHeader1;				// ガチャヘッダー1（白もじ）
	[SerializeField]
	private GameObject summonHeader2;				// ガチャヘッダー2（黒もじ）
	[SerializeField]
	private UILabel summonNameText;					// ガチャ名
	[SerializeField]
	private UILabel summonHeadText;					// ガチャ名
	[SerializeField]
	private UILabel gachaPrice;						// 値段
	[SerializeField]
	private UILabel m_singleGachaNoUse;				// 単発取得不可のとき
	[SerializeField]
	private GameObject m_singleGachaMainLabel;		// 単発取得可能のとき表示するとき
	[SerializeField]
	private UISprite priceTypeIcon;					// 値段のタイプ
	/// <summary>
	/// Parent of the three pickup widgets created by LoadPicupMonster; SetUpPicupMonster hides it
	/// together with the status panel when the current gacha has no top monsters.
	/// </summary>
	[SerializeField]
	private GameObject Centainer;					// モンスター入れるんの親
	/// <summary>
	/// Swipe area registered with GestureManager in SetSwipe. Its collider is cached as
	/// holderCollider and disabled whenever input is locked, and Move snaps its x back to 0 before
	/// each carousel tween.
	/// </summary>
	[SerializeField]
	private GameObject HolderObject;				// スワイプエリアの親	
	[SerializeField]
	private Vector2 PartyIndicatorPosition;			// ページインジケータポジション
	[SerializeField]
	private GameObject gachaButtonObjectToll;		// ガチャ（有金）
	[SerializeField]
	private UISprite gachaButtonSprite;				// ガチャ（有金）
	[SerializeField]
	private UISprite gachaHeaderSprite1;			// ガチャ（有金）
	[SerializeField]
	private UISprite gachaHeaderSprite2;			// ガチャ（有金
	[SerializeField]
	private GameObject m_gachaBtnObjectPrice;		// モンスター値段入ったボタン
	[SerializeField]
	private UILabel gachaNum;						// ガチャ（有金）個数
	[SerializeField]
	private GameObject countDownObject;				// カウントダウン
	[SerializeField]
	private GameObject m_helpButtonObject;			// ヘルプボタン
	[SerializeField]
	private GameObject gachaButtonObjectFree;		// ガチャ（無料）
	[SerializeField]
	private UILabel gachaNumFree;					// ガチャ（無料）筐体数数

	[SerializeField]
	private UILabel freeHour;						// 時
	[SerializeField]
	private UILabel freeMinit;						// 分
	[SerializeField]
	private UILabel freeSeco;						// 秒
	
	[SerializeField]
	private GameObject m_nextButtonObject;			// セットで引くボタン
	[SerializeField]
	private UILabel m_nextButtonText1;				// セットで引く
	[SerializeField]
	private UILabel m_nextButtonText2;				// セットで引く
	[SerializeField]
	private UILabel m_nextButtonShasowText1;		// セットで引く影
	[SerializeField]
	private UILabel m_nextButtonShasowText2;		// セットで引く
	/// <summary>
	/// Background particle systems: played once in Initialize, then started or stopped and hidden
	/// by SetupSummonHead depending on the gacha kind.
	/// </summary>
	[SerializeField]
	private ParticleSystem[] effects;				// フェードの親

	/// <summary>
	/// Full-screen overlay whose alpha is set by UpdateFadeColor. SelectGacha reads its alpha to
	/// tell whether the screen is still faded and a new fade-in can be skipped.
	/// </summary>
	[SerializeField]
	private UITexture fadeTexture;					// フェード用のサーフェース

	[SerializeField]
	private UITexture gachaBg;						// ガチャ背景
	[SerializeField]
	private UITexture gachaBgRareRainbow;			// レアリティレインボー用ガチャ背景

	[SerializeField]
	private Transform m_effectParent;				// エフェクト親

	/// <summary>
	/// Controls dimmed to 60% alpha with their colliders disabled by SetupSummonHead when the gacha
	/// is forced, reached from forced info or in the tutorial, unless it is a movie gacha.
	/// </summary>
	[SerializeField]
	private List<UISprite> tutorialHideButton = new List<UISprite>(); // 動的でベースの親が変わるのでインスペクターで

	[SerializeField]
	private GameObject gachaContinuityObject;		// ガチャ（連続）
	[SerializeField]
	private UISprite gachaContinuitySprite;		// ガチャ（連続）
	[SerializeField]
	private Collider gachaContinuityCollider;		// ガチャ（連続）
	[SerializeField]
	private GameObject gachaContinuityBadge;		// ガチャ（連続）バッジ
	[SerializeField]
	private List<UILabel> gachaContinuityWord;		// ガチャ（連続）のテキスト
	/// <summary>
	/// SetUpGachaNum shows this set for movie gachas and gachaContinuityWord for all others, so
	/// exactly one of the two label sets is visible.
	/// </summary>
	[SerializeField]
	private List<UILabel> gachaContinuityWordForMovieGacha;		// ムービーガチャ（連続）のテキスト
	[SerializeField]
	private UILabel gachaContinuityNum;				// ガチャ（連続）個数
	[SerializeField]
	private UILabel gachaContinuityPrice;			// 値段
	[SerializeField]
	private UISprite gachaContinuityPriceTypeIcon;	// 値段のタイプ
	[SerializeField]
	private GameObject gachaContinuityPriceObject;	// 値段
	
	/// <summary>
	/// 下にキャンペーンバルーン出ます
	/// </summary>
	[SerializeField]
	private GameObject m_gachaCampaignBalloon10Object;	// キャンペーンバルーンブロック１０
	/// <summary>
	/// Every non-null label in this list gets the same combined balloon text in SetupBalloon.
	/// </summary>
	[SerializeField]
	private List<UILabel> m_gachaCampaignText10List;	// キャンペーンテキストラベル１０

	[SerializeField]
	private GameObject m_gachaCampaignBalloon10NormalSet;	// キャンペーンバルーンブロック１０ノーマルセット

	[SerializeField]
	private GameObject m_gachaCampaignBalloon10AnniversarySet;	// キャンペーンバルーンブロック１０アニバーサリーセット
	[SerializeField]
	private UITexture m_gachaCampaignBalloon10AnniversaryTexture;	// キャンペーンバルーンブロック１０アニバーサリーテクスチャ


	[SerializeField]
	private GameObject m_gachaCampaignBalloon1Object;	// キャンペーンバルーンブロック１
	[SerializeField]
	private List<UILabel> m_gachaCampaignText1List;		// キャンペーンテキストラベル

	[SerializeField]
	private GameObject m_gachaCampaignBalloon1NormalSet;	// キャンペーンバルーンブロック１ノーマルセット

	[SerializeField]
	private GameObject m_gachaCampaignBalloon1AnniversarySet;	// キャンペーンバルーンブロック１アニバーサリーセット
	[SerializeField]
	private UITexture m_gachaCampaignBalloon1AnniversaryTexture;	// キャンペーンバルーンブロック１アニバーサリーセット


	[SerializeField]
	[Header("For Ticket")]
	private GameObject m_gachaTicketButtonObject;	// ガチャチケット
	[SerializeField]
	private UILabel m_gachaTicketPrice;				// ガチャチケット個数
	[SerializeField]
	private List<UILabel> m_gachaTicketName;		// チケットの名前
	[SerializeField]
	private UITexture m_gachaTicketTexture;			// チケット絵

	[SerializeField]
	private UILabel m_gachaTicketCountLabel;		// 所持数ラベル
	[SerializeField]
	private UITexture m_gachaTicketCountTexture;	// 所持数テクスチャ

	[SerializeField]
	private GameObject m_gachaTicketContinuityObject;	// ガチャチケット連続
	[SerializeField]
	private UILabel m_gachaTicketContinuityPrice;		// ガチャチケット連続個数
	[SerializeField]
	private List<UILabel> m_gachaTicketContinuityName;	// チケットの名前
	[SerializeField]
	private UITexture m_gachaTicketContinuityTexture;	// チケット絵
	[SerializeField]
	private Collider m_gachaTicketContinuityCollider;	// チケット絵
	
	/// <summary>
	/// 熱く吠えるお言葉のやつ
	/// </summary>
	[SerializeField]
	private GameObject gachaPickUpMonsterJobText1Object;	// 殴って粉砕
	/// <summary>
	/// Label1 gets the colour from getDescriptionTextColor with its gradient turned off; Label2
	/// receives the same text but keeps its own styling.
	/// </summary>
	[SerializeField]
	private UILabel gachaPickUpMonsterJobText1Label1;	// 殴って
	[SerializeField]
	private UILabel gachaPickUpMonsterJobText1Label2;	// 殴って

	[SerializeField]
	private GameObject gachaPickUpMonsterJobText2Object;	// 殴って粉砕
	[SerializeField]
	private UILabel gachaPickUpMonsterJobText2Label1;	// 殴って
	[SerializeField]
	private UILabel gachaPickUpMonsterJobText2Label2;	// 殴って

	[SerializeField]
	private GameObject gachaPickUpMonsterJobMovieButtonObject;	// ムービーボタン

	/// <summary>
	/// The evolution-material hint panel, filled by SetupTopItem only for monsters whose category
	/// the user does not own yet while holding the matching materials.
	/// </summary>
	[SerializeField]
	private GameObject m_evolveableObject;	// object
	[SerializeField]
	private UITexture m_evolveableTexture;	// 素材图片
	[SerializeField]
	private TweenColor m_evolveableTweenColor;	// 动效
	[SerializeField]
	private TweenColor m_evolveableTweenColor2;	// 动效
	[SerializeField]
	private UITexture m_evolveableTexture1;	// 素材1
	[SerializeField]
	private UITexture m_evolveableTexture2;	// 素材2
	[SerializeField]
	private GameObject m_evolveableText1;
	[SerializeField]
	private GameObject m_evolveableText2;


	/// <summary>
	/// Balloon above the gacha list button; SetUpGachaListBtnBallon writes the event's itemBalloon
	/// text into its child named "Label" and shows it only when that text is non-empty.
	/// </summary>
	[SerializeField]
	private GameObject m_upInfofmation;		// ガチャの枠の上にあるバルーンの中身
	[SerializeField]
	private GameObject m_goldCard;			// ゴールドカードアイコン
	[SerializeField]
	private GameObject m_silverCard;		// シルカーカードアイコン

	/// <summary>
	/// 無料表示がない場合とかのラベル
	/// </summary>
	[SerializeField]
	private GameObject[] m_freeLabel;


	[Header("For Weapon")]
	[SerializeField]
	private GameObject m_weaponStatusObject;		// 武器ステータス
	[SerializeField]
	private GameObject m_weaponSkillPatternLocator;	// 武器スキルパターンアタッチ箇所
	/// <summary>
	/// Not serialized: created once in Initialize from the common WidgetSkillPattern and parented
	/// under m_weaponSkillPatternLocator; the null check keeps a second Initialize from adding
	/// another copy.
	/// </summary>
	private WidgetSkillPattern m_weaponSkillPattern;	// 武器スキルパターン
	[SerializeField]
	private UILabel m_weaponSkillDescLbl;			// スキル説明
	[SerializeField]
	private UISprite m_weaponSkillIcon;				// スキルアイコン
	[SerializeField]
	private UILabel m_weaponSkillIconText;			// スキルアイコン文字
	[SerializeField]
	private GameObject m_gachaBox;					// 武器用ガチャ箱
	[SerializeField]
	private GameObject m_gachaBoxTop;				// 武器用ガチャ箱上面
	[SerializeField]
	private GameObject m_gachaBoxRight;				// 武器用ガチャ箱右面
	[SerializeField]
	private GameObject m_gachaBoxLeft;				// 武器用ガチャ箱左面
	[SerializeField]
	private GameObject m_gachaBoxRareRainbow;				// 武器用ガチャ箱
	[SerializeField]
	private GameObject m_gachaBoxTopRareRainbow;				// 武器用ガチャ箱上面
	[SerializeField]
	private GameObject m_gachaBoxRightRareRainbow;				// 武器用ガチャ箱右面
	[SerializeField]
	private GameObject m_gachaBoxLeftRareRainbow;				// 武器用ガチャ箱左面

	[SerializeField]
	private GameObject m_setListButton;				// セットリストボタン

	[Header("For Archive")]
	[SerializeField]
	private UILabel m_achiveTitle;					// アーカイブタイトル

	public Transform CursorSpawnPoint;

	/// <summary>
	/// Shared data from masterDataManager. gachaLists, gcachaTopMonsterList and gachaEventData are
	/// all keyed by the same gacha index, and most methods index them with gachaIndex without a key
	/// check.
	/// </summary>
	private GachaData m_gachaData; 					// 取得してきたいろんなガチャ情報

	/// <summary>
	/// The entry for the selected gacha, refreshed in Initialize, SwitchingGacha, OnPressGacha and
	/// RunGacha; gachaPlaySuccess reads it to build the result screen data.
	/// </summary>
	private GachaList m_gachaList;					// 取得してきたいろんなガチャ情報
	/// <summary>
	/// A key of gachaLists, not a list position. ResetSelection and a reload set it to -1 so the
	/// next SelectGacha treats any chosen index as a change.
	/// </summary>
	private int gachaIndex;							// 選んでいるガチャindex
	/// <summary>
	/// Set only from the merchant popup result; gachaPlaySuccess forwards MinRare and MaxRare only
	/// when both are positive.
	/// </summary>
	private int gachaMinRare;
	private int gachaMaxRare;
	/// <summary>
	/// Total cost computed by OnPressGacha. Zero makes it call RunGacha without confirmation; it is
	/// also sent to the API, used as the top-up amount for the shops, and subtracted from pre-mana
	/// on success.
	/// </summary>
	private int gachaCost;

	/// <summary>
	/// ガチャの状態
	/// </summary>
	private	GachaData.GachaCategory		gachaType		= GachaData.GachaCategory.Rare;

	/// <summary>
	/// ガチャ回数
	/// </summary>
	private	int							gachaPlayNum	= 1;
	/// <summary>
	/// 連続ガチャ回数
	/// </summary>
	private	int							gachaContinuityPlayNum	= 1;	

	/// <summary>
	/// Remembered by MoveParty so finish knows which side needs a refilled widget once the tweens
	/// end.
	/// </summary>
	private DIRECTION m_tmpDirection;			   			// 入力の基準

	/// <summary>
	/// Gates carousel moves. MoveParty raises it to 1 before starting two tweens, and each tween
	/// completion calls finish, which adds one and takes modulo 3: 1 becomes 2, then 3 becomes 0.
	/// Only the second completion returns it to 0 and allows the next move.
	/// </summary>
	private int m_sTweenCount; 								// ２重にならないように処理に入ったら0になるまで処理を続行しないように

	/// <summary>
	/// The top entry shown by the centre widget; its rarity drives the rainbow ball, box,
	/// background, halo and disco light choices.
	/// </summary>
	private GachaTopMonster m_nowGachaTopMonster;				// 今のモンスター
	
	/// <summary>
	/// True only while Initialize runs, so the FadeOut reached through SwitchingGacha unlocks input
	/// but skips its alpha tween.
	/// </summary>
	private bool isInitialize;
	/// <summary>
	/// Main input gate, checked at the start of each button handler and normally set together with
	/// holderCollider.enabled = false.
	/// </summary>
	private bool isBtnLock;									// ボタンのロック
	/// <summary>
	/// Set when a gacha request is sent; UnLockButton ignores calls while it is true, so a modal
	/// closing mid-request cannot unlock input. gachaPlayError clears it.
	/// </summary>
	private bool isRunGacha;									// ガチャを引いてるか
	/// <summary>
	/// True from FadeIn until FadeEnd; it pauses the idle timer in Update and makes
	/// _OnOpenedWithoutList wait.
	/// </summary>
	private bool isFade;									// フェイド中か
	/// <summary>
	/// For normal gachas, Update recomputes this each second from the countdown; for other kinds it
	/// is kept false.
	/// </summary>
	private	bool isFreeGacha;									// 無料ガチャ
	/// <summary>
	/// Tutorial-bound gachas: they block back, list, help, info and set-list actions, keep the
	/// header halted and choose the bind type sent by RunGacha.
	/// </summary>
	private bool isSecondGacha;
	private bool isCmGacha;

	/// <summary>
	/// Whether the gold card applies to the current gacha theme. m_goldItem is kept only while that
	/// card is active, so Update can notice when its alive state changes.
	/// </summary>
	private bool m_isGoldAlive;
	private UserBonusItem m_goldItem;

	/// <summary>
	/// Whether the silver card applies to the current gacha theme; m_silverItem is kept while the
	/// card is alive so Update can react when its reuse state changes.
	/// </summary>
	private	bool m_isSilverActive;
	private UserBonusItem m_silverItem;

	/// <summary>
	/// True when the previous screen was ScreenGachaMachine; it stops _OnOpenedWithoutList from
	/// popping the forced information again after a play.
	/// </summary>
	private bool m_isBackFromGachaMachine;

	/// <summary>
	/// Read from the incoming data key "fromForceGachaInfo"; it blocks OnBack and makes
	/// SetupSummonHead disable the back button.
	/// </summary>
	private bool m_fromForceGachaInfo;

	/// <summary>
	/// One PageIndicator per gacha index; indicatorObject only holds those whose gacha has at least
	/// one top monster.
	/// </summary>
	private Dictionary<int, PageIndicator> partyIndicator = new Dictionary<int, PageIndicator>();   // パーティインジケータ・リスト 
	private Dictionary<int, GameObject> indicatorObject   = new Dictionary<int, GameObject>();      // パーティインジケータオブジェクト・リスト
	private List<WidgetGachaTopMonster> picupMonsterList  = new List<WidgetGachaTopMonster>();      // ウィジェットガチャトップモンスター・リスト

	/// <summary>
	/// Per gacha: CurrentIndex is which of the three widgets (0 to 2) sits in the centre, PageIndex
	/// is which top-monster entry that centre widget shows. SwitchingGacha resets both to 0 for
	/// every gacha.
	/// </summary>
	private Dictionary<int, int> CurrentIndex 			  = new Dictionary<int, int>();             // カレントインデックス・リスト
	private Dictionary<int, int> PageIndex				  = new Dictionary<int, int>();             // ページインデックス・リスト

	private float TweenTime								  = 0.5f;                                   // ITween.MoveTo用の変数
	/// <summary>
	/// Idle seconds counted by Update; the carousel auto-slides once it passes autoSlideTime.
	/// </summary>
	private float time;

	/// <summary>
	/// Copied from the selected gacha in SwitchingGacha and passed to the result screen only for
	/// movie gachas.
	/// </summary>
	private string m_nextReplayText = string.Empty;	// 次のリプレイ文言

	/// <summary>
	/// Default bounds for multi-play counts; Initialize replaces them with master constants only
	/// when those exist and are positive, and SetUpGachaNum copies either the base or the mini pair
	/// into m_continuityMax and m_continuityMin.
	/// </summary>
	private int m_baseContinuityMax = 10;			// 通常ガチャの連続最大回数
	private int m_baseContinuityMin = 10;			// 通常ガチャの連続最小回数
	private int m_miniContinuityMax = 5;			// ミニガチャの連続最大回数
	private int m_miniContinuityMin = 5;			// ミニガチャの連続最小回数
	private int m_continuityMax = 10;				// 現在の連続最大回数
	private int m_continuityMin = 10;				// 現在の連続最小回数

	/// <summary>
	/// Real time when the app was paused, or -1 when no pause time is recorded.
	/// </summary>
	private float m_backgroundTimer = -1f;			// バックグラウンドに入った時間

	/// <summary>
	/// False while carousel tweens run; the open step of PlayScrollAnimation waits until finish
	/// sets it back to true.
	/// </summary>
	private bool m_isTweenFinish = true;			// 移動が終わったか


	private WindowIndicator indicator;

	/// <summary>
	/// The header's update status as seen on the previous frame, so Update can detect the change
	/// from updating to not updating and refresh the play counts once.
	/// </summary>
	private	bool	m_IsHeaderUpdateStatus;	// 実行前のヘッダーの状態


	/// <summary>
	/// Write-only; it does nothing until the indicator window exists.
	/// </summary>
	private bool IsHeaderLock	// ボタン押下によるメニューやパーティー一覧の読み込みをロックする
	{
		set
		{
			if(indicator == null) return;
			indicator.header.LockUpdate = value;
		}
	}

	/// <summary>
	/// Values are multiplied by PARTYSIZE in Move, so they must stay -1 and 1.
	/// </summary>
	private enum DIRECTION{							// 方向
		LEFT = -1,										// 右回転
		RIGHT = 1										// 左回転
	}



	/// <summary>
	/// NORMAL must stay 0: SetSingleGachaPrice treats any non-zero value as allowing the free
	/// label. OnBack is blocked by ONLY_SINGLE_LOCK, and by ONLY_MULTIPLE_LOCK unless the gacha is
	/// anniversary-free.
	/// </summary>
	private enum HIDE_BUTTON_TYPE
	{
		/// <summary>
		/// ノーマル
		/// </summary>
		NORMAL = 0,
		/// <summary>
		/// 単発抽選のみ表示
		/// </summary>
		ONLY_SINGLE = 1,
		/// <summary>
		/// 複数抽選のみ表示
		/// </summary>
		ONLY_MULTIPLE,
		/// <summary>
		/// 単発抽選のみ表示ロック
		/// </summary>
		ONLY_SINGLE_LOCK,
		/// <summary>
		/// 複数抽選のみ表示ロック
		/// </summary>
		ONLY_MULTIPLE_LOCK,
	}
	/// <summary>
	/// 演出ボタンを隠すタイプ
	/// </summary>
	private HIDE_BUTTON_TYPE	m_hideButtonType	= HIDE_BUTTON_TYPE.NORMAL;

	private Collider holderCollider;							// スワイプエリア親
	/// <summary>
	/// Set per centre item by SetupTopItem; an empty value makes OnMovieBrowser do nothing.
	/// </summary>
	private string pickUpMonsterMovieUrl = "";

	[SerializeField]
	private Animator[] discoLightAnimators; // ディスコライトアニメーター
	[SerializeField]
	private DiscoLight[] m_discoLights; // ディスコライト


	/// <summary>
	/// True when the merchant popup leads straight to the result screen without a GACHA_PLAY
	/// request; gachaPlaySuccess then skips the mana deduction and clears it.
	/// </summary>
	private bool gachaMerchantRunGacha;
	/// <summary>
	/// Background effects instantiated per background by SetupAssetUI; the rainbow one starts
	/// inactive and ShowHaloEffect switches between the two.
	/// </summary>
	private GameObject m_gachaEffect;	// ガチャ発動時のエフェクト
	private GameObject m_gachaEffectRareRainbow;	// ガチャ発動時のエフェクト（レアリティレインボー専用）

	/// <summary>
	/// Horizontal spacing of the three carousel slots: left at -1200, centre at 0, right at +1200.
	/// </summary>
	private const float		PARTYSIZE			 = 1200.0f;
	/// <summary>
	/// Rarity at or above which the rainbow ball, box, frame, background, effect and animations are
	/// used, and disco lights are hidden.
	/// </summary>
	private const int		RARITY_RARE_RAINBOW	 = 6;
	private const float		DISCO_LIGHT_BASE_SCALE = 1.0f;
	/// <summary>
	/// Rarity of the previous and current centre item. Background fades and disco light scaling run
	/// only when these two lie on different sides of RARITY_RARE_RAINBOW.
	/// </summary>
	private int m_prevMonsterRare;
	private int m_nowMonsterRare;
	/// <summary>
	/// Heights applied to m_statusFrameBg, the weapon panel needing the taller frame.
	/// </summary>
	private const int		FRAME_HEIGHT_MONSTER			 = 231;
	private const int		FRAME_HEIGHT_WEAPON			 = 261;
	
	private Texture _SeasonalBanner;

	/// <summary>
	/// 季節型用バナー
	/// </summary>
	private Texture SeasonalBanner
	{
		get
		{
			// Loaded on first use and cached; if the load returns null it is tried again on the
			// next access.
			if(_SeasonalBanner == null)
			{
				_SeasonalBanner = AssetManager.GachaBg.GetTexture("Bnr_bonus_hint");
			}
			return _SeasonalBanner;
		}
	}

	private const float UPDATE_INTERVAL = 1.0f;
	/// <summary>
	/// Starts at the interval so the first Update runs the countdown block at once instead of one
	/// second later.
	/// </summary>
	private float m_delta = UPDATE_INTERVAL;

	/// <summary>
	/// With -1 the next SelectGacha sees any chosen index as different and switches to it.
	/// </summary>
	public void ResetSelection()
	{
		gachaIndex = -1;
	}

	/// <summary>
	/// The device back action is ignored in the same locked states as the buttons; otherwise it
	/// opens the gacha selection like the switch button.
	/// </summary>
	public override void OnBack()
	{
		// ボタンロックしてたらガチャ変更出来ないように
		if(isBtnLock){
			return;
		}
		
		if(masterDataManager.Instance.tutorialData.IsTutorial)
		{
			return;
		}

		if(isSecondGacha)
		{
			return;
		}

		if (isCmGacha)
		{
			return;
		}

		if(m_hideButtonType == HIDE_BUTTON_TYPE.ONLY_SINGLE_LOCK)
		{
			return;
		}
		if(m_hideButtonType == HIDE_BUTTON_TYPE.ONLY_MULTIPLE_LOCK
		   && m_gachaData.gachaLists[gachaIndex].GachaType != GachaData.GachaCategory.AnniversaryFree)
		{
			return;
		}
		if(m_fromForceGachaInfo)
		{
			return;
		}

		OnSwitchingGacha();
	}

	/// <summary>
	/// Clears the UI cache before the base class finishes the screen.
	/// </summary>
	public override void OnFinal(){
		UIManager.controlCacheBeforeChangeScreen();
		base.OnFinal();
	}


	#region 非同期で戻ってくるとき
	/// <summary>
	/// ポーズしたとき
	/// </summary>
	/// <param name="pauseStatus"></param>
	void OnApplicationPause(bool pauseStatus)
	{
		// On pause the real time is stored only when a refresh timeout is configured. On resume, a
		// pause longer than the timeout reloads the current screen through ScreenPassthrough
		// unless a transition is running; for example, with a timeout of 600, paused at 100 and
		// resumed at 800, 700 exceeds 600 and the screen reloads.
		if(pauseStatus)
		{
			if( masterDataManager.Instance.backgroundRefreshTimeout > 0 )
			{
				m_backgroundTimer = Time.realtimeSinceStartup;
			}
		}
		else
		{
			if( masterDataManager.Instance.backgroundRefreshTimeout > 0	// 経過させないと始まらず
				&& m_backgroundTimer > -1												// 一応チェック
			  )
			{
				float deltaTime = Time.realtimeSinceStartup - m_backgroundTimer;
				// Cleared at once so a later resume cannot reuse this pause time.
				m_backgroundTimer = -1;

				if( deltaTime > masterDataManager.Instance.backgroundRefreshTimeout
					&& !UIManager.IsInTransition()
				  )
				{
					Dictionary<string, object> data = new Dictionary<string, object>();
					data.Add("ChangeToScreen", UIManager.CurrentScreen().name);
					UIManager.ChangeScreen("ScreenPassthrough", data);
				}
			}
		}
	}
	#endregion


	/// <summary>
	/// Order matters here: gacha data and the index are fixed first, then the tutorial or
	/// entry-mode branch sets the button lock mode and may start a popup coroutine, then widgets
	/// and indicators are built before SwitchingGacha fills them.
	/// </summary>
	public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
	{
		/* 初期化 */
		base.Initialize (data, cb);
		// Stays true until the end of this method so the FadeOut reached through SwitchingGacha
		// skips its fade tween.
		isInitialize = true;
        // The overlay is active but fully transparent, so later fades only have to tween its
        // alpha.
        fadeTexture.gameObject.SetActive(true);
        fadeTexture.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);

		UIUtil.SetActive(m_upInfofmation, false);
		UIUtil.SetActive(m_setListButton, false);

		// 連続回数をマスターから設定
		ConstantNumberTable.ConstantNumberData rollMax = MasterDataAssets.GetConstantNumber("GACHA_ROLL_MAX");
		ConstantNumberTable.ConstantNumberData rollMin = MasterDataAssets.GetConstantNumber("GACHA_ROLL_MIN");
		// A missing constant or a value of 0 or less keeps the defaults, 10 and 10 for normal
		// gachas and 5 and 5 for mini gachas.
		if(rollMax != null && rollMax.Value > 0)
		{
			m_baseContinuityMax = rollMax.Value;
		}
		if(rollMin != null && rollMin.Value > 0)
		{
			m_baseContinuityMin = rollMin.Value;
		}
		rollMax = MasterDataAssets.GetConstantNumber("MINI_GACHA_ROLL_MAX");
		rollMin = MasterDataAssets.GetConstantNumber("MINI_GACHA_ROLL_MIN");
		if(rollMax != null && rollMax.Value > 0)
		{
			m_miniContinuityMax = rollMax.Value;
		}
		if(rollMin != null && rollMin.Value > 0)
		{
			m_miniContinuityMin = rollMin.Value;
		}

		// 武器用のスキルパターン作ったり
		if(m_weaponSkillPattern == null)
		{
			// The common widget is taken as a child of the locator instead of being copied, and is
			// created only once per screen object.
			WidgetSkillPattern patternComponent = (WidgetSkillPattern)UIManager.LoadCommonWidget("WidgetSkillPattern");
			NGUITools.AddChildWithoutInstantiate(m_weaponSkillPatternLocator, patternComponent.gameObject);
			m_weaponSkillPattern = patternComponent;
		}

		/* マスターデータ取得していろいろ設定 */
		m_gachaData = masterDataManager.Instance.gachaData;
		
		// Without gacha data none of the lookups below can work, so the screen leaves for the
		// world map.
		if (m_gachaData == null) {
			UIManager.ChangeScreen ("ScreenWorldMap");
			return;
		}

		// アクションをフリーズ
		GestureManager.Instance.IsOtherUI = false;

		// Top monster lists are sorted before any page index is derived from them.
		m_gachaData.SortGachaTopMonster();

		// 全ガチャ
		gachaIndex = m_gachaData.GetDefaultIndex(GachaData.GachaCategory.Rare, true);

		// Priority: an anniversary-free gacha first, then a mini-free gacha, else the rare
		// default. Writing GachaIndex into data sends the general branch below through its
		// explicit-index path.
		if(m_gachaData.GetCountByGachaType(GachaData.GachaCategory.AnniversaryFree) > 0)
		{
			// アニバーサリーフリーガチャがあるならほかのより優先する
			gachaIndex = m_gachaData.GetDefaultIndex(GachaData.GachaCategory.AnniversaryFree, true);
			if(data == null)
			{
				data = new Dictionary<string, object>();
			}
			data["GachaIndex"] = gachaIndex;
		}
		else if(m_gachaData.GetCountByGachaType(GachaData.GachaCategory.MiniFree) > 0)
		{
			// ミニガチャがあるならほかのより優先する
			gachaIndex = m_gachaData.GetDefaultIndex(GachaData.GachaCategory.MiniFree, true);
			if(data == null)
			{
				data = new Dictionary<string, object>();
			}
			data["GachaIndex"] = gachaIndex;
		}
		
		// From here m_gachaList and gachaType describe the chosen index; this lookup assumes
		// GetDefaultIndex returned an existing key.
		m_gachaList = m_gachaData.gachaLists[gachaIndex];
		gachaType	= m_gachaList.GachaType;

		if(TutorialManager.NeedSecondGacha())
		{
			isSecondGacha = true;
		}
		isCmGacha = false;
		if(TutorialManager.NeedCmGacha())
		{
			isCmGacha = true;
		}

		// Cached once; every lock and unlock path below toggles this collider together with
		// isBtnLock.
		holderCollider	= HolderObject.GetComponent<Collider>();
		gachaMinRare	= 0;
		gachaMaxRare	= 0;

		// Reset before the branches below, each of which may lock to single or multiple plays
		// only.
		m_hideButtonType= HIDE_BUTTON_TYPE.NORMAL;

		// 強制ガチャ情報から表示してきたか
		m_fromForceGachaInfo = UIUtil.GetData<bool>(data, "fromForceGachaInfo", false);

		// 前の画面はガチャ遷移演出だったら
		if(UIManager.PreviousScreen().Equals("ScreenGachaMachine"))
		{
			// Used by _OnOpenedWithoutList to skip the forced information popup after a play.
			m_isBackFromGachaMachine = true;
		}
		else
		{
			m_isBackFromGachaMachine = false;
		}

		// Footer tabs and header member switching are turned off while this screen is shown.
		indicator = UIManager.ShowCommonWindow("WindowIndicator") as WindowIndicator;
		indicator.footer.SwitchFooterTab(false);
		indicator.header.SwitchMembers(false);
		
		// Starting value for the edge detection in Update.
		m_IsHeaderUpdateStatus	= indicator.header.IsUpdateStatus;

		// Exactly one of these modes applies, checked in order: main tutorial, second gacha, CM
		// gacha, mini-free gacha, then the general case.
		if (masterDataManager.Instance.tutorialData.IsTutorial == true)
		{// チュートリアルで強制的に遊ぶガチャあり
			TutorialManager.Instance.Sequence = TutorialManager._SEQ_TUTORIAL._SEQ_GACHA_1;
			TutorialManager.Instance.StopIdle();
			// The tutorial gacha is limited to a single play and OnBack is blocked.
			m_hideButtonType = HIDE_BUTTON_TYPE.ONLY_SINGLE_LOCK;
		}
		else if(isSecondGacha)
		{
			m_hideButtonType = HIDE_BUTTON_TYPE.ONLY_SINGLE_LOCK;
			TutorialOverlayManager TOM = null;
			TOM = UIManager.ShowOverlay ("TutorialOverlay").GetComponent<TutorialOverlayManager> ();
			
			TOM.HideCursors ();

			string cTitle = UIManager.LocalizeTitleKey ("TUTORIAL_GACHA2");
			string cImage = "Battle_Tutorial_GACHA";
			string cMsg   = UIManager.LocalizeKey("TUTORIAL_GACHA2");

			TOM.ShowCommonBoard( cTitle, cImage, cMsg, false, false);
			TOM.OnTap = () => {
				TOM.HideBoard (true);
			};
			indicator.header.TutorialHalt(true);
		}
		else if (isCmGacha)
		{
			// A CM gacha plays the free rare gacha with the multiple button only; if that index is
			// missing or not rare, only an error is logged and the earlier choice stays.
			m_hideButtonType = HIDE_BUTTON_TYPE.ONLY_MULTIPLE_LOCK;
			gachaIndex = m_gachaData.GetDefaultIndexFree(GachaData.GachaCategory.Rare);
			if (m_gachaData.gachaLists.ContainsKey(gachaIndex))
			{
				m_gachaList = m_gachaData.gachaLists[gachaIndex];
				gachaType = m_gachaList.GachaType;
			}
			if (gachaIndex < 0 || gachaType != GachaData.GachaCategory.Rare)
			{
				Debug.LogError("CM Gacha is not found!");
				
			}
			// The explanation board appears only when exactly 20 CM plays remain.
			if (masterDataManager.Instance.remainingCmGachaCnt == 20)
			{
				TutorialOverlayManager TOM = null;
				TOM = UIManager.ShowOverlay ("TutorialOverlay").GetComponent<TutorialOverlayManager> ();
				
				TOM.HideCursors ();
				
				string cImage = "Battle_Tutorial_GACHA_20";
				string cTitle = string.Empty;
				string cMsg = string.Empty;
				
				// The board text depends on which special theme the gacha is; if it matches
				// neither, the title and message stay empty.
				if (m_gachaList.GachaThemeId == masterDataManager.Instance.tutorialGiantGachaId)
				{
					if (masterDataManager.Instance.missionCmBalloonStageId == 3)
					{
						cTitle  = UIManager.LocalizeTitleKey("CM_GACHA_BIND_TUTORIAL_TARGET3");
						cMsg    = UIManager.LocalizeKey("CM_GACHA_BIND_TUTORIAL_TARGET3");
					}
					else
					{
						cTitle  = UIManager.LocalizeTitleKey("CM_GACHA_BIND_TUTORIAL");
						cMsg    = UIManager.LocalizeKey("CM_GACHA_BIND_TUTORIAL");
					}
				}
				else if (m_gachaList.GachaThemeId == masterDataManager.Instance.comebackGiantGachaId)
				{
					cTitle  = UIManager.LocalizeTitleKey("WELCOME_BACK_GACHA_BIND");
					cMsg    = UIManager.LocalizeKey("WELCOME_BACK_GACHA_BIND");
				}
				TOM.ShowCommonBoard( cTitle, cImage, cMsg, false, false);
				TOM.OnTap = () => {
					TOM.HideBoard (true);
				};
				
			}
			indicator.header.TutorialHalt(true);
		}
		else if(gachaType == GachaData.GachaCategory.MiniFree)
		{
			// 初回はミニガチャの説明を表示する
			int iMiniFreeGachaFlag = ElestPrefs.GetInt("MINIGACHA_DISP");
			// Shown only the first time: the preference is written and saved before the board
			// appears.
			if (iMiniFreeGachaFlag == 0)
			{
				ElestPrefs.SetData("MINIGACHA_DISP", 1);
				ElestPrefs.Save();

				TutorialOverlayManager TOM = null;
				TOM = UIManager.ShowOverlay ("TutorialOverlay").GetComponent<TutorialOverlayManager> ();
				
				TOM.HideCursors ();
				
				string cTitle = UIManager.LocalizeTitleKey ("TUTORIAL_GACHA_MINIGACHA");
				string cImage = "Battle_Tutorial_GACHA_MINIGACHA";
				string cMsg   = UIManager.LocalizeKey("TUTORIAL_GACHA_MINIGACHA");

				TOM.ShowCommonBoard( cTitle, cImage, cMsg, false, false);
				TOM.OnTap = () => {
					TOM.HideBoard (true);
				};
			}
			
			m_hideButtonType = HIDE_BUTTON_TYPE.ONLY_MULTIPLE_LOCK;
			indicator.header.TutorialHalt(true);
		}
		else
		{
			// 強制がちゃやったら一回だけ見せる
			if(m_gachaList.IsSetting( GachaList.GachaSettings.IS_MOVIE_GACHA )
			   && (m_gachaList.IsSetting( GachaList.GachaSettings.IS_FORCE_GACHA ) || m_fromForceGachaInfo)
			   && ElestPrefs.GetInt("MOVIE_GACHA_DISP") <= 0)
			{
				// The movie gacha explanation runs once when the gacha is a movie gacha that is
				// forced, or opened from forced info, and the preference is not set; this path
				// skips all GachaIndex handling.
				StartCoroutine(ShowMovieGachaSubTutorial());
			}

			// すでにインデックス情報持っている場合
			else if (data != null && data.ContainsKey("GachaIndex")) {

				// Any incoming index replaces the default; one that no longer exists falls back to
				// the rare default and opens the selection modal.
				gachaIndex = (int)data["GachaIndex"];
				
				if(!m_gachaData.gachaLists.ContainsKey(gachaIndex))
				{
					// 取得出来ない場合は最初にする
					gachaIndex = m_gachaData.GetDefaultIndex(GachaData.GachaCategory.Rare, true);
					m_gachaList = m_gachaData.gachaLists[gachaIndex];
					gachaType = m_gachaList.GachaType;
					StartCoroutine(OpenSelect());
				}
				else
				{
					m_gachaList = m_gachaData.gachaLists[gachaIndex];
					gachaType	= m_gachaList.GachaType;
				}
				
				m_hideButtonType = HIDE_BUTTON_TYPE.NORMAL;
				
				// 一回ガチャは単発は選択させない
				if (m_gachaData.gachaLists[gachaIndex].Free > 0 && m_gachaData.gachaLists[gachaIndex].Price == 0)
				{
					// A gacha with free plays left and price 0 is locked to the multiple button
					// only.
					m_hideButtonType = HIDE_BUTTON_TYPE.ONLY_SINGLE_LOCK;
				}
				
				// 特別な演出無いとき
				if (m_gachaData.GetForceGachaIndex() < 0
					&& gachaType != GachaData.GachaCategory.Ticket
					&& !m_gachaData.gachaLists[gachaIndex].IsSetting( GachaList.GachaSettings.IS_MOVIE_GACHA))
				{
					// ガチャといえば、引換券かなぁ
					if (masterDataManager.Instance.gachaData.m_gachaBonusList.Count > 0)
					{
						// Popups run only when no forced gacha exists and the gacha is neither a
						// ticket nor a movie gacha. At most one starts, in this order: bonus
						// items, gacha merchant, crystal merchant, linked information, friend
						// invite.
						StartCoroutine(WaiteGatItemOpen(0.1f));
					}
					else if (masterDataManager.Instance.secretGachaMerchantInfo != null)
					{
						if (masterDataManager.Instance.secretGachaMerchantInfo.MerchantShopType == 
						    MerchantData.MERCHANT_TYPE.FUJIWARA_NORMAL_MERCHANT || 
						    masterDataManager.Instance.secretGachaMerchantInfo.MerchantShopType == 
						    MerchantData.MERCHANT_TYPE.FUJIWARA_SP_MERCHANT)
						{
							// Crystal merchant data is cleared here so it does not also open on
							// this visit.
							masterDataManager.Instance.clearSecretCrystalFujiwaraMerchantInfo();
							masterDataManager.Instance.clearSecretCrystalFujiwaraMerchantResumeInfo();
							// Input is locked before the delayed coroutine so nothing can be
							// tapped during the 0.1 second wait.
							isBtnLock = true;
							holderCollider.enabled = false;
							StartCoroutine(merchantGachaOpen(0.1f));
						}
					}
					else if (masterDataManager.Instance.secretCrystalFujiwaraMerchantInfo != null &&
					         masterDataManager.Instance.secretCrystalFujiwaraMerchantInfo.ItemList != null &&
					         masterDataManager.Instance.secretCrystalFujiwaraMerchantInfo.ItemList.Count > 0)
					{
						isBtnLock = true;
						holderCollider.enabled = false;
						StartCoroutine(merchantCrystalOpen(0.1f));
					}
					else if(data.ContainsKey("InfomaationId"))
					{
						// The key spelling must match what callers put into data.
						StartCoroutine(OpenInfo((int)data["InfomaationId"]));
					}
					// たまには招待も表示する
					else if(gachaType == GachaData.GachaCategory.Nomal
					        || gachaType == GachaData.GachaCategory.NormalFree)
					{
						// The invite opens only when the shared flag is set and the caller passed
						// ShowInvite as true; OnFriendInvite clears the flag.
						if(masterDataManager.Instance.IsShowInvite
						   && data.ContainsKey("ShowInvite") && (bool)data["ShowInvite"])
						{
							// 招待の表示する
							StartCoroutine(OpenFriendInvite());
						}
					}
				}
				
				// An anniversary-free gacha must be picked explicitly, so the selection modal
				// opens; any other gacha goes on to the forced information check.
				if (m_gachaData.gachaLists[gachaIndex].GachaType == GachaData.GachaCategory.AnniversaryFree)
				{
					// 明示的にガチャ選択しないとダメ
					StartCoroutine(OpenSelect());
				}
				else
				{
					// 強制ウィンドウとかが出る場合があるので、それがでる画面に照会する
					OnOpenedWithoutList();
				}
			}
			else {
				// Without an index the selection modal opens with input locked; SelectGacha
				// releases the lock when the modal returns.
				isBtnLock = true;
				holderCollider.enabled = false;
				if(!m_gachaData.gachaLists.ContainsKey(gachaIndex))
				{
					// 取得出来ない場合は最初にする
					gachaIndex = m_gachaData.GetDefaultIndex(GachaData.GachaCategory.Rare, true);
				}
				StartCoroutine( OpenSelect() );
			}
		}
		
		// Final guard after all branches: an index still missing from gachaLists leaves for the
		// world map.
		if (!m_gachaData.gachaLists.ContainsKey(gachaIndex)) {
			UIManager.ChangeScreen("ScreenWorldMap");
			return;
		}
		
		// The three carousel widgets are created once here and only refilled afterwards.
		LoadPicupMonster();
		
		// 背景画像、BGM、花火のパーティクルとかの生成
		if(m_gachaData.gachaLists[gachaIndex].BGM.bgmId > 0)
		{
			// A BGM id above 0 plays that track with its loop and start points; otherwise the
			// gacha BGM type plays with id -1.
			GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_GACHA, m_gachaData.gachaLists[gachaIndex].BGM.bgmId, m_gachaData.gachaLists[gachaIndex].BGM.loop, m_gachaData.gachaLists[gachaIndex].BGM.start, true, true);
		}
		else
		{
			GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_GACHA, -1, 0.0f, 0.0f, true, true);
		}
		
		
		// 全ガチャページインジケータとか
		foreach (var key  in m_gachaData.gachaLists.Keys) {
			// Every gacha starts at slot 0 and page 0 with its own indicator; only the current
			// gacha's indicator is shown, and none is shown for a gacha with one monster or fewer.
			CurrentIndex[key] = 0;
			PageIndex[key]	  = 0;
			LoadPartyIndicator (key);
			
			if(indicatorObject.ContainsKey(key))
			{
				indicatorObject[key].SetActive (key == gachaIndex);
				// 梯子が１つならいらない
				if (m_gachaData.gcachaTopMonsterList [key].Count <= 1) 
				{
					indicatorObject[key].SetActive (false);
				}
			}
		}

		// ガチャ初期検出演出
		foreach (ParticleSystem effect in effects) {
			// Particles start here; SetupSummonHead may stop them again for normal gachas.
			effect.Play ();
		}
		
		// This also reaches FadeOut, which clears isBtnLock and enables the collider even on paths
		// that just locked them.
		SwitchingGacha(gachaIndex);
		
		m_isTweenFinish = true;
		// Only the open animation plays on first show, since nothing was open to close.
		StartCoroutine (PlayScrollAnimation (false, true));

		// ハローエフェクトをを検出
		ShowHaloEffect ();

		// レアリティレインボーモンスターアニメを初期状態に
		PlayDisableRareRainbowMonsterAnim();

		// The screen stays LOADING until one frame has ended.
		m_state = UIBase.UIState.LOADING;
		StartCoroutine( _WaitToFadeIn() );

		Singleton<ChatManager>.Instance.ShowOverlayChat (null, null);
		isInitialize = false;
	}

	// モーダル出すなどして、さいしょからリスト表示しないものの戻ってきたとき
	private void OnOpenedWithoutList()
	{
		// Deferred as a coroutine so it can wait for any running fade.
		StartCoroutine(_OnOpenedWithoutList());
	}

	/// <summary>
	/// Shows the gacha's forced information once. It is skipped when the screen was opened from
	/// that same information or after returning from the machine screen, and the server is told it
	/// was opened.
	/// </summary>
	private IEnumerator _OnOpenedWithoutList()
	{
		// フェードが終わるまで待機
		while(isFade)
		{
			yield return new WaitForEndOfFrame();
		}
		
		
		// Read from the screen data given to Initialize, -1 when absent.
		int fromInformationId = UIUtil.GetData<int>(m_data, "informationId", -1);
		// 強制ガチャ確認からきた
		if(fromInformationId == m_gachaList.ForcePopInfoId)
		{
			yield break;
		}

		// お知らせを強制で出す
		if(!m_isBackFromGachaMachine
		   && m_gachaList.ForcePopInfoId >= 0)
		{
			for(int i = 0;i < masterDataManager.Instance.userEtcData.informationListItems.Length;++ i)
			{
				if(masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == m_gachaList.ForcePopInfoId)
				{
					Dictionary<string, object> param = new Dictionary<string, object>();
					param.Add("index", i);
					param.Add("noDelay", true);
					
					UIManager.ShowModal ("PopupNewsInfo", param, UnLockButton, false);
					
					// 表示したことを通知する
					isBtnLock = true;
					APIAccessParameter apiParam = new APIAccessParameter();
					apiParam.m_nInformationId = m_gachaList.ForcePopInfoId;
					apiParam.m_nGachaThemeId = m_gachaList.GachaThemeId;
					APIAgent.Instance.Access(APIAccessId.ID.GACHA_FORCE_INFO_OPEN, this, "SuccessInfoOpen", "FailInfoOpen",apiParam, false);
					
					// 一回しか出さない
					m_gachaList.ForcePopInfoId = -1;
					
					break;
				}
			}
		}
	}

	/// <summary>
	/// Named success and failure callbacks for the information-opened request; nothing else needs
	/// doing on either outcome.
	/// </summary>
	private void SuccessInfoOpen()
	{
	}
	
	private void FailInfoOpen()
	{
	}
	
	// フェードが終わるまで待機する
	private IEnumerator _WaitToFadeIn()
	{
		// Switches the screen to READY after one frame.
		yield return new WaitForEndOfFrame();
		m_state = UIBase.UIState.READY;
	}


	// ガチャのピックアップモンスター達の生成
	private void LoadPicupMonster() {									  
		// The common widget is used as a template: three copies are added under Centainer and the
		// template is destroyed afterwards.
		UIBase uiBase = UIManager.LoadCommonWidget("WidgetGachaTopMonster" );
		
		// Prefabの読み込みと生成を行う
		var prefab = uiBase.gameObject;
		
		if (prefab != null)
		{
			for (int i = 0; i < 3; i++) {											// パーツの３作る
				var widget = NGUITools.AddChild(Centainer, prefab);					// モンスター入れる親
				widget.name = "PicupMonster" + (i + 1);
				// i = 0 goes to x 0, i = 1 to x +1200 and i = 2 to x -1200, matching the slots
				// SetUpPicupMonster assigns when the centre index is 0.
				if (i+1 < 3)
				{
					Util.SetLocalX(widget.transform, i * PARTYSIZE);				// モンスターの位置を調整
				}
				else
				{
					Util.SetLocalX(widget.transform, -1 * PARTYSIZE);				// モンスターの位置を調整
				}

				WidgetGachaTopMonster widgetGachaTopMonster = widget.GetComponent<WidgetGachaTopMonster>();
				picupMonsterList.Add(widgetGachaTopMonster);
				// Each widget's info button calls InfoCallback, which acts on whichever widget is
				// centred.
				widgetGachaTopMonster.SetUp(InfoCallback);
			}

			GameObject.Destroy(prefab);
		}
	}
	
	// ガチャのピックアップモンスター達のセットアップ
	private void SetUpPicupMonster() {
		// With no top monsters the whole monster area is hidden and nothing else is filled.
		if( !m_gachaData.gcachaTopMonsterList.ContainsKey(gachaIndex)
			|| m_gachaData.gcachaTopMonsterList[gachaIndex].Count <= 0	// モンスターリスト空っぽ対策		
		){
			m_monsterStatusObject.SetActive(false);
			Centainer.SetActive(false);
			return;
		}
		
		m_monsterStatusObject.SetActive(true);
		Centainer.SetActive(true);
		
		if(!CurrentIndex.ContainsKey(gachaIndex))
		{
			return;
		}

		// The centre widget shows page p, the widget at (centre + 1) % 3 sits on the right with
		// page p + 1, and the one at (centre + 2) % 3 sits on the left with page p - 1, each
		// wrapped. Example: 4 monsters, p 0, centre 1: widget 1 shows page 0, widget 2 page 1 and
		// widget 0 page 3.
		int nowPos   = CurrentIndex[gachaIndex];		// 3つモンスターがあるうち中央が自分	
		int prePage  = PageIndex [gachaIndex];			// 今、自分が中央に来ているモンスターのページ
		int maxPage  = m_gachaData.gcachaTopMonsterList[gachaIndex].Count;
		
		for (int i = 0; i < picupMonsterList.Count; i++) {
			int wCount = prePage;
			if (i == nowPos) {												// 中央にいる場合
				picupMonsterList[i].localPosition = new Vector3 (0, 0, 0);			// local座標の中央座標入れる
			} else if (i == (nowPos + 1) % picupMonsterList.Count) {		// 右側
				picupMonsterList[i].localPosition = new Vector3 (PARTYSIZE, 0, 0);		// local座標の右座標入れる
				wCount = Mathf.Abs ((PageIndex [gachaIndex] + 1) % maxPage);		// ページ番号センターの次を入れる
			} else if (i == (nowPos + 2) % picupMonsterList.Count) {		// 左側
				picupMonsterList[i].localPosition = new Vector3 (-1 * PARTYSIZE, 0, 0);		// local座標の左座標入れる
				wCount = prePage - 1;											// ページ番号センターの前を入れる
				// The page before 0 wraps to the end: -1 with 4 monsters becomes 3.
				if (wCount < 0) {
					do {
						wCount = maxPage + wCount;
					} while (wCount < 0);
				}
			}
			
			// The final modulo also covers lists shorter than three: with 2 monsters and p 1, the
			// right widget gets (1 + 1) % 2 = 0.
			wCount = wCount % maxPage;
			picupMonsterList[i].MonsterNumber	= m_gachaData.gcachaTopMonsterList[gachaIndex][wCount].monsterId;
			picupMonsterList[i].gachaTopMonster = m_gachaData.gcachaTopMonsterList[gachaIndex][wCount];
			picupMonsterList[i].PageNumber		= wCount;
			// Monster data setup receives false for collaboration gachas and true otherwise.
			picupMonsterList[i].SetUpMonsterData(!(gachaType == GachaData.GachaCategory.Collaboration));
		}

		// The previous rarity is reset so the first rarity comparison after a switch starts from
		// 0.
		m_prevMonsterRare = 0;
		m_nowGachaTopMonster = picupMonsterList[CurrentIndex[gachaIndex]].gachaTopMonster;
		if(m_nowGachaTopMonster != null)
		{
			m_nowMonsterRare = m_nowGachaTopMonster.GetRarity();
			if( m_nowGachaTopMonster.setAssetList != null
			   && m_nowGachaTopMonster.setAssetList.Count > 0
			)
			{ 
				UIUtil.SetActive( m_setListButton, true );
			}
			else
			{ 
				UIUtil.SetActive( m_setListButton, false );
			}
		}
	}

	// モンスターインジケータの設定
	private void LoadPartyIndicator(int id) {
		// A new indicator is loaded on each call and stored under the gacha index. It is parented,
		// placed and registered in indicatorObject only when the gacha has monsters, so later
		// visibility toggles skip empty gachas.
		int wInit = 0;
		UIBase uiBase = UIManager.LoadCommonWidget("PartyIndicator");
		partyIndicator [id] = uiBase.GetComponent<PageIndicator> ();
		if (m_gachaData.gcachaTopMonsterList [id].Count > 0) {									// モンスターがいるか
			// One dot per top monster in the gacha.
			partyIndicator [id].BuildIndicator (m_gachaData.gcachaTopMonsterList [id].Count, 3, true);	// インジケータ作成
			// Moved to the blur layer before being parented under this screen.
			UIUtil.RecursiveLayerChange (uiBase.gameObject.transform, UIManager.LayerBlur);
			NGUITools.AddChildWithoutInstantiate (this.gameObject, uiBase.gameObject);			// インジケータ入れる親
			partyIndicator [id].AdjustPosition (PartyIndicatorPosition.x, PartyIndicatorPosition.y);						// 位置調整
			partyIndicator [id].UpdateIndicator (wInit);										// indicatorの更新
			
			indicatorObject[id] = partyIndicator [id].gameObject;
		} else {
			Debug.LogWarning ("!!! monsterList zero gachaId:" + id);
		}
	}


	/// <summary>
	/// モンスターアイテムの設定
	/// </summary>
	/// <param name="topMonster"></param>
	private void SetupMonster(GachaTopMonster topMonster)
	{
		// If the monster master is missing, only an error is logged and the previous item's
		// display stays.
		monsterMasterData monsterM	= masterDataManager.Instance.getMonsterMasterData(topMonster.monsterId);
		
		if( monsterM == null )
		{
			Debug.LogError("monsterId:" + topMonster.monsterId);
			return;
		}
		
		m_weaponStatusObject.SetActive(false);		// 非表示にしておく

		// Monsters use the shorter status frame; SetupWeapon sets the taller one.
		m_statusFrameBg.height = FRAME_HEIGHT_MONSTER;

		//レアリティスプライト
		UIUtil.UISprite_SetSprite( rarityNumSprite, "gacha_rarity_" + monsterM.Rare ); // Rare1～5が存在している
		
		// ガチャの色切り替え
		UIUtil.SetActive(m_gachaBox, false);
		// Monsters use the ball, so both boxes are hidden. When the texture lists cover the
		// rarity, rarity 6 or more uses the rainbow ball and lower rarities the normal one; for
		// example rarity 4 reads entry 3. Otherwise the balls keep their previous state.
		UIUtil.SetActive(m_gachaBoxRareRainbow, false);
		if( gachaBallSpritesFront.Count > monsterM.Rare - 1
			&& gachaBallSpritesBack.Count > monsterM.Rare - 1
		  )
		{
			if(monsterM.Rare >= RARITY_RARE_RAINBOW)
			{
				UIUtil.SetActive(m_gachaBall, false);
				UIUtil.SetActive(m_gachaBallRareRainbow, true);
				UIUtil.UITexture_SetTexture(m_gachaBallFrontRareRainbow, gachaBallSpritesFront[monsterM.Rare - 1] );
				UIUtil.UITexture_SetTexture(m_gachaBallBackRareRainbow, gachaBallSpritesBack[monsterM.Rare - 1] );
			}
			else
			{
				UIUtil.SetActive(m_gachaBall, true);
				UIUtil.SetActive(m_gachaBallRareRainbow, false);
				UIUtil.UITexture_SetTexture(m_gachaBallFront, gachaBallSpritesFront[monsterM.Rare - 1] );
				UIUtil.UITexture_SetTexture(m_gachaBallBack, gachaBallSpritesBack[monsterM.Rare - 1] );
			}
		}

		// モンスター性別アイコン
		m_genderIcon.gameObject.SetActive(true);
		// Monsters show the gender icon; the text form stays hidden.
		m_genderName.gameObject.SetActive(false);
		UIUtil.UISprite_SetSprite( m_genderIcon, MonsterManager.GetGenderIconName(monsterM.Gender));
		
		// モンスタークリスタル限定
		if (topMonster.limitType == 2)
		{
			// limitType 2 marks a crystal-limited item; SetPickUp also hides the rainbow icon for
			// it.
			m_crystalMonster.SetActive(true);
		}
		else
		{
			m_crystalMonster.SetActive(false);
		}
		
		// PICKUPアイコン
		GachaTopMonster wGachaMonsterPlease = m_gachaData.GetGachaTopMonster( gachaIndex, topMonster.monsterId  ,topMonster.assetCategory );
		// Pickup status comes from the gacha's own entry for this item; if none is found, the
		// icons keep their previous state.
		if( wGachaMonsterPlease != null )
		{
			SetPickUp( wGachaMonsterPlease.pickup, monsterM.Rare, topMonster.limitType );
		}
		
		// モンスター情報
		V_MONSTERNAME.text 	= monsterM.MonsterName; 							// モンスター名
		V_MONSTERNAME1.text = monsterM.MonsterName; 							// モンスター名1
		
		// Tribe and species labels are hidden for both monsters and weapons.
		T_Tribe.gameObject.SetActive(false);
		T_Species.gameObject.SetActive(false);
		
		// ステータス枠設定
		if (m_nowMonsterRare >= RARITY_RARE_RAINBOW)
		{
			// The frame follows m_nowMonsterRare, the centre item's rarity, not the monster passed
			// in.
			UIUtil.SetActive(m_statusFrame, false);
			UIUtil.SetActive(m_statusFrameRareRainbow, true);
		}
		else
		{
			UIUtil.SetActive(m_statusFrame, true);
			UIUtil.SetActive(m_statusFrameRareRainbow, false);
		}
		
		// モンスターとか属性とか
		tribe.gameObject.SetActive(true);
		attribut.gameObject.SetActive(true);
		m_subAttribute.gameObject.SetActive(true);
		m_wpnAttribute.gameObject.SetActive(false);
		
		// Monsters show tribe, main and sub attribute; the weapon attribute icon is hidden.
		MonsterManager.SetTribeTexture( monsterM.Tribe , tribe );		// 種族
		MonsterManager.SetAttributeSprite(monsterM.Attribute, attribut, monsterM.AttributeSub, m_subAttribute );	// 属性
		
		// 季節型モンスター(季節型かつ通常モンスターのみ表示)
		bool isSeasonal = (wGachaMonsterPlease != null) && wGachaMonsterPlease.IsSeasonal;
		// The seasonal banner button appears only when the gacha's entry marks the item as
		// seasonal.
		if(isSeasonal)
		{
			UIUtil.SetActive(m_SeasonalButton, true);
			if(m_SeasonalTexture != null)
			{
				m_SeasonalTexture.mainTexture = SeasonalBanner;
			}
		}
		else
		{
			UIUtil.SetActive(m_SeasonalButton, false);
		}
	}
	
	/// <summary>
	/// 武器アイテムの設定
	/// </summary>
	/// <param name="topMonster"></param>
	private void SetupWeapon(GachaTopMonster topMonster)
	{
		// If the weapon master is missing, only an error is logged and the previous item's display
		// stays.
		WeaponMasterCache weaponM = Singleton<WeaponManager>.Instance.GetWeaponMaster(topMonster.monsterId);
		
		if( weaponM == null )
		{
			Debug.LogError("no such weapon:"+topMonster.monsterId);
			return;
		}

		// The weapon panel shows the skill pattern, description and icon filled below.
		m_weaponStatusObject.SetActive(true);

		m_statusFrameBg.height = FRAME_HEIGHT_WEAPON;
		
		//レアリティスプライト
		UIUtil.UISprite_SetSprite( rarityNumSprite, "gacha_rarity_" + weaponM.Rarity ); // Rare1～5が存在している
		
		// ガチャの色切り替え
		UIUtil.SetActive(m_gachaBall, false);
		UIUtil.SetActive(m_gachaBallRareRainbow, false);
		// Weapons use the box, so both balls are hidden; the rainbow box is chosen at rarity 6 or
		// more, and face textures are read only when all three lists cover the rarity.
		if( gachaBoxSpritesLeft.Count > weaponM.Rarity - 1
			&& gachaBoxSpritesRight.Count > weaponM.Rarity - 1
			&& gachaBoxSpritesTop.Count > weaponM.Rarity - 1 )
		{
			if(weaponM.Rarity >= RARITY_RARE_RAINBOW)
			{
				UIUtil.SetActive(m_gachaBox, false);
				UIUtil.SetActive(m_gachaBoxRareRainbow, true);
				UIUtil.UITexture_SetTexture(m_gachaBoxLeftRareRainbow, gachaBoxSpritesLeft[weaponM.Rarity - 1] );
				UIUtil.UITexture_SetTexture(m_gachaBoxRightRareRainbow, gachaBoxSpritesRight[weaponM.Rarity - 1] );
				UIUtil.UITexture_SetTexture(m_gachaBoxTopRareRainbow, gachaBoxSpritesTop[weaponM.Rarity - 1] );
			}
			else
			{
				UIUtil.SetActive(m_gachaBox, true);
				UIUtil.SetActive(m_gachaBoxRareRainbow, false);
				UIUtil.UITexture_SetTexture(m_gachaBoxLeft, gachaBoxSpritesLeft[weaponM.Rarity - 1] );
				UIUtil.UITexture_SetTexture(m_gachaBoxRight, gachaBoxSpritesRight[weaponM.Rarity - 1] );
				UIUtil.UITexture_SetTexture(m_gachaBoxTop, gachaBoxSpritesTop[weaponM.Rarity - 1] );
			}
		}
		
		// モンスター性別アイコン
		m_genderIcon.gameObject.SetActive(false);	// ないよ
		// Weapons have no gender, so both gender displays are hidden.
		m_genderName.gameObject.SetActive(false);
		
		// モンスタークリスタル限定
		if (topMonster.limitType == 2)
		{
			m_crystalMonster.SetActive(true);
		}
		else
		{
			m_crystalMonster.SetActive(false);
		}
		
		// PICKUPアイコン
		GachaTopMonster wGachaMonsterPlease = m_gachaData.GetGachaTopMonster( gachaIndex, topMonster.monsterId  ,topMonster.assetCategory );
		if( wGachaMonsterPlease != null )
		{
			SetPickUp( wGachaMonsterPlease.pickup, weaponM.Rarity, topMonster.limitType );
		}
		
		T_Tribe.gameObject.SetActive(false);
		T_Species.gameObject.SetActive(false);

		// ステータス枠設定
		if (m_nowMonsterRare >= RARITY_RARE_RAINBOW)
		{
			UIUtil.SetActive(m_statusFrame, false);
			UIUtil.SetActive(m_statusFrameRareRainbow, true);
		}
		else
		{
			UIUtil.SetActive(m_statusFrame, true);
			UIUtil.SetActive(m_statusFrameRareRainbow, false);
		}
		
		// モンスターとか属性とか
		tribe.gameObject.SetActive(false);
		attribut.gameObject.SetActive(false);
		m_subAttribute.gameObject.SetActive(false);
		// Only the weapon attribute icon is shown; tribe and monster attributes are hidden.
		m_wpnAttribute.gameObject.SetActive(true);
		
		MonsterManager.SetAttributeSprite(weaponM.Attribute, m_wpnAttribute, 0 );	// 属性		

		// スキルレベル付きのスキル情報で生成
		WeaponGrowthMasterCache weaponGrowthM = Singleton<WeaponManager>.Instance.GetWeaponGrowthMasterLast(weaponM.WpnId);

		// 武器名
		if(weaponGrowthM != null)
		{
			// Name and skill come from the last growth stage; if it is missing, the name and skill
			// fields keep the previous item's values.
			V_MONSTERNAME.text 	= weaponGrowthM.WpnName; 							// モンスター名
			V_MONSTERNAME1.text = V_MONSTERNAME.text; 								// モンスター名1

			// 最大or留まり所スキルレベル指定
			WeaponActionSkillMasterCache skillM = weaponGrowthM.SkillMaster;
			// The skill pattern is set from that growth stage's skill master.
			m_weaponSkillPattern.SetSkillPatternForWeapon(skillM, true);
			m_weaponSkillDescLbl.text = skillM.Description;
			WeaponManager.SetSkillIconTexture(skillM, m_weaponSkillIcon, m_weaponSkillIconText);
		}
		
		//------------------------------
		// 季節型モンスター(季節型かつ通常モンスターのみ表示)
		//------------------------------
		UIUtil.SetActive(m_SeasonalButton, false);

	}

	/// <summary>
	/// 装備しちゃうよなやつ
	/// </summary>
	/// <param name="topMonster"></param>
	private void SetupTopItem(GachaTopMonster topMonster)
	{
		// Fills the status panel for the centre item, routing monsters and weapons to their own
		// setup; other categories only refresh the shared parts below.
		DebugEx.Assert(topMonster != null, "topMonsterがnull");
		if(topMonster == null)
		{
			return;
		}
		
		if(topMonster.assetCategory == AssetData.CATEGORY.MONSTER)
		{
			SetupMonster(topMonster);
		}
		else if(topMonster.assetCategory == AssetData.CATEGORY.WEAPON)
		{
			SetupWeapon(topMonster);
		}


		// セットリストボタン更新
		if( topMonster.setAssetList != null
		   && topMonster.setAssetList.Count > 0
		)
		{ 
			// The set list button appears only when the item carries a non-empty set list.
			UIUtil.SetActive( m_setListButton, true );
		}
		else
		{ 
			UIUtil.SetActive( m_setListButton, false );
		}

		
		// マーキー設定
		if(m_gachaData.gachaLists[gachaIndex].IsSetting( GachaList.GachaSettings.IS_MARQUEE ) 
		   && topMonster.marqueeData != null && topMonster.marqueeData.MarqueeMessages != null)
		{
			// Only the first marquee message is used. Type 1 fills the first brother layout, type
			// 2 the second with a name frame, types 3 and 4 the ranker layout with a title icon;
			// any other type hides the marquee.
			m_marqueeObject.SetActive(true);
			m_brotherHave01Object.SetActive(false);
			m_brotherHave02Object.SetActive(false);
			m_topRankerHaveObject.SetActive(false);
			
			MarqueeMessage[] marqueeMessages = topMonster.marqueeData.MarqueeMessages;
			if(marqueeMessages != null && marqueeMessages[0] != null)
			{
				if(marqueeMessages[0].MarqueeObjectList.Count > 0)
				{
					int marqueeObjectIndex = 0;
					if(marqueeMessages[0].marqueeType == 1)
					{
						m_brotherHave01Object.SetActive(true);
						foreach(MarqueeObject marqueeObject in marqueeMessages[0].MarqueeObjectList)
						{
							// The label index advances only when a label is written, so each text
							// goes to the next free label in order.
							if(marqueeObjectIndex < m_marqueeBrotherHave01Labels.Length && m_marqueeBrotherHave01Labels[marqueeObjectIndex] != null)
							{
								m_marqueeBrotherHave01Labels[marqueeObjectIndex].text = marqueeObject.Text;
								marqueeObjectIndex++;
							}
						}
					}
					else if(marqueeMessages[0].marqueeType == 2)
					{
						m_brotherHave02Object.SetActive(true);
						foreach(MarqueeObject marqueeObject in marqueeMessages[0].MarqueeObjectList)
						{
							if(marqueeObjectIndex < m_marqueeBrotherHave02Labels.Length && m_marqueeBrotherHave02Labels[marqueeObjectIndex] != null)
							{
								m_marqueeBrotherHave02Labels[marqueeObjectIndex].text = marqueeObject.Text;
								marqueeObjectIndex++;
							}
							// For name entries, a positive FrameId sets the name frame sprite and
							// 0 or less hides the frame.
							if(marqueeObject.IsName)
							{
								if(marqueeObject.FrameId > 0)
								{
									m_marqueeBrotherFrame.spriteName = UserFrame.GetNameFrameSprite(marqueeObject.FrameId);
								}
								else
								{
									m_marqueeBrotherFrame.gameObject.SetActive(false);
								}
								
							}
						}
					}
					else if(marqueeMessages[0].marqueeType == 3 || marqueeMessages[0].marqueeType == 4)
					{
						m_topRankerHaveObject.SetActive(true);
						// A positive title id sets both title icons; otherwise both are hidden.
						if(marqueeMessages[0].titleId > 0)
						{
							UserTitle.SetupTitle(null, m_marqueeIcon, m_marqueeSubIcon, marqueeMessages[0].titleId);
						}
						else
						{
							m_marqueeSubIcon.gameObject.SetActive(false);
							m_marqueeIcon.gameObject.SetActive(false);
						}
						foreach(MarqueeObject marqueeObject in marqueeMessages[0].MarqueeObjectList)
						{
							if(marqueeObjectIndex < m_marqueeTopRankerHaveLabels.Length && m_marqueeTopRankerHaveLabels[marqueeObjectIndex] != null)
							{
								m_marqueeTopRankerHaveLabels[marqueeObjectIndex].text = marqueeObject.Text;
								marqueeObjectIndex++;
							}
							if(marqueeObject.IsName)
							{
								if(marqueeObject.FrameId > 0)
								{
									m_marqueeFrame.spriteName = UserFrame.GetNameFrameSprite(marqueeObject.FrameId);
								}
								else
								{
									m_marqueeFrame.gameObject.SetActive(false);
								}
								
							}
						}
					}
					else
					{
						m_marqueeObject.SetActive(false);
					}
				}
			}
		}
		else
		{
			m_marqueeObject.SetActive(false);
		}

		// vs表示は全ガチャでやるよー
		monsterMasterData vsMonsterM = masterDataManager.Instance.getMonsterMasterData(topMonster.vsMonsterId);
		// The vs panel shows when the vs monster's master exists; if its icon cannot be set the
		// panel is hidden, though its labels are still written.
		if(vsMonsterM != null)
		{
			// アイコン設定
			recommendObject.SetActive(true);
			if(!MonsterManager.SetMonsterIconTexture( vsMonsterM.MonsterId, vsEnemyIcon ))
			{
				recommendObject.SetActive(false);
				// アイコン設定しくった無表示でいい
			}
			// テキストラベル設定
			vsEnemyArea.text = topMonster.areaName;
			vsEnemyName.text = vsMonsterM.MonsterName;

		}
		else
		{
			recommendObject.SetActive(false);
		}
		
		// 情報ボタンなどの設定
		pickUpMonsterMovieUrl = string.Empty;
		// The three info elements are hidden first, then each is shown only when its text or URL
		// is non-empty.
		gachaPickUpMonsterJobText1Object.SetActive(false);
		gachaPickUpMonsterJobText2Object.SetActive(false);
		gachaPickUpMonsterJobMovieButtonObject.SetActive(false);
		if(topMonster.skillDescription1 != null && topMonster.skillDescription1.Length > 0)
		{
			gachaPickUpMonsterJobText1Label1.text = topMonster.skillDescription1;
			gachaPickUpMonsterJobText1Label2.text = topMonster.skillDescription1;
			gachaPickUpMonsterJobText1Label1.applyGradient = false;
			// Colour codes map through getDescriptionTextColor: 1 white, 2 red, 3 blue, 4 green, 5
			// gold, anything else pink.
			gachaPickUpMonsterJobText1Label1.color = getDescriptionTextColor(topMonster.skillDescriptionColor1);
			gachaPickUpMonsterJobText1Object.SetActive(true);
		}
		if(topMonster.skillDescription2 != null && topMonster.skillDescription2.Length > 0)
		{
			gachaPickUpMonsterJobText2Label1.text = topMonster.skillDescription2;
			gachaPickUpMonsterJobText2Label2.text = topMonster.skillDescription2;
			gachaPickUpMonsterJobText2Label1.applyGradient = false;
			gachaPickUpMonsterJobText2Label1.color = getDescriptionTextColor(topMonster.skillDescriptionColor2);
			gachaPickUpMonsterJobText2Object.SetActive(true);
		}
		if( topMonster.movieUrl != null && topMonster.movieUrl.Length > 0)
		{
			pickUpMonsterMovieUrl = topMonster.movieUrl;
			gachaPickUpMonsterJobMovieButtonObject.SetActive(true);
		}

		// 进化素材
		m_evolveableObject.SetActive(false);
		// Evolution hint for monsters whose category the user does not own: the category's
		// monsters are walked in list order and the walk stops at the first material the user
		// lacks. Example: with materials for entries A and B but not C, the first step shows A,
		// the second shows A and B as two small icons, and the walk stops at C.
		m_evolveableText1.SetActive(false);
		m_evolveableText2.SetActive(false);
		if(topMonster.assetCategory == AssetData.CATEGORY.MONSTER)
		{
			monsterMasterData now_monsterM = masterDataManager.Instance.getMonsterMasterData(topMonster.monsterId);
			userMonsterData userMonster = masterDataManager.Instance.userMonster.getMonsterByCategory(now_monsterM.MonsterCategoryId);
			if(userMonster == null)
			{
				List<monsterMasterData> list = masterDataManager.Instance.getMonsterMasterDataListByMonsterCategoryId(now_monsterM.MonsterCategoryId);
				
				int i = 0;
				foreach(monsterMasterData unownMonsterM in list)
				{
					if(masterDataManager.Instance.userMonster.hasMaterial(unownMonsterM.MaterialId))
					{
						if(i==0)
						{
							m_evolveableObject.SetActive(true);
							MonsterManager.SetEvolutionMaterialIconTexture(unownMonsterM.MaterialId, m_evolveableTexture);
							MonsterManager.SetEvolutionMaterialIconTexture(unownMonsterM.MaterialId, m_evolveableTexture1);
							// When this material's evolution step is one below the shown monster's
							// step, the second text and its colour tween are used instead of the
							// first.
							if(now_monsterM.EvolutionStep - 1 == unownMonsterM.EvolutionStep)
							{
								m_evolveableTexture.gameObject.SetActive(true);
								// 最後だよ
								m_evolveableText2.SetActive(true);
								m_evolveableTweenColor2.enabled = true;
								m_evolveableTweenColor.enabled = false;
							}
							else
							{
								m_evolveableTexture.gameObject.SetActive(true);
								// 通常の進化だよ
								m_evolveableText1.SetActive(true);
								m_evolveableTweenColor.enabled = true;
								m_evolveableTweenColor2.enabled = false;
							}

							m_evolveableTexture1.gameObject.SetActive(false);
							m_evolveableTexture2.gameObject.SetActive(false);
						}
						else if(i==1)
						{
							m_evolveableTexture.gameObject.SetActive(false);
							m_evolveableTexture1.gameObject.SetActive(true);
							m_evolveableTexture2.gameObject.SetActive(true);
							// 通常の進化だよ
							m_evolveableText1.SetActive(false);
							m_evolveableText2.SetActive(true);

							MonsterManager.SetEvolutionMaterialIconTexture(unownMonsterM.MaterialId, m_evolveableTexture2);
						}
						++i;
					}
					else
					{
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// 季節型モンスターのお知らせ表示
	/// </summary>
	public void OnTapSeasonalButton()
	{
		// Opens the seasonal notice for the centre monster in a web modal; the URL is the seasonal
		// base URL followed by the monster's category id, and the lock is released when the modal
		// closes.
		if(isBtnLock)
		{
			return;
		}

		if(m_nowGachaTopMonster == null)
		{
			return;
		}

		if(masterDataManager.Instance.tutorialData.IsTutorial)
		{
			return;
		}

		monsterMasterData monsterM = masterDataManager.Instance.getMonsterMasterData(m_nowGachaTopMonster.monsterId);
		if(monsterM == null)
		{
			return;
		}

		isBtnLock = true;
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("url", APIAgent.Instance.GetUrl(APIAgent.URL.URL_SEASONAL_INFO) + monsterM.MonsterCategoryId);
		data.Add("title", UIManager.LocalizeKey("SEASONAL_EVENT_NOTICE"));
		UIManager.ShowModal("ModalWebWindow", data, (x) => {isBtnLock = false;});
	}

	// リンク先のガチャへ切り替える
	public void OnChangeGacha()
	{
		// ボタンロックしてたらガチャ変更出来ないように
		if(isBtnLock){
			return;
		}
		
		if(masterDataManager.Instance.tutorialData.IsTutorial){
			return;
		}


		// ガチャページの一番最初のリンク先を指定する
		int linkIndex = m_gachaData.GetDefaultIndex(GachaData.GachaCategory.Rare, true);
		// The link target is the gacha's LinkPositionId when that key exists, otherwise the rare
		// default; FadeIn then calls SwitchingGacha with it once the screen is dark.
		if(m_gachaData.gachaLists.ContainsKey(m_gachaData.gachaLists[gachaIndex].LinkPositionId))
		{
			linkIndex = m_gachaData.gachaLists[gachaIndex].LinkPositionId;
		}

		FadeIn("SwitchingGacha", linkIndex);
		
	}
	
	// ガチャ選択を切り替えるよ
	public void OnSwitchingGacha()
	{
		// ボタンロックしてたらガチャ変更出来ないように
		if(isBtnLock){
			return;
		}

		if(masterDataManager.Instance.tutorialData.IsTutorial){
			return;
		}


		// After the gates, input is locked until the selection modal or the screen reload
		// finishes.
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);


		// ボタンを閉じる
		isBtnLock = true;
		holderCollider.enabled = false;
		m_hideButtonType = HIDE_BUTTON_TYPE.NORMAL;

		// When a forced gacha exists and the current one is not anniversary-free, the screen
		// reloads on the forced gacha instead of showing the selection.
		int forceIndex = m_gachaData.GetForceGachaIndex();
		if( forceIndex >= 0
			&& m_gachaList.GachaType != GachaData.GachaCategory.AnniversaryFree
		  )
		{
			// 同じ画面はだめよって
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("GachaIndex", forceIndex); 
			
			// 最初を読み直させたいところだけど、TOPだから何もないの
			OnOpenedWithoutList();
			UIManager.ChangeScreen("ScreenGachaTop", param, null, true);
		}
		else
		{
			// リスト開いて情報取って閉じる
			// ModalGachaSelectionが開いていたら閉じてから再度開く
			UIBase uiBase = UIManager.GetWindowLike("ModalGachaSelection");
			// An open selection modal has its callback invalidated before hiding, so it cannot
			// call SelectGacha a second time.
			if (uiBase != null && uiBase.GetType() == typeof(ModalGachaSelection))
			{
				ModalGachaSelection modal = (ModalGachaSelection)uiBase;
				modal.InvalidateCallback();
				modal.Hide();
			}

			
			Dictionary<string, object> param = new Dictionary<string, object>();
			// アーカイブガチャかどうか
			if (m_gachaList != null && m_gachaList.IsSetting(GachaList.GachaSettings.IS_ARCHIVE))
			{
				// Archive gachas pass their theme id so the selection opens on the archive side.
				param.Add("FromArchive", m_gachaList.GachaThemeId);
			}
			UIManager.ShowModal("ModalGachaSelection", param, SelectGacha);
		}
	}
	// ガチャ回すよ
	public void OnPressGacha(int _typeGacha) {
		
		// ボタンロックしてたらガチャ引けないように
		if(isBtnLock){
			return;
		}

		// _typeGacha 0 is a single play and 1 a multi play. The flow is: pick the balance, compute
		// the play count and cost, then play at once when free, show a shortage prompt when the
		// balance is too low, or show a confirm modal.
		if(!m_gachaData.gachaLists.ContainsKey(gachaIndex))
		{
			return;
		}
		
		// ボタンを閉じる
		isBtnLock = true;
		holderCollider.enabled = false;

		System.Action ErrorCB = null;

		// 回せるかどうかの判断に使うお金と石をセットする
		int crystal = masterDataManager.Instance.userDataInfo.Gamemoney;
		// crystal becomes the balance compared against the cost: the ticket item count for ticket
		// gachas, StarPiece for PriceType 1, Gamemoney otherwise.
		int starPiece = masterDataManager.Instance.userDataInfo.StarPiece;

		GachaList wScreenGachaList = m_gachaData.gachaLists[gachaIndex];
		// Kept in sync so the success handler reports the gacha that was pressed.
		m_gachaList = m_gachaData.gachaLists[gachaIndex];

		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
		
		
		if (wScreenGachaList.GachaType == GachaData.GachaCategory.Ticket) {
			// チケットガチャだった
			crystal = masterDataManager.Instance.userDataInfo.GetItemCount(m_gachaData.gachaLists[gachaIndex].PriceType);
		} else if (wScreenGachaList.PriceType == 1) {
			crystal = starPiece;										// 回せるかどうかの判断に使うお金と石
		}
		gachaPlayNum = 1;
		// A multi play first finds how many plays the balance affords and clamps that to the
		// current bounds. Example: bounds 10 and 10, price 300, balance 2000 gives 6, raised to
		// 10, so cost 3000 takes the shortage path. With bounds 5 and 10 and 7 affordable, 7
		// plays.
		if(_typeGacha == 1)
		{
			// 連続で回せる回数を求める
			int para = 0;
			int cost = m_gachaData.gachaLists[gachaIndex].Price;
			if(cost > 0)
			{
				if(wScreenGachaList.GachaType == GachaData.GachaCategory.Ticket)
				{
					para = crystal / cost;
				}
				else if (m_gachaData.gachaLists[gachaIndex].PriceType == 1) {
					para = starPiece / cost;
				} else {
					para = crystal / cost;
				}
			}

			if(para < m_continuityMin )
			{
				gachaPlayNum = m_continuityMin ;
			}
			else if (para > m_continuityMax)
			{
				gachaPlayNum = m_continuityMax ;
			}
			else
			{
				gachaPlayNum = para;
			}

			gachaContinuityPlayNum = para;
			if (cost == 0 && m_gachaData.gachaLists[gachaIndex].Free > 0)
			{
				gachaContinuityPlayNum = m_continuityMin;
			}
			else
			{
				gachaContinuityPlayNum = para;
			}
		}
		
		// 値段設定
		gachaCost = wScreenGachaList.Price * gachaPlayNum;
		// An active silver card makes a single PriceType 1 play cost 0.
		if(m_gachaData.gachaLists[gachaIndex].GachaType != GachaData.GachaCategory.Ticket &&
		   m_gachaData.gachaLists[gachaIndex].PriceType == 1 && _typeGacha == 0 && m_isSilverActive)
		{
			// 有料 && シルバー有効  && シングル
			gachaCost = 0;
		}

		// The special ticket forces a cost of 1 so it never takes the instant-play path and always
		// goes through a confirm modal.
		if(IsSpecialTicketGacha( m_gachaData.gachaLists[gachaIndex].PriceType ))
		{
			// 特定ガチャは実質無料
			gachaCost = 1;
		}

		// 無料や値段指定可能ならガチャホイホイ回しちゃう
		if (gachaCost == 0)
		{
			// A cost of 0 plays immediately without any confirmation.
			RunGacha();
		}
		// お金足りなかったお
		else if (crystal < gachaCost)
		{
			// Not enough tickets shows a message naming the ticket item, and closing it unlocks
			// input.
			if(wScreenGachaList.GachaType == GachaData.GachaCategory.Ticket)
			{
				// チケットガチャだった
				ItemTable.ItemData wItemData = MasterDataAssets.GetItemData(m_gachaData.gachaLists[gachaIndex].PriceType);
				
				Dictionary<string, object> wParam = new Dictionary<string, object>();
				wParam.Add("Title", UIUtil.Format(UIManager.LocalizeTitleKey("GACHA_TICKET_SHORTAGE"), wItemData.Name));		// コレクション元
				wParam.Add("Message", UIUtil.Format(UIManager.LocalizeKey("GACHA_TICKET_SHORTAGE"), wItemData.Name ));	// ガチャ
				UIManager.ShowModal("ModalMessage", wParam, UnLockButton);
			}
			else
			{
				switch (wScreenGachaList.PriceType)					// 宝石で表示
				{
				case 1:
					// For PriceType 1 the card confirm modal replaces the shop prompt when a multi
					// play can show the gold card offer without an active gold card, or a single
					// play the silver card offer without an active silver card.
					if((_typeGacha == 1 && masterDataManager.Instance.gachaData.GoldCardPopup && !m_isGoldAlive)
					   || (_typeGacha == 0 && masterDataManager.Instance.gachaData.SilverCardPopup && !m_isSilverActive))
					{
						// カードアイテム表示用モーダル出す
						ErrorCB = ReloadSuccess;
						Dictionary<string, object> paramGachaCon = new Dictionary<string, object>();
						paramGachaCon.Add("s_GachaId", gachaIndex);
						paramGachaCon.Add("ErrorCB", ErrorCB);
						paramGachaCon.Add("playNum", gachaPlayNum);
						paramGachaCon.Add("isFree", isFreeGacha);
						paramGachaCon.Add("goldCard", m_isGoldAlive);
						paramGachaCon.Add("silverCard", m_isSilverActive);
						if (isSecondGacha)
						{
							paramGachaCon.Add("secondGacha", true);
						}
						if (isCmGacha)
						{
							paramGachaCon.Add("cmGacha", true);
						}
						// アニバーサリーのフレームを表示させるフラグ
						paramGachaCon.Add("isShortCrystal", true);
						paramGachaCon.Add("archiveTitle", wScreenGachaList.ArchiveTitle);
						UIManager.ShowModal("PopupGachaConfirm", paramGachaCon, UnLockButton);
					}
					else
					{
						OpenCrystalShop();
					}
					break;
				case 2:
					// マナ足りない
					Dictionary<string, object> paramMana = new Dictionary<string, object>();
					
					string MessageMana = string.Empty;					///メッセージ
					string TitleMana = string.Empty;					///タイトルメッセージ
					
					paramMana.Add("Title", UIManager.LocalizeKey("REQUIRE_MANA_TITLE", "マナが不足しています"));
					paramMana.Add("Message", UIManager.LocalizeKey("QUEST_ITEM_EMPTY_GOTO_SHOP", "SHOPへ移動しますか？"));
					paramMana.Add("Layout", ModalMessage.Layout.TWO_BUTTON);
					
					// Used after the mana shop closes either way: refreshes play counts and the
					// head panel, then unlocks.
					System.Action cbAction = () => {
						SetUpGachaNum();
						SetupSummonHead();
						CancelCB();
					};
					
					UIManager.ShowModal("ModalMessage", paramMana, (param) => {
						
						if(param.ContainsKey("Response")
						   && (string)param["Response"] == "success")
						{
							// ショップへ
							/// ダイアログこんてんつを作る
							int addMana = gachaCost;
							// The mana shop opens with gachaCost as the amount to add.
							ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.MANASHOP, false, cbAction, cbAction, null, false, false, ShopManager.FromWhrere.NONE, addMana);
						}
						else
						{
							// 続行
							CancelCB();
						}
					});
					break;
				}
			}
		}
		else
		{
			
			if(TutorialManager.Instance.IsTutorial)
			{
				// The tutorial sequence moves on before the confirm modal opens.
				TutorialManager.Instance.Sequence = TutorialManager._SEQ_TUTORIAL._SEQ_GACHA_4;
				TutorialManager.Instance.StopIdle();
			}

			
			if(wScreenGachaList.GachaType == GachaData.GachaCategory.Ticket)
			{
				// チケットガチャだった
				Dictionary<string, object> paramGacha = new Dictionary<string, object>();
				List<WorldStageRequirementItem> itemList = new List<WorldStageRequirementItem>();
				itemList.Add( new WorldStageRequirementItem(1, 11, m_gachaData.gachaLists[gachaIndex].PriceType, gachaCost, 0) );
				
				paramGacha.Add("UseItemList", itemList);
				paramGacha.Add("Title", wScreenGachaList.GachaName);
				paramGacha.Add("UseItemName", true);	// チケット名表示
				string TitleKey = UIManager.LocalizeKey("GACHA_POPUPMESSAGE");
				// The localized title is filled with the gacha's min rarity, max rarity and play
				// count, and line breaks are removed.
				TitleKey = string.Format(TitleKey, wScreenGachaList.MinRare, wScreenGachaList.MaxRare, gachaPlayNum);
				TitleKey = TitleKey.Replace("\n", string.Empty);
				
				paramGacha.Add("TitleSub", TitleKey);
				paramGacha.Add("s_GachaId", gachaIndex);
				paramGacha.Add("playNum", gachaPlayNum);
				
				UIManager.ShowModal("PopupUseTicketConfirm", paramGacha, UnLockButton);
			}
			else
			{
				// On error the confirm modal can call ReloadSuccess, which reloads this screen.
				// The silver flag is sent only for single plays and the gold flag only for multi
				// plays.
				ErrorCB = ReloadSuccess;
				Dictionary<string, object> paramGacha = new Dictionary<string, object>();
				paramGacha.Add("s_GachaId", gachaIndex);
				paramGacha.Add("ErrorCB", ErrorCB);
				paramGacha.Add("playNum", gachaPlayNum);
				paramGacha.Add("isFree", isFreeGacha);
				if (isSecondGacha)
				{
					paramGacha.Add("secondGacha", true);
				}
				if (isCmGacha)
				{
					paramGacha.Add("cmGacha", true);
				}
				if(_typeGacha == 0)
				{
					paramGacha.Add("silverCard", m_isSilverActive);
				}
				if(_typeGacha == 1)
				{
					paramGacha.Add("goldCard", m_isGoldAlive);
				}
				paramGacha.Add("archiveTitle", wScreenGachaList.ArchiveTitle);
				UIManager.ShowModal("PopupGachaConfirm", paramGacha, UnLockButton);
			}			
		}
	}
	
	// ガチャ一覧
	public void OnGachaList() {
		// ボタンロックしてたらガチャ変更出来ないように
		if(isBtnLock || masterDataManager.Instance.tutorialData.IsTutorial
		   || isSecondGacha || isCmGacha){
			return;
		}
		
		// ボタンを閉じる
		isBtnLock = true;
		holderCollider.enabled = false;
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		// Opens the gacha list for the current gacha's category with input locked until it closes.
		data.Add("selectLevel", m_gachaData.gachaLists[gachaIndex].GachaCategory);
		data.Add("gachaIndex", gachaIndex);
		
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
		UIManager.ShowModal("PopupGachaList", data, UnLockButton);
	}
	
	// 招待ボタン
	public void OnFriendInvite() {

		if (masterDataManager.Instance.tutorialData.IsTutorial) {
			return;
		}
		
		// ボタンロックしてたらガチャ変更出来ないように
		if(isBtnLock){
			return;
		}

		// Opens only when invites are available; clearing IsShowInvite stops Initialize from
		// opening it again on later visits.
		if(masterDataManager.Instance.isFriendInviteAvailable())
		{
			// ボタンを閉じる
			isBtnLock = true;
			holderCollider.enabled = false;
			
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
			Dictionary<string, object> wParam = new Dictionary<string, object>();
			wParam.Add("BgType", 1);
			UIManager.ShowModal("PopupInvite", wParam, UnLockButton);

			masterDataManager.Instance.IsShowInvite = false;
		}
	}

	// ガチャ情報バナー
	public void OnEventBanner(){

		// ボタンロックしてたらガチャ変更出来ないように
		if(isBtnLock){
			return;
		}
		// Shows the information item linked to this gacha's event data if it is in the user's
		// information list; nothing happens when no match is found.
		for(int i = 0;i < masterDataManager.Instance.userEtcData.informationListItems.Length;++ i)
		{
			if(masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == m_gachaData.gachaEventData[gachaIndex].informationId)
			{
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("index", i);

				isBtnLock = true;
				UIManager.ShowModal ("PopupNewsInfo", param, UnLockButton);
				masterDataManager.Instance.loginBonus = 0;
				break;
			}
		}
	}

	// 履歴ボタン
	public void OnHistory()
	{
		if (masterDataManager.Instance.tutorialData.IsTutorial) {
			return;
		}
		
		// ボタンロックしてたらガチャ変更出来ないように
		if(isBtnLock){
			return;
		}

		
		// ボタンを閉じる
		isBtnLock = true;
		holderCollider.enabled = false;
		// History opens with input locked until the modal closes.
		UIManager.ShowModal("PopupHistory", null, UnLockButton);
	}

	public void OnGachaSetList()
	{
		if (masterDataManager.Instance.tutorialData.IsTutorial) {
			return;
		}

		if(isSecondGacha)
		{
			return;
		}

		if (isCmGacha)
		{
			return;
		}
		
		if(isBtnLock)
		{
			return;
		}

		// Requires a centre item with a non-empty set list; the modal gets that item and the gacha
		// index.
		if(m_nowGachaTopMonster == null
		   || m_nowGachaTopMonster.setAssetList == null
		   || m_nowGachaTopMonster.setAssetList.Count <= 0
		)
		{
			return;
		}
		
		// ボタンを閉じる
		isBtnLock = true;
		holderCollider.enabled = false;

		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("gachaMonster", m_nowGachaTopMonster);
		data.Add("gachaIndex", gachaIndex);

		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
		UIManager.ShowModal("PopupGachaSetList", data, UnLockButton);
	}
	
	// ガチャヘルプ
	public void OnHelp()
	{
		if (masterDataManager.Instance.tutorialData.IsTutorial) {
			return;
		}
		
		if(isSecondGacha)
		{
			return;
		}

		if (isCmGacha)
		{
			return;
		}

		// ボタンロックしてたらガチャ変更出来ないように
		if(isBtnLock){
			return;
		}

		// Help opens only when the gacha has a help information id present in the user's
		// information list.
		if(m_gachaList.HelpInfoId >= 0)
		{
			for(int i = 0;i < masterDataManager.Instance.userEtcData.informationListItems.Length;++ i)
			{
				if(masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == m_gachaList.HelpInfoId)
				{
					Dictionary<string, object> param = new Dictionary<string, object>();
					param.Add("index", i);
					param.Add("noDelay", true);
					
					isBtnLock = true;
					UIManager.ShowModal ("PopupNewsInfo", param, UnLockButton);
					masterDataManager.Instance.loginBonus = 0;
					break;
				}
			}
		}
	}
	
	// スワイプの補助 スワイプされたらMoveLeftかMoveRightが起動で
	private void SetSwipe() {
		// The first action moves LEFT and the second RIGHT; registration is replaced on each gacha
		// switch.
		var swipeActions = new List<System.Action>() {
			delegate(){MoveParty(DIRECTION.LEFT); },
			delegate(){MoveParty(DIRECTION.RIGHT); },
		};
		
		GestureManager.Instance.SetSwipeInfo(HolderObject, swipeActions);
	}
	
	// 3つモンスターの並び替え
	private void MoveParty(DIRECTION direction) {
		// Gachas with one monster or fewer never move.
		if (m_gachaData.gcachaTopMonsterList [gachaIndex].Count <= 1) {
			return;
		}
		if (m_sTweenCount == 0) {							// ２重にならないように処理に入ったら0になるまで処理を続行しない
			GestureManager.Instance.CanSwipe = false;
			m_sTweenCount++;

			int PageNumber = 0;
			switch (direction) {
			case DIRECTION.LEFT:								// 左から入ってくる時
				m_tmpDirection = DIRECTION.LEFT;					// moveの基準情報
				int wCount = 0;
				// LEFT brings in the right-hand widget, (centre + 1) % 3, with page (p + 1) %
				// count; RIGHT brings in the left-hand one, (centre + 2) % 3, with page (p + count
				// - 1) % count. Example: 5 monsters, page 0, RIGHT gives page 4.
				wCount = Mathf.Abs((CurrentIndex [gachaIndex] + 1) % picupMonsterList.Count);
				PageNumber = Mathf.Abs ((PageIndex [gachaIndex] + 1) % m_gachaData.gcachaTopMonsterList [gachaIndex].Count);
				
 				Move (wCount, direction, PageNumber);				// (次の位置番号、「移動方向」)
				break;
			case DIRECTION.RIGHT:								// 右から入ってくる時
				m_tmpDirection = DIRECTION.RIGHT;					// moveの基準情報
				int wCount2 = 0;
				wCount2 = Mathf.Abs ((CurrentIndex [gachaIndex] + (picupMonsterList.Count - 1)) % picupMonsterList.Count);
				PageNumber = Mathf.Abs ((PageIndex [gachaIndex] + (m_gachaData.gcachaTopMonsterList [gachaIndex].Count - 1)) % m_gachaData.gcachaTopMonsterList [gachaIndex].Count);
				
				Move (wCount2, direction, PageNumber);				// (次の位置番号、「移動方向」)
				break;
			}
			// The indicator is updated after Move has stored the new page index.
			partyIndicator[gachaIndex].UpdateIndicator(PageIndex [gachaIndex]);
		}
	}

	// モンスターの場所調整
	private void Move(int NextOrBack, DIRECTION direction, int nextIndex) {
		// The two widgets' positions are read, HolderObject is snapped back to x 0, and the saved
		// values are written back so the widgets do not jump with the swipe area.
		Vector3 barePos = picupMonsterList[Mathf.Abs(CurrentIndex[gachaIndex])].position;		// 現在のモンスターのlocal座標情報
		Vector3 nowPos = picupMonsterList[NextOrBack].position;									// 移動先の次のモンスターポジション
		Util.SetX (HolderObject.transform, 0);
		picupMonsterList[Mathf.Abs(CurrentIndex[gachaIndex])].position = barePos;				// 現在のモンスターポジションを現在のlocal座標に設定
		picupMonsterList[NextOrBack].position = nowPos;											// 移動先の次のモンスターポジションを現在のlocal座標に設定
		
		m_isTweenFinish = false;
		// The outgoing centre tweens to direction × 1200 and the incoming widget to 0, both over
		// TweenTime; each completion calls finish with the new centre slot.
		iTween.MoveTo (picupMonsterList[Mathf.Abs(CurrentIndex[gachaIndex])].gameObject, 		// local座標から左右どちらかに移動タスク
		               iTween.Hash ("x", ((int)direction) * PARTYSIZE, "islocal", true,
		             "time", TweenTime, "easetype", iTween.EaseType.easeOutCubic, "onComplete", "finish", "onCompleteparams", NextOrBack, 
		             "onCompleteTarget", this.gameObject));						// 移動情報の設定
		
		iTween.MoveTo (picupMonsterList[NextOrBack].gameObject,									// 次の「local座標から中央へ移動
		                 iTween.Hash ("x", 0, "islocal", true,
		             "easetype", iTween.EaseType.easeOutCubic, "time", TweenTime, "onComplete", "finish", "onCompleteparams", NextOrBack,
		             "onCompleteTarget", this.gameObject));							// 移動情報の設定
		
		// Indices change at once, before the tweens finish, so later code already sees the new
		// centre.
		CurrentIndex[gachaIndex] = NextOrBack;													// キー設定
		PageIndex[gachaIndex] = nextIndex;  													// ページ番号：１
		
		// Old and new rarities are kept for the rainbow transition checks.
		if (m_nowGachaTopMonster != null) {
			m_prevMonsterRare = m_nowGachaTopMonster.GetRarity();
		}
		m_nowGachaTopMonster = picupMonsterList[CurrentIndex[gachaIndex]].gachaTopMonster;
		if (m_nowGachaTopMonster != null) {
			m_nowMonsterRare = m_nowGachaTopMonster.GetRarity();
		}
		
		StartCoroutine (PlayScrollAnimation (true, true));
	}
	
	// ガチャボックスのアニメーション再生
	private IEnumerator PlayScrollAnimation (bool needClose, bool needOpen) {
		// Rarity is captured before waiting for the transition to be ready and chooses the rainbow
		// or normal clips. Close plays and is waited out frame by frame; open waits until the
		// carousel tweens report finished.
		int rarity = m_nowGachaTopMonster != null ? m_nowGachaTopMonster.GetRarity() : 0;
		
		while (UIManager.Internal.TransitionManager.GetTransitionState () != UITransitionComponent.TRANSITION_STATE.READY) {
			yield return new WaitForEndOfFrame ();
		}
		
		if (needClose) {
			if(rarity >= RARITY_RARE_RAINBOW){
				animation.Play ("Gacha_scroll_rareRainbow_close");
			}else{
				animation.Play ("Gacha_scroll_close");
			}
			// 二つ以上animationが重ならないように
			yield return new WaitForEndOfFrame();
			while (animation.isPlaying) {
				yield return new WaitForEndOfFrame ();
			}
			yield return new WaitForEndOfFrame();
		}
		if (needOpen) {
			while (!m_isTweenFinish) {
				yield return new WaitForEndOfFrame ();
			}
			yield return new WaitForEndOfFrame ();
			if(rarity >= RARITY_RARE_RAINBOW){
				animation.Play ("Gacha_scroll_rareRainbow_open");
			}else{
				animation.Play ("Gacha_scroll_open");
			}
		}
	}
	
	// 移動終了
	private void finish(int nextOrBack) {
		// Only the second completion of a move brings the counter back to 0 and runs the refill
		// below.
		m_sTweenCount++;			// 一回進める
		m_sTweenCount %= 3;			// モンスターが回転する数加算出来ないように			
		if (m_sTweenCount < 1) {	// 処理が終わるまで次処理しない
			m_isTweenFinish = true;
			GestureManager.Instance.CanSwipe = true;
			
			// After LEFT the widget at (centre + 1) % 3 is moved to the right slot with the next
			// page; after RIGHT the widget at (centre + 2) % 3 goes to the left slot with the
			// previous page. Example: 4 monsters, new centre page 3, LEFT: the right widget shows
			// (3 + 1) % 4 = 0.
			int leftTwo = Mathf.Abs((CurrentIndex[gachaIndex] + 1) % picupMonsterList.Count);					// 入れ替わる隣の下標
			int rightTwo = Mathf.Abs((CurrentIndex[gachaIndex] + (picupMonsterList.Count - 1)) % picupMonsterList.Count);
			int nowMonsterNumber = picupMonsterList[nextOrBack].PageNumber;
			int maxNum = m_gachaData.gcachaTopMonsterList[gachaIndex].Count;
			
			if (m_tmpDirection == DIRECTION.LEFT) {
				picupMonsterList[leftTwo].SetActive (true);
				picupMonsterList[leftTwo].localPosition = new Vector3(PARTYSIZE, 0, 0);						// 「left」からやってきた時
				int wCount = Mathf.Abs ((nowMonsterNumber + 1) % maxNum);
				
				picupMonsterList[leftTwo].MonsterNumber  = m_gachaData.gcachaTopMonsterList[gachaIndex] [wCount].monsterId;
				picupMonsterList[leftTwo].gachaTopMonster = m_gachaData.gcachaTopMonsterList[gachaIndex] [wCount];
				picupMonsterList[leftTwo].PageNumber = wCount;
				picupMonsterList[leftTwo].SetUpMonsterData(!(gachaType == GachaData.GachaCategory.Collaboration));										// オブジェクトの値切り替え
			} else if (m_tmpDirection == DIRECTION.RIGHT) {
				picupMonsterList[rightTwo].SetActive (true);
				picupMonsterList[rightTwo].localPosition = new Vector3(-1 * PARTYSIZE, 0, 0);		// 「right」からやってきた時
				int wCount2 = nowMonsterNumber - 1;
				// The page before 0 wraps by adding the count until it is non-negative.
				if (wCount2 < 0) {
					do {
						wCount2 = maxNum + wCount2;
					} while (wCount2 < 0);
				}
				wCount2 = wCount2 % maxNum;
				picupMonsterList[rightTwo].MonsterNumber = m_gachaData.gcachaTopMonsterList[gachaIndex] [wCount2].monsterId;
				picupMonsterList[rightTwo].gachaTopMonster = m_gachaData.gcachaTopMonsterList[gachaIndex] [wCount2];
				picupMonsterList[rightTwo].PageNumber = wCount2;
				picupMonsterList[rightTwo].SetUpMonsterData(!(gachaType == GachaData.GachaCategory.Collaboration));										// オブジェクトの値切り替え
			}
		}
	}

	// ボタンロック解除するよ
	private void UnLockButton(Dictionary<string, object> p) {
		// Ignored while a gacha request runs. Otherwise input and the header blur are restored,
		// and tutorial-bound gachas keep the header halted.
		if (isRunGacha) {
			return;
		}
		
		isBtnLock = false;
		holderCollider.enabled = true;
		
		indicator.header.ToggleBlur(true);

		if(isSecondGacha)
		{
			indicator.header.TutorialHalt(true);
		}
		else if (isCmGacha)
		{
			indicator.header.TutorialHalt(true);
		}

	}
	/// <summary>
	/// Shape used by callbacks that have no result dictionary.
	/// </summary>
	private void CancelCB()
	{
		UnLockButton(null);
	}

	/// <summary>
	/// ユーザーガチャAPI
	/// </summary>
	private void RunGacha() {

		
		// Sends the play request. Bind type is 1 for the second tutorial gacha, 2 for a CM gacha
		// and 0 otherwise.
		isRunGacha = true;
		isBtnLock = true;
		APIAccessParameter parameter = new APIAccessParameter();
		parameter.m_nGachaId = m_gachaData.gachaLists[gachaIndex].GachaThemeId;
		parameter.m_nGachaPlayNum = gachaPlayNum;
		parameter.m_naCampaignList = m_gachaData.gachaLists[gachaIndex].campaignIds;

		if (isSecondGacha)
		{
			parameter.m_nBindType = 1;
		}
		else if(isCmGacha)
		{
			parameter.m_nBindType = 2;
		}
		else
		{
			parameter.m_nBindType = 0;
		}

		// For non-ticket gachas the header balance is lowered ahead of the response by price ×
		// plays, or by 0 when the price is 0 or less or theme 1 is in its free state; the request
		// itself carries gachaCost.
		if (m_gachaData.gachaLists[gachaIndex].GachaType != GachaData.GachaCategory.Ticket) {
			// クリスタルか無いよの処理
			int cost = 0;
			if(m_gachaData.gachaLists[gachaIndex].Price <= 0
			   || (m_gachaData.gachaLists[gachaIndex].GachaThemeId == 1 && isFreeGacha))
			{
				cost = 0;
			}
			else
			{
				cost = m_gachaData.gachaLists[gachaIndex].Price * gachaPlayNum;
			}
			
			if(gachaCost > 0 && !isFreeGacha)
			{
				// 見えている通貨の値段で処理する
				if(m_gachaData.gachaLists[gachaIndex].PriceType == 1)// 宝石
				{
					indicator.header.UpdateCrystal(-cost);
				}
				else if(m_gachaData.gachaLists[gachaIndex].PriceType == 2) // マナ
				{
					indicator.header.UpdateMana(-cost);
				}
			}
		}
		parameter.m_cost = gachaCost;

		parameter.m_parameterDictionary = new Dictionary<string, object>();
		// Movie gachas add their term id and movie type 1; step-up gachas add a flag.
		if (m_gachaData.gachaLists[gachaIndex].IsSetting( GachaList.GachaSettings.IS_MOVIE_GACHA )) {
			// ムービーガチャはmovieType1
			parameter.m_parameterDictionary.Add("termId",m_gachaData.gachaLists[gachaIndex].TermId);
			parameter.m_parameterDictionary.Add("movieType",1);
		}
		if (m_gachaData.gachaLists[gachaIndex].IsSetting( GachaList.GachaSettings.IS_STEPUP_GACHA )) {
			parameter.m_parameterDictionary.Add("isStepupGacha",true);
		}
		
		// ガチャ履歴保存
		m_gachaList = m_gachaData.gachaLists[gachaIndex];

		// Resume data is saved before the request goes out; gachaPlaySuccess deletes the result
		// entry for movie gachas.
		LocalQuestMgr.Add_OtherSaveData("GachaThemeId", gachaIndex);
		LocalQuestMgr.Add_OtherSaveData("GachaResult", "Resume", true);
		LocalQuestMgr.Save_OhterFileData();
		
		// Outcome callbacks are looked up by method name.
		APIAgent.Instance.Access(APIAccessId.ID.GACHA_PLAY, this, "gachaPlaySuccess", "gachaPlayError",parameter);
	}
	
	// 交換でリトライさせてみる
	/// <summary>
	/// ユーザー交換ガチャAPI
	/// </summary>
	private void RunGachaExchange() {
		// Exchange variant: the purchase count is the crystal shortfall rounded up to whole
		// CRYSTAL_RATE units. Example: cost 3000, balance 2000, rate 300: shortfall 1000 gives 3
		// units plus 1 for the remainder, so 4. When the balance covers the cost, the full cost is
		// used.
		isRunGacha = true;
		isBtnLock = true;
		// クリスタルの購入必要数
		int crystal = masterDataManager.Instance.userDataInfo.Gamemoney;
		GachaList wScreenGachaList = m_gachaData.gachaLists[gachaIndex];
		int cost = wScreenGachaList.Price * gachaPlayNum;
		if(cost > crystal)
		{
			cost -= crystal;
		}
		
		APIAccessParameter parameter = new APIAccessParameter();
		parameter.m_nPurchaseNum = cost / masterDataManager.Instance.CRYSTAL_RATE + (cost % masterDataManager.Instance.CRYSTAL_RATE>0?1:0);
		parameter.m_nGachaId = m_gachaData.gachaLists[gachaIndex].GachaThemeId;
		parameter.m_nGachaPlayNum = gachaPlayNum;
		parameter.m_naCampaignList = m_gachaData.gachaLists[gachaIndex].campaignIds;
		
		// ガチャ履歴保存
		LocalQuestMgr.Add_OtherSaveData("GachaThemeId", gachaIndex);
		LocalQuestMgr.Add_OtherSaveData("GachaResult", "Resume", true);
		LocalQuestMgr.Save_OhterFileData();

		APIAgent.Instance.Access(APIAccessId.ID.SHOP_GACHA_EXCHANGE, this, "gachaPlaySuccess", "gachaPlayError", parameter);
	}

	// ガチャAPI成功したので次の画面行く用の情報を準備する
	/// <summary>
	/// ガチャに成功したときにガチャの結果画面へ遷移する
	/// </summary>
	private void gachaPlaySuccess()
	{
		// Also reached from the merchant popup without any request, in which case
		// gachaMerchantRunGacha is true.
		if (m_gachaList == null)	// m_gachaList == nullの場合はNullReferenceExceptionが発生するので確実にバグを防ぐための対応
		{
			Debug.LogError("gachaList is null");
			return;
		}
		
		// マナ消費を反映しておく
		if (gachaMerchantRunGacha == false && m_gachaList.PriceType != 1 && m_gachaList.GachaType != GachaData.GachaCategory.Ticket) {
			// Pre-mana is reduced only for mana-priced plays, not for StarPiece, ticket or
			// merchant plays.
			Singleton<StageResultManager>.Instance.AddPreMana (-gachaCost);
		}

		// The second tutorial gacha is marked done and the header resumes.
		if (isSecondGacha)
		{
			DataAgent.Instance.SaveSubTutorialStep(DataAgent.SubStep.SecondGacha);
			
			TutorialManager.NeedSecondGachaPlay = false;
			indicator.header.TutorialHalt(false);
		}
		// For CM gachas the header resumes only when no CM plays remain.
		if(isCmGacha)
		{
			TutorialManager.Instance.SetDoneGacha20Balloon();
			if (masterDataManager.Instance.remainingCmGachaCnt <= 0)
			{
				indicator.header.TutorialHalt(false);
			}
			TutorialManager.Instance.SetGachaSubStatus();
		}
		
		if(m_gachaList.GachaType == GachaData.GachaCategory.AnniversaryFree)
		{
			indicator.header.TutorialHalt(false);
		}
		
		Dictionary<string, object> data = new Dictionary<string, object>();
		
		// ムービーガチャはリプレイガチャに移行する前提条件とかすべてのチェックが入っている前提
		if(m_gachaList.IsSetting( GachaList.GachaSettings.IS_MOVIE_GACHA ))
		{
			// Movie gachas delete their resume entry here and pass the next replay text on.
			LocalQuestMgr.DeleteFileByName("GachaResult");
			
			data.Add("NextReplayText", m_nextReplayText);
		}
		
		gachaMerchantRunGacha = false;
		data.Add("GachaIndex", gachaIndex);
		data.Add("playNum", gachaPlayNum);

		// A rarity range is passed only when the merchant set both bounds.
		if(gachaMinRare > 0 && gachaMaxRare > 0)
		{
			data.Add("MinRare", gachaMinRare);
			data.Add("MaxRare",	gachaMaxRare);
		}
		data.Add("CallBy", "GACHATOP");
		data.Add("GachaList", m_gachaList);
		data.Add("Price", m_gachaList.Price);

		UIManager.ChangeScreen("ScreenGachaMachine", data );
	}	

	/// <summary>
	/// ガチャに失敗したときの処理
	/// </summary>
	private void gachaPlayError()
	{
		// Restores input and the header after a failed play, lets an open shop result window close
		// on outside touch, and, when the gacha data is marked for reload, deletes the resume data
		// and fetches the information list so ReloadSuccess can rebuild the screen.
		IsHeaderLock = false;
		isRunGacha = false;
		isBtnLock = false;
		holderCollider.enabled = true;

		gachaMerchantRunGacha = false;

		// ヘッダーをアンロック
		indicator.header.ToggleBlur(true);
		
		GameObject resultObject = GameObject.Find("ShopResult");
		if (resultObject != null)
		{
			UIWindow wWindow =resultObject.GetComponent<ShopResult>().Parent; 
			if (wWindow != null)
			{
				wWindow.CloseOnOutsideTouch = true;
			}
		}
		
		if(masterDataManager.Instance.gachaData.isDataReload)
		{
			isBtnLock = true;
			LocalQuestMgr.DeleteOtherDataFile();
			LocalQuestMgr.DeleteFileByName("GachaResult");
			UIManager.ShowOverlay("SpinnerBottomLeft");
			APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_INFORMATION_LIST, this, "ReloadSuccess", "ReloadError");
		}
	}	

	/// <summary>
	/// ガチャ召喚機情報
	/// </summary>
	private void SetupSummonHead() {
		// Ticket buttons start hidden and are shown again only by the ticket branch below.
		m_gachaTicketButtonObject.SetActive(false);		// ガチャチケットボタン非表示
		GameObject killPotObject = m_gachaTicketButtonObject.transform.FindChild("Possession_Bg").gameObject;

		m_gachaTicketContinuityObject.SetActive(false);	// ガチャチケット連続ボタン非表示
		Set10RenButtonLabel(m_gachaTicketContinuityName, m_gachaData.gachaLists[gachaIndex].PlayCount);

		// ガチャ枠のテクスチャがあるか調べる　いまヘッダ画像あるならそれ、ないならない
		// 現在のガチャ画像取得

		int natHeaderId = m_gachaData.gachaLists[gachaIndex].GachaBannerId;
		// A gacha without its own banner id borrows the banner of its link target.
		if(natHeaderId <= 0 && m_gachaData.gachaLists.ContainsKey(m_gachaData.gachaLists[gachaIndex].LinkPositionId))
		{
			natHeaderId = m_gachaData.gachaLists[m_gachaData.gachaLists[gachaIndex].LinkPositionId].GachaBannerId;
		}

		Texture tex = null;
		if(natHeaderId > 0)
		{
			// The banner name uses three digits, so id 7 loads BnrGachaLogo_007.
			string textureName = string.Format("BnrGachaLogo_{0}", natHeaderId.ToString("D3"));
			tex = AssetManager.LoadGameObject(string.Format("Images/EventBanners/{0}", textureName), textureName, typeof(Texture)) as Texture;
		}
		// With a logo, text headers are hidden; without one, the first text header shows the
		// gacha's name and detail.
		if(tex != null)
		{
			// ロゴ画像ある
			UIUtil.UITexture_SetTexture(summonHeaderLogo, tex);
			UIUtil.SetActive(summonHeaderLogo, true);
			UIUtil.SetActive(summonHeader1, false);
			UIUtil.SetActive(summonHeader2, false);
			
			UIUtil.SetActive(summonNameText.gameObject, false);
			UIUtil.SetActive(summonHeadText.gameObject, false);
		}
		else
		{
			UIUtil.SetActive(summonHeaderLogo, false);
			UIUtil.SetActive(summonHeader1, true);
			UIUtil.SetActive(summonHeader2, false);

			UIUtil.SetActive(summonNameText.gameObject, true);
			UIUtil.SetActive(summonHeadText.gameObject, true);
			
			summonNameText.text		= m_gachaData.gachaLists[gachaIndex].GachaName;
			summonHeadText.text 	= m_gachaData.gachaLists[gachaIndex].GachaDetail;
		}

		bool isSpecialTicketGacha = false;
		if (m_gachaData.gachaLists[gachaIndex].GachaType == GachaData.GachaCategory.Ticket)
		{
			isSpecialTicketGacha = true;
		}
		if (isSpecialTicketGacha) {
			// Ticket gachas replace the normal, free and multi buttons with the two ticket buttons
			// and show the owned ticket count.
			gachaButtonObjectFree.SetActive(false);
			gachaButtonObjectToll.SetActive(false);
			gachaContinuityObject.SetActive(false);
			
			// チケットガチャを特別に処理
			m_gachaTicketButtonObject.SetActive(true);		// ガチャチケットボタン表示
			m_gachaTicketContinuityObject.SetActive(true);	// ガチャチケット連続ボタン表示			
			UIUtil.SetDisableButtonWithLabel(m_gachaTicketButtonObject, false);
			UIUtil.SetActive(killPotObject, true);
			
			gachaHeaderSprite1.spriteName = "Single_Gacha_Header_t";
			gachaHeaderSprite2.spriteName = "Single_Gacha_Header_t";
			
			if(m_gachaTicketCountLabel != null)
			{
				int ticketCnt = masterDataManager.Instance.userDataInfo.GetItemCount(m_gachaData.gachaLists[gachaIndex].PriceType);
				m_gachaTicketCountLabel.text = UIUtil.Format(UIManager.LocalizeKey("GACHA_SHOUKAN_YOUHAVE", "所持数：{0}枚"), ticketCnt.ToString());
			}
			if(m_gachaTicketCountTexture != null)
			{
				AssetManager.SetItemTexture(m_gachaData.gachaLists[gachaIndex].PriceType, m_gachaTicketCountTexture);
			}

			SetTicketTexture(m_gachaData.gachaLists[gachaIndex].PriceType);

			foreach (ParticleSystem effect in effects) {
				effect.gameObject.SetActive (true);
				effect.Play();
			}
			
			gachaBg.color = Color.white;
		}
		else if (m_gachaData.gachaLists[gachaIndex].PriceType == 1) {		// 宝石ガチャ
			// PriceType 1 gachas use the blue buttons and particle effects and hide the countdown.
			gachaButtonObjectFree.SetActive(false);									// ガチャエリア（無料）非表示
			gachaButtonObjectToll.SetActive(true);									// ガチャエリア（有料）表示
			gachaContinuityObject.SetActive(true);									// ガチャエリア（連続）表示
			countDownObject.SetActive(false);
			gachaButtonSprite.spriteName = "btn_round_blue";
			gachaHeaderSprite1.spriteName = "Single_Gacha_Header_c";
			gachaHeaderSprite2.spriteName = "Single_Gacha_Header_c";
			gachaContinuitySprite.spriteName = "btn_round_blue";

			foreach (ParticleSystem effect in effects) {
				effect.gameObject.SetActive (true);
				effect.Play();
			}
			gachaBg.color = Color.white;
			// Without a banner these gachas switch to the second text header.
			if(natHeaderId <= 0)
			{
				// 黒文字にする
				summonHeader1.SetActive(false);
				summonHeader2.SetActive(true);
			}
		}
		else if(gachaType == GachaData.GachaCategory.Nomal 
		        || gachaType == GachaData.GachaCategory.NormalFree) {
			// 無料ガチャ
			gachaButtonSprite.spriteName = "Button_bg_summon_n";
			// Normal gachas stop and hide the particles. The countdown shows while remaining
			// seconds are positive. The free button appears when the price is 0 or less or the
			// free timer has run out, and the paid button otherwise, including when no free plays
			// and no remaining time are left.
			gachaHeaderSprite1.spriteName = "Single_Gacha_Header_n";
			gachaHeaderSprite2.spriteName = "Single_Gacha_Header_n";
			gachaContinuitySprite.spriteName = "Button_bg_summon_n";

			foreach (ParticleSystem effect in effects) {
				effect.Stop();
				effect.gameObject.SetActive (false);
			}
			gachaBg.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			countDownObject.SetActive((m_gachaData.gachaLists[gachaIndex].remainingSecond > 0));
			if(m_gachaData.gachaLists[gachaIndex].Free == 0 && m_gachaData.gachaLists[gachaIndex].remainingSecond == 0)
			{
				gachaButtonObjectFree.SetActive(false);
				gachaButtonObjectToll.SetActive(true);
				gachaContinuityObject.SetActive(true);
			}
			else if((m_gachaData.gachaLists[gachaIndex].GachaType != GachaData.GachaCategory.Ticket
			         && m_gachaData.gachaLists[gachaIndex].Price <= 0)
			        || isFreeGacha)
			{
				// 無料ガチャ（1日1回無料の通常ガチャ）
				gachaButtonObjectFree.SetActive(true);
				gachaButtonObjectToll.SetActive(false);
				gachaContinuityObject.SetActive(true);	
				
				string gachaNumString = UIManager.LocalizeKey("GACHA_SHOUKAN_YOUCAN", "あと{0}回");
				// The free label is filled with the number of free plays left.
				gachaNumFree.text = string.Format(gachaNumString, m_gachaData.gachaLists[gachaIndex].Free);
			}
			else
			{
				gachaButtonObjectFree.SetActive(false);
				gachaButtonObjectToll.SetActive(true);
				gachaContinuityObject.SetActive(true);
			}
		}
		else {															// クリスタルガチャ
			// Any other gacha kind uses the default summon buttons with particles on.
			gachaButtonObjectFree.SetActive(false);									// ガチャエリア（無料）非表示
			gachaButtonObjectToll.SetActive(true);									// ガチャエリア（有料）表示
			gachaContinuityObject.SetActive(true);									// ガチャエリア（連続）表示
			countDownObject.SetActive(false);
			gachaButtonSprite.spriteName = "Button_bg_summon";
			gachaHeaderSprite1.spriteName = "Single_Gacha_Header";
			gachaHeaderSprite2.spriteName = "Single_Gacha_Header";
			gachaContinuitySprite.spriteName = "Button_bg_summon";
			
			foreach (ParticleSystem effect in effects) {
				effect.gameObject.SetActive (true);
				effect.Play();
			}
			
			// 何もない時の差をつける
			gachaBg.color = Color.white;
		}

		// 次・STEP画像ボタン押下時の対応
		// 続けてすすめるガチャ
		if(m_gachaData.gachaLists[gachaIndex].LinkPositionId > 0
		   && m_gachaData.gachaLists.ContainsKey(m_gachaData.gachaLists[gachaIndex].LinkPositionId))
		{
			// The next button appears when the link target exists. A label such as "Step
			// 2:Go\\nnext" puts "Step 2" on the first line and "Go" and "next" on two lines below;
			// a label without a colon clears both texts. Help is hidden while the next button
			// shows.
			m_nextButtonObject.SetActive(true);
			string[] linkLabels = m_gachaData.gachaLists[gachaIndex].LinkLabel.Split(':');
			if(linkLabels.Length > 1)
			{
				m_nextButtonText1.text = linkLabels[0];
				m_nextButtonShasowText1.text = linkLabels[0];

				m_nextButtonText2.text = linkLabels[1].Replace("\\n", "\n");
				m_nextButtonShasowText2.text = linkLabels[1].Replace("\\n", "\n");
			}
			else
			{
				m_nextButtonText1.text = string.Empty;
				m_nextButtonShasowText1.text = string.Empty;

				m_nextButtonText2.text = string.Empty;
				m_nextButtonShasowText2.text = string.Empty;
			}

			// 次ボタンとナラヘルプボタンは同時にださない
			UIUtil.SetActive(m_helpButtonObject, false);
		}
		else
		{
			// ヘルプ情報があれば表示する
			if(m_gachaList.HelpInfoId >= 0)
			{
				UIUtil.SetActive(m_helpButtonObject, true);
			}
			else
			{
				UIUtil.SetActive(m_helpButtonObject, false);
			}
			m_nextButtonObject.SetActive(false);
		}
		
		// Back is enabled by default and turned off again below for forced and tutorial gachas.
		indicator.footer.SwitchBackButton(true);
		
		// Anniversary-free and mini-free gachas keep the header halted.
		if(m_gachaData.gachaLists[gachaIndex].GachaType == GachaData.GachaCategory.AnniversaryFree)
		{
			indicator.header.TutorialHalt(true);
		}
		
		if(m_gachaData.gachaLists[gachaIndex].GachaType == GachaData.GachaCategory.MiniFree)
		{
			indicator.header.TutorialHalt(true);
		}
		
		if(m_gachaData.gachaLists[gachaIndex].IsSetting( GachaList.GachaSettings.IS_FORCE_GACHA )
		   || m_fromForceGachaInfo || masterDataManager.Instance.tutorialData.IsTutorial)
		{
			// 強制ガチャ、チュートリアルとかの戻れないボタン制御
			indicator.footer.SwitchBackButton(false);		// バックボタンとまる

			// ムービーガチャ以外ガチャ以外のボタン無効化
			if(!m_gachaData.gachaLists[gachaIndex].IsSetting( GachaList.GachaSettings.IS_MOVIE_GACHA ))
			{
				// ガチャ以外のUIをとめる
				foreach(UISprite tutorialUI in tutorialHideButton)
				{
					// Non-gacha controls are dimmed and made untappable for forced, forced-info
					// and tutorial gachas that are not movie gachas.
					if(tutorialUI != null)
					{
						// 灰色っぽくする
						tutorialUI.color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
						if(tutorialUI.collider != null)
						{
							// とめる
							tutorialUI.collider.enabled = false;
						}
					}
				}
			}
		}
		// Ten-play gachas enable the multi button. For the special ticket, the single ticket
		// button is disabled and the multi price label shows the owned count instead.
		if(m_gachaData.gachaLists[gachaIndex].IsSetting( GachaList.GachaSettings.IS_TEN_GACHA ))
		{
			// これで１０連したやつ
			UIUtil.SetActive(gachaContinuityPriceObject, true);
			gachaContinuitySprite.color = Color.white;
			if(gachaContinuitySprite.collider != null)
			{
				gachaContinuitySprite.collider.enabled = true;
			}

			if (isSpecialTicketGacha)
			{
				int ticketId = m_gachaData.gachaLists[gachaIndex].PriceType;
				if( IsSpecialTicketGacha( ticketId ) )
				{
					// 特定のガチャ
					UIUtil.SetActive(killPotObject, false);
					UIUtil.SetDisableButtonWithLabel(m_gachaTicketButtonObject, true, true, 0.6f);
					
					// 10連なので連続のみの表示
					int ticketCnt = masterDataManager.Instance.userDataInfo.GetItemCount(ticketId);
					UIUtil.SetText(m_gachaTicketContinuityPrice, ticketCnt.ToString());
				}
			}

		}
		else
		{
			// 連続ガチャ不可の表示
			UIUtil.SetActive(gachaContinuityPriceObject, false);
			// Without the ten-play setting the multi button is dimmed, its collider disabled and
			// the gold card hidden.
			gachaContinuitySprite.color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
			if(gachaContinuitySprite.collider != null)
			{
				gachaContinuitySprite.collider.enabled = false;
			}
			UIUtil.SetActive(m_goldCard, false);
		}

		if(m_gachaData.gachaLists[gachaIndex].IsSetting( GachaList.GachaSettings.IS_ONE_GACHA ))
		{
			// The single button follows the one-play setting the same way; when disabled, the
			// silver card is hidden and the no-use label dimmed.
			UIUtil.SetActive(m_gachaBtnObjectPrice, true);
			gachaButtonSprite.color = Color.white;
			if(gachaButtonSprite.collider != null)
			{
				gachaButtonSprite.collider.enabled = true;
			}
		}
		else
		{
			UIUtil.SetActive(m_gachaBtnObjectPrice, false);
			gachaButtonSprite.color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
			if(gachaButtonSprite.collider != null)
			{
				gachaButtonSprite.collider.enabled = false;
			}
			
			UIUtil.SetActive(m_silverCard, false);

			// 薄くする
			if(m_singleGachaNoUse != null)
			{
				m_singleGachaNoUse.color = new Color(1.0f, 1.0f, 1.0f, 0.6f);
			}
		}

		// Balloons depend on the gacha index, so they are refreshed last.
		SetupBalloon();
	}

	/// <summary>
	/// ガチャ枠の情報を更新する
	/// </summary>
	private void SetupBalloon()
	{
		// Runs every frame from Update. Campaign text expires once seconds elapsed since the data
		// was fetched exceed campaignRemainingSecond: with 60 remaining, fetched at 100 and now
		// 170, 70 exceeds 60 and only the fixed text remains.
		bool isRemoveCampaignText = m_gachaData.gachaLists[gachaIndex].campaignRemainingSecond < (int)(Time.time - m_gachaData.gachaDataGetTime);
		
		// キャンペーンバルーン情報
		string fixCampaignText10 = m_gachaData.gachaLists[gachaIndex].fixCampaignText10;
		// Multi balloon text: fixed and campaign texts joined by a localized format when both
		// exist, else whichever exists, else the step-up description, else the movie replay
		// message.
		string campaignText10 = isRemoveCampaignText ? string.Empty : m_gachaData.gachaLists[gachaIndex].campaignText10;
		string pickupText10 = null;
		
		// ラベルの結合処理
		if(fixCampaignText10.Length > 0 && campaignText10.Length > 0)
		{
			// 改行で表示の部分
			pickupText10 = UIUtil.Format(UIManager.LocalizeKey("GACHA_TOP_BALLOON_CONNECT_10"), fixCampaignText10, campaignText10);
		}
		else if(fixCampaignText10.Length > 0)
		{
			pickupText10 = fixCampaignText10;
		}
		else if(campaignText10.Length > 0)
		{
			pickupText10 = campaignText10;
		}
		// ステップアップガチャのメッセージ
		else if (m_gachaData.gachaLists[gachaIndex].IsSetting(GachaList.GachaSettings.IS_STEPUP_GACHA))
		{
			pickupText10 = m_gachaData.gachaLists[gachaIndex].GachaDescription;
		}
		// ムービーガチャのメッセージ
		else if (m_gachaData.gachaLists[gachaIndex].IsSetting(GachaList.GachaSettings.IS_MOVIE_GACHA))
		{
			pickupText10 = UIUtil.Format(UIManager.LocalizeKey("MOVIE_GACHA_BALLON"), m_gachaData.gachaLists[gachaIndex].ReplayGachaCount);
		}
		
		if(pickupText10 != null && pickupText10.Length > 0)
		{
			m_gachaCampaignBalloon10Object.SetActive(true);

			if(m_gachaData.GetGachaWidgetBalloonIcon(gachaIndex) == GachaData.GachaWidgetBalloonIcon.Anniversary)
			{
				// アニバーサリーのデザインにする
				m_gachaCampaignBalloon10AnniversarySet.SetActive(true);
				m_gachaCampaignBalloon10NormalSet.SetActive(false);
				
				// The anniversary icon texture is loaded only once, when none is set.
				if(m_gachaCampaignBalloon10AnniversaryTexture.mainTexture == null)
				{
					AssetManager.SetGeneralIcon("CMIcon_001", m_gachaCampaignBalloon10AnniversaryTexture);
				}
			}
			else
			{
				// 通常のデザインにする
				m_gachaCampaignBalloon10AnniversarySet.SetActive(false);
				m_gachaCampaignBalloon10NormalSet.SetActive(true);
			}
			
			foreach(var label in m_gachaCampaignText10List)
			{
				if(label == null){ continue; }
				label.text = pickupText10;
			}
		}
		// なにもないパターン
		else
		{
			m_gachaCampaignBalloon10Object.SetActive(false);
		}
		
		
		
		// キャンペーンバルーン情報
		string fixCampaignText1 = m_gachaData.gachaLists[gachaIndex].fixCampaignText1;
		// The single balloon uses the same rules without the step-up and movie fallbacks.
		string campaignText1 = isRemoveCampaignText ? string.Empty : m_gachaData.gachaLists[gachaIndex].campaignText1;
		string pickupText1 = null;
		
		// ラベルの結合処理
		if(fixCampaignText1.Length > 0 && campaignText1.Length > 0)
		{
			// 改行で表示の部分
			pickupText1 = UIUtil.Format(UIManager.LocalizeKey("GACHA_TOP_BALLOON_CONNECT_1"), fixCampaignText1, campaignText1);
		}
		else if(fixCampaignText1.Length > 0)
		{
			pickupText1 = fixCampaignText1;
		}
		else if(campaignText1.Length > 0)
		{
			pickupText1 = campaignText1;
		}
		
		if(pickupText1 != null && pickupText1.Length > 0)
		{
			m_gachaCampaignBalloon1Object.SetActive(true);
			if(m_gachaData.GetGachaWidgetBalloonIcon(gachaIndex) == GachaData.GachaWidgetBalloonIcon.Anniversary)
			{
				// アニバーサリーのデザインにする
				m_gachaCampaignBalloon1AnniversarySet.SetActive(true);
				m_gachaCampaignBalloon1NormalSet.SetActive(false);
				
				if(m_gachaCampaignBalloon1AnniversaryTexture.mainTexture == null)
				{
					AssetManager.SetGeneralIcon("CMIcon_001", m_gachaCampaignBalloon1AnniversaryTexture);
				}
			}
			else
			{
				// 通常のデザインにする
				m_gachaCampaignBalloon1AnniversarySet.SetActive(false);
				m_gachaCampaignBalloon1NormalSet.SetActive(true);
			}
			
			
			
			foreach(var label in m_gachaCampaignText1List)
			{
				if(label == null){ continue; }
				label.text = pickupText1;
			}
		}
		else
			{
			m_gachaCampaignBalloon1Object.SetActive(false);
		}
	}

	/// <summary>
	/// ガチャアセット設定
	/// </summary>
	private void SetupAssetUI()
	{
		// 背景の差し替え
		int bgIndex = m_gachaData.gachaLists[gachaIndex].BgId;
		
		// Background names use two digits, so id 3 loads Gacha_03; a missing texture leaves the
		// previous one.
		DebugEx.LogLime("Gacha Bg: " + bgIndex);

		string bgTextureName = "Gacha_" + bgIndex.ToString("D2");
		
		Texture tex = AssetManager.LoadGameObject("Images/GachaBg/GachaBg", bgTextureName, typeof(Texture)) as Texture;
		if(tex != null && gachaBg != null)
		{
			gachaBg.mainTexture = tex;
		}

		// A missing rainbow background falls back to Gacha_rareRainbow_01 and starts at alpha 0
		// until FadeInGachaRareBg raises it.
		string bgTextureNameRareRainbow = "Gacha_rareRainbow_" + bgIndex.ToString("D2");
		Texture texRareRainbow = AssetManager.LoadGameObject("Images/GachaBg/GachaBg", bgTextureNameRareRainbow, typeof(Texture)) as Texture;
		// rareRainbowだけないには1を使用する
		if(texRareRainbow == null)
		{
			texRareRainbow = AssetManager.LoadGameObject("Images/GachaBg/GachaBg", "Gacha_rareRainbow_01", typeof(Texture)) as Texture;
		}
		if(texRareRainbow != null && gachaBgRareRainbow != null)
		{
			gachaBgRareRainbow.mainTexture = texRareRainbow;
			gachaBgRareRainbow.alpha = 0f;
		}

		// BGMの差し替え
		if(m_gachaData.gachaLists[gachaIndex].BGM.bgmId > 0)
		{
			// BGM follows the same rule as in Initialize, so switching gachas also switches the
			// track.
			GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_GACHA, m_gachaData.gachaLists[gachaIndex].BGM.bgmId, m_gachaData.gachaLists[gachaIndex].BGM.loop, m_gachaData.gachaLists[gachaIndex].BGM.start, true, true);
		}
		else
		{
			GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_GACHA, -1, 0.0f, 0.0f, true, true);
		}

		// アーカイブガチャのタイトル設定
		if(m_gachaData.gachaLists[gachaIndex].IsSetting(GachaList.GachaSettings.IS_ARCHIVE))
		{
			// Archive gachas show their archive title; others hide it.
			m_achiveTitle.text = m_gachaData.gachaLists[gachaIndex].ArchiveTitle;
			m_achiveTitle.gameObject.SetActive(true);
		}
		else
		{
			m_achiveTitle.gameObject.SetActive(false);
		}

		// エフェクトの切り替え
		if(m_gachaEffect != null)
		{
			// Old effects are destroyed, along with every child of the effect parent, before the
			// new ones are created.
			GameObject.Destroy(m_gachaEffect);
			m_gachaEffect = null;
		}
		if(m_gachaEffectRareRainbow != null)
		{
			GameObject.Destroy(m_gachaEffectRareRainbow);
			m_gachaEffectRareRainbow = null;
		}
		foreach(Transform effect in m_effectParent)
		{
			GameObject.Destroy(effect.gameObject);
		}

		// The effect for the background id falls back to Gacha_Effect_01 when none exists.
		int effectIndex = bgIndex;
		UnityEngine.Object effectObject = AssetManager.LoadGameObject("Images/GachaBg/GachaBg", "Gacha_Effect_" + effectIndex.ToString("D2"), typeof(UnityEngine.Object),true);
		// ないなら01にする
		if(effectObject == null){
			effectObject = AssetManager.LoadGameObject("Images/GachaBg/GachaBg", "Gacha_Effect_01", typeof(UnityEngine.Object),true);
		}

		if (effectObject != null)
		{
			// If instantiating or parenting fails, the partly created effect is destroyed and the
			// field is left null.
			try
			{
				m_gachaEffect = GameObject.Instantiate(effectObject) as GameObject;
				UIUtil.SetParent(m_gachaEffect.transform, m_effectParent, true);
				m_gachaEffect.SetActive(true);
				
			}
			catch
			{
				if (m_gachaEffect != null)
				{
					GameObject.Destroy(m_gachaEffect);
					m_gachaEffect = null;
				}
			}
		}
		int effectIndexRareRainbow = bgIndex;
		UnityEngine.Object effectObjectRareRainbow = AssetManager.LoadGameObject("Images/GachaBg/GachaBg", "Gacha_Effect_rareRainbow_" + effectIndexRareRainbow.ToString("D2"), typeof(UnityEngine.Object),true);
		// ないなら01にする
		if(effectObjectRareRainbow == null){
			effectObjectRareRainbow = AssetManager.LoadGameObject("Images/GachaBg/GachaBg", "Gacha_Effect_rareRainbow_01", typeof(UnityEngine.Object),true);
		}
		if (effectObjectRareRainbow != null)
		{
			try
			{
				m_gachaEffectRareRainbow = GameObject.Instantiate(effectObjectRareRainbow) as GameObject;
				UIUtil.SetParent(m_gachaEffectRareRainbow.transform, m_effectParent, true);
				// The rainbow effect starts inactive; ShowHaloEffect decides which effect is
				// active.
				m_gachaEffectRareRainbow.SetActive(false);
				
			}
			catch
			{
				if (m_gachaEffectRareRainbow != null)
				{
					GameObject.Destroy(m_gachaEffectRareRainbow);
					m_gachaEffectRareRainbow = null;
				}
			}
		}


	}
	
	/// <summary>
	/// Does nothing until gacha data exists and the index is valid.
	/// </summary>
	private void Update() {
		// マスターデータの更新を待つ
		if(m_gachaData == null)
		{
			return;
		}

		if(!m_gachaData.gachaLists.ContainsKey(gachaIndex))
		{
			return;
		}
		
		if(indicator != null)
		{
			// Play counts are refreshed once when the header stops updating its status.
			if(!indicator.header.IsUpdateStatus
			   && m_IsHeaderUpdateStatus)
			{
				// 画面のステータスが 更新しているから、更新していないに切り替わったら
				SetUpGachaNum();
			}
			m_IsHeaderUpdateStatus	= indicator.header.IsUpdateStatus;
		}

		// スワイプで暗転防止
		if(GestureManager.Instance.IsSwiping)
		{
			// Swiping keeps the idle timer at 0 so no auto-slide fires during a gesture.
			time = 0.0f;
		}
		
		if(!isFade && !isBtnLock)
		{
			time += Time.deltaTime;
		}

		// Auto-slide also needs CanSwipe, which MoveParty clears during a carousel tween.
		if(time > autoSlideTime  && GestureManager.Instance.CanSwipe)
		{
			time = 0.0f;
			MoveParty(autoDirection);
		}

		// The block below runs about once per second.
		m_delta += Time.deltaTime;
		if(m_delta >= UPDATE_INTERVAL)
		{
			m_delta = 0.0f;
			// 無料ガチャの更新とか
			if(gachaType == GachaData.GachaCategory.Nomal 
				|| gachaType == GachaData.GachaCategory.NormalFree)
			{
				// Seconds left until the free play, from the fetch-time value minus time elapsed
				// since the fetch. Example: 3725 remaining and 25 elapsed gives 3700, shown as
				// 01:01:40.
				int freeWaitSecond = m_gachaData.gachaLists[gachaIndex].remainingSecond - (int)((UnityEngine.Time.time - m_gachaData.gachaDataGetTime));


				bool preFreeGacha = isFreeGacha;

				SetUpGachaNum();
				// No free plays and no remaining time means free play stays off.
				if(m_gachaData.gachaLists[gachaIndex].Free == 0 && m_gachaData.gachaLists[gachaIndex].remainingSecond == 0)
				{
					// MAX100連時の処理対応
					isFreeGacha = false;
				}
				else
				{
					isFreeGacha = (freeWaitSecond <= 0);
				}
				
				// The head panel is rebuilt only when the free state flips.
				if(preFreeGacha != isFreeGacha)
				{
					SetupSummonHead();
				}
				if(!isFreeGacha)
				{
					// Hours are capped at 99 so the label keeps two digits.
					int hours		= freeWaitSecond/3600;
					int minutes		= (freeWaitSecond % 3600)/60;
					int seconds		= (freeWaitSecond % 3600) % 60;
					if(hours > 99){hours = 99;}

					freeHour.text		= hours.ToString("D2");
					freeMinit.text		= minutes.ToString("D2");
					freeSeco.text		= seconds.ToString("D2");
				}
			}
			else
			{
				// クリスタルガチャの処理
				isFreeGacha = false;
			}
		}
		
		// ゴールド・シルバーカードの状態更新
		int gachaThemeId = m_gachaData.gachaLists[gachaIndex].GachaThemeId;
		// The gold card is watched only while an item is retained; when its alive state differs,
		// the active flag is recomputed for this theme and the item dropped, so this runs once.
		if(m_goldItem != null
		   && m_isGoldAlive != m_goldItem.IsAlive)
		{
			m_isGoldAlive = m_goldItem.IsAlive && m_goldItem.isActiveGacha(gachaThemeId);
			UIUtil.SetActive(m_goldCard, m_isGoldAlive);
			m_goldItem = null;
		}
		// The silver card works the same way using its reuse state, and the single price is
		// refreshed first.
		if(m_silverItem != null
		   && m_isSilverActive != m_silverItem.IsReuse)
		{
			SetSingleGachaPrice();
			m_isSilverActive = m_silverItem.IsReuse && m_silverItem.isActiveGacha(gachaThemeId);
			UIUtil.SetActive(m_silverCard, m_isSilverActive);
			m_silverItem = null;
		}

		// バルーンの更新
		SetupBalloon();
	}
	
	// フェードイン処理
	private void FadeIn(string oncomplete, int gachaId = 1) {
		// Fades the overlay to opaque, then iTween calls the named method; only SwitchingGacha
		// receives gachaId as its argument. Button mode returns to NORMAL and the idle timer
		// resets.
		m_hideButtonType = HIDE_BUTTON_TYPE.NORMAL;
		isFade = true;
		
		time = 0.0f;
		
		Hashtable table = new Hashtable ();
		table.Add("from", 0);				// 透過情報 暗->明
		table.Add("to", 1);					// 透過情報 明->暗
		table.Add("time", fadeTime);		// フェード時間
		table.Add("onupdate", "UpdateFadeColor");
		table.Add("oncomplete", oncomplete);
		if(oncomplete == "SwitchingGacha")
		{
			table.Add("oncompleteparams", gachaId);
		}
		
		iTween.ValueTo (this.gameObject, table);
	}
	
	// フェードアウト処理
	private void FadeOut() {
		
		// ロック解除
		isBtnLock = false;
		// Unlocks input at once; the fade back to transparent, ending in FadeEnd, runs only
		// outside Initialize.
		indicator.header.ToggleBlur(true);
		holderCollider.enabled = true;
		
		if (!isInitialize) {
			
			iTween.ValueTo (this.gameObject, iTween.Hash ("from", 1, "to", 0, 
			                                              "time", fadeTime, "onupdate", "UpdateFadeColor", "oncomplete", "FadeEnd"));
		}
	}
	
	private void FadeEnd() {
		// After the fade the open animation, halo, rainbow reset and forced information check run
		// in that order.
		isFade = false;
		m_isTweenFinish = true;
		StartCoroutine(PlayScrollAnimation (false, true));

		// ハローエフェクトをを検出
		ShowHaloEffect ();

		// レアリティレインボーモンスターアニメを初期状態に
		PlayDisableRareRainbowMonsterAnim();

		OnOpenedWithoutList();
	}
	
	// アルファ値更新
	private void UpdateFadeColor(float value) {
		// Only alpha changes; the overlay stays white.
		fadeTexture.color = new Color (1.0f, 1.0f, 1.0f, value);
	}

	// ガチャ切り替えのための初期化
	/// <summary>
	/// ガチャを切り替える
	/// </summary>
	private void SwitchingGacha(int index)
	{
		// Stops this object's iTweens, such as fades and background or disco tweens, before
		// rebuilding. An unknown index is only logged.
		iTween.Stop(gameObject);
		// ガチャが存在しない
		if (!m_gachaData.gachaLists.ContainsKey(index)) {
			Debug.LogWarning("no Gacha index" + index);
			return;
		}

		// Every gacha's carousel returns to slot 0 and page 0, and missing indicators are built.
		foreach (var key in m_gachaData.gachaLists.Keys) {
			CurrentIndex[key] = 0;
			PageIndex[key] = 0;
			
			if(!partyIndicator.ContainsKey(key))
			{
				LoadPartyIndicator(key);
			}
			else
			{
				partyIndicator[key].UpdateIndicator(0);
			}
			
			if(indicatorObject.ContainsKey(key))
			{
				indicatorObject[key].SetActive (key == gachaIndex);
				// 梯子が１つならいらない
				if (m_gachaData.gcachaTopMonsterList [key].Count <= 1) 
				{
					indicatorObject[key].SetActive (false);
				}
			}
		}

		// 前のページインジケータを消しておく
		if (indicatorObject.ContainsKey(gachaIndex)) {
			// The old gacha's indicator is hidden before gachaIndex changes.
			indicatorObject[gachaIndex].SetActive (false);
		}

		gachaIndex = index;
		m_gachaList = m_gachaData.gachaLists[gachaIndex];
		gachaType = m_gachaList.GachaType;
		m_nextReplayText = m_gachaList.NextReplayText;

		// ページインジケータをつける
		if (indicatorObject.ContainsKey(gachaIndex)) {
			// The new indicator is shown only when the gacha has more than one monster.
			indicatorObject[gachaIndex].SetActive (true);
			// 梯子が１つならいらない
			if (m_gachaData.gcachaTopMonsterList [gachaIndex].Count > 1) {
				indicatorObject[gachaIndex].SetActive (true);
			} else {
				indicatorObject[gachaIndex].SetActive (false);
			}
		}
		
		// スワイプとモンスターの情報をさしかえ
		SetSwipe();
		// Order matters: the pickup setup sets m_nowGachaTopMonster, which later rarity checks
		// read, and bonus item state is set before the single price.
		SetUpPicupMonster();
		SetUpGachaNum();
		SetUpBonusItem();
		SetSingleGachaPrice();

		// "N0" adds group separators, so 1200 shows as "1,200" in cultures using commas.
		m_gachaTicketPrice.text = m_gachaData.gachaLists[gachaIndex].Price.ToString("N0");
		// PriceType 1 shows the crystal icon; every other type shows the mana icon.
		if(m_gachaData.gachaLists[gachaIndex].PriceType == 1) 
		{
			priceTypeIcon.spriteName = "Quest_QuestClear_Crystal";
			gachaContinuityPriceTypeIcon.spriteName = "Quest_QuestClear_Crystal";
		}
		else
		{
			priceTypeIcon.spriteName = "Quest_QuestClear_Mana";
			gachaContinuityPriceTypeIcon.spriteName = "Quest_QuestClear_Mana";
		}
		
		// 各セクションのアセットを設定する
		SetupSummonHead();
		// Head, assets, then FadeOut to unlock and reveal.
		SetupAssetUI();
		FadeOut();
		
		// フラグセット
		m_prevMonsterRare = 0;
		// The rarity of the centre item sets the starting state for later transitions.
		GachaTopMonster nowGachaTopMonster = picupMonsterList[CurrentIndex[gachaIndex]].gachaTopMonster;
		if(nowGachaTopMonster != null)
		{
			m_nowMonsterRare = nowGachaTopMonster.GetRarity();
		}
		
		m_isTweenFinish = true;
		// Only the close animation plays here; the open one follows in FadeEnd.
		StartCoroutine (PlayScrollAnimation (true, false));
		
		ShowDiscoLights();
		// Forced so the lights regrow on every switch.
		ScalingDiscoLight(true);

		// ガチャリストボタン吹き出し
		SetUpGachaListBtnBallon();
	}

	/// <summary>
	/// ボーナスアイテム設定
	/// </summary>
	public void SetUpBonusItem()
	{
		// Cards are cleared and reread for PriceType 1 gachas only. Gold is retained and shown
		// only when active for this theme; silver is shown when active for this theme and retained
		// while alive.
		UIUtil.SetActive(m_goldCard, false);
		UIUtil.SetActive(m_silverCard, false);
		m_isGoldAlive = false;
		m_isSilverActive = false;
		m_goldItem = null;
		m_silverItem = null;

		// 有料ガチャのみ、シルバー、ゴールド用の状態を持っておくようにする
		if(m_gachaData.gachaLists[gachaIndex].PriceType == 1)
		{
			int gachaThemeId = m_gachaData.gachaLists[gachaIndex].GachaThemeId;

			UserBonusItem item = masterDataManager.Instance.userEtcData.GetBonusItem(UserBonusItem.BONUS_ITEM.GOLD_CARD);
			// 効果持っている
			if(item != null)
			{
				m_isGoldAlive = item.isActiveGacha(gachaThemeId);
			}
			if(item != null && m_isGoldAlive)
			{
				m_goldItem = item;
				UIUtil.SetActive(m_goldCard, m_isGoldAlive);
			}

			item = masterDataManager.Instance.userEtcData.GetBonusItem(UserBonusItem.BONUS_ITEM.SILVER_CARD);
			if(item != null)
			{
				m_isSilverActive = item.isActiveGacha(gachaThemeId);
			}
			UIUtil.SetActive(m_silverCard, m_isSilverActive);
			if(item != null && item.IsAlive)
			{
				m_silverItem = item;
			}

			// 大丈夫で無料なのでこちらで更新
			SetSingleGachaPrice();
		}


	}
	
	/// <summary>
	/// ガチャ回数とか値段設定
	/// </summary>
	private void SetUpGachaNum() {

		// Labels return to their default visibility before the branches below.
		m_singleGachaMainLabel.SetActive(true);
		m_singleGachaNoUse.gameObject.SetActive(false);
		gachaContinuityBadge.SetActive(false);

		// During the tutorial the count label is empty and nothing else is computed.
		if(masterDataManager.Instance.tutorialData.IsTutorial)
		{
			gachaNum.text = string.Empty;
			return;
		}

		if(!m_gachaData.gachaLists.ContainsKey(gachaIndex))
		{
			return;
		}

		// Counts above this show as "99+".
		int maxOwn = 99;
		int price = m_gachaData.gachaLists[gachaIndex].Price;
		int crystal = masterDataManager.Instance.userDataInfo.Gamemoney;
		int starPiece = masterDataManager.Instance.userDataInfo.StarPiece;
		int kash2 = crystal;
		bool isSpecialTicketGacha = false;
		if (m_gachaData.gachaLists[gachaIndex].GachaType == GachaData.GachaCategory.Ticket)
		{
			isSpecialTicketGacha = true;
		}

		// チケットの 分母を算出
		int ownTicketNum = 0;
		// Affordable plays: the raw ticket count for ticket gachas, StarPiece ÷ price for
		// PriceType 1, Gamemoney ÷ price otherwise, and 0 when the price is 0 or less.
		if(price > 0)
		{
			if (isSpecialTicketGacha)
			{
				ownTicketNum = masterDataManager.Instance.userDataInfo.GetItemCount(m_gachaData.gachaLists[gachaIndex].PriceType);
			}
			else if (m_gachaData.gachaLists[gachaIndex].PriceType == 1)
			{
				ownTicketNum = starPiece / price;
			}
			else
			{
				ownTicketNum = kash2 / price;
			}
		}

		// 連続を求める
		if(m_gachaData.gachaLists[gachaIndex].GachaType == GachaData.GachaCategory.MiniFree)
		{
			// Mini gachas use their own bounds.
			m_continuityMax = m_miniContinuityMax;
			m_continuityMin = m_miniContinuityMin;
		}
		else
		{
			m_continuityMax = m_baseContinuityMax;
			m_continuityMin = m_baseContinuityMin;
		}


		gachaContinuityPlayNum = 1;
		int continuityPrice = 0;
		// The multi count is the affordable count clamped to the bounds, and the price is count ×
		// unit price. Example: bounds 10 and 10, 3 affordable, price 300: 10 plays for 3000.
		if (ownTicketNum < m_continuityMin) {
			gachaContinuityNum.text = m_continuityMin.ToString();
			continuityPrice = m_continuityMin * price;
			m_gachaTicketContinuityPrice.text = (m_continuityMin * price).ToString("N0");
			gachaContinuityPlayNum = m_continuityMin;
		} else if (ownTicketNum > m_continuityMax) {
			gachaContinuityNum.text = m_continuityMax.ToString();
			continuityPrice = m_continuityMax * price;
			m_gachaTicketContinuityPrice.text = (m_continuityMax * price).ToString("N0");
			gachaContinuityPlayNum = m_continuityMax;
		} else {
			gachaContinuityNum.text = ownTicketNum.ToString();
			continuityPrice = ownTicketNum * price;
			m_gachaTicketContinuityPrice.text = (ownTicketNum * price).ToString("N0");
			gachaContinuityPlayNum = ownTicketNum;
		}

		// 値段が0なら最大回数をラベルに出す
		int labelGachaPlayNum = gachaContinuityPlayNum;
		// Free gachas label the button with the maximum count.
		if (price <= 0){
			labelGachaPlayNum = m_continuityMax;
		}
		if(m_gachaData.gachaLists[gachaIndex].IsSetting(GachaList.GachaSettings.IS_MOVIE_GACHA))
		{
			// ムービーガチャ用の文言を表示する
			foreach(UILabel label in gachaContinuityWordForMovieGacha)
			{
				UIUtil.SetActive(label, true);
			}
			foreach(UILabel label in gachaContinuityWord)
			{
				UIUtil.SetActive(label, false);
			}
		}
		else
		{
			foreach(UILabel label in gachaContinuityWordForMovieGacha)
			{
				UIUtil.SetActive(label, false);
			}
			Set10RenButtonLabel(gachaContinuityWord, labelGachaPlayNum);
			foreach(UILabel label in gachaContinuityWord)
			{
				UIUtil.SetActive(label, true);
			}
		}

		// 見えるようにしとく
		gachaNum.gameObject.SetActive(true);


		// クリスタル有料ガチャ(10連が挿入される)部分
		if(m_gachaData.gachaLists[gachaIndex].IsSetting(GachaList.GachaSettings.IS_ONE_GACHA))
		{
			// 残り回数の表示
			string naikai = UIManager.LocalizeKey("GACHA_SHOUKAN_YOUCAN", "あと{0}回");
			// The remaining count label is empty at 0 and "99+" above 99.
			if(ownTicketNum <= 0)
			{
				gachaNum.text = string.Empty;
			}
			else if(ownTicketNum > maxOwn)
			{
				gachaNum.text = string.Format (naikai, maxOwn + "+");
			}
			else
			{
				gachaNum.text = string.Format (naikai, ownTicketNum);
			}
		}
		else if(!m_gachaData.gachaLists[gachaIndex].IsSetting(GachaList.GachaSettings.IS_ONE_GACHA)
		   && m_gachaData.gachaLists[gachaIndex].IsSetting(GachaList.GachaSettings.IS_TEN_GACHA)
		   && gachaContinuityPlayNum > 1)
		{
			// When single play is off but ten-play is on, the single area shows a message with the
			// multi count instead.
			m_singleGachaNoUse.text = UIUtil.Format(UIManager.LocalizeKey("GACHA_NON_BUTTON"), gachaContinuityPlayNum);
			m_singleGachaMainLabel.SetActive(false); // 回すよとか
			m_singleGachaNoUse.gameObject.SetActive(true); // あとx回取得可能で

			// 隠す
			gachaNum.gameObject.SetActive(false);
		}
		else
		{
			gachaNum.text = string.Empty;
		}

		// 値段設定
		if(m_gachaData.gachaLists[gachaIndex].Price > 0 && continuityPrice == 0)
		{
			UIUtil.SetActive(m_freeLabel[1], true);
			UIUtil.SetActive(gachaContinuityPriceObject, false);
		}

		UIUtil.SetText(gachaContinuityPrice, continuityPrice.ToString("N0"));

		if(gachaContinuityPrice != null)
		{
			// The multi price turns green when the current price is below the original price on a
			// ten-play gacha.
			if(m_gachaData.gachaLists[gachaIndex].Price < m_gachaData.gachaLists[gachaIndex].OriginalPrice
			   && m_gachaData.gachaLists[gachaIndex].IsSetting(GachaList.GachaSettings.IS_TEN_GACHA)
			)
			{
				gachaContinuityPrice.color = new Color(0.58f, 0.9f, 0f, 1.0f);
			}
			else
			{
				gachaContinuityPrice.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
		}
		
		// レアガチャの場合は１１連割と書かなくても良いかもだからちゅーい
		if(gachaType == GachaData.GachaCategory.Rare 
		   && m_gachaData.gachaLists[gachaIndex].Free > 0
		   && m_gachaData.gachaLists[gachaIndex].Price == 0
		)
		{
			if(m_gachaData.gachaLists[gachaIndex].Free >= m_continuityMax)
			{
				gachaContinuityPriceObject.SetActive(true);
			}
			else
			{
				gachaContinuityPriceObject.SetActive(true);
			}
		}
	}
	
	// モンスター情報ボタン
	private void InfoCallback() {
		// ボタンロックしてたらガチャ変更出来ないように
		if (masterDataManager.Instance.tutorialData.IsTutorial) {
			return;
		}
		
		if(isSecondGacha)
		{
			return;
		}

		if (isCmGacha)
		{
			return;
		}

		// ボタンロックしてたらガチャ変更出来ないように
		if(isBtnLock){
			return;
		}

		// ボタンを閉じる
		isBtnLock = true;
		holderCollider.enabled = false;
		
		
		// Opens monster or weapon information for the centre widget's item, unlocking when the
		// modal closes.
		if (picupMonsterList [CurrentIndex [gachaIndex]].gachaTopMonster.assetCategory == AssetData.CATEGORY.MONSTER) {
			//01モンスター情報へ遷移するぞ
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("MonsterId"        , picupMonsterList [CurrentIndex [gachaIndex]].MonsterNumber);
			param.Add("GachaTop"         , true);
			param.Add("IsRebirthTab"     , true); // 「転生前」のタブを作ったのでステータスと同じ場所に移動させた。

			UIManager.ShowModal ("ModalMonsterInformation", param, UnLockButton);
		} else if (picupMonsterList [CurrentIndex [gachaIndex]].gachaTopMonster.assetCategory == AssetData.CATEGORY.WEAPON) {
			//01モンスター情報へ遷移するぞ
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("WeaponId"         , picupMonsterList [CurrentIndex [gachaIndex]].MonsterNumber);
			param.Add("GachaTop"         , true);
			param.Add("IsRebirthTab"     , true); // 「転生前」のタブを作ったのでステータスと同じ場所に移動させた。

			UIManager.ShowModal ("ModalWeaponInformation", param, UnLockButton);
		}
	}
	
	// ガチャ選択からガチャ持ってくる
	private void SelectGacha(Dictionary<string, object> param) {
		
		// A reload forces gachaIndex to -1, so any returned index counts as a change. A change
		// switches directly if the overlay is still visible, else fades first. No change, or no
		// index, unfades or unlocks and runs the forced info check.
		int selectIndex = UIUtil.GetData<int>( param, "GachaIndex", -1);

		bool reload = UIUtil.GetData<bool>(param, "reload", false);

		m_isBackFromGachaMachine = false;
		
		if(reload)
		{
			// リロードする場合は初回を選択させる
			gachaIndex = -1;
		}

		if ( param.ContainsKey("GachaIndex") && gachaIndex != selectIndex) {
			if(fadeTexture.color.a > 0.0f)
			{
				SwitchingGacha(selectIndex);
			}
			else
			{
				FadeIn("SwitchingGacha", selectIndex);
			}
		} else { 
			if(fadeTexture.color.a > 0.0f)
			{
				FadeOut();
			}
			else
			{
				isBtnLock = false;
				holderCollider.enabled = true;
			}

			OnOpenedWithoutList();
		}

		indicator.header.ToggleBlur(true);	
	}
	
	// ディスコライト表示
	private void ShowDiscoLights()
	{
		// Colour 2 for event and rare festival gachas, 1 otherwise. Lights hide when the spotlight
		// setting is off or the centre rarity is 6 or more.
		int colorType = 1;
		bool isActive = m_gachaData.gachaLists[gachaIndex].IsSetting(GachaList.GachaSettings.IS_SPOTLIGHT);
		if(gachaType == GachaData.GachaCategory.Event
		   || gachaType == GachaData.GachaCategory.RareFestival)
		{
			colorType = 2;
		}

		int rarity = m_nowGachaTopMonster != null ? m_nowGachaTopMonster.GetRarity() : 0;
		if(!isActive || rarity >= RARITY_RARE_RAINBOW)
		{
			foreach(var discoLight in m_discoLights)
			{
				UIUtil.SetActive(discoLight, false);
			}
			return;
		}

		foreach(var discoLight in m_discoLights)
		{
			UIUtil.SetActive(discoLight, true);
		}
		
		// ディスコライトのスケーリング
		ScalingDiscoLight();
		
		// アニメーションパラメータをセットする
		foreach(var anim in discoLightAnimators)
		{
			anim.SetBool("IsOn", isActive);
		}

		// 色設定
		foreach(var discoLight in m_discoLights)
		{
			discoLight.ChangeDiscoLightColor(colorType);
		}
	}
	
	// ハローエフェクトを表示
	private void ShowHaloEffect()
	{
		// Rainbow items play the rainbow effect and hide the normal one; other items stop the
		// rainbow effect and show the normal one.
		int rarity = m_nowGachaTopMonster != null ? m_nowGachaTopMonster.GetRarity() : 0;
		if(rarity >= RARITY_RARE_RAINBOW){
			UIUtil.SetActive(m_gachaEffectRareRainbow, true);
			ActiveParticle(m_gachaEffectRareRainbow, true);	// パーティクルの再生を制御
			UIUtil.SetActive(m_gachaEffect, false);
		}else{
			ActiveParticle(m_gachaEffectRareRainbow, false);	// パーティクルの再生を制御
			UIUtil.SetActive(m_gachaEffect, true);
		}
	}
	
	// パーティクルの再生停止制御
	private void ActiveParticle(GameObject obj, bool isActive)
	{
		// Play and Stop are called with true, so child particle systems follow too.
		if(obj == null)
		{
			return;
		}
		if(obj.GetComponent<ParticleSystem>() != null)
		{
			if(isActive)
			{
				obj.GetComponent<ParticleSystem>().Play(true);
			}
			else
			{
				obj.GetComponent<ParticleSystem>().Stop(true);
			}
		}
	}

	private IEnumerator OpenSelect()
	{
		// Waits a frame, then reloads on the forced gacha once the lock clears, or opens selection
		// with default sounds off.
		yield return new WaitForEndOfFrame();
		int forceIndex = m_gachaData.GetForceGachaIndex();
		if( forceIndex >= 0
			&& m_gachaList.GachaType != GachaData.GachaCategory.AnniversaryFree
		  )
		{
			// 強制表示ガチャがあるか
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("GachaIndex", forceIndex);

			while(isBtnLock)
			{
				yield return new WaitForEndOfFrame();
			}

			// 強制表示はウィンドウ出す出さない関係ない
			OnOpenedWithoutList();
			UIManager.ChangeScreen("ScreenGachaTop", param, null, true);
		}
		else
		{
			// モーダル表示
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("DefaultSounds", false);
			UIManager.ShowModal("ModalGachaSelection", param, SelectGacha);

			// チュートリアル用ポップアップ
			TutorialManager.Instance.Show70CpInfomation();
		}
	}

	// 招待を出す
	private IEnumerator OpenFriendInvite()
	{
		// Waits a frame before opening the invite.
		yield return new WaitForEndOfFrame();
		
		OnFriendInvite();
	}

	
	private IEnumerator OpenInfo( int _informationId )
	{
		// Shows the information item, passing the gacha linked by its category. On close, a valid
		// returned index switches gacha; otherwise, unless another modal is still open, input
		// unlocks and selection opens. The item is marked read.
		yield return new WaitForEndOfFrame();
		
		for(int i = 0;i < masterDataManager.Instance.userEtcData.informationListItems.Length;++ i)
		{
			if(masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == _informationId)
			{
				Dictionary<string, object> data = new Dictionary<string, object>();
				data.Add("index", i);


				// 強制的にラインクアイテムをはるため
				int gachaIndex = masterDataManager.Instance.gachaData.GetDefaultIndexByThemeId(masterDataManager.Instance.userEtcData.informationListItems[i].LinkCategoryType);
				data.Add("GachaIndex", gachaIndex);

				UIManager.ShowModal ("PopupNewsInfo", data, (x) => {
					// リンク先未設定の場合はnullもリンク先としてモーダル閉じた時の挙動
					if (x.ContainsKey("GachaIndex") && m_gachaData.gachaLists.ContainsKey((int)x["GachaIndex"])) {
						Dictionary<string, object> param = new Dictionary<string, object>();
						param.Add("GachaIndex", (int)x["GachaIndex"]);
						SelectGacha(param);
					} else {
						if(x != null && x.ContainsKey("igShowModal"))
						{
							// モーダルがまだ表示されているのでアンロック飛ばす
							return;
						}
						
						UnLockButton(x);
						// 推奨ボタンで開く
						OnSwitchingGacha();
					}
				}, false);

				masterDataManager.Instance.loginBonus = 0;
				// 開いたので既読にする
				masterDataManager.Instance.userEtcData.informationListItems[i].IsNew = false;
				break;
			}
		}
	}

	// API系
	// ガチャ情報更新成功
	private void ReloadSuccess() {
		// Reloads this screen.
		UIManager.ChangeScreen ("ScreenGachaTop", null, null, true);		// ガチャ系画面を再ロードする。ガチャ画面からのステータス異常発生時の対応
	}
	
	// ガチャ情報更新失敗
	private void ReloadError() {
		// Closes the spinner and unlocks input.
		UIManager.CloseOverlay ("SpinnerBottomLeft");
		CancelCB();
	}

	// お金足りないのでショップへ
	private void OpenCrystalShop()
	{
		// A "success" response opens the crystal shop with gachaCost as the amount to add; either
		// shop outcome unlocks input.
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("Title", UIManager.LocalizeKey("ERROR_CRYSTAL"));		 
		param.Add("Message", UIManager.LocalizeKey("CRYSTAL_BUY_MESSAGE1"));	// ガチャ
		param.Add("Layout", ModalMessage.Layout.TWO_BUTTON);
		UIManager.ShowModal("ModalMessage", param, (p) => {
			
			string response = (string)p["Response"];
			if (response.Equals("success")) {
				{
					int addCrystal = gachaCost;
					ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.CRYSTALSHOP, false, delegate(){CancelCB();}, delegate(){CancelCB();}, null, false, true, ShopManager.FromWhrere.NONE, addCrystal);		
				}
			} else {
				CancelCB();
			}
		});
	}

	// ピックアップ動画を再生する
	public void OnMovieBrowser()
	{
		// ボタンロックしてたらガチャ変更出来ないように
		if(isBtnLock){
			return;
		}		
		
		if(pickUpMonsterMovieUrl == null)
		{
			return;
		}
		if(pickUpMonsterMovieUrl.Length <= 0)
		{
			return;
		}
		// A URL containing ".mp4" plays in the in-app player; anything else opens in the browser.
		if(pickUpMonsterMovieUrl.Contains(".mp4"))
		{
			MoviePlayer.PlayMovie ("http", pickUpMonsterMovieUrl, null, null, null);
		}
		else
		{
			Application.OpenURL(pickUpMonsterMovieUrl);
		}
	}

	/// <summary>
	/// ガチャボーナスを渡す
	/// 引換券
	/// </summary>
	/// <returns></returns>
	IEnumerator WaiteGatItemOpen(float _wait)
	{
		// After the delay, one item modal is shown per bonus with item data. The title is the
		// bonus title, or "name×count" when more than one. Closing it opens the exchange confirm.
		// The list is then cleared.
		yield return new WaitForSeconds(_wait);
		
		foreach ( GachaBonus gpp in masterDataManager.Instance.gachaData.m_gachaBonusList) {
			
			Dictionary<string, object> gpr = new Dictionary<string, object>();
			
			ItemTable.ItemData itemData = MasterDataAssets.GetItemData(gpp.m_assetData.AssetValue);
			if(itemData != null)
			{
				gpr.Add("itemData",	itemData);
				if(gpp.m_title != string.Empty)
				{
					gpr.Add("itemTitle", gpp.m_title);
				}
				else if(gpp.m_assetData.AssetNum > 1)
				{
					string addTitle = string.Format("{0}×{1}",itemData.Name, gpp.m_assetData.AssetNum);
					gpr.Add("itemTitle",addTitle);
				}

				UIManager.ShowModal("ModalCommonItemGet", gpr, delegate(Dictionary<string, object> x) {

					Dictionary<string, object> data = new Dictionary<string, object>();
					data.Add("ItemId", gpp.m_assetData.AssetValue);
					data.Add("ItemGetNum", gpp.m_assetData.AssetNum);
					data.Add("ExType", masterDataManager.Instance.gachaData.m_exchangeData.m_type);
					data.Add("ExchangeId", masterDataManager.Instance.gachaData.m_exchangeData.m_exchangeId);
					
					UIManager.ShowModal ("PopupItemGetConfirm", data );
				});
				
			}
		}	

		masterDataManager.Instance.gachaData.m_gachaBonusList.Clear();
	}

	/// <summary>
	/// 闇商人出現演出
	/// </summary>
	/// <returns></returns>
	IEnumerator merchantGachaOpen(float _wait)
	{
		// The merchant's shop type picks the popup type. A response carries the play count and
		// rarity range and goes to gachaPlaySuccess without a play request. No response, or an
		// unknown type, unlocks.
		yield return new WaitForSeconds(_wait);
		
		
		bool merchantGachaOpenFlag = false;
		Dictionary<string,System.Object> MerchantParam = new Dictionary<string, object>();
		
		if(masterDataManager.Instance.secretGachaMerchantInfo.MerchantShopType == MerchantData.MERCHANT_TYPE.FUJIWARA_NORMAL_MERCHANT)
		{
			MerchantParam.Add("MerchantType", MerchantData.POPUP_MERCHANT_TYPE.FUJIWARA_NORMAL_MERCHANT);
			merchantGachaOpenFlag = true;
		}
		else if(masterDataManager.Instance.secretGachaMerchantInfo.MerchantShopType == MerchantData.MERCHANT_TYPE.FUJIWARA_SP_MERCHANT)
		{
			MerchantParam.Add("MerchantType", MerchantData.POPUP_MERCHANT_TYPE.FUJIWARA_SP_MERCHANT);
			merchantGachaOpenFlag = true;
		}

		if (merchantGachaOpenFlag)
		{
			// ボタンを閉じる
			isBtnLock = true;
			holderCollider.enabled = false;
			
			UIManager.ShowModal("PopupMerchant",MerchantParam, (param) =>{
				if(param.ContainsKey("Response"))
				{
					gachaMerchantRunGacha = true;
					gachaPlayNum  = (int)param["gachaCount"]; // ガチャ回数
					gachaMinRare  = (int)param["minRare"];	  // ガチャ結果の最小レア
					gachaMaxRare  = (int)param["maxRare"];	  // ガチャ結果の最大レア
					
					// 確認なしで結果画面へ進む
					
					
					gachaPlaySuccess();
					
					
				}else
				{
					CancelCB();
				}
			});
		}
		else
		{
			CancelCB();
		}
	}
	
	/// <summary>
	/// 藤原燃やす商人出現演出
	/// </summary>
	/// <returns></returns>
	IEnumerator merchantCrystalOpen(float _wait)
	{
		// Resume info takes precedence over merchant info; view types 1 and 2 pick the popup type.
		// Closing it sends a second check request.
		yield return new WaitForSeconds(_wait);
		
		// ボタンを閉じる
		isBtnLock = true;
		holderCollider.enabled = false;
		
		Dictionary<string,System.Object> MerchantParam = new Dictionary<string, object>();
		
		if(masterDataManager.Instance.secretCrystalFujiwaraMerchantResumeInfo != null)
		{
			if(masterDataManager.Instance.secretCrystalFujiwaraMerchantResumeInfo.ViewType == 1)
			{
				MerchantParam.Add("MerchantType", MerchantData.POPUP_MERCHANT_TYPE.SECRET_CRYSTAL_FUJIWARA_POOR_MERCHANT);
			}
			else if(masterDataManager.Instance.secretCrystalFujiwaraMerchantResumeInfo.ViewType == 2)
			{
				MerchantParam.Add("MerchantType", MerchantData.POPUP_MERCHANT_TYPE.SECRET_CRYSTAL_FUJIWARA_RICH_MERCHANT);
			}
			
		}
		else if(masterDataManager.Instance.secretCrystalFujiwaraMerchantInfo != null)
		{
			if(masterDataManager.Instance.secretCrystalFujiwaraMerchantInfo.ViewType == 1)
			{
				MerchantParam.Add("MerchantType", MerchantData.POPUP_MERCHANT_TYPE.SECRET_CRYSTAL_FUJIWARA_POOR_MERCHANT);
			}
			else if(masterDataManager.Instance.secretCrystalFujiwaraMerchantInfo.ViewType == 2)
			{
				MerchantParam.Add("MerchantType", MerchantData.POPUP_MERCHANT_TYPE.SECRET_CRYSTAL_FUJIWARA_RICH_MERCHANT);
			}
		}
		else
		{
			Debug.LogWarning("FUJIWARAの情報がないよ");
		}

		UIManager.ShowModal("PopupMerchant",MerchantParam, (x) =>{
			// 再度ニュートラルなのが読まれたらフェッチ飛ばす
			APIAgent.Instance.Access(APIAccessId.ID.GACHA_FUJIWARA_MERCHANT_SECOND_CHECK, this, "gachaFujiwaraResumeInfoSuccess", "gachaFujiwaraResumeInfoFail", null, true);
		});
		
	}
	
	// Resume成功
	private void gachaFujiwaraResumeInfoSuccess()
	{
		
		// While items remain, the crystal merchant popup opens again; otherwise input unlocks.
		if(masterDataManager.Instance.secretCrystalFujiwaraMerchantResumeInfo != null && masterDataManager.Instance.secretCrystalFujiwaraMerchantResumeInfo.ItemList != null && masterDataManager.Instance.secretCrystalFujiwaraMerchantResumeInfo.ItemList.Count > 0)
		{
			isBtnLock = true;
			holderCollider.enabled = false;
			StartCoroutine(merchantCrystalOpen(0.1f));
		}else
		{
			CancelCB();
		}
	}
	// Resume失敗
	private void gachaFujiwaraResumeInfoFail()
	{
		// A failed check just unlocks input.
		CancelCB();
	}
	
	/// <summary>
	/// 説明文の色設定処理
	/// </summary>
	public static Color getDescriptionTextColor( int _colorType )
	{
		// Channels are given on a 0 to 255 scale; code 6 and any unknown code give pink.
		if( _colorType == 1 )
		{
			return Util.convertColor( 255.0f, 255.0f, 255.0f, 255.0f );	// 白色
		}
		if( _colorType == 2 )
		{
			return Util.convertColor( 255.0f, 60.0f, 47.0f, 255.0f );	// 赤色
		}
		if( _colorType == 3 )
		{
			return Util.convertColor( 94.0f, 208.0f, 255.0f, 255.0f );	// 青色
		}
		if( _colorType == 4 )
		{
			return Util.convertColor( 163.0f, 255.0f, 84.0f, 255.0f );	// 緑色
		}
		if( _colorType == 5 )
		{
			return Util.convertColor( 255.0f, 234.0f, 0.0f, 255.0f );	// 金色
		}
		if( _colorType == 6 )
		{
			return Util.convertColor( 255.0f, 66.0f, 237.0f, 255.0f );	// ピンク色 (バグらないためにデフォルトはここ)
		}
		return Util.convertColor( 255.0f, 66.0f, 237.0f, 255.0f );	// ピンク色
	}
	
	// ガチャ枠に吹き出し設定する
	private void SetUpGachaListBtnBallon()
	{
		// Hides the balloon, then shows it only when event data with non-empty balloon text and a
		// child label exist; each missing piece is logged.
		if(m_upInfofmation == null)
		{
			DebugEx.LogRed("m_upInfofmationc is null");
			return;
		}
		m_upInfofmation.SetActive(false);
		
		if(m_gachaData == null || !m_gachaData.gachaEventData.ContainsKey(gachaIndex))
		{
			DebugEx.LogRed("_gacha is null");
			return;
		}
		
		GachaEventData _gachaEventData = m_gachaData.gachaEventData[gachaIndex];
		if (_gachaEventData == null)
		{
			DebugEx.LogRed("_gachaEventData is null");
			return;
		}
		if(_gachaEventData.itemBalloon.Equals(string.Empty))
		{
			DebugEx.LogRed("_gachaEventData is blank");
			return;
		}
		
		UILabel _label = m_upInfofmation.transform.FindChild("Label").GetComponent<UILabel>();
		if (_label == null){
			DebugEx.LogRed("_label is null");
			return;
		}
		_label.text = UIUtil.ReplaceLine(_gachaEventData.itemBalloon);
		m_upInfofmation.SetActive(true);
	}


	/// <summary>
	/// ピックアップ表示設定
	/// </summary>
	private void SetPickUp(GachaMonster.PICKUP_STATUS status , int rare, int limitType)
	{
		// When the pickup is deleted, both pickup icons hide and the rainbow icon shows for rarity
		// 6 or more unless crystal-limited. Otherwise icon 0 means on and icon 1 off, with no
		// rainbow icon.
		if( status == GachaMonster.PICKUP_STATUS.PICKUO_DELETED )
		{
			// 何もなし
			UIUtil.SetActive( m_pickUpIcon[0], false );
			UIUtil.SetActive( m_pickUpIcon[1], false );
			// レアリティでレインボー表示設定
			if(rare >= RARITY_RARE_RAINBOW && limitType != 2)
			{
				UIUtil.SetActive( m_rareRainbowIcon, true );
			}
			else
			{
				UIUtil.SetActive( m_rareRainbowIcon, false );
			}
		}
		else
		{
			UIUtil.SetActive( m_pickUpIcon[0], ( status == GachaMonster.PICKUP_STATUS.PICKUP_ON ) );
			UIUtil.SetActive( m_pickUpIcon[1], ( status == GachaMonster.PICKUP_STATUS.PICKUP_OFF ) );
			UIUtil.SetActive( m_rareRainbowIcon, false );
		}
	}

	private void SetSingleGachaPrice()
	{
		// An active silver card for this theme shows a single PriceType 1 price as 0. Price 0 with
		// a non-NORMAL mode and single play enabled shows the free label instead. The price is
		// green when discounted on a one-play gacha.
		int price = m_gachaData.gachaLists[gachaIndex].Price;
		int gachaThemeId = m_gachaData.gachaLists[gachaIndex].GachaThemeId;

		// 有料ガチャだけ
		if(m_gachaData.gachaLists[gachaIndex].GachaType != GachaData.GachaCategory.Ticket
		   && m_gachaData.gachaLists[gachaIndex].PriceType == 1)
		{
			// シルバーがかたまるのであらかじめ求めておく
			// シルバーカードアイコンの表記 ボーナスタブへ
			UserBonusItem item = masterDataManager.Instance.userEtcData.GetBonusItem(UserBonusItem.BONUS_ITEM.SILVER_CARD);
			if(item != null && item.isActiveGacha(gachaThemeId))
			{
				price = 0;
			}
		}
		
		gachaPrice.text = price.ToString("N0");
		UIUtil.SetActive(m_gachaBtnObjectPrice, true);
		UIUtil.SetActive(m_freeLabel[0], false);
		if((int)m_hideButtonType != 0 && price == 0
		   &&  m_gachaData.gachaLists[gachaIndex].IsSetting(GachaList.GachaSettings.IS_ONE_GACHA))
		{
			UIUtil.SetActive(m_gachaBtnObjectPrice, false);
			UIUtil.SetActive(m_freeLabel[0], true);
		}
		else
		{
			gachaPrice.text = price.ToString("N0");
			UIUtil.SetActive(m_gachaBtnObjectPrice, true);
			UIUtil.SetActive(m_freeLabel[0], false);
		}
		
		if(gachaPrice != null)
		{
			if(m_gachaData.gachaLists[gachaIndex].Price < m_gachaData.gachaLists[gachaIndex].OriginalPrice
			   && m_gachaData.gachaLists[gachaIndex].IsSetting(GachaList.GachaSettings.IS_ONE_GACHA)
			)
			{
				gachaPrice.color = new Color(0.58f, 0.9f, 0f, 1.0f);
			}
			else
			{
				gachaPrice.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
			}
		}
	}

	/// <summary>
	/// 特別なチケットガチャの対象チケットＩＤかどうか
	/// </summary>
	/// <returns>The special ticket gacha.</returns>
	/// <param name="_itemId">itemID.</param>
	private bool IsSpecialTicketGacha(int _itemId)
	{
		// Only item id 62 takes the special ticket handling.
		if (_itemId == 62)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// 10連のボタンラベルを設定する
	/// </summary>
	/// <returns>The numbe r_ button label.</returns>
	/// <param name="_labels">Labels.</param>
	/// <param name="playCnt">連続ガチャの回数.</param>
	private void Set10RenButtonLabel(List<UILabel> _labels, int playCnt = 10)
	{
		// Every label gets the same localized text with the play count.
		string wording = string.Format(UIManager.LocalizeKey("GACHA_X_REN_BUTTON"), playCnt.ToString());
		for (int i = 0; i < _labels.Count; i++)
		{
			UIUtil.SetText(_labels[i], wording);
		}
	}

	/// <summary>
	/// チケットテクスチャを設定する.
	/// </summary>
	/// <param name="itemId">アイテムId.</param>
	private void SetTicketTexture(int itemId)
	{
		// Both ticket textures get the same item icon; missing ones are skipped.
		if (m_gachaTicketTexture != null ){
			AssetManager.SetItemTexture(itemId,m_gachaTicketTexture);
		}
		if (m_gachaTicketContinuityTexture != null ){
			AssetManager.SetItemTexture(itemId, m_gachaTicketContinuityTexture);
		}
	}

	/// <summary>
	/// ガチャドラム回転後に表示するハローエフェクトを再生
	/// </summary>
	public void PlayMonsterHaloEffect()
	{
		// Shows the centre widget's image again.
		UIUtil.SetActive(picupMonsterList[CurrentIndex[gachaIndex]].Image, true);
	}
	
	/// <summary>
	/// ガチャドラム回転前に保持していたハローエフェクトを停止
	/// </summary>
	public void StopMonsterHaloEffect()
	{
		// Fades out the rainbow background if needed, then updates the halo.
		FadeOutGachaRareBg();

		ShowHaloEffect();
	}
	
	/// <summary>
	/// ガチャドラム回転をした時の処理（回転中にやってくるんだけど
	/// </summary>
	public void UpdateMonsterUIData()
	{
		// モンスター(武器)情報を設定する
		SetupTopItem(m_nowGachaTopMonster);
		// ディスコ切り替え
		ShowDiscoLights();
		// 背景切り替え
		FadeInGachaRareBg();
	}

	// レアリティレインボーモンスター錬成音
	public void PlaySE_RareRainbowMonsterMove()
	{
		// Plays the rainbow monster move sound.
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_MONSTER_MOVE_RARE_RAINBOW, false, false, 3);
	}
	// レアリティレインボーモンスター出現音
	public void PlaySE_RareRainbowMonsterArrival()
	{
		// Plays the rainbow monster arrival sound.
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_MONSTER_ARRIVAL_RARE_RAINBOW, false, false, 3);
	}
	
	// レアリティレインボーモンスターアニメを初期状態に
	public void PlayDisableRareRainbowMonsterAnim()
	{
		// For rainbow items the centre image is hidden at alpha 0 until it is shown again.
		int rarity = m_nowGachaTopMonster != null ? m_nowGachaTopMonster.GetRarity() : 0;
		if(rarity >= RARITY_RARE_RAINBOW)
		{
			picupMonsterList[CurrentIndex[gachaIndex]].Image.alpha = 0;
			UIUtil.SetActive(picupMonsterList[CurrentIndex[gachaIndex]].Image, false);
		}
	}
	
	// レアリティレインボーモンスターアニメの再生
	public void PlayMonsterRareRainbowAnim()
	{
		// Guarded so the call is skipped when the centre slot is unknown or out of range.
		if(CurrentIndex == null || !CurrentIndex.ContainsKey(gachaIndex))
		{
			return;
		}
		if(picupMonsterList == null || picupMonsterList.Count <= CurrentIndex [gachaIndex])
		{
			return;
		}

		picupMonsterList[CurrentIndex[gachaIndex]].PlayMonsterRareRainbowAnim();
	}	
	
	/// <summary>
	/// ガチャ背景フェードイン
	/// </summary>
	private void FadeInGachaRareBg()
	{
		// Fades in only when crossing upward: previous 5 and now 6 fades in; 6 to 6 does nothing.
		if(m_prevMonsterRare >= RARITY_RARE_RAINBOW || m_nowMonsterRare < RARITY_RARE_RAINBOW)
		{
			return;
		}
		
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", 1, 
		                                              "time", fadeTimeRareBg, "onupdate", "UpdateFadeGachaRareBg"));
	}
	
	/// <summary>
	/// ガチャ背景フェードアウト
	/// </summary>
	private void FadeOutGachaRareBg()
	{
		// Fades out only when crossing downward, from 6 or more to below 6.
		if(m_prevMonsterRare < RARITY_RARE_RAINBOW || m_nowMonsterRare >= RARITY_RARE_RAINBOW)
		{
			return;
		}
		
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 1, "to", 0, 
		                                              "time", fadeTimeRareBg, "onupdate", "UpdateFadeGachaRareBg"));
	}
	
	/// <summary>
	/// ガチャ背景フェード処理のコールバック
	/// </summary>
	private void UpdateFadeGachaRareBg(float value)
	{
		// Only alpha changes.
		gachaBgRareRainbow.alpha = value;
	}
	
	/// <summary>
	/// Unforced calls run only when crossing downward; the lights collapse to x 0 and then grow.
	/// </summary>
	private void ScalingDiscoLight(bool force = false)
	{
		if(!force)
		{
			if(m_prevMonsterRare < RARITY_RARE_RAINBOW || m_nowMonsterRare >= RARITY_RARE_RAINBOW)
			{
				return;
			}
		}

		Vector3 scale = new Vector3();
		foreach(var discoLight in m_discoLights)
		{
			scale = discoLight.transform.localScale;
			scale.x = 0;
			discoLight.transform.localScale = scale;
		}
		
		iTween.ValueTo (this.gameObject, iTween.Hash ("from", 0, "to", 1, 
		                                              "time", scalingTimeDiscoLight, "easetype", iTween.EaseType.easeOutCirc, "onupdate", "UpdateScaleDiscoLight"));
	}
	
	/// <summary>
	/// Only the x scale changes.
	/// </summary>
	private void UpdateScaleDiscoLight(float value)
	{
		Vector3 scale = new Vector3();
		foreach(var discoLight in m_discoLights)
		{
			scale = discoLight.transform.localScale;
			scale.x = DISCO_LIGHT_BASE_SCALE * value;
			discoLight.transform.localScale = scale;
		}
	}	

	/// <summary>
	/// Shows three boards, each waiting for a tap. The preference is saved only after the third, so
	/// leaving early shows them again next time.
	/// </summary>
	private IEnumerator ShowMovieGachaSubTutorial()
	{
		TutorialOverlayManager TOM = null;
		bool tapped = false;
		
		string Title = string.Empty;
		string Image = string.Empty;
		string Message = string.Empty;
		
		// すでに前にガチャしてたらやらない
		if(ElestPrefs.GetInt("MOVIE_GACHA_DISP") > 0)
		{
			yield break;
		}
		
		if(TOM != null)
		{
			TOM.HideBoard(false);
		}
		else
		{
			TOM = UIManager.ShowOverlay ("TutorialOverlay").GetComponent<TutorialOverlayManager> ();
		}
		TOM.OnTap = () => {
			TOM.HideBoard(true);
			tapped = true;
		};
		
		Title = UIManager.LocalizeTitleKey("MOVIE_GACHA_TUTORIAL_1");
		Image = "Campaign_MovieGacha_01";
		Message = UIManager.LocalizeKey("MOVIE_GACHA_TUTORIAL_1");
		
		tapped = false;
		TOM.ShowCommonBoard( Title, Image, Message, false, false);
		
		while (!tapped)
		{
			yield return new WaitForEndOfFrame();
		}

		Title = UIManager.LocalizeTitleKey("MOVIE_GACHA_TUTORIAL_2");
		Image = "Campaign_MovieGacha_02";
		Message = UIManager.LocalizeKey("MOVIE_GACHA_TUTORIAL_2");

		tapped = false;
		TOM.ShowCommonBoard( Title, Image, Message, false, false);
		
		while (!tapped)
		{
			yield return new WaitForEndOfFrame();
		}

		Title = UIManager.LocalizeTitleKey("MOVIE_GACHA_TUTORIAL_3");
		Image = "Campaign_MovieGacha_03";
		Message = UIManager.LocalizeKey("MOVIE_GACHA_TUTORIAL_3");

		tapped = false;
		TOM.ShowCommonBoard( Title, Image, Message, false, false);
		
		while (!tapped)
		{
			yield return new WaitForEndOfFrame();
		}

		// チュートリアル出した状態保存
		ElestPrefs.SetData("MOVIE_GACHA_DISP", 1);
		ElestPrefs.Save();
	}
}
