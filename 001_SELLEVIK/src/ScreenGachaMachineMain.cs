/*
 * Plays out a gacha result on the capsule-machine screen. Initialize reads every GachaResult from
 * the shared gacha data and turns each one into a ball descriptor by hit rarity. It then fills the
 * machine with 18 display balls and a pool of five drop balls, and sets the Animator parameters
 * that choose the single-drop or multi-drop sequence. A single pull reveals its result and goes on
 * to the get-animation modal. A multi pull walks a queue of new or set results through result-list
 * modals, and each pick runs the reveal again. Result is shared state that these steps keep
 * reassigning, so the order of calls decides which result each effect reads.
 */
#define DEBUG_GACHA_MACHINE_MAIN
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

public class ScreenGachaMachineMain : UIScreen {
	/// <summary>
	/// Number of display balls in the machine. It matches the literal 18 that GenerateBalls checks,
	/// and the slot loop starts from MAX_BALLS - 9 = 9 slots of two balls each.
	/// </summary>
	private const int MAX_BALLS = 18;

	/// <summary>
	/// Column count of the ball grid. It is also reused as a cap: BALL_COLUMNS - 1 = 2 is the
	/// highest sparkle index derived from rarity.
	/// </summary>
	private const int BALL_COLUMNS = 3;

	/// <summary>
	/// Animator speed during BulletTimeAnim. At 0.05 the clips play at one twentieth of normal
	/// speed.
	/// </summary>
	private const float BULLET_TIME_SPEED = 0.05f;

	private const float STAR_DELAY = 0.7f;

	private const float STAR_DURATION = 0.2f;

	private const float MAX_STARS = 7f;

	private const float END_DURATION = 1.0f;

	/// <summary>
	/// Local scale given to every display ball after it is parented under ballParent.
	/// </summary>
	private const float ballScale = 565f;

	/// <summary>
	/// Front balls use this layer and back balls use BALL_BACK_SORT_LAYER, with the same order
	/// number per slot. The layer alone therefore decides which ball of a pair draws on top.
	/// </summary>
	private const string BALL_FRONT_SORT_LAYER = "Midground-2";

	private const string BALL_BACK_SORT_LAYER = "Midground-1";

	/// <summary>
	/// SetRarityText appends a number from 1 upward to this prefix to build the rarity sprite name.
	/// </summary>
	private const string RARITY_TEXT_PREFIX = "Summon_Rarity_Text_0";

	/// <summary>
	/// The result currently on display. Initialize leaves it at the last entry of the result list,
	/// and ShowList, the list-modal callbacks and EndAnim reassign it. Effect methods read
	/// whichever result was set most recently.
	/// </summary>
	private GachaResult Result;

	/// <summary>
	/// Thunder when the hit carries m_fixedFlag, otherwise None. Initialize takes it from the last
	/// result, and the list callbacks overwrite it from FixedFlag.
	/// </summary>
	private GachaBallEffect hitMonsterEffect;

	/// <summary>
	/// Hit ball for a single pull, built from Result with the feint offset applied.
	/// </summary>
	private GachaBallDto receivedGachaBall;

	/// <summary>
	/// Second ball for a result that has a set asset; null when there is none.
	/// </summary>
	private GachaBallDto receivedGachaBox;

	private Queue<GachaBallType> ballTypeQueue;

	[SerializeField]
	private Animator anim;

	[SerializeField]
	private GameObject gachaBallPrefab;

	[SerializeField]
	private Transform ballParent;

	[SerializeField]
	private Transform dropBallParent;

	[SerializeField]
	private GachaBall gachaDropBall;

	[SerializeField]
	private GameObject gachaMachine;

	/// <summary>
	/// Rock images indexed by rarity. ShowBoulder switches on at most one entry.
	/// </summary>
	[SerializeField]
	private List<GameObject> boulder;

	[SerializeField]
	private UITexture monsterTexture;

	[SerializeField]
	private UITexture evoMonsterTexture;

	[SerializeField]
	private UITexture weaponTexture;

	[SerializeField]
	private GameObject goBtnSkip;

	[SerializeField]
	private UISprite rarityText;

	[SerializeField]
	private UISprite rarityTextScarcity;

	[SerializeField]
	private UISprite skillIconSprite;

	[SerializeField]
	private UILabel skillIconLabel;

	[SerializeField]
	private GameObject m_explanationObject;

	[SerializeField]
	private UILabel m_explanationLabel;

	/// <summary>
	/// Boulder that ShowBoulder switched on. ShowBoxEffect uses its UITexture as the render-queue
	/// base for the box particles.
	/// </summary>
	private GameObject activeBoulder;

	/// <summary>
	/// Front and back display balls. RemoveBall takes entries out, and FreezeBalls acts on whatever
	/// is left.
	/// </summary>
	private List<GachaBall> balls;

	/// <summary>
	/// Pool of five drop balls that DropMultiBall reuses in turn.
	/// </summary>
	private GachaBall[] dropBalls;

	/// <summary>
	/// Rotating queue over dropBalls. Each drop dequeues the head and enqueues it again, so the
	/// sixth drop reuses the first ball.
	/// </summary>
	private Queue<GachaBall> dropBallQueue;

	/// <summary>
	/// Hit balls still waiting to fall in a multi pull, one per result, in result-list order.
	/// </summary>
	private Queue<GachaBallDto> ballQueue;

	[SerializeField]
	private Collider2D[] colliders;

	/// <summary>
	/// True when the hit is not a new acquisition and the monster is not at max level. It drives
	/// the IsPlaySoul Animator flag and hides the rarity text.
	/// </summary>
	private bool isPlaySoul;

	private bool IsDisplayNewIcon;

	/// <summary>
	/// Cast from the integer AnimType that the result-list modals return in their callbacks.
	/// </summary>
	public enum AnimType {
		Non,
		New,
		Soul,
		Mana,
		Set
	}

	private Queue<GachaBallType> unshuffledBalls;

	/// <summary>
	/// True when more than one hit ball is queued. It switches DropEnd, EndRevealMonster and
	/// OnPress to the list-based flow.
	/// </summary>
	private bool isMultipleDrops;

	/// <summary>
	/// Feint flag. A single-pull hit with this flag is drawn with every rarity threshold raised by
	/// one, so its ball and boulder show one tier lower.
	/// </summary>
	private bool m_isSpecial;

	/// <summary>
	/// Results that are new acquisitions or carry a set asset. They are copied into newMonsterQueue
	/// for ShowList.
	/// </summary>
	private List<GachaResult> newMonsters = new List<GachaResult>();

	private Queue<GachaResult> newMonsterQueue;

	/// <summary>
	/// Starts at the size of the drop-ball pool and drops by one for each list entry shown.
	/// </summary>
	private int gachaListLength;

	/// <summary>
	/// Set from the list modal's AnimType. Soul and Mana send DropEnd and EndRevealMonster into
	/// ShowSoulAnim or ShowManaAnim, and the value is reset to Non before that call so the detour
	/// runs once.
	/// </summary>
	private AnimType animType;

	/// <summary>
	/// Soul gain of the current hit. It starts at 1 and is overwritten from m_hitMonsterSoul or
	/// from the AddSoul value of a list callback.
	/// </summary>
	private int addSouls = 1;

	/// <summary>
	/// Written only from the MaxSoul value of a list callback, so it stays 0 until one arrives.
	/// </summary>
	private int maxSouls;

	/// <summary>
	/// Set whenever a rainbow-tier ball is assigned. It is one of the conditions for the store
	/// rating prompt in ReturnToMonsterTop.
	/// </summary>
	private bool m_RainbowWasHit;

	/// <summary>
	/// Set by ShownMonster and cleared by ShowStars. In a multi pull, the first press after a
	/// reveal therefore shows stars and box effects instead of only advancing.
	/// </summary>
	private bool isFirstPress = false;

	[SerializeField]
	private DropEffects dropEffects;

	[SerializeField]
	private GameObject rarityStarsPrefab;

	private RarityStars rareStars;

	[SerializeField]
	private ParticleSystem sparkleEffect;

	[SerializeField]
	private ParticleSystem raritySparkleEffect;

	[SerializeField]
	private ParticleSystem[] rarityTextSparkleEffects;

	[SerializeField]
	private ParticleSystem[] dropBallSparkleEffects;

	[SerializeField]
	private ParticleSystem rarityConfettiEffect;

	[SerializeField]
	private ParticleSystem[] gachaBoxEffects;

	[SerializeField]
	private ParticleSystem[] gachaBoxConfettiEffects;

	[SerializeField]
	private UITexture m_soulPlatform;

	[SerializeField]
	private SpriteRenderer m_gachaMachineFront;

	[SerializeField]
	private Sprite m_rainbowFrontsprite;

	[SerializeField]
	private ParticleSystem m_levelUpMaxLevelTextEffect;

	[SerializeField]
	private GameObject m_campaignBatch;

	//フィックスエフェクト
	[SerializeField]
	ParticleSystem FixedEffect;

	[SerializeField]
	GameObject NewIcon;

	/// <summary>
	/// Set when the data passed to Initialize has a SecondGacha key. ReturnToMonsterTop then goes
	/// to the world map instead of the gacha top.
	/// </summary>
	private bool m_isSecondGacha;

	/// <summary>
	/// Set from a CmGacha key in the data passed to Initialize; it is routed the same way as
	/// m_isSecondGacha.
	/// </summary>
	private bool m_isCmGacha;

	/// <summary>
	/// True when the hit monster was levelled up and is now at max level. It shows the campaign
	/// badge, stops the soul animation and lets ShowLevelMaxAnim play once.
	/// </summary>
	private bool m_isMaxLevel;

	/// <summary>
	/// Sent as true to the first result-list modal only, then cleared.
	/// </summary>
	private bool IsFirstOpen = true;

	/// <summary>
	/// Index last opened in the movie-gacha popup, or -1 before any was opened. It is passed back
	/// to that popup each time it opens.
	/// </summary>
	private int m_movieGachaResultOpenedIndex = -1;

	/// <summary>
	/// The layer number is looked up by name on every access. NameToLayer returns -1 for an
	/// undefined layer name.
	/// </summary>
	private int BACKGROUND_BALL_LAYER_ID {
		get { return LayerMask.NameToLayer("2DRigidBody"); }
	}

	private int COLLIDER_LAYER_ID {
		get { return LayerMask.NameToLayer("2DCollide"); }
	}

	/// <summary>
	/// True when the current Result carries a set asset, which means a second item is revealed
	/// after the first.
	/// </summary>
	private bool IsGachaSet {
		get {
			if (Result != null && Result.m_setAsset != null) {
				return true;
			}
			return false;
		}
	}

	/// <summary>
	/// Gates OnPress. It starts false for multi pulls and tutorials, and ShowStars or SetCanPress
	/// set it later.
	/// </summary>
	private bool canPress { set; get; }

	/// <summary>
	/// True while ResetSkipLimit is waiting. During that time OnPress ignores presses.
	/// </summary>
	private bool isSkipLimit { set; get; }

	/// <summary>
	/// Default colour distribution for the 18 display balls: 14 + 2 + 1 + 1 = 18. The other tables
	/// also add up to 18, and GenerateBalls chooses among them by minimum rarity.
	/// </summary>
	private Dictionary<GachaBallDto, int> normalGachaBallDistribution = new Dictionary<GachaBallDto, int>() {
		{ new GachaBallDto(GachaBallType.Normal, GachaBallShape.BALL, GachaBallEffect.None), 14 }, // normal
		{ new GachaBallDto(GachaBallType.Silver, GachaBallShape.BALL, GachaBallEffect.None), 2 }, // silver
		{ new GachaBallDto(GachaBallType.Gold,   GachaBallShape.BALL, GachaBallEffect.None), 1 }, // gold
		{ new GachaBallDto(GachaBallType.Rainbow,GachaBallShape.BALL, GachaBallEffect.None), 1 }, // rainbow
	};
	/// <summary>
	/// Used when the minimum rarity is 3. It has no normal balls: 10 + 7 + 1 = 18.
	/// </summary>
	private Dictionary<GachaBallDto, int> rareGachaBallDistribution = new Dictionary<GachaBallDto, int>() {
		{ new GachaBallDto(GachaBallType.Silver, GachaBallShape.BALL, GachaBallEffect.None), 10 }, // silver
		{ new GachaBallDto(GachaBallType.Gold,   GachaBallShape.BALL, GachaBallEffect.None), 7  }, // gold
		{ new GachaBallDto(GachaBallType.Rainbow,GachaBallShape.BALL, GachaBallEffect.None), 1  }, // rainbow
	};
	/// <summary>
	/// Used when the minimum rarity is 4: 17 gold balls and 1 rainbow ball.
	/// </summary>
	private Dictionary<GachaBallDto, int> eventGachaBallDistribution = new Dictionary<GachaBallDto, int>() {
		{ new GachaBallDto(GachaBallType.Gold,   GachaBallShape.BALL, GachaBallEffect.None), 17 }, // gold
		{ new GachaBallDto(GachaBallType.Rainbow,GachaBallShape.BALL, GachaBallEffect.None), 1  }, // rainbow
	};
	/// <summary>
	/// Used when the minimum rarity is 5 or more: all 18 balls are rainbow.
	/// </summary>
	private Dictionary<GachaBallDto, int> rainbowGachaBallDistribution = new Dictionary<GachaBallDto, int>() {
		{ new GachaBallDto(GachaBallType.Rainbow,GachaBallShape.BALL, GachaBallEffect.None),  18 }, // rainbow
	};

	/// <summary>
	/// Replaced when the data carries a GachaList; otherwise it stays a new default instance.
	/// </summary>
	private GachaList m_gachaList = new GachaList();

	/// <summary>
	/// Overlay opened by ShowScreenShotOverLay. A non-null value means it is open, and
	/// EndRevealMonster closes it.
	/// </summary>
	private GameObject m_screenShotOverlay = null;

	/// <summary>
	/// Created by LoadSplashingEffect. It stays null when the effect level is too low or loading
	/// fails.
	/// </summary>
	private GameObject m_electricShockEffect;

	/// <summary>
	/// Creates the rarity star display once per screen object and parents it under this screen.
	/// </summary>
	void Awake() {
		var starsObject = Instantiate(rarityStarsPrefab);
		starsObject.transform.parent = this.transform;
		rareStars = starsObject.gameObject.GetComponent<RarityStars>();
	}

	/// <summary>
	/// Builds the run state from masterDataManager's result list and from the passed data. The
	/// minimum rarity, overwrite, comes from MinRare when both MinRare and MaxRare are in the data,
	/// otherwise from the GachaList, and otherwise stays 1. Each result maps to a ball by hit
	/// rarity: above 6 is SuperRainbow, 6 is RareRainbow, 5 is Rainbow, 4 is Gold, 3 is Silver and
	/// anything lower is Normal. A result with m_fixedFlag gets the Thunder effect.
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
		base.Initialize(data, cb);
		m_RainbowWasHit = false;
		m_screenShotOverlay = null;
		MonsterManager.UpdateMonsterData();

		int overwrite = 1;
		if (data != null && data.ContainsKey("SecondGacha")) {
			m_isSecondGacha = true;
		}
		if (data != null && data.ContainsKey("CmGacha")) {
			m_isCmGacha = true;
		}

		// A GachaList entry in m_data replaces the default instance, and every later GachaList
		// check reads this value.
		if (m_data.ContainsKey("GachaList")) {
			m_gachaList = (GachaList)m_data["GachaList"];
		}

		if (m_gachaList != null) {
			// Records the theme in the local run history before any animation plays.
			masterDataManager.Instance.gachaData.SaveRunGachaLocalHistory(m_gachaList.GachaThemeId);
		}
		if (m_gachaList != null && m_gachaList.GachaType == GachaData.GachaCategory.MiniFree && masterDataManager.Instance.worldminigachaInfo != null) {
			masterDataManager.Instance.minigachaUseCurrentPlace = true;
		}

		if (m_data != null) {
			if (m_data.ContainsKey("MaxRare") && m_data.ContainsKey("MinRare")) {
				overwrite = (int)m_data["MinRare"];
			}
			else if (m_gachaList != null) {
				overwrite = m_gachaList.MinRare;
			}
		}

		bool HITMonsterEffectFixed = false;
		var drops = new List<GachaBallDto>();

		// The result count is kept for error text. _GetDetectedErrorParam appends it to any
		// exception rethrown below.
		m_addErrorInfo = " R:" + masterDataManager.Instance.gachaData.m_gachaResultList.Count;
		try {
		// Each pass overwrites Result, the fixed flag, addSouls, m_isMaxLevel and m_isSpecial.
		// After the loop these describe the last result only, while drops and newMonsters collect
		// every entry.
		foreach (GachaResult res in masterDataManager.Instance.gachaData.m_gachaResultList) {
			Result = res;
			HITMonsterEffectFixed = res.m_fixedFlag;
			SetNewIcon();
			addSouls = res.m_hitMonsterSoul;

			// New acquisitions and results with a set asset are queued for ShowList.
			if (res.m_actionType == (int)GachaResult.MonsterActionType.kNew || res.m_setAsset != null) {
				newMonsters.Add(res);
			}

			// Reset for each result. Only a levelled-up monster that is already at max level sets
			// it.
			m_isMaxLevel = false;
			if (res.m_userItemAssetCategory == AssetData.CATEGORY.MONSTER) {
				//← レベルMAXになっているか表示して表示するか
				userMonsterData umd = masterDataManager.Instance.userMonster.getMonsterData(res.m_userMonsterId);
				if (umd != null && res.m_lvUpdateFlg) {
					m_isMaxLevel = umd.IsLevelMax;
				}
			}
			m_campaignBatch.SetActive(m_isMaxLevel);
			if (m_isMaxLevel) {
				isPlaySoul = false;
			}

			// A feint result without a set asset is marked special. Only the last result's value
			// survives the loop.
			if (res.m_feint && res.m_setAsset == null) {
				m_isSpecial = true;
			}
			else {
				m_isSpecial = false;
			}

			GachaBallType hitBallType = GachaBallType.Normal;

			int hitRarity = res.GetHitRarity();

			// Example: hit rarity 6 gives RareRainbow and records a rainbow hit, while rarity 4
			// gives Gold.
			if (hitRarity > 6) {
				hitBallType = GachaBallType.SuperRainbow;
				m_RainbowWasHit = true;
			}
			else if (hitRarity > 5) {
				hitBallType = GachaBallType.RareRainbow;
				m_RainbowWasHit = true;
			}
			else if (hitRarity > 4) {
				hitBallType = GachaBallType.Rainbow;
				m_RainbowWasHit = true;
			}
			else if (hitRarity == 4) {
				hitBallType = GachaBallType.Gold;
			}
			else if (hitRarity == 3) {
				hitBallType = GachaBallType.Silver;
			}
			else {
				hitBallType = GachaBallType.Normal;
			}

			GachaBallEffect effect = GachaBallEffect.None;
			if (res.m_fixedFlag) {
				effect = GachaBallEffect.Thunder;
			}

			drops.Add(new GachaBallDto(hitBallType, res.GetGachaBallShape(), effect));
		}
		newMonsterQueue = new Queue<GachaResult>(newMonsters);
		}
		catch(Exception e) {
			// Rethrows a new exception whose message adds the CallBy value and the result count.
			throw new Exception(e.Message + "_E" + _GetDetectedErrorParam(data));
		}
		
		this.hitMonsterEffect = HITMonsterEffectFixed ? GachaBallEffect.Thunder : GachaBallEffect.None;
		// An empty result list leaves Result null, and this branch only logs an error.
		if (Result == null) {
			string err = "hitmonsterが無い";
			err += _GetDetectedErrorParam(data);
			Debug.LogError(err);
		}
		// ShuffleBalls keeps the input order, so balls fall in result-list order.
		ballQueue = new Queue<GachaBallDto>(this.ShuffleBalls(drops.ToArray()));

		// More than one result selects the multi-drop flow. RemainingDrops starts at the full
		// count.
		this.isMultipleDrops = ballQueue.Count > 1;
		this.UpdateDrops(ballQueue.Count);
		// A hit at exactly the minimum rarity is never shown as a feint. Example: with MinRare 4,
		// a special rarity-4 hit keeps the Gold ball instead of showing Silver.
		if (Result != null && Result.GetHitRarity() == overwrite) {
			m_isSpecial = false;
		}
		// Built from the last result, which in a single pull is the only one.
		this.receivedGachaBall = this.GetMonsterBallDto(Result, m_isSpecial, this.hitMonsterEffect);
		
		if (Result.m_setAsset != null) {
			receivedGachaBox = this.GetMonsterBallDto(Result.m_setAsset, false, GachaBallEffect.None);
		}
		else {
			receivedGachaBox = null;
		}
		this.anim.SetBool("IsMulti", this.isMultipleDrops);
		this.anim.SetBool("isGachaSet", IsGachaSet);
		// A single pull prepares its textures, new icon and feint flag now. A multi pull turns the
		// feint off and lets Splashing follow the effect level.
		if (!this.isMultipleDrops) {
			if (Result != null) {
				this.SetMonsterTextures();
				SetNewIcon();
				this.anim.SetBool("Special", m_isSpecial);
			}
		}
		else {
			m_isSpecial = false;
			this.anim.SetBool("Splashing", masterDataManager.Instance.gachaData.m_effect > 1);
		}

		this.anim.SetBool("IsSpecialBox", masterDataManager.Instance.gachaEffect);
		this.anim.SetInteger("EffectParam", masterDataManager.Instance.gachaData.m_effect);

		// Multi pulls and tutorials block presses until ShowStars or a list callback enables them.
		if(isMultipleDrops || TutorialManager.Instance.IsTutorial) {
			canPress = false;
		}
		else {
			canPress = true;
		}

		// Effect levels 1 and 3 swap the machine front to the rainbow sprite.
		if (masterDataManager.Instance.gachaEffect) {
			if (masterDataManager.Instance.gachaData.m_effect == 1 || masterDataManager.Instance.gachaData.m_effect == 3) {
				m_gachaMachineFront.sprite = m_rainbowFrontsprite;
			}
		}

		// Loads the shock effect before InitStart, so ShowSplashingEffect has it ready when
		// called.
		LoadSplashingEffect();

		this.InitStart();
	}

	/// <summary>
	/// Deletes the saved gacha result files before the base teardown, the same clean-up
	/// ReturnToMonsterTop performs.
	/// </summary>
	public override void OnFinal() {
		UIManager.controlCacheBeforeChangeScreen();

		LocalQuestMgr.DeleteOtherDataFile();
		LocalQuestMgr.DeleteFileByName("GachaResult");

		base.OnFinal();
	}

	string m_addErrorInfo = null;
	/// <summary>
	/// Builds a suffix for error messages: " cby=" plus CallBy when present, followed by
	/// m_addErrorInfo. Concatenating a null m_addErrorInfo adds nothing.
	/// </summary>
	string _GetDetectedErrorParam(Dictionary<string, object> data)
	{
		string ret = string.Empty;
		if (data != null && data.ContainsKey("CallBy")) {
			ret += " cby="+data["CallBy"];
		}
		ret += m_addErrorInfo;
		return ret;
	}

	/// <summary>
	/// Maps a result to a ball with the same rarity ladder as Initialize, but raises every
	/// threshold by one when isSpecial is true. Example: rarity 5 normally gives Rainbow because 5
	/// &gt; 4. With isSpecial, 5 &gt; 5 fails and 5 == 4 + 1 gives Gold. It also sets
	/// m_RainbowWasHit whenever a rainbow tier is chosen.
	/// </summary>
	private GachaBallDto GetMonsterBallDto(GachaResult result, bool isSpecial = false,
		GachaBallEffect effect = GachaBallEffect.None) {
		GachaBallType type = GachaBallType.Normal;
		int specialNum = 0;
		if (isSpecial) {
			specialNum = 1;
		}

		if (result.GetHitRarity() > 6 + specialNum) {
			type = GachaBallType.SuperRainbow;
			m_RainbowWasHit = true;
		}
		else if (result.GetHitRarity() > 5 + specialNum) {
			type = GachaBallType.RareRainbow;
			m_RainbowWasHit = true;
		}
		else if (result.GetHitRarity() > 4 + specialNum) {
			type = GachaBallType.Rainbow;
			m_RainbowWasHit = true;
		}
		else if (result.GetHitRarity() == 4 + specialNum) {
			type = GachaBallType.Gold;
		}
		else if (result.GetHitRarity() == 3 + specialNum) {
			type = GachaBallType.Silver;
		}
		else {
			type = GachaBallType.Normal;
		}

		return new GachaBallDto(type, result.GetGachaBallShape(), effect);
	}

	/// <summary>
	/// Resets the machine transform, moves the machine colliders to the collide layer, fills the
	/// machine and arms the hit ball. It then builds the drop pool with kinematic bodies, so the
	/// pooled balls stay still until DropMultiBall releases one.
	/// </summary>
	private void InitStart() {
		this.gachaMachine.transform.position = Vector3.zero;
		this.gachaMachine.transform.localScale = Vector3.one;
		foreach (var col in colliders) {
			col.gameObject.layer = COLLIDER_LAYER_ID;
		}
		this.GenerateBalls();
		this.gachaDropBall.Set(receivedGachaBall, receivedGachaBox);
		UIManager.ShowCommonWindow("BackgroundWindow", null, null);
		this.anim.SetBool("IsRevealed", false);
		this.anim.SetBool("IsPlaySoul", isPlaySoul);
		this.dropBalls = this.GenerateDropBalls();
		foreach (var d in this.dropBalls) {
			d.rigidbody2D.isKinematic = true;
		}
		// The queue holds all five pooled balls, so gachaListLength starts at 5.
		this.dropBallQueue = new Queue<GachaBall>(this.dropBalls);
		this.gachaListLength = dropBallQueue.Count;
	}

	/// <summary>
	/// Chooses a colour table and lays out 18 balls in nine slots. MinRare and MaxRare in the data
	/// take priority. Otherwise the GachaList indicators are tried, and their table is used only
	/// when the in-range entries add up to exactly 18.
	/// </summary>
	private void GenerateBalls() {
		this.balls = new List<GachaBall>();

		float offset = 0.27f;
		float yOffset = 0.9f;

		Dictionary<GachaBallDto, int> indicator = normalGachaBallDistribution;
		int minRare = 1;
		int maxRare = 5;

		if (m_data.ContainsKey("MaxRare") && m_data.ContainsKey("MinRare")) {
			minRare = (int)m_data["MinRare"];
			maxRare = (int)m_data["MaxRare"];
		}
		else if (m_gachaList != null) {
			minRare = m_gachaList.MinRare;
			maxRare = m_gachaList.MaxRare;
			Dictionary<int, int> rarityIndicator = m_gachaList.Indicator;
			Dictionary<int, int> boxIndicator = m_gachaList.BoxIndicator;
			// Both indicator maps together must not exceed 18 before conversion, and the filtered
			// table must then equal 18.
			if (rarityIndicator.Values.Sum() + boxIndicator.Values.Sum() <= 18) {
				Dictionary<GachaBallDto, int> currentIndicator = new Dictionary<GachaBallDto, int>();

				foreach (int key in rarityIndicator.Keys) {
					// Only rarity keys 2 to 7 that do not exceed maxRare become balls. The key
					// minus 2 is cast to the ball type, so key 4 gives type value 2.
					if (key <= maxRare && (key - 2) >= 0 && (key - 2) < 6) {
						currentIndicator.Add(new GachaBallDto((GachaBallType)(key - 2), GachaBallShape.BALL, GachaBallEffect.None), rarityIndicator[key]);
					}
				}
				foreach (int key in boxIndicator.Keys) {
					if (key <= maxRare && (key - 2) >= 0 && (key - 2) < 6) {
						currentIndicator.Add(new GachaBallDto((GachaBallType)(key - 2), GachaBallShape.BOX, GachaBallEffect.None), boxIndicator[key]);
					}
				}
				int totalBalls = 0;
				foreach (KeyValuePair<GachaBallDto, int> item in currentIndicator) {
					totalBalls += item.Value;
				}
				DebugEx.Assert(totalBalls == 18, "gacha_thema_mのindicator設定を確認してください. current ball count: " + totalBalls + "  total should be: " + 18);
				// Setting minRare to 0 keeps the custom table from being replaced by the fixed
				// tables below.
				if (totalBalls == 18) {
					minRare = 0;
					indicator = currentIndicator;
				}
			}
			else {
				Debug.LogWarning("Gacha Indicator setting miss!  indicator.Count() = "
								+ rarityIndicator.Count()
								+ "  total balls: " + rarityIndicator.Values.Sum());
			}
		}

		// Example: minRare 4 uses eventGachaBallDistribution. A value below 3 keeps whichever
		// table was chosen above.
		if (minRare >= 5) {
			indicator = rainbowGachaBallDistribution;
		}
		else if (minRare >= 4) {
			indicator = eventGachaBallDistribution;
		}
		else if (minRare >= 3) {
			indicator = rareGachaBallDistribution;
		}

		List<GachaBallDto> list = new List<GachaBallDto>();

		// Expands the table into one entry per ball; the default table gives 14 normal, 2 silver,
		// 1 gold and 1 rainbow.
		foreach (KeyValuePair<GachaBallDto, int> pair in indicator) {
			for (int i = 0; i < pair.Value; i++) {
				list.Add(pair.Key);
			}
		}
		DebugEx.Assert(list.Count == 18, "gacha_thema_mのindicator設定を確認してください");
		// With fewer than 18 entries, the remaining balls get no Set call. Entries past the 18th
		// are never dequeued.
		if (list.Count != 18) {
			Debug.LogWarning("Incorrect ball Distribution!");
		}
		Queue<GachaBallDto> queue = new Queue<GachaBallDto>(this.ShuffleBalls(list.ToArray()));
		int sortOrder = 5000;
		// k runs from 9 down to 1. For k = 9: x = 2 * 0.27 - 0.27 = 0.27 and y = (2 + 0.9) * 0.27
		// = 0.783. For k = 1: x = -0.27 and y = 0.243. Each slot holds a front ball and a back
		// ball placed 0.5 higher.
		for (int k = MAX_BALLS - 9; k > 0; k--) {
			float posX = (k - 1) % 3;
			posX *= offset;
			posX -= (BALL_COLUMNS - 1) * offset / 2f;
			float posY = (k - 1) / 3;
			posY += yOffset;
			posY *= offset;
			Vector3 position = new Vector3(posX, posY, 0f);
			Vector3 vector3 = new Vector3(0f, 0.5f, 0f);
			Quaternion rotation = Quaternion.identity;
			GameObject ball = Instantiate(gachaBallPrefab, position, rotation);
			GameObject backBall = Instantiate(gachaBallPrefab, position + vector3, rotation);
			ball.transform.parent = this.ballParent;
			ball.transform.localScale = new Vector3(ballScale, ballScale, 1f);
			GachaBall gachaBall = ball.GetComponent<GachaBall>();
			gachaBall.SetLayerAndOrder(BALL_FRONT_SORT_LAYER, sortOrder);
			balls.Add(gachaBall);
			if (queue.Count > 0) {
				gachaBall.Set(queue.Dequeue(), null);
			}

			backBall.transform.parent = this.ballParent;
			backBall.transform.localScale = new Vector3(ballScale, ballScale, 1f);
			// Back balls move to the 2DRigidBody layer and are darkened so they read as the rear
			// row.
			backBall.layer = BACKGROUND_BALL_LAYER_ID;
			GachaBall gachaBackBall = backBall.GetComponent<GachaBall>();
			gachaBackBall.SetLayerAndOrder(BALL_BACK_SORT_LAYER, sortOrder);
			balls.Add(gachaBackBall);
			gachaBackBall.Darken();
			if (queue.Count > 0) {
				gachaBackBall.Set(queue.Dequeue(), null);
			}

			// Both balls of a slot share one order number, and the next slot's number is 2 higher.
			sortOrder += 2;
		}
	}

	/// <summary>
	/// Creates five balls under dropBallParent at 0.9 scale with their colliders disabled;
	/// DropMultiBall cycles through them.
	/// </summary>
	private GachaBall[] GenerateDropBalls() {
		List<GachaBall> list = new List<GachaBall>();

		for (int i = 0; i < 5; i++) {
			GameObject ball = Instantiate(this.gachaBallPrefab);
			ball.transform.parent = this.dropBallParent;
			ball.transform.localScale = Vector3.one * 0.9f;
			GachaBall gachaBall = ball.GetComponent<GachaBall>();
			gachaBall.DisableCollider();
			list.Add(gachaBall);
		}

		return list.ToArray();
	}

	/// <summary>
	/// Returns a new array with the elements in the same order as the input.
	/// </summary>
	private GachaBallDto[] ShuffleBalls(GachaBallDto[] unshuffledBalls) {
		return unshuffledBalls.ToArray();
	}

	/// <summary>
	/// Fires DropSingle only when the given type equals the type of the hit ball.
	/// </summary>
	private void DropSingle(GachaBallType gachaBallType) {
		if (this.receivedGachaBall.Type == gachaBallType) {
			this.anim.SetTrigger("DropSingle");
		}
	}

	/// <summary>
	/// Multi pull only. Drops each queued ball with a random gap of 0.15 to 0.3 seconds and updates
	/// RemainingDrops after each drop.
	/// </summary>
	private IEnumerator StartDrops() {
		if (!this.isMultipleDrops) {
			yield break;
		}

		GachaBallDto ball = null;
		while (ballQueue.Count > 0) {
			ball = this.ballQueue.Dequeue();
			float waitTime = UnityEngine.Random.Range(.15f, .3f);
			this.DropMultiBall(ball);
			this.UpdateDrops(this.ballQueue.Count);
			yield return new WaitForSeconds(waitTime);
		}
	}

	/// <summary>
	/// Reuses the oldest pooled ball. It resets velocity and spin, releases kinematic mode, adds a
	/// random torque between -2000 and 2000, and applies the ball's look. Drop effects play when
	/// the ball's type value reaches a threshold set by MinRare: 1 by default, 2 for MinRare 3, and
	/// 3 for MinRare 4 or 5. Example: with MinRare 3, a ball of type value 1 shows no effect.
	/// </summary>
	public void DropMultiBall(GachaBallDto ball) {
		this.DropSpout();
		GachaBall dropBall = dropBallQueue.Dequeue();
		dropBallQueue.Enqueue(dropBall);
		dropBall.transform.position = this.dropBallParent.transform.position;
		dropBall.rigidbody2D.isKinematic = false;
		dropBall.rigidbody2D.velocity = Vector2.zero;
		dropBall.rigidbody2D.angularVelocity = 0f;
		dropBall.rigidbody2D.AddTorque(UnityEngine.Random.Range(-2000f, 2000f));
		dropBall.Set(ball, null);
		int score = (int)ball.Type;
		int rarity = 1;
		if (m_gachaList != null) {
			switch (m_gachaList.MinRare) {
				case 3:
					rarity = 2;
					break;
				case 4:
					rarity = 3;
					break;
				case 5:
					rarity = 3;
					break;
				default:
					break;
			}
		}
		if (score >= rarity) {
			dropEffects.ShowEffect(ball.Type);
		}
		SE_BallFall();
	}

	private void DropSpout() {
		this.anim.SetTrigger("Drop");
	}

	/// <summary>
	/// Turns on one drop-ball sparkle by hit rarity: 3 gives index 0, 4 gives 1, and 5 or more
	/// gives 2. Below 3 the index is negative, so every sparkle is off. Then, only for a single
	/// pull whose hit ball is not Normal, it slows the Animator to BULLET_TIME_SPEED for the ball's
	/// type value times 0.5 seconds before restoring speed 1. Example: type value 2 holds for 1
	/// second.
	/// </summary>
	private IEnumerator BulletTimeAnim() {
		var rarityEffectIndex = Result.GetHitRarity() - 3;
		if (rarityEffectIndex > BALL_COLUMNS - 1) {
			rarityEffectIndex = BALL_COLUMNS - 1;
		}
		for (int i = 0; i < dropBallSparkleEffects.Count(); i++) {
			UIUtil.SetActive(dropBallSparkleEffects[i], (i == rarityEffectIndex));
		}

		if (isMultipleDrops) {
			yield break;
		}
		if (receivedGachaBall.Type == GachaBallType.Normal) {
			yield break;
		}

		this.anim.speed = BULLET_TIME_SPEED;
		SE_BulletTime();
		yield return new WaitForSeconds((int)receivedGachaBall.Type * 0.5f);
		this.anim.speed = 1f;
	}

	/// <summary>
	/// Blocks presses for skipLimitTime seconds when the hit is at or above GachaTapLimitRare. A
	/// second call while a block is active returns at once and does not extend the wait.
	/// </summary>
	IEnumerator ResetSkipLimit(float skipLimitTime) {
		if (isSkipLimit) {
			yield break;
		}
		if (Result.GetHitRarity() < masterDataManager.Instance.gachaData.GachaTapLimitRare) {
			yield break;
		}
		isSkipLimit = true;
		yield return new WaitForSeconds(skipLimitTime);
		isSkipLimit = false;
	}

	private void UpdateDrops(int remainingDrops) {
		this.anim.SetInteger("RemainingDrops", remainingDrops);
	}

	/// <summary>
	/// Takes a ball out of the list that FreezeBalls walks.
	/// </summary>
	public void RemoveBall(GachaBall gachaBall) {
		this.balls.Remove(gachaBall);
	}

	private void FreezeBalls() {
		foreach (var ball in balls) {
			ball.Freeze();
		}
	}

	/// <summary>
	/// Marks the next press as the first one after the reveal and sets IsRevealed.
	/// </summary>
	private void ShownMonster() {
		isFirstPress = true;
		this.anim.SetBool("IsRevealed", true);
	}

	/// <summary>
	/// A monster hit loads the monster, its final evolution, the boulder and a soul platform built
	/// with maxSouls. A weapon hit loads the weapon, clears the evolved texture and resets the
	/// platform with zeros. Any other category changes nothing.
	/// </summary>
	private void SetMonsterTextures() {
		if (Result.m_hitAssetCategory == AssetData.CATEGORY.MONSTER) {
			MonsterManager.SetMonsterTexture(Result.m_hitMonsterId, monsterTexture);
			ShowEvolvedMonster();
			ShowBoulder();
			MonsterManager.SetMonsterSoulPlatform(Result.GetHitAttribute(), maxSouls, Result.GetHitRarity(), m_soulPlatform);
		}
		else if (Result.m_hitAssetCategory == AssetData.CATEGORY.WEAPON) {
			AssetManager.SetWeaponTexture(Result.m_hitMonsterId, weaponTexture);
			ShowBoulder();
			evoMonsterTexture.mainTexture = null;
			MonsterManager.SetMonsterSoulPlatform(0, 0, 0, m_soulPlatform);
		}
	}

	/// <summary>
	/// When isSoul is true, every rarity, skill and explanation widget is hidden. Otherwise rarity
	/// 6 and above shows the scarcity sprite, rarity 3 to 5 shows the prefix plus rarity - 2
	/// (rarity 4 gives suffix 2), and lower rarities hide both. The sparkle index follows the same
	/// capped rarity - 3 rule as BulletTimeAnim. The skill icon then comes from the monster's first
	/// action skill or from the weapon growth entry.
	/// </summary>
	private void SetRarityText(bool isSoul) {
		if (isSoul) {
			rarityText.gameObject.SetActive(false);
			rarityTextScarcity.gameObject.SetActive(false);
			skillIconSprite.gameObject.SetActive(false);
			m_explanationObject.SetActive(false);
		}
		else {
			if (Result.GetHitRarity() >= 6) {
				rarityText.gameObject.SetActive(false);
				rarityTextScarcity.gameObject.SetActive(true);
				var rarityEffectIndex = Result.GetHitRarity() - 3;
				if (rarityEffectIndex > BALL_COLUMNS - 1) {
					rarityEffectIndex = BALL_COLUMNS - 1;
				}
				foreach (var item in rarityTextSparkleEffects) {
					item.gameObject.SetActive(item == rarityTextSparkleEffects[rarityEffectIndex]);
				}
			}
			else if (Result.GetHitRarity() >= 3) {
				var rarity = Result.GetHitRarity() - 2;
				if (rarity > 4) {
					rarity = 4;
				}
				rarityText.spriteName = RARITY_TEXT_PREFIX + rarity.ToString();
				rarityText.gameObject.SetActive(true);
				rarityTextScarcity.gameObject.SetActive(false);
				var rarityEffectIndex = Result.GetHitRarity() - 3;
				if (rarityEffectIndex > BALL_COLUMNS - 1) {
					rarityEffectIndex = BALL_COLUMNS - 1;
				}
				foreach (var item in rarityTextSparkleEffects) {
					item.gameObject.SetActive(item == rarityTextSparkleEffects[rarityEffectIndex]);
				}
			}
			else {
				rarityText.gameObject.SetActive(false);
				rarityTextScarcity.gameObject.SetActive(false);
				skillIconSprite.gameObject.SetActive(false);
			}

			switch (Result.m_hitAssetCategory) {
			case AssetData.CATEGORY.MONSTER:
				monsterMasterData md = masterDataManager.Instance.getMonsterMasterData(Result.m_hitMonsterId);
				MonsterManager.SetSkillIconTexture(md.ActionSkillId1, skillIconSprite, skillIconLabel);
				skillIconSprite.gameObject.SetActive(true);
				break;
			case AssetData.CATEGORY.WEAPON:
				WeaponGrowthMasterCache wgmc = Singleton<WeaponManager>.Instance.GetWeaponGrowthMaster(Result.m_hitMonsterId, Result.m_userMonsterSoul);
				WeaponManager.SetSkillIconTexture(wgmc.SkillMaster, skillIconSprite, skillIconLabel);
				skillIconSprite.gameObject.SetActive(true);
				break;
			}

			// The explanation panel shows only when the description is longer than one character
			// and is not the literal NULL.
			m_explanationLabel.text = Result.GetDescription();
			if (m_explanationLabel.text.Length > 1 && m_explanationLabel.text != "NULL") {
				m_explanationObject.SetActive(true);
			}
			else {
				m_explanationObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Follows EvolutionAfterID links until one is 0 or less, then shows the last monster in the
	/// chain.
	/// </summary>
	private void ShowEvolvedMonster() {
		int retMonsterId = Result.m_hitMonsterId;
		bool flg = true;
		do {
			monsterMasterData evoMd = masterDataManager.Instance.getMonsterMasterData(retMonsterId);
			if (evoMd.EvolutionAfterID > 0) {
				retMonsterId = evoMd.EvolutionAfterID;
			}
			else {
				flg = false;
			}
		} while (flg);
		MonsterManager.SetMonsterTexture(retMonsterId, evoMonsterTexture);
	}

	/// <summary>
	/// Only rarities 3 to 5 show this sparkle. Its colour follows the hit attribute, and both the
	/// red attribute and any unmatched value use red.
	/// </summary>
	private void ShowSparkleEffect() {
		if (Result.GetHitRarity() < 3 || Result.GetHitRarity() > 5) {
			HideSparkleEffect();
			return;
		}

		raritySparkleEffect.gameObject.SetActive(true);
		Color setColor;
		switch (Result.GetHitAttribute()) {
			case (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_RED:
			default:
				setColor = raritySparkleEffect.gameObject.GetComponent<ParticleColorChange>().Red;
				break;
			case (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_BLUE:
				setColor = raritySparkleEffect.gameObject.GetComponent<ParticleColorChange>().Blue;
				break;
			case (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_GREEN:
				setColor = raritySparkleEffect.gameObject.GetComponent<ParticleColorChange>().Green;
				break;
			case (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_YELLOW:
				setColor = raritySparkleEffect.gameObject.GetComponent<ParticleColorChange>().Yellow;
				break;
			case (int)monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_PURPLE:
				setColor = raritySparkleEffect.gameObject.GetComponent<ParticleColorChange>().Purple;
				break;
		}
		raritySparkleEffect.gameObject.GetComponent<ParticleColorChange>().changeColor(setColor);
	}

	private void HideSparkleEffect() {
		raritySparkleEffect.gameObject.SetActive(false);
	}

	/// <summary>
	/// Sets the star count from the hit rarity, re-enables presses when skip limits are on, and
	/// clears isFirstPress. For monsters the second argument comes from the last evolution's
	/// rarity; a rarity-4 monster whose final form is 6 passes 4 and 6. Rainbow stars are used from
	/// rarity 6 up. Finally it starts the star-stage skip limit.
	/// </summary>
	private void ShowStars() {
		int Rank = Result.GetHitRarity();

		anim.SetInteger("stars", Rank);
		anim.SetBool("ShowStars", true);

		if (masterDataManager.Instance.gachaData.GachaSkipLimitEnable) {
			canPress = true;
		}

		isFirstPress = false;

		if ( Result.m_hitAssetCategory == AssetData.CATEGORY.MONSTER ) {
			int num = MonsterManager.GetLastEvolutionMonsterId(Result.m_hitMonsterId);
			monsterMasterData mm = masterDataManager.Instance.getMonsterMasterData(num);
			Rank = mm.Rare;
		}

		if ( Result.GetHitRarity() >= 6 ) {
			rareStars.ChangeStarType(Star.RARITY_STAR_TYPE.RAINBOW);
		}
		else {
			rareStars.ChangeStarType(Star.RARITY_STAR_TYPE.GOLD);
		}
		rareStars.ShowStarsNumMax(Result.GetHitRarity(), Rank);
		
		StartCoroutine(ResetSkipLimit(masterDataManager.Instance.gachaData.GachaTapTimeStar));
	}

	private void ShowStarsEnd() {
		if (rareStars != null) {
			rareStars.Hide();
		}
	}

	/// <summary>
	/// Confetti plays only for rarity 6 and above.
	/// </summary>
	private void ShowRarityEffect() {
		if (Result.GetHitRarity() >= 6) {
			rarityConfettiEffect.gameObject.SetActive(true);
			rarityConfettiEffect.Play();
		}
		else {
			rarityConfettiEffect.gameObject.SetActive(false);
		}
	}

	private void HideMonster() {
		anim.SetTrigger("HideMonster");
	}

	/// <summary>
	/// Chooses the boulder at rarity - 1, or at rarity - 2 for a single-pull feint, with a floor of
	/// 0. Example: rarity 5 lights boulder 4, or boulder 3 as a feint to match the Gold ball. An
	/// index beyond the list leaves every boulder off and activeBoulder null.
	/// </summary>
	private void ShowBoulder() {
		int index = 0;
		if (m_isSpecial && !isMultipleDrops) {
			index = Result.GetHitRarity() - 2;
		}
		else {
			index = Result.GetHitRarity() - 1;
		}
		if (index < 0) {
			index = 0;
		}
		activeBoulder = null;
		for (int i = 0; i < this.boulder.Count; i++) {
			if (i == index) {
				boulder[i].SetActive(true);
				activeBoulder = boulder[i];
			}
			else {
				boulder[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// Hides every pooled ball. A multi pull outside Set mode takes a pending Soul or Mana detour
	/// or else moves to the next list entry. Single pulls and Set mode reveal the monster.
	/// </summary>
	private void DropEnd() {
		foreach (var ball in this.dropBalls) {
			ball.gameObject.SetActive(false);
		}

		if (this.isMultipleDrops && animType != AnimType.Set) {
			if (animType == AnimType.Soul) {
				animType = AnimType.Non;
				ShowSoulAnim();
			}
			else if (animType == AnimType.Mana) {
				animType = AnimType.Non;
				ShowManaAnim();
			}
			else {
				ShowList();
			}
		}
		else {
			RevealMonster();
		}

	}

	/// <summary>
	/// Takes the next new or set result from the queue and refreshes its textures, icon and rarity
	/// text. The campaign badge shows only for a levelled monster now at max level. ShowAnimList
	/// then opens the list modal. Once the queue is empty, the final result list opens instead, as
	/// the movie popup when IS_MOVIE_GACHA is set; its callback acts only on ReturnToMonsterTop.
	/// </summary>
	private void ShowList() {
		if (newMonsterQueue.Count > 0) {
			UIUtil.SetActive(gachaDropBall.gameObject, true);
			Result = newMonsterQueue.Dequeue();
			this.SetMonsterTextures();
			SetNewIcon();
			SetRarityText(false);
			userMonsterData umd = masterDataManager.Instance.userMonster.GetUserMonsterData(Result.m_hitMonsterId);
			bool isCampaignBatch = false;
			if (umd != null && Result.m_lvUpdateFlg) {
				m_isMaxLevel = umd.IsLevelMax;
				isCampaignBatch = umd.IsLevelMax;
			}
			m_campaignBatch.SetActive(isCampaignBatch);
			this.ShowAnimList();
			gachaListLength--;
		}
		else {
			if (m_gachaList != null && m_gachaList.IsSetting(GachaList.GachaSettings.IS_MOVIE_GACHA)) {
				Dictionary<string, object> param = new Dictionary<string, object>() {
					{ "GachaThemeId", m_gachaList.GachaThemeId },
					{ "NextReplayText", UIUtil.GetData<string>(m_data, "NextReplayText", string.Empty) },
					{ "OpenedIndex", m_movieGachaResultOpenedIndex },
				};
				UIManager.ShowModal("PopupMovieGachaResultList", param, cb => {
					if (cb.ContainsKey("ReturnToMonsterTop") && (bool)cb["ReturnToMonsterTop"]) {
						ReturnToMonsterTop(cb);
					}
				});
			}
			else {
				Dictionary<string, object> param = new Dictionary<string, object>();
				int playNum = 1;
				if (m_data.ContainsKey("playNum")) {
					playNum = (int)m_data["playNum"];
				}
				param.Add("playNum", playNum);
				if (m_data.ContainsKey("GachaIndex")) {
					param.Add("GachaIndex", m_data["GachaIndex"]);
				}
				if (m_data.ContainsKey("Price")) {
					param.Add("Price", m_data["Price"]);
				}
				// Only the first list modal on this screen receives IsFirstOpen true, and
				// ShowAnimList shares the same flag.
				param.Add("IsFirstOpen", IsFirstOpen);
				if (IsFirstOpen) {
					IsFirstOpen = false;
				}
				if (m_gachaList != null) {
					param.Add("gachaList", m_gachaList);
				}
				UIManager.ShowModal("ModalGachaResultList", param, cb => {
					if (cb.ContainsKey("ReturnToMonsterTop") && (bool)cb["ReturnToMonsterTop"]) {
						ReturnToMonsterTop(cb);
					}
				});

			}
		}
	}

	/// <summary>
	/// Opens the result list. Its callback returns a chosen result together with AnimType, AddSoul,
	/// MaxSoul and FixedFlag, which replace the shared state. The textures are cleared and
	/// reloaded, the box is made opaque with confetti, and RevealMonster runs again. The movie
	/// variant also records OpenedIndex.
	/// </summary>
	private void ShowAnimList() {
		Dictionary<string, object> param = new Dictionary<string, object>();
		int playNum = 1;
		if (m_data.ContainsKey("playNum")) {
			playNum = (int)m_data["playNum"];
		}
		param.Add("playNum", playNum);
		if (m_data.ContainsKey("GachaIndex")) {
			param.Add("GachaIndex", m_data["GachaIndex"]);
		}
		if (m_data.ContainsKey("Price")) {
			param.Add("Price", m_data["Price"]);
		}
		param.Add("IsFirstOpen", IsFirstOpen);
		if (IsFirstOpen) {
			IsFirstOpen = false;
		}
		if (m_gachaList != null) {
			param.Add("gachaList", m_gachaList);
		}
		if (m_gachaList.IsSetting(GachaList.GachaSettings.IS_MOVIE_GACHA)) {
			param.Add("GachaThemeId", m_gachaList.GachaThemeId);
			param.Add("NextReplayText", UIUtil.GetData<string>(m_data, "NextReplayText", string.Empty));
			param.Add("OpenedIndex", m_movieGachaResultOpenedIndex);
			UIManager.ShowModal("PopupMovieGachaResultList", param, cb => {
				if (cb.ContainsKey("GachaResult")) {
					Result = (GachaResult)cb["GachaResult"];
					if (Result != null) {
						animType = (AnimType)(int)cb["AnimType"];
						addSouls = (int)cb["AddSoul"];
						maxSouls = (int)cb["MaxSoul"];
						this.hitMonsterEffect = (bool)cb["FixedFlag"] ? GachaBallEffect.Thunder : GachaBallEffect.None;
						monsterTexture.mainTexture = null;
						weaponTexture.mainTexture = null;
						SetMonsterTextures();
						SetNewIcon();
						SetCanPress();
						gachaDropBall.SetBoxAlpha(1);
						SetBoxConfettiEffect(true);
						RevealMonster();
						m_movieGachaResultOpenedIndex = (int)cb["OpenedIndex"];
					}
				}
				else if (cb.ContainsKey("ReturnToMonsterTop") && (bool)cb["ReturnToMonsterTop"]) {
					ReturnToMonsterTop(cb);
				}
			});
		}
		else {
			UIManager.ShowModal("ModalGachaResultList", param, cb => {
				if (cb.ContainsKey("GachaResult")) {
					Result = (GachaResult)cb["GachaResult"];
					if (Result != null) {
						animType = (AnimType)(int)cb["AnimType"];
						addSouls = (int)cb["AddSoul"];
						maxSouls = (int)cb["MaxSoul"];
						this.hitMonsterEffect = (bool)cb["FixedFlag"] ? GachaBallEffect.Thunder : GachaBallEffect.None;
						monsterTexture.mainTexture = null;
						weaponTexture.mainTexture = null;
						SetMonsterTextures();
						SetNewIcon();
						SetCanPress();
						gachaDropBall.SetBoxAlpha(1);
						SetBoxConfettiEffect(true);
						RevealMonster();
					}
				}
				else if (cb.ContainsKey("ReturnToMonsterTop") && (bool)cb["ReturnToMonsterTop"]) {
					ReturnToMonsterTop(cb);
				}
			});
		}
	}

    /// <summary>
    /// In a multi pull, re-arms the hit ball for the current Result without the feint offset and
    /// adds a box ball when there is a set asset. Soul and Mana skip the reveal animation and go
    /// straight to EndRevealMonster. Other types reset any pending Press trigger before firing
    /// RevealMonster, so a Press set earlier does not carry into the reveal.
    /// </summary>
    private void RevealMonster()
    {
		if (isMultipleDrops) {
			GachaBallDto resBall, resBoxBall;
			GachaBallEffect fixEffect = this.hitMonsterEffect;

			resBall = GetMonsterBallDto(Result, false, fixEffect);

			resBoxBall = null;
			if (Result.m_setAsset != null) {
				resBoxBall = GetMonsterBallDto(Result.m_setAsset, false, GachaBallEffect.None);
			}

			gachaDropBall.Set(resBall, resBoxBall);
		}

		if (animType == AnimType.Soul || animType == AnimType.Mana) {
			EndRevealMonster();
		}
		else {
			anim.SetBool("isGachaSet", IsGachaSet);
			this.anim.ResetTrigger("Press");
			this.anim.SetTrigger("RevealMonster");
		}
    }

	/// <summary>
	/// Closes the screenshot overlay and the max-level text effect first. Multi pulls outside Set
	/// mode show the monster or weapon get modal, or the Soul or Mana detour, and return to
	/// ShowList. Single pulls and Set mode fade the box out and run MonsterGetAnimation.
	/// </summary>
	private void EndRevealMonster()
	{
		if (m_screenShotOverlay != null) {
			UIManager.CloseOverlay("ScreenShotOverlay");
			m_screenShotOverlay = null;
		}
		if (m_levelUpMaxLevelTextEffect != null) {
			m_levelUpMaxLevelTextEffect.Stop();
			m_levelUpMaxLevelTextEffect.gameObject.SetActive(false);
		}
		if (this.isMultipleDrops && animType != AnimType.Set) {
			if (Result.m_hitAssetCategory == AssetData.CATEGORY.MONSTER) {
				if (animType == AnimType.Soul) {
					animType = AnimType.Non;
					ShowSoulAnim();
				}
				else if (animType == AnimType.Mana) {
					animType = AnimType.Non;
					ShowManaAnim();
				}
				else {
					Dictionary<string, object> param = new Dictionary<string, object>();
					param.Add("MonsterBaseId", Result.m_hitMonsterId);
					param.Add("SoulNum", addSouls);
					param.Add("MaxSoul", maxSouls);
					param.Add("UseBlur", false);
					param.Add("IsGacha", true);
					param.Add("DefaultSounds", false);
					// Movie gachas tell the monster modal to skip its info display.
					if (m_gachaList.IsSetting(GachaList.GachaSettings.IS_MOVIE_GACHA)) {
						param.Add("SkipMonsterInfo", true);
					}
					// Closing the modal moves on to the next queued result.
					UIManager.ShowModal("ModalMonsterGetAnimation", param,
						delegate (Dictionary<string, object> x) {
							ShowList();
						});
				}
			}
			else if (Result.m_hitAssetCategory == AssetData.CATEGORY.WEAPON) {
				ExtraRewardWeapon erw = null;
				if (Result.m_hitExtraRewardOverall != null) {
					erw = Result.m_hitExtraRewardOverall.NextWeapon();
				}
				if (erw != null) {
					Dictionary<string, object> param = new Dictionary<string, object>();
					param.Add("extraRewardWeapon", erw);
					param.Add("getType", ModalWeaponGetAnimation.GET_TYPE.GACHA);

					// Info is hidden when the weapon soul count did not change.
					if (erw.beforeWeaponSoul == erw.afterWeaponSoul) {
						param.Add("isHideInfo", true);
					}

					//ハンマーは消す
					UIUtil.SetActive(gachaDropBall.gameObject, false);
					UIManager.ShowModalNoBgmFade("ModalWeaponGetAnimation", param,
						delegate (Dictionary<string, object> x) {
							ShowList();
						});
				}
				else {
					ShowList();
				}
			}
		}
		else {
			DisableGachaBoxTween();
			MonsterGetAnimation();
		}
	}


	/// <summary>
	/// Opens the same modals as EndRevealMonster, but every path returns to ShowAnimList, which
	/// reopens the list instead of advancing the queue.
	/// </summary>
	private void ShowSoulAnim()
	{
		if (Result.m_hitAssetCategory == AssetData.CATEGORY.MONSTER) {
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("MonsterBaseId", Result.m_hitMonsterId);
			param.Add("SoulNum", addSouls);
			param.Add("MaxSoul", maxSouls);
			param.Add("UseBlur", false);
			param.Add("IsGacha", true);
			param.Add("DefaultSounds", false);
			UIManager.ShowModalNoBgmFade("ModalMonsterGetAnimation", param,
				delegate (Dictionary<string, object> x) {
					ShowAnimList();
				});
		}
		else if (Result.m_hitAssetCategory == AssetData.CATEGORY.WEAPON) {
			ExtraRewardWeapon erw = null;
			if (Result.m_hitExtraRewardOverall != null) {
				erw = Result.m_hitExtraRewardOverall.NextWeapon();
			}
			if (erw != null) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("extraRewardWeapon", erw);
				param.Add("getType", ModalWeaponGetAnimation.GET_TYPE.GACHA);

				if (erw.beforeWeaponSoul == erw.afterWeaponSoul) {
					param.Add("isHideInfo", true);
				}

				//ハンマーは消す
				UIUtil.SetActive(gachaDropBall.gameObject, false);
				UIManager.ShowModalNoBgmFade("ModalWeaponGetAnimation", param,
					delegate (Dictionary<string, object> x) {
						ShowAnimList();
					});
			}
			else {
				ShowAnimList();
			}
		}
	}

	/// <summary>
	/// Same as ShowSoulAnim, except that no MaxSoul is passed to the monster modal.
	/// </summary>
	private void ShowManaAnim()
	{
		if (Result.m_hitAssetCategory == AssetData.CATEGORY.MONSTER) {
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("MonsterBaseId", Result.m_hitMonsterId);
			param.Add("SoulNum", addSouls);
			param.Add("UseBlur", false);
			param.Add("IsGacha", true);
			param.Add("DefaultSounds", false);
			UIManager.ShowModalNoBgmFade("ModalMonsterGetAnimation", param,
				delegate (Dictionary<string, object> x) {
					ShowAnimList();
				});
		}
		else if (Result.m_hitAssetCategory == AssetData.CATEGORY.WEAPON) {
			ExtraRewardWeapon erw = null;
			if (Result.m_hitExtraRewardOverall != null) {
				erw = Result.m_hitExtraRewardOverall.NextWeapon();
			}
			if (erw != null) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				param.Add("extraRewardWeapon", erw);
				param.Add("getType", ModalWeaponGetAnimation.GET_TYPE.GACHA);
				if (erw.beforeWeaponSoul == erw.afterWeaponSoul) {
					param.Add("isHideInfo", true);
				}

				//ハンマーは消す
				UIUtil.SetActive(gachaDropBall.gameObject, false);
				UIManager.ShowModalNoBgmFade("ModalWeaponGetAnimation", param,
					delegate (Dictionary<string, object> x) {
						ShowAnimList();
					});
			}
			else {
				ShowAnimList();
			}
		}
	}

	/// <summary>
	/// Plays the max-level text effect and sound once. The flag is cleared first, so a second call
	/// does nothing.
	/// </summary>
	private void ShowLevelMaxAnim()
	{
		if (!m_isMaxLevel)
			return;

		m_isMaxLevel = false;
		if (m_levelUpMaxLevelTextEffect != null) {
			m_levelUpMaxLevelTextEffect.gameObject.SetActive(true);
			m_levelUpMaxLevelTextEffect.Play();
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_MONSTER_GET_SHORT);
		}
	}

	private void Update()
	{
	}

	private void ClearMonsterTexture() {
		if (monsterTexture != null) {
			monsterTexture.mainTexture = null;
		}
		if (evoMonsterTexture != null) {
			evoMonsterTexture.mainTexture = null;
		}
	}

	private void DisableGachaDropBall() {
		UIUtil.SetActive(gachaDropBall, false);
	}

	private void SE_WindGacha() {
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_CRANK);
	}

	/// <summary>
	/// The pitch is applied only when a channel was returned (not -1) and the pitch is positive.
	/// </summary>
	private void SE_ManaInfuse(float pitch) {
		int channel = GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_MANA_INFUSE_RISE);
		if (channel != -1 && pitch > 0f) {
			GameSoundManager.Instance.SetChannelPitch(channel, pitch);
		}
	}

	private void SE_StarFly() {
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_STAR_FLY);
	}

	private void SE_BulletTime() {
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_LIGHT_MOVE);
	}

	private void SE_RockHit() {
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_BALL_BOUNCE);
	}

	private void SE_MonsterGet() {
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_MONSTER_GET);
	}

	private void SE_ShowStar() {
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_STAR_FLY, false, true);
	}

	private void SE_BallFall() {
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_BALL_FALL, false, true);
	}

	private void SE_BallOpen() {
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_BALL_OPEN);
	}

	private void SE_Crash() {
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_SKILL_FEATURE);
	}

	private void SE_RevealSpecial() {
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_REVEAL_SPECIAL);
	}

	private void SE_RevealWeaponOpen() {
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PIECE_FIT_FLASH);
	}

	/// <summary>
	/// Plays the fixed-hit effect only for Thunder, but clears the thunder effect on the drop ball
	/// in every case.
	/// </summary>
	private void PlayFixedEffect() {
		if ( hitMonsterEffect == GachaBallEffect.Thunder) {
			FixedEffect.gameObject.SetActive(true);
			FixedEffect.Play();
		}
		this.gachaDropBall.DisableEffectThunder();
	}

	/// <summary>
	/// モンスターとかもらった時に表示するやつ
	/// </summary>
	private void MonsterGetAnimation() {
		// On the tutorial theme, runs the anniversary or movie-gacha download notice once per
		// client flag, or else returns. On other themes it shows the monster or weapon get modal
		// and then continues in EndAnim.
		int res;

		if (masterDataManager.Instance.gachaData.gachaPlayThemeId == GachaData.GACHA_THEMA_ID_TUTORIAL) {
			if (masterDataManager.Instance.specialGachaOpenFlg && !ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.ANNIVERSARY_BEFORE_FIRST_DOWNLOAD)) {
				Action a = () => {
					ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.ANNIVERSARY_BEFORE_FIRST_DOWNLOAD, true);
					TutorialManager.Instance.ExecTutorialDownload();
				};
				if (TutorialManager.Instance.OpenAnniversaryInfo(a) == false) {
					a();
				}
			}
			else if (masterDataManager.Instance.specialMovieGachaOpenFlg && !ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.MOVIE_GACHA_BEFORE_FIRST_DOWNLOAD)) {
				Action a = () => {
					ClientDataMgr.SetClientFlag(ClientDataMgr.DATA_ID.MOVIE_GACHA_BEFORE_FIRST_DOWNLOAD, true);
					TutorialManager.Instance.ExecTutorialDownload();
				};
				if (TutorialManager.Instance.OpenMovieGachaInfo(a) == false) {
					a();
				}
			}
			else {
				ReturnToMonsterTop(null);
			}
		}
		else {
			if (Result.m_hitAssetCategory == AssetData.CATEGORY.MONSTER) {
				int currentSouls;
				int? souls = null;
				// Starts with souls = 0 and currentSouls = addSouls for the case where no owned
				// monster of this category exists.
				res = currentSouls = addSouls;
				souls = res - addSouls;

				monsterMasterData md = masterDataManager.Instance.getMonsterMasterData(Result.m_hitMonsterId);
				userMonsterData ud = masterDataManager.Instance.userMonster.getMonsterByCategory(md.MonsterCategoryId);
				if(ud != null) {
					currentSouls = ud.Souls;
				}
				
				// on_thread のため、userMD.Soulsが99になっている場合、SimulateInsert前のSoul数を特定する
				if (currentSouls < 99) {
					souls = currentSouls - addSouls;
				}
				else {
					// UUIDで保存されているので、MonsterIdを取得
					var userMDs = masterDataManager.Instance.userMonster.GetUserMonsterCacheDataList();
					foreach (var key in userMDs.Keys) {
						if(userMDs[key].UserMonsterId == Result.m_userMonsterId) {
							souls = userMDs[key].Souls;
							// 足しながら特定する
							while(souls + addSouls < 99) {
								souls = souls + addSouls;
							}
							break;
						}
					}

					// When no cache entry matches, falls back to the current count minus the gain.
					if(souls == null) {
						souls = currentSouls - addSouls;
					}

					// When the count before the gain resolves to 0 and the hit is an item-get with
					// soul-over items, only the prize overview is shown before EndAnim.
					if (souls == 0 && souls != null && Result.GetIconType(Result.m_actionType) == GachaResult.ResultIconType.ITEM_GET
						&& Result.SoulOverItems != null && Result.SoulOverItems.Count > 0) {
						Dictionary<string, object> soulOverPrams = new Dictionary<string, object>();
						soulOverPrams.Add("DataList", Result.SoulOverItems);
						soulOverPrams.Add("DispType", ModalPrizeOverview.DISP_TYPE.SHORT_SIMPLE);
						bool shortSimple = false;
						UIManager.ShowModalNoBgmFade("ModalPrizeOverview", soulOverPrams, (x) => {
							EndAnim();
						}, shortSimple);
						return;
					}
				}

				// souls is the count before this gain, and the part of addSouls beyond the 99 cap
				// becomes mana. Worked example: currentSouls 99, souls 98 and a gain of 3 give
				// SoulNum 1 and ManaSoul 3 - 1 = 2. With souls 96, SoulNum is 3 and no ManaSoul is
				// sent.
				int lastSoulIndex = souls != null? (int)souls: 1;
				int addManaSoul = addSouls - (currentSouls -lastSoulIndex);

				Dictionary<string, object> param = new Dictionary<string, object>();
				// Item results with soul-over items skip the soul animation and allow skipping.
				if (Result.SoulOverItems != null && Result.m_actionType == (int)GachaResult.MonsterActionType.kItem) {
					param.Add("SkipPlaySoul", true);
					param.Add("CanSkip", true);
				}

				param.Add("MonsterBaseId", Result.m_hitMonsterId);
				param.Add("AssetCategory", Result.m_hitAssetCategory);
				param.Add("SoulNum", (currentSouls -lastSoulIndex));
				if (addManaSoul > 0) {
					param.Add("ManaSoul", addManaSoul);
				}

				if (Result.SoulOverItems != null) {
					param.Add("SoulOverItems", Result.SoulOverItems);
				}
				param.Add("MaxSoul", currentSouls);
				param.Add("UseBlur", false);
				param.Add("IsGacha", true);
				param.Add("DefaultSounds", false);
				UIManager.ShowModalNoBgmFade("ModalMonsterGetAnimation", param,
					delegate (Dictionary<string, object> x) {
						EndAnim();
					});
			}
			else if (Result.m_hitAssetCategory == AssetData.CATEGORY.WEAPON) {
				ExtraRewardWeapon erw = null;
				if (Result.m_hitExtraRewardOverall != null) {
					erw = Result.m_hitExtraRewardOverall.NextWeapon();
				}
				if (erw != null) {
					Dictionary<string, object> param = new Dictionary<string, object>();
					param.Add("extraRewardWeapon", erw);
					param.Add("getType", ModalWeaponGetAnimation.GET_TYPE.GACHA);

					if (erw.beforeWeaponSoul == erw.afterWeaponSoul) {
						param.Add("isHideInfo", true);
					}

					//ハンマーは消す
					UIUtil.SetActive(gachaDropBall.gameObject, false);
					UIManager.ShowModalNoBgmFade("ModalWeaponGetAnimation", param,
						delegate (Dictionary<string, object> x) {
							EndAnim();
						});
				}
				else {
					EndAnim();
				}
			}
		}
	}

	/// <summary>
	/// Clears the thunder effect and hides the box, unless a set asset follows.
	/// </summary>
	private void ClearGachaEffect() {
		this.gachaDropBall.DisableEffectThunder();
		if (Result.m_setAsset == null) {
			this.gachaDropBall.SetBoxAlpha(0);
		}
	}

	/// <summary>
	/// Fades the box alpha from 1 to 0 over 0.5 seconds through SetBoxAlpha on gachaDropBall, then
	/// hides the box particles.
	/// </summary>
	private void DisableGachaBoxTween() {
		iTween.ValueTo(gachaDropBall.gameObject, iTween.Hash(
			"from", 1,
			"to", 0,
			"time", 0.5,
			"delay", 0,
			"onupdate", "SetBoxAlpha",
			"onupdatetarget", gachaDropBall.gameObject));
		HideBoxEffect();
	}

	/// <summary>
	/// Fades the box back in over 0.3 seconds and shows the box particles. Weapon hits also turn
	/// the confetti off.
	/// </summary>
	private void EnableGachaBoxTween() {
		iTween.ValueTo(gachaDropBall.gameObject, iTween.Hash(
			"from", 0,
			"to", 1,
			"time", 0.3,
			"delay", 0,
			"onupdate", "SetBoxAlpha",
			"onupdatetarget", gachaDropBall.gameObject));

		if (Result.m_hitAssetCategory == AssetData.CATEGORY.WEAPON) {
			SetBoxConfettiEffect(false);
		}
		ShowBoxEffect();
	}

	/// <summary>
	/// Blocks presses for a new acquisition at or above GachaTapLimitRare when skip limits are on;
	/// otherwise presses are allowed.
	/// </summary>
	private void SetCanPress() {
		if (masterDataManager.Instance.gachaData.GachaSkipLimitEnable
			&& Result.GetHitRarity() >= masterDataManager.Instance.gachaData.GachaTapLimitRare
			&& Result.GetIconType(Result.m_actionType, AssetData.CATEGORY.NONE) == GachaResult.ResultIconType.NEW) {
			canPress = false;
		}
		else {
			canPress = true;
		}
	}

	/// <summary>
	/// A NEW icon type marks a first acquisition: the icon shows and the soul animation is off.
	/// Otherwise the soul animation plays unless the monster is at max level. The rarity text
	/// visibility follows from SetRarityText.
	/// </summary>
	private void SetNewIcon() {
		bool IsGetRankingNow = (Result.GetIconType(Result.m_actionType, AssetData.CATEGORY.NONE) == GachaResult.ResultIconType.NEW);
		isPlaySoul = (!IsGetRankingNow);

		if (m_isMaxLevel) {
			isPlaySoul = false;
		}

		IsDisplayNewIcon = IsGetRankingNow;

		SetRarityText(isPlaySoul);
		NewIcon.SetActive(IsDisplayNewIcon);
		anim.SetBool("IsPlaySoul", isPlaySoul);
	}

	/// <summary>
	/// Runs after the get modal. When a set asset exists, it becomes the new Result and the box
	/// opening plays for it, so the next EndAnim checks that item's own m_setAsset. Otherwise Set
	/// mode returns to ShowList. An owned monster that can evolve opens the evolve popup, whose
	/// callback is ReturnToMonsterTop. Anything else returns directly.
	/// </summary>
	private void EndAnim() {
		if (IsGachaSet) {
			Result = Result.m_setAsset;

			SetRarityText(Result.GetIconType(Result.m_actionType, AssetData.CATEGORY.NONE) == GachaResult.ResultIconType.NEW);
			SetMonsterTextures();
			SetNewIcon();
			SetCanPress();
			anim.SetBool("isGachaSet", IsGachaSet);
			EnableGachaBoxTween();
			anim.SetTrigger("isWeaponOpen");
			if (m_campaignBatch != null) {
				m_campaignBatch.SetActive(false);
			}
		}
		else {
			if (animType == AnimType.Set) {
				ShowList();
				return;
			}
			if (Result.m_hitAssetCategory == AssetData.CATEGORY.MONSTER) {
				Dictionary<string, object> param = new Dictionary<string, object>();
				monsterMasterData mm = masterDataManager.Instance.getMonsterMasterData(Result.m_hitMonsterId);
				userMonsterData um = masterDataManager.Instance.userMonster.getMonsterByCategory(mm.MonsterCategoryId);
				if (um != null && MonsterManager.IsMonsterCanEvolve(um.MonsterId)) {
					param.Add("userMonsterId", um.UserMonsterId);
					param.Add("gachaMove", true);	// ModalMonsterDetailと同じ動作になるよう
					UIManager.ShowModal("PopUpEvolveInfo", param, ReturnToMonsterTop);
				}
				else {
					ReturnToMonsterTop(m_data);
				}
			}
			else {
				ReturnToMonsterTop(m_data);
			}
		}
	}

	/// <summary>
	/// Deletes the saved gacha files, then chooses where to go. On the tutorial theme, if the first
	/// download is not complete, or a retry gacha is offered and RETRY_GACHA_FIXED is not set, it
	/// shows the retry popup or starts the download; otherwise it ends the tutorial and goes to the
	/// world map. On other themes it may first ask for a store rating.
	/// </summary>
	private void ReturnToMonsterTop(Dictionary<string, object> param) {
		LocalQuestMgr.DeleteOtherDataFile();
		LocalQuestMgr.DeleteFileByName("GachaResult");

		if (masterDataManager.Instance.gachaData.gachaPlayThemeId == GachaData.GACHA_THEMA_ID_TUTORIAL) {
			bool isTwitterRetryGachaAvailable = masterDataManager.Instance.isTwitterRetryGachaAvailable();
			if (!ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.FIRST_DOWNLOAD_COMPLETE) || 
				(isTwitterRetryGachaAvailable && !ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.RETRY_GACHA_FIXED))) {
				if (isTwitterRetryGachaAvailable) {
					Dictionary<string, object> modalData = new Dictionary<string, object>();
					modalData.Add("LastMonsterId", Result.m_hitMonsterId);
					UIManager.ShowModal("PopupTutorialGachaRetry", modalData);
				}
				else {
					TutorialManager.Instance.ExecTutorialDownload();
				}
			}
			else {
				TutorialManager.Instance.SetTutorialEnd();
				if (TrailerManager.IsTrailerAvailable) {
					UIManager.ChangeScreen("ScreenWorldMap", null, "FadeTrailer");
				}
				else {
					UIManager.ChangeScreen("ScreenWorldMap", null);
				}
			}
		}
		else {
			// Attribute islands count as open when the loaded map says so or, when no map is
			// loaded, when quest progress key 4 is above 0.
			bool isAlreadyOpenAttributeIslands = false;
			if (WorldMapDataManager.Instance.IsWorldMapLoaded() == true) {
				WorldMap worldMap = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
				isAlreadyOpenAttributeIslands = worldMap.IsAlreadyOpenAttributeIslands();
			}
			else {
				WorldQuestData questData = masterDataManager.Instance.worldQuestData;
				if (questData != null) {
					Dictionary<int, int> questProgDic = questData.mapDataInfo;
					if (questProgDic != null && questProgDic.ContainsKey(4)) {
						if (questProgDic[4] > 0) {
							isAlreadyOpenAttributeIslands = true;
						}
					}
				}
			}
			// The rating prompt appears only when the server requests it, a rainbow tier was hit,
			// no secret merchant is active, the user has not answered before, the attribute
			// islands are open and this is not a movie gacha. The answer is saved before
			// navigating.
			if ( masterDataManager.Instance.reviewRequest != 0
				&& m_RainbowWasHit
				&& masterDataManager.Instance.secretGachaMerchantInfo == null
				&& ClientDataMgr.CheckClientFlag(ClientDataMgr.DATA_ID.REVIEW_REQUESTED) == false
				&& isAlreadyOpenAttributeIslands
				&& m_gachaList.IsSetting(GachaList.GachaSettings.IS_MOVIE_GACHA) == false)
			{
				Dictionary<string, object> datas = new Dictionary<string, object>();
				datas.Add("Title", UIManager.LocalizeTitleKey("REVIEW_REQUEST", null));
				datas.Add("Message", UIManager.LocalizeKey("REVIEW_REQUEST", null));
				datas.Add("Layout", ModalMessage.Layout.TWO_BUTTON);
				datas.Add("ConfirmText", UIManager.LocalizeKey("REVIEW_BUTTON", "Review"));
				UIManager.ShowModal("ModalMessage", datas, delegate (Dictionary<string, object> x) {
					if (x.ContainsKey("Response") && (string)x["Response"] == "success") {
						ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.REVIEW_REQUESTED, (int)ClientDataMgr.REVIEW_REQUESTED_STATE.AGREE);
						ClientDataMgr.SaveAll();
						NpURLController.OpenReviewPageInAppStore("jp.co.sellevik.ElementalStory");
					}
					else {
						ClientDataMgr.SetClientData(ClientDataMgr.DATA_ID.REVIEW_REQUESTED, (int)ClientDataMgr.REVIEW_REQUESTED_STATE.REFUSE);
						ClientDataMgr.SaveAll();
					}

					if (m_isSecondGacha) {
						UIManager.ChangeScreen("ScreenWorldMap", null);
					}
					else if(m_isCmGacha) {
						UIManager.ChangeScreen("ScreenWorldMap", null);
					}
					else {
						Dictionary<string, object> changeScreenParam = new Dictionary<string, object>();
						if (!m_data.ContainsKey("merchant")) {
							// GachaIndex defaults to -1. Free normal pulls use the free default
							// index, and anniversary pulls use the theme's default only when that
							// value is 0 or less.
							int gachaIndex = UIUtil.GetData<int>(m_data, "GachaIndex", -1);
							switch (m_gachaList.GachaType) {
								case GachaData.GachaCategory.NormalFree:
									gachaIndex = masterDataManager.Instance.gachaData.GetDefaultIndexFree(GachaData.GachaCategory.Nomal);
									break;
								case GachaData.GachaCategory.AnniversaryFree:
									int defaultIndex = masterDataManager.Instance.gachaData.GetDefaultIndexByThemeId(m_gachaList.Overwrite);
									if (defaultIndex <= 0) {
										gachaIndex = defaultIndex;
									}
									break;
							}
							changeScreenParam.Add("GachaIndex", gachaIndex);
						}
						UIManager.ChangeScreen("ScreenGachaTop", changeScreenParam);
					}
				});
			}
			else if (m_isSecondGacha) {
				UIManager.ChangeScreen("ScreenWorldMap", null);
			}
			else if (m_isCmGacha) {
				UIManager.ChangeScreen("ScreenWorldMap", null);
			}
			else {
				Dictionary<string, object> changeScreenParam = new Dictionary<string, object>();
				if (!m_data.ContainsKey("merchant")) {
					// Same routing as in the prompt callback, except that normal free pulls use
					// GetDefaultIndex with true.
					int gachaIndex = UIUtil.GetData<int>(m_data, "GachaIndex", -1);
					switch (m_gachaList.GachaType) {
						case GachaData.GachaCategory.NormalFree:
							gachaIndex = masterDataManager.Instance.gachaData.GetDefaultIndex(GachaData.GachaCategory.Nomal, true);
							break;
						case GachaData.GachaCategory.AnniversaryFree:
							int defaultIndex = masterDataManager.Instance.gachaData.GetDefaultIndexByThemeId(m_gachaList.Overwrite);
							if(defaultIndex <= 0) {
								gachaIndex = defaultIndex;
							}
							break;
					}
					changeScreenParam.Add("GachaIndex", gachaIndex);
				}
				// Normal and normal-free gachas also ask the top screen to show the invite.
				if (m_data.ContainsKey("GachaIndex") && masterDataManager.Instance.gachaData.gachaLists.ContainsKey((int)m_data["GachaIndex"])) {
					if(masterDataManager.Instance.gachaData.gachaLists[(int)m_data["GachaIndex"]].GachaType == GachaData.GachaCategory.Nomal ||
						masterDataManager.Instance.gachaData.gachaLists[(int)m_data["GachaIndex"]].GachaType == GachaData.GachaCategory.NormalFree) {
						changeScreenParam.Add("ShowInvite", true);
					}
				}
				UIManager.ChangeScreen("ScreenGachaTop", changeScreenParam);
			}
		}

	}

	/// <summary>
	/// Shows the preloaded shock effect with the thunder sound when the gacha effect is on and its
	/// level is 2 or higher. Nothing shows if loading failed.
	/// </summary>
	private void ShowSplashingEffect() {
		if (!masterDataManager.Instance.gachaEffect) {
			return;
		}
		if (masterDataManager.Instance.gachaData.m_effect < 2) {
			return;
		}

		if (m_electricShockEffect != null) {
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_THUNDER);

			m_electricShockEffect.SetActive(true);
		}
	}

	/// <summary>
	/// Loads and instantiates the shock effect under the machine and leaves it inactive. A failed
	/// load or instantiate leaves m_electricShockEffect null.
	/// </summary>
	private void LoadSplashingEffect() {
		if (!masterDataManager.Instance.gachaEffect) {
			return;
		}
		if (masterDataManager.Instance.gachaData.m_effect < 2) {
			return;
		}
		UnityEngine.Object o = AssetManager.LoadGameObject(
				"Images/GachaBg/GachaBg", "ElectricShock_1",
				typeof(UnityEngine.Object), true, false, false, false, null);
		if (o != null) {
			try {
				m_electricShockEffect = (GameObject)Instantiate(o);
				UIUtil.SetParent(m_electricShockEffect.transform, gachaMachine.transform);
				m_electricShockEffect.SetActive(false);
			}
			catch {
				if (m_electricShockEffect != null) {
					Destroy(m_electricShockEffect);
					m_electricShockEffect = null;
				}
			}
		}
		else {
			if (m_electricShockEffect != null) {
				Destroy(m_electricShockEffect);
				m_electricShockEffect = null;
			}
		}
	}

	/// <summary>
	/// Box particles apply only to weapons, either the hit itself or its set asset. The index is
	/// rarity - 4, clamped to the array; rarity 6 picks entry 2 when there are at least three
	/// entries. The active entry renders relative to the active boulder's texture with an offset of
	/// 2.
	/// </summary>
	private void ShowBoxEffect() {
		GachaResult displayResult = null;
		if (Result.m_hitAssetCategory == AssetData.CATEGORY.WEAPON) {
			displayResult = Result;
		}
		else if (Result.m_setAsset != null && Result.m_setAsset.m_hitAssetCategory == AssetData.CATEGORY.WEAPON) {
			displayResult = Result.m_setAsset;
		}
		if (displayResult == null) {
			return;
		}

		int rarity = displayResult.GetHitRarity() - 4;
		if (rarity < 0) {
			rarity = 0;
		}
		if (rarity > gachaBoxEffects.Length - 1) {
			rarity = gachaBoxEffects.Length - 1;
		}
		foreach (var item in gachaBoxEffects) {
			if (item == gachaBoxEffects[rarity]) {
				UIUtil.SetActive(item, true);
				item.GetComponent<ParticleRenderQueueByNGUI>().SetBaseWidgetAndOffset(activeBoulder.GetComponent<UITexture>(), 2);
			}
			else {
				UIUtil.SetActive(item, false);
			}
		}
		gachaDropBall.DisableEffectThunder();
	}

	private void SetBoxConfettiEffect(bool enable) {
		foreach (var item in gachaBoxConfettiEffects) {
			UIUtil.SetActive(item, enable);
		}
	}

	private void HideBoxEffect() {
		foreach (var item in gachaBoxEffects) {
			UIUtil.SetActive(item, false);
		}
	}

	/// <summary>
	/// Presses are ignored while disabled or skip-limited. The first press after a multi-pull
	/// reveal shows stars, confetti and box effects; otherwise a high-rarity press starts the tips
	/// skip limit. Every accepted press hides the drop sparkles and fires Press.
	/// </summary>
	public void OnPress() {
		if (!this.canPress) {
			return;
		}
		if (isSkipLimit) {
			return;
		}
		if (isFirstPress && isMultipleDrops && animType != AnimType.Set) {
			ShowStars();
			ShowRarityEffect();
			ShowBoxEffect();
		} else if (masterDataManager.Instance.gachaData.GachaSkipLimitEnable
				&& Result.GetHitRarity() >= masterDataManager.Instance.gachaData.GachaTapLimitRare) {
			StartCoroutine(ResetSkipLimit(masterDataManager.Instance.gachaData.GachaTapTimeTips));
		}
		for(int i = 0; i < dropBallSparkleEffects.Count(); i++) {
			UIUtil.SetActive(dropBallSparkleEffects[i], false);
		}
		this.anim.SetTrigger("Press");
	}

	void ImageSubmitSuccess() {
		DebugEx.LogLime("success tweet");
	}

	void ImageSubmitFaild(string cb) {
		DebugEx.LogLime("error:" + cb);
		DebugEx.LogLime("faild tweet");
	}

	public void OnTapToStart() {
		this.anim.SetBool("TapToStart", true);
	}

	public void HideSkipButton() {
		goBtnSkip.SetActive(false);
	}

	/// <summary>
	/// Back does nothing on this screen.
	/// </summary>
	public override void OnBack() {
	}

	/// <summary>
	/// Opens the screenshot overlay once, for rarity 5 and above outside movie gachas, when
	/// screenshots are enabled.
	/// </summary>
	private void ShowScreenShotOverLay() {
		if (m_screenShotOverlay == null && masterDataManager.Instance.UseScreenShot
			&& Result.GetHitRarity() >= 5 && m_gachaList.IsSetting(GachaList.GachaSettings.IS_MOVIE_GACHA) == false) {
			m_screenShotOverlay = UIManager.ShowOverlay("ScreenShotOverlay");
		}
	}

	/// <summary>
	/// Calls to this method are compiled only where DEBUG_GACHA_MACHINE_MAIN is defined, as it is
	/// at the top of this file.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_GACHA_MACHINE_MAIN")]
	void _DebugLog(object message) {
		Debug.Log(
			"<color=lightblue>[MACHINE]" + message + "</color>");
	}
}
