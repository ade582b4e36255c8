/*
 * Runs a monster enhancement screen where holding the enhance button turns the player's Gamemoney
 * into experience for one monster, two experience per mana, levelling it up frame by frame. An
 * "enhance all" path instead spends as much as reaches the highest affordable level. Initialize
 * caches the monster's level and experience in CACHE_LevelNow, CACHE_ExpNow and initialExp; Update
 * then calls Button_OrbSingle while the button is held. Each level up adds to totalExpAdded and
 * reserves a MONSTER_POWER_UP access. On release, partly filled experience is refunded through an
 * animated tween. Leaving, evolving or going to a quest all pass through Process_API, which first
 * sends any pending experience and then continues the chosen route from its callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

/// <summary>
/// Screen monster camp.
/// </summary>
public class ScreenMonsterCamp : UIScreen, MonsterAuraEffectUser {

	/// <summary>
	/// Every mana and experience conversion in the class multiplies or divides by this. For
	/// example, 50 mana becomes 100 experience, and 7 leftover experience refunds 3 mana after
	/// integer division.
	/// </summary>
	private const int EXP_MANA_MULTIPLIER = 2;
    /// <summary>
    /// Local units the monster illustration rises in its level-up blip; Awake sets the tween's to.y
    /// to from.y plus this.
    /// </summary>
    private const float MONSTER_BLIP_HEIGHT = 40.0f;
	/// <summary>
	/// Timing state for the red flashing of the on-button mana count once it shows zero while the
	/// finger is still down; Update drives it.
	/// </summary>
	private struct ManaDisplay {
		public enum STATE {
			NONE,
			ZEROHIGHLIGHT,
		}
		public STATE	state;
		public float	time;
	}
	/// <summary>
	/// Labels and tweeners of the floating level, ATK and HP panel, plus its state machine.
	/// _startMonsterStatusDisplay sets STARTING, _updateMonsterStatusDisplay redraws and moves to
	/// RUNNING, and _endMonsterStatusDisplay sets ENDING. Two seconds into ENDING the OUT tweens
	/// play and the state returns to NONE.
	/// </summary>
	private struct StatusDisplay {
		public enum STATE {
			NONE,
			STARTING,
			RUNNING,
			ENDING
		}
		/// <summary>
		/// These values are compared with UITweener.tweenGroup, so the panel's child tweeners must
		/// use groups 100, 101 and 102 to be picked up.
		/// </summary>
		public enum ANIM {
			IN = 100,
			OUT,
			LEVELUP,
		}
		public STATE	state;
		public int		startingLevel;
		/// <summary>
		/// The level last written to the labels; while RUNNING, redraws are skipped until
		/// CACHE_LevelNow differs from it.
		/// </summary>
		public int		currentLevel;
		public float	time;
		public UILabel	labelLevel;
		public UILabel	labelAtk;
		public UILabel	labelAtkAdd;
		public UILabel	labelHp;
		public UILabel	labelHpAdd;
		public UITweener[] tweeners;
	}
	
	public const float	c_DOUBLETAP_LIMIT = 0.23f;
	private const float STARTING_ENHANCE_SPEED = 3.0f; // The initial speed at the beginning of the pressing
	/// <summary>
	/// Enhance speed is a divisor: each frame spends expNext * deltaTime / speed mana, worth twice
	/// that in experience. At 3.0 a level fills in about 1.5 seconds of holding, and at the 1.15
	/// floor in about 0.58 seconds.
	/// </summary>
	private const float MAX_ENHANCE_SPEED = 1.15f;
	/// <summary>
	/// Speed falls by this much per second held, so it drops from 3.0 to 1.15 after about 1.6
	/// seconds.
	/// </summary>
	private const float ENHANCE_ACCELERATION = 1.15f;
	/// <summary>
	/// Minimum Gamemoney the player must hold before EnhanceTutorial will start the enhance
	/// tutorial.
	/// </summary>
	private const int TUTORIAL_ENHANCE_MANA_THRESHOLD = 100;

	/// <summary>
	/// Route Process_API follows after any pending experience is sent; Cb_Kyouka_OK reads it again
	/// to continue the same route.
	/// </summary>
	private eCHANGESCREEN m_eChangeScreenType = eCHANGESCREEN.BACKSCREEN;
	
	/// <summary>
	/// The monster being enhanced, taken from Initialize's data. Its Level field is overwritten on
	/// each client-side level up by UpdateMonsterStatusAtLevelUp.
	/// </summary>
	private userMonsterData monsterConfirmation;
	
	/// <summary>
	/// Master data of the monster's last evolution; it supplies the maximum rarity stars and is
	/// passed to the aura setup, so it must be set before SetupMonsterAura runs.
	/// </summary>
	private monsterMasterData pMasterEvo;

	[SerializeField]	private UILabel N_5LEVEL;
	[SerializeField]	private UILabel N_3HP;
	[SerializeField]	private UILabel N_1ATTACK;
	
	[SerializeField]	private UILabel N_MONSTERNAME;
	[SerializeField]	private UILabel N_MONSTERID;

	[SerializeField]	private UILabel V_ADD_ATK;
	[SerializeField]	private UILabel V_ADD_HP;
	[SerializeField]	private UILabel V_ADD_SOUL;

	[SerializeField]    private EnhanceDisc enhanceDisc;
	[SerializeField]	private UITexture EvIcon;
    [SerializeField]	private GameObject _enhanceStatus;
    [SerializeField]	private GameObject EvolveSpawnPoint;
    [SerializeField]	private GameObject EnhanceSpawnPoint;

	[NonSerialized]		public UITexture monsterIllust;
    [SerializeField]	private TweenScale monsterBlipTweenScale;
    [SerializeField]	private TweenPosition monsterBlipTweenPosition;

	public 	UISprite 	m_pAttributes;
	public 	UISprite 	m_pTribe;
	/// <summary>
	/// SetupRarity indexes slots 0 to 6, so both arrays need seven assigned entries.
	/// </summary>
	public 	UISprite[] 	m_pRarity = new UISprite[7];
	public 	GameObject[] m_pRarityBG = new GameObject[7];

	public UIProgressBar m_ExpBar;
	public GameObject go_ExpBar;

	float expBarLength;
	
	public GameObject goLevelMaxText;

	/// <summary>
	/// Set when the monster cannot be used; nothing shown here reads it.
	/// </summary>
	bool m_bMonsterInvalid;
	/// <summary>
	/// Experience inside the current level as tracked on the client during enhancing, ahead of what
	/// the server has confirmed.
	/// </summary>
	float	CACHE_ExpNow;
	int		CACHE_LevelNow;
	/// <summary>
	/// Running sum of experience reserved for the server; it is cleared when a power-up call
	/// succeeds, and Process_API sends it before any screen change.
	/// </summary>
	int		totalExpAdded;
	/// <summary>
	/// Experience already inside the level when the screen opened. The first level up subtracts it
	/// from the amount sent, and refunds never return it as mana.
	/// </summary>
	int		initialExp;
	/// <summary>
	/// Level at screen open; ResetAll rolls back to it.
	/// </summary>
	int		initialLevel;

	public ParticleSystem FX_LevelUp;
	public ParticleSystem FX_LevelUpDisc;

	/// <summary>
	/// Five-slot pools, so several level-up effects can overlap when levels come quickly; Awake
	/// fills them.
	/// </summary>
	private ParticleSystem[] FX_LevelUpPool;
	private ParticleSystem[] FX_LevelUpDiscPool;
	/// <summary>
	/// Pool indices ordered most recently played first; the play methods turn each index's position
	/// into its render queue so newer effects draw on top.
	/// </summary>
	List<int> levelUpEffectOrder = new List<int>();
	List<int> levelUpDiscEffectOrder = new List<int>();

	public ParticleSystem FX_LevelMax;

	public ParticleSystem 		FX_Concentrate;
	private MonsterAuraCombo	FX_MonsterAura;

	public ParticleSystem FX_DiscSparkle;

	public UILabel comFloatTextHP;
	public UILabel comFloatTextATK;
	bool bIsAbleToEvolve = true;

	public ParticleSystem FX_EnhanceMana;

	UIButton    comButtonEvo;
	UIButton    comButtonEnh;
	GameObject  goConfirmMana;
	UILabel     comConfirmManaText;

	public int testSize;
	
	/// <summary>
	/// Divisor for per-frame consumption; EnhanceButtonRelease resets it so every new press starts
	/// slow.
	/// </summary>
	private float m_currentEnhanceSpeed = STARTING_ENHANCE_SPEED;
	/// <summary>
	/// Fractional mana carried across frames, so only whole units are spent. For example, 0.4 per
	/// frame spends 1 on the third frame and keeps 0.2.
	/// </summary>
	private float m_consumePool;

	/// <summary>
	/// Static, so it survives recreating the screen: the first visit arms the evolve tutorial and
	/// the next visit shows its message.
	/// </summary>
	private static bool isEvolveTutorialStep2 = false;

	private bool doEnhanceTutorial = false;
	private bool didLevelUp = false;
	private bool evolveTutorialIsOn = false;

	/// <summary>
	/// Quest callbacks handed over by PopupEvolveInfo through callbackGoQuest; ScreenChangeQuest
	/// and Cb_Kyouka_Error run them.
	/// </summary>
	private System.Action GoQuest;
	private System.Action GoQuestError;

	/// <summary>
	/// Level when the enhance button went down; the status panel's "+" gains and the result dialog
	/// measure from it.
	/// </summary>
	private int previousLevel = 0;
	private int totalManaUsedForResult = 0;
	/// <summary>
	/// -1 means not captured yet. The first level up records the balance before it, and
	/// ShowEnhanceResultDialog resets the value to -1.
	/// </summary>
	private int previousManaLeftForResult = -1;

	/// <summary>
	/// Time.time when the illustration was pressed. float.MaxValue keeps Time.time minus this
	/// negative, so the long press in Update never triggers while not pressed.
	/// </summary>
	private float monsterTexturePressTicker = float.MaxValue;

	/// <summary>
	/// iTween arguments reused for every mana flight; ManaFlow sets the target. Its oncomplete
	/// message "ManaFlow" restarts the same flight, so the particles keep looping until
	/// StopManaFlow stops the tween by this name.
	/// </summary>
	private Hashtable manaFlowTween = new Hashtable()
	{
		{ "name", "ManaFlowTween" },
		{ "time", 0.5 },
		{ "position", Vector3.zero },
		{ "easetype",iTween.EaseType.easeOutCirc },
		{ "oncomplete", "ManaFlow" },
	};

	private Vector3 manaStartPosition;

	private StatusDisplay _statusDisplay;
	private ManaDisplay _manaDisplay;
	private UIWindow confirmationDialog;
	/// <summary>
	/// Gates per-frame spending in Update and is cleared as soon as mana runs out.
	/// </summary>
	private bool isEnhanceButtonPressed;
	/// <summary>
	/// Stays true until release even after mana runs out, so Update can keep jittering the disc and
	/// flashing the zero count.
	/// </summary>
	private bool isEnhanceButtonPressing;
	/// <summary>
	/// True while a MONSTER_EVOLUTION request is in flight; it blocks enhancing, back navigation,
	/// monster info and the long press.
	/// </summary>
	private bool IsEvolveAccessWaiting;
	/// <summary>
	/// One parameter object reused for every reserved power-up; it always carries the cumulative
	/// total, not the latest increment.
	/// </summary>
	private APIAccessParameter _apiParam = new APIAccessParameter();

	public static ScreenMonsterCamp s_Instance = null;

	void Awake(){
		s_Instance = this;
		// Child widgets are looked up by fixed paths under "Wrap", so renaming them in the prefab
		// makes these lookups fail.
		Transform anchor = transform.FindChild("Wrap");
		monsterIllust		= anchor.FindChild("Monster/MonsterPanel/MonsterTexture").GetComponent<UITexture>();
        comButtonEvo        = anchor.FindChild("ButtonRoot/Btn_Evolve/b_Evolve").GetComponent<UIButton>();
        comButtonEnh        = anchor.FindChild("ButtonRoot/Btn_Enhance/b_Enhance").GetComponent<UIButton>();
        comConfirmManaText  = anchor.FindChild("ButtonRoot/Btn_Enhance/b_Enhance/Mana/ManaNum").GetComponent<UILabel>();

		FX_LevelUpDiscPool = new ParticleSystem[5];
		FX_LevelUpPool = new ParticleSystem[5];

		// Slot 0 reuses the scene's own effect objects; slots 1 to 4 are clones under the same
		// parent with the same local scale and position.
		for (int i = 0; i < 5; i++) {
			levelUpEffectOrder.Add(i+1);
			levelUpDiscEffectOrder.Add(i+1);

			if (i != 0) {
				GameObject temp = Instantiate (FX_LevelUp.gameObject);
				temp.transform.parent = FX_LevelUp.transform.parent;
				temp.transform.localScale = FX_LevelUp.transform.localScale;
				temp.transform.localPosition = FX_LevelUp.transform.localPosition;
				FX_LevelUpPool[i] = temp.GetComponent<ParticleSystem>();
				
				temp = Instantiate (FX_LevelUpDisc.gameObject);
				temp.transform.parent = FX_LevelUpDisc.transform.parent;
				temp.transform.localScale = FX_LevelUpDisc.transform.localScale;
				temp.transform.localPosition = FX_LevelUpDisc.transform.localPosition;
				FX_LevelUpDiscPool[i] = temp.GetComponent<ParticleSystem>();
				
			} else {
				FX_LevelUpPool[i] = FX_LevelUp;
				FX_LevelUpDiscPool[i] = FX_LevelUpDisc;
			}

			// Records the illustration's resting position as the blip's start and puts its end 40
			// units higher.
			this.monsterBlipTweenPosition.SetStartToCurrentValue();
			this.monsterBlipTweenPosition.to.y = this.monsterBlipTweenPosition.from.y + MONSTER_BLIP_HEIGHT;
		}
		
		comFloatTextHP.gameObject.SetActive(false);
		comFloatTextATK.gameObject.SetActive(false);
		
		// The mana particles start hidden; ManaFlow turns emission back on when a flight starts.
		StopEffect(FX_EnhanceMana);

		_statusDisplay.labelLevel = _enhanceStatus.transform.FindChild("Level").GetComponent<UILabel>();
		_statusDisplay.labelAtk = _enhanceStatus.transform.FindChild("ATK/STATUS").GetComponent<UILabel>();
		_statusDisplay.labelAtkAdd = _enhanceStatus.transform.FindChild("ATK/ADD").GetComponent<UILabel>();
		_statusDisplay.labelHp = _enhanceStatus.transform.FindChild("HP/STATUS").GetComponent<UILabel>();
		_statusDisplay.labelHpAdd = _enhanceStatus.transform.FindChild("HP/ADD").GetComponent<UILabel>();
		_enhanceStatus.SetActive(false);
		// Passing true includes inactive children, which is needed because the panel was just
		// deactivated.
		_statusDisplay.tweeners = _enhanceStatus.GetComponentsInChildren<UITweener>(true);

		_manaDisplay.state = ManaDisplay.STATE.NONE;
		_manaDisplay.time = 0f;
	}
	

	public override void OnDestroy()
	{
		base.OnDestroy();
		s_Instance = null;
	}


    /// <summary>
    /// Refreshes everything shown for a monster: evolve icon and button, aura, stars, stats and the
    /// experience bar. Called with flashStatus true on each level up, it keeps the name, icons and
    /// illustration and only redraws the numbers.
    /// </summary>
    void SetupMonsterUI(userMonsterData uMD, bool flashStatus = false) {
        if (uMD == null || uMD.UserMonsterId <= 0) {
            Debug.LogError ("??????????????????????????????");
        }

        int lastEvolutionMonsterId = MonsterManager.GetLastEvolutionMonsterId (uMD.MonsterId, 3);
        monsterMasterData pMonster = masterDataManager.Instance.getMonsterMasterData (uMD.MonsterId);
        pMasterEvo = masterDataManager.Instance.getMonsterMasterData (lastEvolutionMonsterId);

        bIsAbleToEvolve = masterDataManager.Instance.userMonster.isEvolvable (uMD.MonsterId);
        EvIcon.gameObject.SetActive(bIsAbleToEvolve);
        if (bIsAbleToEvolve) {
            MonsterManager.SetEvolutionMaterialIconTexture (pMonster.MaterialId, EvIcon);
        }

        // A monster that is already its own last evolution gets a greyed, non-tweening evolve
        // button.
        if (lastEvolutionMonsterId == uMD.MonsterId) {
            comButtonEvo.enabled = false;
            comButtonEvo.gameObject.GetComponent<UISprite> ().color = Color.grey;
            comButtonEvo.gameObject.GetComponent<UIPlayTween> ().enabled = false;
        }

        // SetupMonsterAura also clears renderQueueChanged, so Update reconfigures aura depth on
        // the next frame.
        SetupMonsterAura ();

        SetupRarity (pMonster.Rare, pMasterEvo.Rare);
        SetupMonsterData (uMD, flashStatus);
        UpdateExpBar (uMD.ExpFromLevel, uMD.Level);
    }

	/// <summary>
	/// Attack and HP are computed from level alone. The soul bonus appears separately as "+n" with
	/// group separators, and stays blank when it is zero or less.
	/// </summary>
	void SetupMonsterData(userMonsterData uMD, bool flashStatus = false){

		monsterMasterData pMonster = masterDataManager.Instance.getMonsterMasterData( uMD.MonsterId );

		int add_attack_limit = masterDataManager.Instance.getRiseAttack( uMD.Souls, uMD.MonsterId );

		int add_hp_limit = masterDataManager.Instance.getRiseHp( uMD.Souls, uMD.MonsterId );
					
		N_5LEVEL.text = uMD.Level.ToString () + " / " + uMD.LevelMax.ToString ();
		
		N_1ATTACK.text = string.Format("{0:#,##0}", CalcMonster.CalcAttack (uMD.MonsterId, uMD.Level));
		V_ADD_ATK.text =  add_attack_limit > 0 ? "+" + string.Format("{0:#,##0}", add_attack_limit) : string.Empty;
		
		N_3HP.text = string.Format("{0:#,##0}", CalcMonster.CalcHp (uMD.MonsterId, uMD.Level));
		V_ADD_HP.text = add_hp_limit > 0 ? "+" + string.Format("{0:#,##0}", add_hp_limit) : string.Empty;

		// On level-up refreshes only the numbers change; the soul count, icons, illustration and
		// name stay as they are.
		if (!flashStatus) {
			V_ADD_SOUL.text = string.Format("{0:#,##0}", uMD.Souls);
			m_pTribe.spriteName = "MonsterSpecies_" + pMonster.Tribe;
			m_pAttributes.spriteName = "MonsterAttribute_" + pMonster.Attribute;
			MonsterManager.SetMonsterTexture( uMD.MonsterId ,monsterIllust, null);

			N_MONSTERNAME.text = pMonster.MonsterName;
			// Pads to three digits, so monster 7 shows as "No.007".
			N_MONSTERID.text = "No."+ String.Format("{0:000}", uMD.MonsterId);
		}
	}
	
	public void ShowUI(){
		
	}

	/// <summary>
	/// Setups the rarity.
	/// </summary>
	/// <param name="rarity">Rarity.</param>
	/// <param name="maxRarity">Max rarity.</param>
	void SetupRarity(int rarity, int maxRarity)
	{
		// Example: rarity 3 and maxRarity 5 give filled stars in slots 0 to 2, empty stars in
		// slots 3 and 4, and hidden slots 5 and 6; only background slot 2 is shown.
		for ( int i = 0; i < 7; i ++ ){
			//星表示
			if ( i < rarity )
				{
				this.m_pRarity[i].gameObject.SetActive(true);
				this.m_pRarity[i].spriteName = "Enhance_MonstarStatus_star";
			}else if ( i < maxRarity){
				this.m_pRarity[i].gameObject.SetActive(true);
				this.m_pRarity[i].spriteName = "Enhance_MonstarStatus_star_bg";
			}else{
				this.m_pRarity[i].gameObject.SetActive(false);
			}
			//レアリティ下地
			if (i == rarity-1){
				this.m_pRarityBG[i].SetActive(true);
			} else {
				this.m_pRarityBG[i].SetActive(false);
			}
		}
	}

	/// <summary>
	/// The bar fraction is the experience inside the level divided by that level's span. For
	/// example, a span of 200 with fExpNow 50 gives 0.25. The level comes from the parameter;
	/// monsterConfirmation only supplies the id.
	/// </summary>
	void UpdateExpBar(float fExpNow, int sLevelNow) {
		userMonsterData uMD = monsterConfirmation;
		float expNow = fExpNow;
		float expNext = 0;
		
		if ( !CalcMonster.IsLevelMax(uMD.MonsterId, sLevelNow) ) {
			expNext = CalcMonster.CalcExp (uMD.MonsterId, (sLevelNow + 1)) - CalcMonster.CalcExp (uMD.MonsterId, (sLevelNow));
			goLevelMaxText.SetActive(false);
		} else {
			// At max level the span is set to 1, and the disc, mana flow and loop sound are shut
			// down.
			expNext = 1;
			goLevelMaxText.SetActive(true);
			enhanceDisc.Show(false);
			StopManaFlow();
			enhanceDisc.StopSe();
		}

		// The tiny addend keeps the divisor above zero.
		float exp = expNow / (expNext + 0.00001f);
		float EXP_ENHANCE_RATE = 1f;
		float value = exp * EXP_ENHANCE_RATE;
		m_ExpBar.value = value;
		enhanceDisc.SetMana(value);

		// While held, a non-negative value keeps the concentrate effect visible.
		if (isEnhanceButtonPressed) {
			ShowGaugeAnimation (value);
		}
	}

	/// <summary>
	/// Writes the new level into the shared monster data first, so SetupMonsterUI computes stats
	/// for it.
	/// </summary>
	void UpdateMonsterStatusAtLevelUp(int sLevelNow) {
		//レベルアップの表示
		userMonsterData uMD = monsterConfirmation;
		uMD.Level = sLevelNow;
		bool flashStatus = true;
		SetupMonsterUI (uMD, flashStatus);
	}

	/// <summary>
	/// Update calls this every frame while the button is held. It spends mana for one frame,
	/// converts it to experience and handles level ups. Trace: span 300, deltaTime 0.02 and speed 3
	/// add 2 to the pool, so 2 mana is spent and 4 experience is gained.
	/// </summary>
	public void Button_OrbSingle() {

		userMonsterData uMD = monsterConfirmation;

		// Doesn't have enough mana
		if (masterDataManager.Instance.userDataInfo.Gamemoney <= 0) {
			StopManaFlow();
			isEnhanceButtonPressed = false;
			ShowGaugeAnimation(-1.0f);
			// The disc level at the moment mana ran out; Update jitters around it while the finger
			// stays down.
			stoppedManaRate = enhanceDisc.GetMana();
			return;
		}

		float expNext = 0;

		if ( !CalcMonster.IsLevelMax (uMD.MonsterId, CACHE_LevelNow) ) {
			expNext = CalcMonster.CalcExp(uMD.MonsterId, (CACHE_LevelNow + 1)) - CalcMonster.CalcExp(uMD.MonsterId, (CACHE_LevelNow));

			// Speed up the enhance with method accelerating
			float frameConsumeExp = expNext * Time.deltaTime * (1/m_currentEnhanceSpeed);
			m_currentEnhanceSpeed -= ENHANCE_ACCELERATION * Time.deltaTime;
            if (m_currentEnhanceSpeed > MAX_ENHANCE_SPEED) {
				// map speed from [1.15, 3.0] onto [0, 1];
                float no = (STARTING_ENHANCE_SPEED - m_currentEnhanceSpeed) / (STARTING_ENHANCE_SPEED - MAX_ENHANCE_SPEED);
                // Pitch is 1 plus the mapped value, rising from 1 at speed 3.0 to 2 near the
                // floor. At 2.075 it is 1.5.
                enhanceDisc.SetPitch(no + 1f);
            } else {
				enhanceDisc.SlowlyRaisePitch();
			}
            // The subtraction can undershoot 1.15, so the speed is clamped back into range.
            m_currentEnhanceSpeed = Mathf.Clamp(m_currentEnhanceSpeed, MAX_ENHANCE_SPEED, STARTING_ENHANCE_SPEED);

			m_consumePool += frameConsumeExp;
			// Only whole mana is spent, capped at the current Gamemoney; the remainder stays in
			// the pool for later frames.
			int expNeeded = (int) m_consumePool;
			expNeeded = Math.Min (expNeeded, masterDataManager.Instance.userDataInfo.Gamemoney);
			m_consumePool -=  expNeeded;
			
			if (masterDataManager.Instance.userDataInfo.Gamemoney > 0) {
				masterDataManager.Instance.userDataInfo.Gamemoney -= expNeeded;
				CACHE_ExpNow += expNeeded * EXP_MANA_MULTIPLIER;
			}
			
			// A level up needs strictly more than the span, so landing exactly on it waits for the
			// next frame.
			if (CACHE_ExpNow > expNext) {
				// When the next level is LevelMax, experience inside the level resets to 0 because
				// there is no further span to fill.
				if ((CACHE_LevelNow + 1) >= uMD.LevelMax) {
					// max level during enhance
					CACHE_ExpNow = 0;
					CACHE_LevelNow++;
					FX_LevelMax.Play ();
					GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MONSTER_LV_MAX);
				} else {
					//余り
					CACHE_ExpNow = CACHE_ExpNow - expNext;

					if ((int)CACHE_ExpNow > 0) {
						masterDataManager.Instance.userDataInfo.Gamemoney += (int)(CACHE_ExpNow / EXP_MANA_MULTIPLIER);
						CACHE_ExpNow = 0;
					}
					CACHE_LevelNow++;
					PlayLevelUpTextEffect();
				}
				// level up animation
				PlayLevelUpDiscEffect();
							
				// update status 
				UpdateMonsterStatusAtLevelUp(CACHE_LevelNow);
				
				didLevelUp = true;
				_startMonsterStatusDisplay();
				
				// The refund branch has already zeroed CACHE_ExpNow, so this is normally one full
				// span.
				int expForEnhance = (int) (CACHE_ExpNow + expNext);

				// On the first level up, experience already present at open is subtracted because
				// the server already has it. For example, 120 initial with a span of 300 sends
				// 180. initialExp then becomes the current remainder, so later levels send the
				// full span.
				if (initialExp != 0) {
					expForEnhance -= initialExp;
					initialExp = (int)CACHE_ExpNow;
				}

				// Mana equivalent of this level, kept for the result dialog.
				totalManaUsedForResult += expForEnhance / EXP_MANA_MULTIPLIER;
				// Captured once per run: current mana plus what has been counted as used gives the
				// balance before the first level up.
				if (previousManaLeftForResult == -1) {
					previousManaLeftForResult = masterDataManager.Instance.userDataInfo.Gamemoney + totalManaUsedForResult;
				}

				// Each level up reserves an access carrying the cumulative total.
				AddTotalExpAndStatckEnhanceAPI(expForEnhance);

				monsterLevelUpBlip();
			} else {
				// not level up
				didLevelUp = false;
			}
			UpdateExpBar (CACHE_ExpNow, CACHE_LevelNow);
		} else {
			// Max level & not exp full
			ShowGaugeAnimation(-1.0f);

			// At max level the max effect and sound play again only once the previous effect has
			// finished.
			if (!FX_LevelMax.isPlaying) {
				FX_LevelMax.Play ();
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MONSTER_LV_MAX);
			}
		}
	}

	/// <summary>
	/// Adds level spans upward from CACHE_LevelNow until the running total exceeds initialExp, then
	/// returns the total minus initialExp. For example, spans 100 and 200 with initialExp 150
	/// return 150, with sLevelMax one level up.
	/// </summary>
	int GetAllExpToLevelMax(out int sLevelMax) {
		userMonsterData uMD = monsterConfirmation;
		
		int cNeedExpTotal = 0;
		
		sLevelMax = CACHE_LevelNow;
		
		while (!CalcMonster.IsLevelMax (uMD.MonsterId, sLevelMax)) {
			cNeedExpTotal += CalcMonster.CalcExp (uMD.MonsterId, (sLevelMax + 1)) - CalcMonster.CalcExp (uMD.MonsterId, (sLevelMax));
			if (cNeedExpTotal > initialExp)
				break;
			sLevelMax++;
		}
		
		cNeedExpTotal -= initialExp;
		
		return cNeedExpTotal;
	}

	/// <summary>
	/// Finds the highest level whose full cost fits the mana's experience value. Example: spans
	/// 100, 200 and 300 with 200 mana (400 experience) reach two levels up and return 300 minus
	/// initialExp. If even the first span does not fit, sLevelMax stays at CACHE_LevelNow and the
	/// result is -initialExp.
	/// </summary>
	int GetAllExpToLevelMaxByGamemoney(out int sLevelMax, int gMony) {
		userMonsterData uMD = monsterConfirmation;

		int manaToExp = gMony * EXP_MANA_MULTIPLIER;
		int lastCNeedExpTotal = 0;
		int cNeedExpTotal = 0;
		
		sLevelMax = CACHE_LevelNow;
		
		while (!CalcMonster.IsLevelMax (uMD.MonsterId, sLevelMax)) {
			cNeedExpTotal += CalcMonster.CalcExp (uMD.MonsterId, (sLevelMax + 1)) - CalcMonster.CalcExp (uMD.MonsterId, (sLevelMax));
			if (cNeedExpTotal > manaToExp)
				break;
			lastCNeedExpTotal = cNeedExpTotal;
			sLevelMax++;
		}
		
		lastCNeedExpTotal -= initialExp;
		
		return lastCNeedExpTotal;
	}

	/// <summary>
	/// Starts "enhance all". It exits early at max level, during the enhance tutorial or while
	/// evolving. If there is no mana, or not enough for even one level, it offers the mana shop.
	/// Otherwise it settles any running refund and opens a confirmation whose Yes button calls
	/// Process_OrbAll.
	/// </summary>
	public void Button_OrbAll() {
        GameSoundManager.Instance.stopLoopSe();
        if (CalcMonster.IsLevelMax (monsterConfirmation.MonsterId, CACHE_LevelNow)) {
            return;
        }

		if (doEnhanceTutorial || IsEvolveAccessWaiting) {
			return;
		}

		if (masterDataManager.Instance.userDataInfo.Gamemoney <= 0) {
			UIManager.ShowModal("PopupEnhanceRequireMana", null, (dict) => {
				if (dict.ContainsKey("yes")) {
					ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.MANASHOP);
				}
			});
			return;
		}

		int levelMax = 0;
		
		int userMana = masterDataManager.Instance.userDataInfo.Gamemoney;
		
		// Mana needed to reach levelMax; the integer division happens before widening to double.
		double cRimainingEXP = GetAllExpToLevelMaxByGamemoney(out levelMax, userMana)/EXP_MANA_MULTIPLIER;
		
		// The mana cannot pay for one full level, so the same shop prompt is shown.
		if(CACHE_LevelNow == levelMax) {
			UIManager.ShowModal("PopupEnhanceRequireMana", null, (dict) => {
				if (dict.ContainsKey("yes")) {
					ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.MANASHOP);
				}
			});
			return;
		}
        // A refund tween still running is finished at once, so mana and experience are final
        // before the dialog shows them.
        ResetManaEnhance();
		go_ExpBar.SetActive(true);
		m_ExpBar.gameObject.SetActive(true);

		// The button stays disabled until the dialog closes.
		comButtonEnh.enabled = false;
		// Closing the dialog re-enables the enhance button and restores the header blur that is
		// turned off below.
		confirmationDialog = UIManager.ShowModal("ModalFullEnhanceConfirm", null, (Dictionary<string, object> param) => { 
			comButtonEnh.enabled = true;

			WindowIndicator indicator = UIManager.GetWindow ("WindowIndicator") as WindowIndicator;
			indicator.header.ToggleBlur(true);
		}) as UIWindow;
		
		GameObject dialog = confirmationDialog.gameObject;

		userMonsterData uMonster = monsterConfirmation;
		
		int cNeedExpTotalTemp = (int)Math.Floor(cRimainingEXP);
		
		//左　そのまま設定するだけ
		dialog.transform.FindChild("Wrap/Aube_Count/T_Mana_Stock").GetComponent<UILabel>().text = userMana.ToString();
		//右　計算した上で設定
		dialog.transform.FindChild("Wrap/Aube_Count/T_Mana_Use").GetComponent<UILabel>().text = (userMana - cNeedExpTotalTemp).ToString();
		
		UIUtil.SetBaseDepth(confirmationDialog.transform, 40);
		
		// Bound by method name, so Process_OrbAll must keep exactly that name.
		EventDelegate evtOrbAll = new EventDelegate(this, "Process_OrbAll");
		dialog.transform.FindChild("Wrap/Btn_Yes").GetComponent<UIButton>().onClick.Add(evtOrbAll);

		WindowIndicator indicator2 = UIManager.GetWindow ("WindowIndicator") as WindowIndicator;
		indicator2.header.ToggleBlur(false);
	}

	/// <summary>
	/// Recomputes from the current mana, which may differ from what the dialog showed. If the
	/// affordable level is LevelMax it jumps there directly; otherwise it buys levels one by one
	/// while mana still exceeds the next cost.
	/// </summary>
	public void Process_OrbAll()
	{
        confirmationDialog.Hide();
		
		userMonsterData uMD = monsterConfirmation;

		int levelMax;
		
		int userMana = masterDataManager.Instance.userDataInfo.Gamemoney;

		int expForLevelMax = GetAllExpToLevelMaxByGamemoney(out levelMax, userMana);

		previousManaLeftForResult = masterDataManager.Instance.userDataInfo.Gamemoney;
		_startMonsterStatusDisplay();

		// Reaching LevelMax sets experience to 0 and charges half the experience. For example, 600
		// experience costs 300 mana.
		if (levelMax > CACHE_LevelNow && levelMax == uMD.LevelMax) {
			int cLevelNowTemp = CACHE_LevelNow;
			CACHE_LevelNow = levelMax;
			CACHE_ExpNow = 0;
			//to fix mana
			masterDataManager.Instance.userDataInfo.Gamemoney = masterDataManager.Instance.userDataInfo.Gamemoney - (expForLevelMax/EXP_MANA_MULTIPLIER);

			FX_LevelMax.Play ();
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MONSTER_LV_MAX);

			// level up animation
			PlayLevelUpDiscEffect();
			
			// update status
			UpdateMonsterStatusAtLevelUp(CACHE_LevelNow);
			AddTotalExpAndStatckEnhanceAPI(expForLevelMax);
		} else {
			// Trace: 100 mana (200 experience), span 150, initialExp 50. The first cost is 100,
			// which is less than 200, so 100 is left and the level rises by one. The next cost of
			// 150 is not below 100, so the loop stops. Setting initialExp to 0 makes every later
			// level cost its full span.
			int levelMax2 = CACHE_LevelNow;
			int tempMana = masterDataManager.Instance.userDataInfo.Gamemoney * EXP_MANA_MULTIPLIER;
			
			int tempExp = CalcMonster.CalcExp( uMD.MonsterId, (levelMax2 + 1) ) - CalcMonster.CalcExp( uMD.MonsterId, (levelMax2));
			tempExp -= initialExp;
			
			//最大レベルからのレベル適正を調べる
			while (!CalcMonster.IsLevelMax (uMD.MonsterId, levelMax2)) {
			    if (tempMana > tempExp) {
			        // 減らした残りがあれば余りを与え最大レベルに行く
			        tempMana -= tempExp;
			        initialExp = 0;
			        levelMax2++;
					} else {
			        break;		//減らした場合なくなった場合，次はない．処理終了
			    }
			    tempExp = CalcMonster.CalcExp (uMD.MonsterId, (levelMax2 + 1)) - CalcMonster.CalcExp (uMD.MonsterId, (levelMax2));
			}
			
			// Experience actually spent, rounded down to an even number so it converts to whole
			// mana; here 100 experience and 50 mana.
			int actualEatenExp = masterDataManager.Instance.userDataInfo.Gamemoney*EXP_MANA_MULTIPLIER - tempMana;
			int summa = actualEatenExp/EXP_MANA_MULTIPLIER * 2;
			
			AddTotalExpAndStatckEnhanceAPI(summa/EXP_MANA_MULTIPLIER*EXP_MANA_MULTIPLIER);

			if(CACHE_LevelNow != levelMax2) {
				// level up animation
				PlayLevelUpTextEffect();
				PlayLevelUpDiscEffect();
				
				// update status
				UpdateMonsterStatusAtLevelUp(levelMax2);
			}
			
			CACHE_LevelNow = levelMax2;
	        // When no level was bought, summa equals actualEatenExp and experience stays at
	        // initialExp.
	        CACHE_ExpNow = (summa - actualEatenExp) + initialExp;
	        masterDataManager.Instance.userDataInfo.Gamemoney -= summa/EXP_MANA_MULTIPLIER;
		}

		// Mana used equals the balance before the run minus the balance now.
		totalManaUsedForResult = previousManaLeftForResult - masterDataManager.Instance.userDataInfo.Gamemoney;

		UpdateExpBar(CACHE_ExpNow, CACHE_LevelNow);

		// Draws the panel for the new level, then starts its two-second fade-out.
		_updateMonsterStatusDisplay();
		_endMonsterStatusDisplay();
	}

	/// <summary>
	/// A negative value hides the concentrate effect; callers pass -1 to stop it.
	/// </summary>
	void ShowGaugeAnimation(float value)
	{
        if (value < 0) {
			FX_Concentrate.gameObject.SetActive(false);
        } else {
			FX_Concentrate.gameObject.SetActive(true);
		}
	}

	void monsterLevelUpBlip() {
		this.monsterBlipTweenScale.ResetToBeginning ();
		this.monsterBlipTweenScale.Play ();
		this.monsterBlipTweenPosition.ResetToBeginning ();
		this.monsterBlipTweenPosition.Play ();
	}

	/// <summary>
	/// Every tweener is disabled first; then only the IN and LEVELUP groups restart from the
	/// beginning, so a leftover OUT animation cannot play over the new panel.
	/// </summary>
	void _startMonsterStatusDisplay()
	{
		_statusDisplay.state = StatusDisplay.STATE.STARTING;
		_statusDisplay.startingLevel = CACHE_LevelNow;
		_statusDisplay.currentLevel = _statusDisplay.startingLevel;

		foreach (UITweener tweener in _statusDisplay.tweeners) {
			tweener.enabled = false;
			if (tweener.tweenGroup == (int)StatusDisplay.ANIM.IN || tweener.tweenGroup == (int)StatusDisplay.ANIM.LEVELUP) {
				tweener.ResetToBeginning();
				tweener.PlayForward();
			}
		}
	}

	/// <summary>
	/// Ignored when idle or already ending, so repeated calls do not restart the two-second timer.
	/// </summary>
	void _endMonsterStatusDisplay()
	{
		if ((_statusDisplay.state != StatusDisplay.STATE.NONE) &&
		    (_statusDisplay.state != StatusDisplay.STATE.ENDING)) {
			_statusDisplay.state = StatusDisplay.STATE.ENDING;
			_statusDisplay.time = 0f;
		}
	}

	/// <summary>
	/// Runs every frame from Update. STARTING always draws; RUNNING redraws only when
	/// CACHE_LevelNow has changed. The gains shown are measured from previousLevel.
	/// </summary>
	void _updateMonsterStatusDisplay()
	{
		StatusDisplay.STATE state = _statusDisplay.state;
		switch (state) {
		case StatusDisplay.STATE.NONE:
			return;
		case StatusDisplay.STATE.RUNNING:
		case StatusDisplay.STATE.STARTING:
		{
			_enhanceStatus.SetActive(true);
			
			int levelnow = CACHE_LevelNow;
			
			if ((_statusDisplay.state == StatusDisplay.STATE.RUNNING) &&
			    (levelnow == _statusDisplay.currentLevel)) {
				return;
			}

			int now_hp = CalcMonster.CalcHp(monsterConfirmation.MonsterId, levelnow);
			int now_attack = CalcMonster.CalcAttack(monsterConfirmation.MonsterId, levelnow);
			
			int then_hp = CalcMonster.CalcHp(monsterConfirmation.MonsterId, previousLevel);
			int then_attack = CalcMonster.CalcAttack(monsterConfirmation.MonsterId, previousLevel);
			
			int add_hp = now_hp - then_hp;
			int add_attack = now_attack - then_attack;
			
			_statusDisplay.currentLevel = levelnow;
			_statusDisplay.state = StatusDisplay.STATE.RUNNING;

			_statusDisplay.labelLevel.text = "Lv " + levelnow;
			
			_statusDisplay.labelAtk.text = now_attack.ToString ();
			if (add_attack > 0) {
				_statusDisplay.labelAtkAdd.text = "+" + add_attack;
			} else {
				_statusDisplay.labelAtkAdd.text = string.Empty;
			}
			
			_statusDisplay.labelHp.text = now_hp.ToString ();
			if (add_hp > 0) {
				_statusDisplay.labelHpAdd.text = "+" + add_hp.ToString ();
			} else {
				_statusDisplay.labelHpAdd.text = string.Empty;
			}

			if (state == StatusDisplay.STATE.RUNNING) {
				foreach (UITweener tweener in _statusDisplay.tweeners) {
					if (tweener.tweenGroup == (int)StatusDisplay.ANIM.LEVELUP) {
						tweener.ResetToBeginning();
						tweener.PlayForward();
					}
				}
			}
			
			// While held, the baseline follows each shown level, so each redraw shows only the
			// latest level's gain. After "enhance all" it stays fixed and the gain covers the
			// whole jump.
			if (isEnhanceButtonPressing) {
				previousLevel = _statusDisplay.currentLevel;
			}
			break;
		}
		case StatusDisplay.STATE.ENDING:
		
			_statusDisplay.time += Time.deltaTime;
			// The panel stays visible two seconds after ending, then the OUT group plays and the
			// state goes idle.
			if (_statusDisplay.time >= 2f)
			{
				foreach (UITweener tweener in _statusDisplay.tweeners) {
					if (tweener.tweenGroup == (int)StatusDisplay.ANIM.OUT) {
						tweener.ResetToBeginning();
						tweener.PlayForward();
					}
				}
				_statusDisplay.state = StatusDisplay.STATE.NONE;
			}
			break;
		}
	}

	/// <summary>
	/// Uses the first idle pool entry, or restarts slot 0 when all are busy. That index moves to
	/// the front of the order, then render queues are reassigned from a base of 6000. With five
	/// slots the front index gets 6005 and the next 6004.
	/// </summary>
	void PlayLevelUpTextEffect()
	{
		int FXIndex = -1;
		for (int i = 0; i < FX_LevelUpPool.Length; ++i) {
			if (!FX_LevelUpPool[i].isPlaying && FXIndex == -1) {
				FXIndex = i;
				break;
			}
		}

		if (FXIndex == -1) {
			FXIndex = 0;
		}

		levelUpEffectOrder.Remove (FXIndex);
		levelUpEffectOrder.Insert(0, FXIndex);
		
		for (int i = 0; i < FX_LevelUpPool.Length; ++i) {
			ParticleSystemSetRenderQueue script = FX_LevelUpPool[i].GetComponent<ParticleSystemSetRenderQueue>();
			script.UpdateRenderQueue(FX_LevelUpPool.Length - levelUpEffectOrder.IndexOf(i) + 6000, false);
		}
		
		FX_LevelUpPool[FXIndex].Play();
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MONSTER_LV_UP);
	}

	/// <summary>
	/// Same scheme as the text effect, but with a base of 5000 so disc effects draw below the text
	/// effects, and without a sound.
	/// </summary>
	void PlayLevelUpDiscEffect()
	{
		int FXIndex = -1;
		for (int i = 0; i < FX_LevelUpDiscPool.Length; ++i) {
			if (!FX_LevelUpDiscPool[i].isPlaying && FXIndex == -1) {
				FXIndex = i;
				break;
			}
		}
		
		if (FXIndex == -1) {
			FXIndex = 0;
		}

		levelUpDiscEffectOrder.Remove (FXIndex);
		levelUpDiscEffectOrder.Insert(0, FXIndex);
		
		for (int i = 0; i < FX_LevelUpDiscPool.Length; ++i) {
			ParticleSystemSetRenderQueue script = FX_LevelUpDiscPool[i].GetComponent<ParticleSystemSetRenderQueue>();
			script.UpdateRenderQueue(FX_LevelUpDiscPool.Length - levelUpDiscEffectOrder.IndexOf(i) + 5000, false);
		}
		
		FX_LevelUpDiscPool[FXIndex].Play();
	}

	/// <summary>
	/// Shows floating "HP+n" and "ATK+n" labels for the gain from the given level to
	/// CACHE_LevelNow. Each label starts at local y -100, moves to 0 over 0.3 seconds and then
	/// hides; labels with no gain stay hidden. The parameter shadows the field of the same name.
	/// </summary>
	void PlayLevelUpIncreasementEffect(int previousLevel) {
		iTween.StopByName(comFloatTextHP.gameObject, "FloatText");
		iTween.StopByName(comFloatTextATK.gameObject, "FloatText");
		int hpDiff = CalcMonster.CalcHp(monsterConfirmation.MonsterId, CACHE_LevelNow)-CalcMonster.CalcHp(monsterConfirmation.MonsterId, previousLevel);
		int atkDiff = CalcMonster.CalcAttack(monsterConfirmation.MonsterId, CACHE_LevelNow)-CalcMonster.CalcAttack(monsterConfirmation.MonsterId, previousLevel);
		Vector3 temp;
		
		if(hpDiff != 0) {
            Util.SetLocalY(comFloatTextHP.transform, -100.0f);
			comFloatTextHP.gameObject.SetActive(true);
			comFloatTextHP.text = "HP+"+hpDiff;
			temp = comFloatTextHP.transform.localPosition;
			temp.y = 0;
			iTween.MoveTo(comFloatTextHP.gameObject, iTween.Hash("name","FloatText","position",temp,"time",0.3f,"islocal",true, "oncomplete", new Action<object>((object x) => {
				comFloatTextHP.gameObject.SetActive(false);
			}), "oncompletetarget", this.gameObject));
		}
		
		if(atkDiff != 0) {
            Util.SetLocalY(comFloatTextATK.transform, -100.0f);
			comFloatTextATK.gameObject.SetActive(true);
			comFloatTextATK.text = "ATK+"+atkDiff;
			temp = comFloatTextATK.transform.localPosition;
			temp.y = 0;
			iTween.MoveTo(comFloatTextATK.gameObject, iTween.Hash("name","FloatText","position",temp,"time",0.3f,"islocal",true, "oncomplete",  new Action<object>((object x) => {
				comFloatTextATK.gameObject.SetActive(false);
			}), "oncompletetarget", this.gameObject));
		}
	}

	public void EnhanceButtonPressed() {
		if (isOnBackPressed || isEvolutionButtonPressed || IsEvolveAccessWaiting)
			return;

		// Cancels a refund tween still running; its callbacks also check the pressed flag and do
		// nothing while it is set.
		iTween.StopByName(gameObject, "Reverse");
		isReversing = false;
		// The flags are set even with no mana or at max level; Button_OrbSingle then stops the
		// flow or plays the max effect on the next frame.
		isEnhanceButtonPressed = true;
		isEnhanceButtonPressing = true;
		previousLevel = CACHE_LevelNow;

		if (masterDataManager.Instance.userDataInfo.Gamemoney > 0 && !CalcMonster.IsLevelMax(monsterConfirmation.MonsterId, CACHE_LevelNow)) {
			enhanceDisc.Show(true);
			ManaFlowForward();
			go_ExpBar.SetActive(false);
			m_ExpBar.gameObject.SetActive(false);
			// The first press during the enhance tutorial unlocks the evolve button, the
			// illustration and the back button, then records the Fusion sub-step and reserves a
			// tutorial-step access.
			if (doEnhanceTutorial) {
				WindowIndicator indicator = UIManager.GetWindow ("WindowIndicator") as WindowIndicator;
				indicator.footer.HideBackButtonHint();

				TutorialOverlayManager TOM = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
				
				TOM.HideCursors();
				TOM.HideBoard(true);
				
				TOM.GetBoard(TutorialOverlayManager.Middle).transform.FindChild("TabS").GetComponent<BoxCollider>().enabled = true;
				comButtonEvo.GetComponent<BoxCollider>().enabled = true;
				indicator.footer.SwitchBackButton(true);
				indicator.header.SwitchHeader(true);
				monsterIllust.GetComponent<BoxCollider>().enabled = true;

				DataAgent.Instance.SaveSubTutorialStep(DataAgent.SubStep.Fusion);

				APIAccessParameter m_AccessParam = new APIAccessParameter ();
				m_AccessParam.m_nTutorialStep = 272;

				APIAgent.Instance.ReserveAccess (APIAccessId.ID.TUTORIAL_SET_STEP, m_AccessParam, null, null);

				doEnhanceTutorial = false;
			}
		}
	}

    /// <summary>
    /// Disc level saved when mana ran out, read by Update's jitter.
    /// </summary>
    private float stoppedManaRate;
	/// <summary>
	/// Resets the speed and the fractional pool; the fraction is discarded, not spent. didLevelUp
	/// only describes the last Button_OrbSingle frame, so partial experience is refunded unless
	/// that final frame levelled up.
	/// </summary>
	public void EnhanceButtonRelease() {
		if (IsEvolveAccessWaiting) {
			return;
		}
        isEnhanceButtonPressed = false;
        isEnhanceButtonPressing = false;
        ShowGaugeAnimation(-1f);

        m_currentEnhanceSpeed = STARTING_ENHANCE_SPEED;
        m_consumePool = 0;
		StopManaFlow();
		_endMonsterStatusDisplay();
		if (masterDataManager.Instance.userDataInfo.Gamemoney <= 0) { 
			UIManager.ShowModal("PopupEnhanceRequireMana", null, (dict) => {
				if (dict.ContainsKey("yes")) {
					ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.MANASHOP);
				}
			});
		}
		if (!didLevelUp) {
            ReverseLeftOverMana();
		} else {
            enhanceDisc.Show(false);
            GameSoundManager.Instance.stopLoopSe();
			go_ExpBar.SetActive(true);
			m_ExpBar.gameObject.SetActive(true);
		}
	}

    /// <summary>
    /// Mana and experience snapshots taken when a refund starts; the tween adds to and subtracts
    /// from these, not from live values.
    /// </summary>
    int reverseCurrentMana;
    int reverseCurrentExpCache;
    bool isReversing;
    /// <summary>
    /// Seconds a refund would take for a full level's span.
    /// </summary>
    float reverseTime = 0.3f;
    private bool renderQueueChanged;

	/// <summary>
	/// Refunds the experience gained in the current level since screen open, at half rate, as an
	/// animated count. Less than 2 experience (under one mana) or max level refunds nothing.
	/// Duration scales with the amount: 150 gained out of a 300 span takes 0.15 seconds.
	/// </summary>
	void ReverseLeftOverMana()
	{
        if (CACHE_ExpNow < EXP_MANA_MULTIPLIER) {
            return;
        }

        userMonsterData uMD = monsterConfirmation;
        if (CalcMonster.IsLevelMax (uMD.MonsterId, CACHE_LevelNow)) {
            return;
        }

        reverseCurrentMana = masterDataManager.Instance.userDataInfo.Gamemoney;
        reverseCurrentExpCache = (int)CACHE_ExpNow;
        isReversing = true;

        // cannot use reverseCurrentExpCache for calculating the manaLeftOver as it will cause inaccurately left over
        int manaLeftOver = (int)(CACHE_ExpNow - initialExp) / EXP_MANA_MULTIPLIER;
        float expNext = CalcMonster.CalcExp(uMD.MonsterId, (CACHE_LevelNow + 1)) - CalcMonster.CalcExp(uMD.MonsterId, (CACHE_LevelNow));

        iTween.ValueTo(this.gameObject, iTween.Hash(
            "name", "Reverse",
            "from", 0,
            "to", manaLeftOver,
			"time", (CACHE_ExpNow - initialExp)/expNext*reverseTime,
            "onupdate", new System.Action<float>( (value) =>
            {
                if (isEnhanceButtonPressed) // deactivate previous hash
                    return;
                // Each update moves value mana back, removing twice that in experience from the
                // snapshot.
                masterDataManager.Instance.userDataInfo.Gamemoney = reverseCurrentMana + (int)value;
                CACHE_ExpNow = reverseCurrentExpCache - (int)value * EXP_MANA_MULTIPLIER;
				
				// The disc shows the experience still being drained; the bar stays at the level's
				// starting fraction.
				float exp = (initialExp + ((manaLeftOver - value) * EXP_MANA_MULTIPLIER)) / expNext;
				m_ExpBar.value = ((float)initialExp)/expNext;
				enhanceDisc.SetMana(exp);
                enhanceDisc.QuicklyDropPitch();
            }),
            "onupdatetarget", this.gameObject,
            "oncomplete", new System.Action<float>( (value) =>
            {
                if (isEnhanceButtonPressed) // deactivate previous hash
                    return;
                // set exp to initial exp after reversion
                isReversing = false;
                // Final values are set exactly from the snapshots, regardless of rounding in the
                // last update.
                CACHE_ExpNow = reverseCurrentExpCache - manaLeftOver * EXP_MANA_MULTIPLIER;
                masterDataManager.Instance.userDataInfo.Gamemoney = reverseCurrentMana + manaLeftOver;
                StopManaFlow();
				enhanceDisc.Show(false);
				go_ExpBar.SetActive(true);
				m_ExpBar.gameObject.SetActive(true);
            }),
            "oncompletetarget", this.gameObject
        ));
        
        // The particles fly from the disc back to their start while the count runs.
        ManaFlowReverse();
    }

    /// <summary>
    /// Stops a refund tween and, if it was mid-way, applies its end state at once. Example:
    /// initialExp 0 and 151 cached experience leave 1 experience and return 75 mana. Then it syncs
    /// the bar and disc and hides the disc.
    /// </summary>
    void ResetManaEnhance()
	{
        iTween.StopByName(this.gameObject, "Reverse");
        if (isReversing) {
            CACHE_ExpNow = (initialExp == 0) ? (reverseCurrentExpCache % EXP_MANA_MULTIPLIER) : initialExp;
            masterDataManager.Instance.userDataInfo.Gamemoney = reverseCurrentMana + (reverseCurrentExpCache - initialExp) / EXP_MANA_MULTIPLIER;
            isReversing = false;
        }
        float expNext = CalcMonster.CalcExp(monsterConfirmation.MonsterId, (CACHE_LevelNow + 1)) -
				CalcMonster.CalcExp(monsterConfirmation.MonsterId, (CACHE_LevelNow));
		m_ExpBar.value = CACHE_ExpNow/expNext;
		enhanceDisc.SetMana(CACHE_ExpNow/expNext);
        enhanceDisc.Show(false);
		StopManaFlow();
    }

	/// <summary>
	/// Shown only when the level changed and the enhance tutorial is not running. It uses the
	/// soul-inclusive HP and attack overloads, then resets the mana totals so the next run captures
	/// them again.
	/// </summary>
	void ShowEnhanceResultDialog()
	{
		if (previousLevel != CACHE_LevelNow && !doEnhanceTutorial)
		{
			UIBase result = UIManager.ShowModal("ModalEnhanceResult");
			result.transform.FindChild("Wrap/LV_UP/T_LV_Before").GetComponent<UILabel>().text = previousLevel.ToString();
			result.transform.FindChild("Wrap/LV_UP/T_LV_After").GetComponent<UILabel>().text = CACHE_LevelNow.ToString();

			userMonsterData monster = monsterConfirmation;
			
			int Hp_Before = CalcMonster.CalcHp(monster.MonsterId, previousLevel, monster.Souls);
			int Hp_Current = CalcMonster.CalcHp(monster.MonsterId, CACHE_LevelNow, monster.Souls);
			result.transform.FindChild("Wrap/HP_UP/T_HP_Before").GetComponent<UILabel>().text = Hp_Before.ToString();
			result.transform.FindChild("Wrap/HP_UP/T_HP_After").GetComponent<UILabel>().text = Hp_Current.ToString();

			int ATK_Before = CalcMonster.CalcAttack (monster.MonsterId, previousLevel, monster.Souls);
			int ATK_Current = CalcMonster.CalcAttack (monster.MonsterId, CACHE_LevelNow, monster.Souls);
			result.transform.FindChild("Wrap/ATK_UP/T_ATK_Before").GetComponent<UILabel>().text = ATK_Before.ToString();
			result.transform.FindChild("Wrap/ATK_UP/T_ATK_After").GetComponent<UILabel>().text = ATK_Current.ToString();

			result.transform.FindChild("Wrap/Mana/T_Mana_Before").GetComponent<UILabel>().text = previousManaLeftForResult.ToString();
			result.transform.FindChild("Wrap/Mana/T_Mana_After").GetComponent<UILabel>().text = (previousManaLeftForResult - totalManaUsedForResult).ToString();
			totalManaUsedForResult = 0;
			previousManaLeftForResult = -1;
		}
	}

	/// <summary>
	/// Per-frame driver: spends mana while held, runs the status panel, refreshes the mana text and
	/// zero flash, configures aura depth once, and checks the long press on the illustration.
	/// </summary>
	void Update() {
		if (isEnhanceButtonPressed)
		{
			if (!IsEvolveAccessWaiting)
			{
				Button_OrbSingle();
			}
		}
        else if (isEnhanceButtonPressing && !IsEvolveAccessWaiting)
        {
            if (masterDataManager.Instance.userDataInfo.Gamemoney <= 0)
            {
                // With no mana left but the finger still down, the disc jitters by up to 0.01
                // around the level where mana ran out.
                enhanceDisc.SetMana(stoppedManaRate + UnityEngine.Random.Range(-0.01f, 0.01f));
            }
        }

		_updateMonsterStatusDisplay();

		comConfirmManaText.text = string.Format("{0:n0}", masterDataManager.Instance.userDataInfo.Gamemoney);

		switch (_manaDisplay.state)
		{
		case ManaDisplay.STATE.NONE:
			// Zero is detected on the formatted text, so this relies on "n0" rendering zero as
			// "0".
			if (comConfirmManaText.text == "0" &&
			    isEnhanceButtonPressing)
			{
				_manaDisplay.state = ManaDisplay.STATE.ZEROHIGHLIGHT;
				_manaDisplay.time = 0f;
			}
			break;
		case ManaDisplay.STATE.ZEROHIGHLIGHT:
			if (!isEnhanceButtonPressing)
			{
				_manaDisplay.state = ManaDisplay.STATE.NONE;
				comConfirmManaText.color = Color.white;
				comConfirmManaText.alpha = 1.0f;
			}
			else
			{
				_manaDisplay.time += Time.fixedDeltaTime;
				comConfirmManaText.color = Color.red;
				// Alpha swings between 0 and 1 four times per second.
				comConfirmManaText.alpha = Mathf.Sin(_manaDisplay.time * Mathf.PI * 8) * 0.5f + 0.5f;
			}
			break;
		}


		// Runs once after each SetupMonsterAura, and waits until the ID label belongs to a panel.
		if(!renderQueueChanged && N_MONSTERID.panel != null)
		{
			UIPanel monsterPanel = monsterIllust.parent.GetComponent<UIPanel>();
			UIPanel monsterStaticNameLabelPanel = N_MONSTERID.panel;
			UIPanel bgPanel = this.transform.FindChild("Wrap/BGPanel").GetComponent<UIPanel>();
			MonsterManager.Instance.ConfigureMonsterAuraDepth(monsterPanel, monsterStaticNameLabelPanel, bgPanel);
			renderQueueChanged = true;
		}
		//モンスターの画像を押したら詳細画面を開く
		if (!IsEvolveAccessWaiting && Time.time - monsterTexturePressTicker > 0.5f) {
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("monster:userMonsterData", monsterConfirmation);
			param.Add("MonsterCamp", true);
			UIManager.ShowModal("ModalMonsterInformation", param, null);
			monsterTexturePressTicker = float.MaxValue;
		}

	}


	/// <summary>
	/// If experience is pending, it is sent first and the route continues in Cb_Kyouka_OK or
	/// Cb_Kyouka_Error, which are bound by name. Otherwise the route runs directly: back, evolution
	/// access, or quest.
	/// </summary>
	public void Process_API(eCHANGESCREEN eType = eCHANGESCREEN.BACKSCREEN){

		m_eChangeScreenType = eType;

		if(totalExpAdded != 0) {
			// Access Ex
			APIAccessParameter param = new APIAccessParameter();
			param.m_nMonsterTargetId = monsterConfirmation.UserMonsterId;
			param.m_nKyoukaAddMonsterExp = totalExpAdded;

			// API
			APIAgent.Instance.Access( APIAccessId.ID.MONSTER_POWER_UP, this, "Cb_Kyouka_OK", "Cb_Kyouka_Error", param);

		} else if(m_eChangeScreenType == eCHANGESCREEN.BACKSCREEN){
	        base.OnBack();
	    }else if(m_eChangeScreenType == eCHANGESCREEN.EVOLUTION){
			APIAccessParameter param = new APIAccessParameter();
			param.m_nMonsterTargetId = monsterConfirmation.UserMonsterId;
			param.m_nMonsterId = monsterConfirmation.MonsterId;
			
			// API
			APIAgent.Instance.Access( APIAccessId.ID.MONSTER_EVOLUTION, this, "EvolveSuccess", "EvolveError", param);
			// Cleared again by EvolveSuccess or EvolveError.
			IsEvolveAccessWaiting = true;
			GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);

		}else if(m_eChangeScreenType == eCHANGESCREEN.QUEST){
			ScreenChangeQuest();
		}
	}

	/// <summary>
	/// Refreshes monster data, then passes the current and evolved ids to the evolve animation
	/// screen. The local pMasterEvo shadows the field.
	/// </summary>
	public void EvolveSuccess(){
		IsEvolveAccessWaiting = false;
		MonsterManager.UpdateMonsterData();
		monsterMasterData pMasterEvo = masterDataManager.Instance.getMonsterMasterData(MonsterManager.monsterDataSelection.data.MonsterId);

		//進化演出画面へ遷移
		Dictionary<string, object> dictData = new Dictionary<string, object>();
		dictData.Add("MonsterID",	MonsterManager.monsterDataSelection.data.MonsterId);
		dictData.Add("EvolveMonsterID", pMasterEvo.EvolutionAfterID);
		
		UIManager.ChangeScreen("ScreenEvolveAnimation", dictData);
	}
	/// <summary>
	/// Re-enables the evolve button and clears every guard flag so the screen accepts input again.
	/// </summary>
	public void EvolveError(){
		IsEvolveAccessWaiting = false;
		comButtonEvo.enabled = true;
		this.isOnBackPressed = this.isEnhanceButtonPressed = this.isEvolutionButtonPressed = false;
	}

	/// <summary>
	/// Rolls the client-side enhance state back to the values from screen open: no pending
	/// experience, the original level and experience, and the monster's Level restored. Gamemoney
	/// is only read here, as the new refund snapshot.
	/// </summary>
	void ResetAll()
	{
		this.totalExpAdded = 0;
		this.CACHE_ExpNow = this.initialExp;
		this.CACHE_LevelNow = this.initialLevel;
		this.UpdateMonsterStatusAtLevelUp(this.initialLevel);
		this.reverseCurrentMana = masterDataManager.Instance.userDataInfo.Gamemoney;
		this.reverseCurrentExpCache = (int)this.CACHE_ExpNow;
	}

	/// <summary>
	/// Consumes the stored power-up result. A status of 0, or no result, rolls back and shows a
	/// message. Any other status clears the pending total and continues the saved route; for
	/// EVOLUTION, Process_API now sees nothing pending and starts the evolution access.
	/// </summary>
	public void Cb_Kyouka_OK(){
		UserTemporary pTemp = masterDataManager.Instance.userTemporary;
		int iStatus = 0;
		
		if( pTemp.m_nPowerUpResult != null ){
			iStatus = pTemp.m_nPowerUpResult.status;
			pTemp.m_nPowerUpResult = null;
		}
		
		if (iStatus == 0){
			this.isOnBackPressed = this.isEnhanceButtonPressed = this.isEvolutionButtonPressed = false;
			MonsterManager.UpdateMonsterData();
			this.ResetAll();
			Dictionary<string, object> dictData = new Dictionary<string, object>();
			dictData.Add ("Message", UIManager.LocalizeKey ("KYOKA_MANA_TARINAI"));
			dictData.Add ("Title", UIManager.LocalizeTitleKey ("KYOKA_MANA_TARINAI"));
			dictData.Add ("ConfirmText", UIManager.LocalizeKey ("BATTLEMENU_BUTTON1"));
			UIManager.ShowModal("ModalMessage",dictData);
		}else{
			totalExpAdded = 0;

			MonsterManager.UpdateMonsterData();


			if(m_eChangeScreenType == eCHANGESCREEN.BACKSCREEN)
			{
				base.OnBack ();
			}else if(m_eChangeScreenType == eCHANGESCREEN.EVOLUTION)
			{
				totalExpAdded = 0;
				Process_API(eCHANGESCREEN.EVOLUTION);
			}
			else if(m_eChangeScreenType == eCHANGESCREEN.QUEST) {
				ScreenChangeQuest();
			}
		}
	}
	
	/// <summary>
	/// Does nothing unless a quest callback was handed over.
	/// </summary>
	private void ScreenChangeQuest() {
		if (GoQuest != null) {
			GoQuest();
		}
	}
	/// <summary>
	/// On the quest route the quest's error callback runs; on other routes the guard flags are
	/// cleared so the user can retry.
	/// </summary>
	public void Cb_Kyouka_Error(){
		if(m_eChangeScreenType == eCHANGESCREEN.QUEST) {
			if (GoQuestError != null) {
				GoQuestError();
			}
		} else {
			this.isOnBackPressed = this.isEnhanceButtonPressed = this.isEvolutionButtonPressed = false;
		}
	}
	
	public int GetCACHE_MonsterExpNow()
	{
		return (int)CACHE_ExpNow;
	}
	
	public int GetCACHE_MonsterLvNow()
	{
		return CACHE_LevelNow;
	}

	/// <summary>
	/// Needs a "userMonsterData" entry in data; "IsGacha" is optional. initialExp is total
	/// experience minus the threshold of the current level, so Exp 1250 with a 1000 threshold gives
	/// 250. monsterConfirmation must be set before SetupMonsterUI, because UpdateExpBar reads it.
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb){
		base.Initialize(data, cb);
		GameSoundManager.Instance.playBGM(GameSoundManager._SOUND_BGM._SOUND_BGM_MYPAGE, -1, 0f, 0f, true, true);
		IsEvolveAccessWaiting = false;
		monsterConfirmation = data["userMonsterData"] as userMonsterData;
		MonsterManager.monsterDataSelection = new UIMonsterData();
		MonsterManager.monsterDataSelection.data = monsterConfirmation;
		initialExp = monsterConfirmation.Exp - CalcMonster.CalcExp(monsterConfirmation.MonsterId, monsterConfirmation.Level);
		initialLevel = monsterConfirmation.Level;

		CACHE_ExpNow = monsterConfirmation.ExpFromLevel;
		CACHE_LevelNow = monsterConfirmation.Level;
		this.reverseCurrentMana = masterDataManager.Instance.userDataInfo.Gamemoney;
		this.reverseCurrentExpCache = (int)this.CACHE_ExpNow;
		MonsterManager.UpdateMonsterData();

		WindowIndicator indicator = UIManager.ShowCommonWindow("WindowIndicator", null, null) as WindowIndicator;
		indicator.footer.SwitchFooterTab(false);
		indicator.footer.SwitchBackButton(true);
		indicator.header.SwitchMembers(false);

		expBarLength = m_ExpBar.GetComponent<UISprite>().localSize.x;

		//前の画面のm_PreviousSceneが持っている値により処理．
		if(UIManager.PreviousScreen() == "ScreenMonsterParty" ||
		   UIManager.PreviousScreen() == "ScreenEvolveAnimation"||
		   UIManager.PreviousScreen() == "ScreenGachaMachine" ||
		   UIManager.PreviousScreen() == "ScreenBattle"){
			m_PreviousScene = "ScreenMonsterParty";
		}

		if (data.ContainsKey ("IsGacha") && (bool)data ["IsGacha"]) {
			m_PreviousScene = "ScreenMonsterParty";
		}

		SetupMonsterUI(monsterConfirmation);

		ShowUI();

		evolveTutorialIsOn = false;
		// Evolution tutorial: the first visit with an evolvable monster locks enhance, back and
		// the illustration, then sets the static flag. The next visit shows the evolve message,
		// and tapping it hands over to the enhance tutorial.
		if (!DataAgent.Instance.SubTutorialFlag[DataAgent.SubStep.Evolution]) {
			if (!isEvolveTutorialStep2) {
				if (MonsterManager.IsMonsterCanEvolve(monsterConfirmation.MonsterId)) {
					evolveTutorialIsOn = true;
					comButtonEnh.GetComponent<BoxCollider>().enabled = false;
					comButtonEnh.disabledColor = Color.white;
					comButtonEnh.disabledColor.a = .5f;
					indicator.footer.ActivateBackButton(false);
					indicator.footer.DisableBackButton(true);
					monsterIllust.GetComponent<BoxCollider>().enabled = false;
					TutorialOverlayManager TOM = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
					TOM.HideBoard(true);
					TOM.HideCursors();
					isEvolveTutorialStep2 = true;
				}
			} else {
				evolveTutorialIsOn = true;

				TutorialOverlayManager TOM = UIManager.ShowOverlay("TutorialOverlay").GetComponent<TutorialOverlayManager>();
				TOM.HideBoard(true);
				TOM.HideCursors();

				TOM.ShowMessage(UIManager.LocalizeKey("MC_EVOLVE_TUTORIAL"), TutorialOverlayManager.Middle, true);
				TOM.GetBoard(TutorialOverlayManager.Middle).transform.FindChild("TabS").GetComponent<BoxCollider>().enabled = true;
				TOM.OnTap = () => {
					TOM.HideBoard(true);
					indicator.footer.SwitchBackButton(true);
					indicator.header.SwitchHeader(true);
					evolveTutorialIsOn = false;
					doEnhanceTutorial = true;
					EnhanceTutorial();
				};
				indicator.footer.SwitchBackButton(false);
				indicator.footer.ActivateBackButton(true);
				indicator.footer.DisableBackButton(false);
				DataAgent.Instance.SaveSubTutorialStep(DataAgent.SubStep.Evolution);

				APIAccessParameter m_AccessParam = new APIAccessParameter ();
				m_AccessParam.m_nTutorialStep = 260;

				APIAgent.Instance.ReserveAccess (APIAccessId.ID.TUTORIAL_SET_STEP, m_AccessParam, null, null);
			}
		}
		// Runs last; EnhanceTutorial does nothing while the evolve tutorial is active.
		EnhanceTutorial();
	}

	/// <summary>
	/// Starts only if the Fusion sub-step is not done, the evolve tutorial is off, the previous
	/// screen was not battle, mana is at least the threshold, and the monster is below max level.
	/// It locks the evolve button and illustration; tapping the message shows the back hint and
	/// saves the Fusion sub-step.
	/// </summary>
	void EnhanceTutorial() {
		if (!DataAgent.Instance.SubTutorialFlag [DataAgent.SubStep.Fusion] &&
		    !evolveTutorialIsOn &&
		    UIManager.PreviousScreen() != "ScreenBattle" &&
		    masterDataManager.Instance.userDataInfo.Gamemoney >= TUTORIAL_ENHANCE_MANA_THRESHOLD &&
		    !CalcMonster.IsLevelMax (monsterConfirmation.MonsterId, monsterConfirmation.Level)) {
			doEnhanceTutorial = true;
			comButtonEvo.GetComponent<BoxCollider> ().enabled = false;
			comButtonEvo.disabledColor = Color.white;
			comButtonEvo.disabledColor.a = .5f;
			monsterIllust.GetComponent<BoxCollider> ().enabled = false;
			TutorialOverlayManager TOM = UIManager.ShowOverlay ("TutorialOverlay").GetComponent<TutorialOverlayManager> ();
			TOM.ShowMessage (UIManager.LocalizeKey ("MC_ENHANCE_TUTORIAL1"), TutorialOverlayManager.Middle, true);
			TOM.OnTap = () => {
				TOM.HideBoard (true);
				WindowIndicator indicator = UIManager.GetWindow ("WindowIndicator") as WindowIndicator;
				indicator.footer.ShowBackButtonHint (UIManager.LocalizeKey ("TUTORIAL_BACK_BUTTON", "TUTORIAL_BACK_BUTTON"));
				DataAgent.Instance.SaveSubTutorialStep(DataAgent.SubStep.Fusion);
			};
			TOM.GetBoard (TutorialOverlayManager.Middle).transform.FindChild ("TabS").GetComponent<BoxCollider> ().enabled = true;
		}
	}


	//以下　チュートリアル実装時にコピー
	public void TutorialSuccess(){}
	public void TutorialFail(){}

	/// <summary>
	/// Accumulates experience, then reserves an access with the running total rather than the
	/// increment, reusing the same parameter object each time.
	/// </summary>
	private void AddTotalExpAndStatckEnhanceAPI(int exp) {
		totalExpAdded += exp;
		_apiParam.m_nMonsterTargetId = monsterConfirmation.UserMonsterId;
		_apiParam.m_nKyoukaAddMonsterExp = totalExpAdded;
		APIAgent.Instance.ReserveAccess(APIAccessId.ID.MONSTER_POWER_UP, _apiParam, this, "ReservedEnhanceSucceed", "ReservedEnhanceFailed");
	}

	/// <summary>
	/// Acts only when experience is pending, and zeroes the total first. A status of 0, or a
	/// missing result, rolls back through ResetAll and shows the same message as Cb_Kyouka_OK.
	/// </summary>
	public void ReservedEnhanceSucceed() {
		if (totalExpAdded > 0)
		{
			totalExpAdded = 0;

			UserTemporary pTemp = masterDataManager.Instance.userTemporary;
			int iStatus = 0;
			
			if (pTemp.m_nPowerUpResult != null) {
				iStatus = pTemp.m_nPowerUpResult.status;
				pTemp.m_nPowerUpResult = null;
			}
			
			if (iStatus == 0) {
				MonsterManager.UpdateMonsterData();
				this.ResetAll();
				Dictionary<string, object> dictData = new Dictionary<string, object>();
				dictData.Add ("Message", UIManager.LocalizeKey ("KYOKA_MANA_TARINAI"));
				dictData.Add ("Title", UIManager.LocalizeTitleKey ("KYOKA_MANA_TARINAI"));
				dictData.Add ("ConfirmText", UIManager.LocalizeKey ("BATTLEMENU_BUTTON1"));
				UIManager.ShowModal("ModalMessage",dictData);
			}
		}
	}

	public void ReservedEnhanceFailed(){
	}

	/// <summary>
	/// These two flags, with isEnhanceButtonPressed, guard against overlapping actions and are
	/// cleared by the API callbacks.
	/// </summary>
	bool isEvolutionButtonPressed = false;
	bool isOnBackPressed = false;
	/// <summary>
	/// An evolvable monster disables the button and goes through Process_API, so pending experience
	/// is sent before the evolution request. Otherwise the route becomes QUEST and PopupEvolveInfo
	/// gets callbackGoQuest to call with its quest callbacks.
	/// </summary>
	public void EvolutionButtonPressed()
	{
		if (isOnBackPressed || isEnhanceButtonPressed || isEvolutionButtonPressed) {
			return;
		}

		if (bIsAbleToEvolve) { 

			if (!comButtonEvo.enabled)
				return;
			
			comButtonEvo.enabled = false;
			
			this.Process_API(eCHANGESCREEN.EVOLUTION);
			
			isEvolutionButtonPressed = true;
		} else {
			this.m_eChangeScreenType = eCHANGESCREEN.QUEST;

			Action<Action, Action> callbackChangeGoQuest = new Action<Action, Action>(callbackGoQuest);

			Dictionary<string, object> dictData = new Dictionary<string, object>();
			dictData.Add ("userMonsterId", monsterConfirmation.UserMonsterId);
			dictData.Add ("QuestCallback", callbackChangeGoQuest);
			UIManager.ShowModal("PopupEvolveInfo",dictData);
		}
	}
	
	/// <summary>
	/// Blocked during any other action and during the evolve tutorial. Otherwise it closes the
	/// tutorial overlay, stops the disc and loop sound, and flushes pending experience through
	/// Process_API before base.OnBack runs.
	/// </summary>
	public override void OnBack() {
		if (isOnBackPressed || isEnhanceButtonPressed || isEvolutionButtonPressed || IsEvolveAccessWaiting) {
			return;
		}
		if (evolveTutorialIsOn) {
			return;
		}
		UIManager.CloseOverlay("TutorialOverlay");
		WindowIndicator indicator = UIManager.GetWindow("WindowIndicator") as WindowIndicator;
		indicator.footer.HideBackButtonHint();
        enhanceDisc.Show(false);
        GameSoundManager.Instance.stopLoopSe();
		isOnBackPressed = true;
		Process_API(eCHANGESCREEN.BACKSCREEN);
	}
	
	/// <summary>
	/// Stores the quest callbacks, then follows the QUEST route through Process_API, so pending
	/// experience is sent first.
	/// </summary>
	void callbackGoQuest(System.Action GoQuestFunc = null, System.Action GoQuestErrorFunc = null ) {
		GoQuest = GoQuestFunc;
		GoQuestError = GoQuestErrorFunc;
		Process_API(eCHANGESCREEN.QUEST);
	}
	
	public enum eCHANGESCREEN{
		CHANGEMONSTER = 0,
		BACKSCREEN,
		EVOLUTION,
		QUEST,
	}

	/// <summary>
	/// Refused while an evolution request is in flight.
	/// </summary>
	public void OnMonsterInfo() {
		if (IsEvolveAccessWaiting) {
			return;
		}

		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("monster:userMonsterData", monsterConfirmation);
		param.Add("MonsterCamp", true);
		
		UIManager.ShowModal("ModalMonsterInformation", param, null);
	}

	/// <summary>
	/// The press and release pair feeds the half-second long press checked in Update.
	/// </summary>
	public void OnPressMonsterTexture() {
		monsterTexturePressTicker = Time.time;
	}

	public void OnReleaseMonsterTexture() {
		monsterTexturePressTicker = float.MaxValue;
	}

	public override void OnFinal() {
		MonsterManager.Instance.ResetPrefabCacheParent(this.transform);

		base.OnFinal();
	}

	/// <summary>
	/// Parents the cached aura under the illustration to zero its position, then reparents it to
	/// the screen so it keeps that spot. pMasterEvo must already be set.
	/// </summary>
	public void SetupMonsterAura() {
		this.FX_MonsterAura = MonsterManager.Instance.GetAuraEffectCache().GetComponent<MonsterAuraCombo>();
		this.FX_MonsterAura.transform.parent = monsterIllust.transform;
		this.FX_MonsterAura.transform.localPosition = Vector3.zero;
		this.FX_MonsterAura.transform.parent = this.transform;
		MonsterManager.Instance.ConfigureMonsterAura(monsterConfirmation, pMasterEvo);
		renderQueueChanged = false;
	}

	/// <summary>
	/// Emission is toggled together with play and stop, so a stopped system emits nothing until
	/// PlayEffect runs.
	/// </summary>
	void PlayEffect(ParticleSystem effect) {
		effect.enableEmission = true;
		effect.Play ();
	}

	void StopEffect(ParticleSystem effect) {
		effect.Stop();
        effect.enableEmission = false;
    }

	// From start position to orb's position
	private void ManaFlowForward() {
		// Positions are read at each call, so the flight follows the current layout.
		manaStartPosition = FX_EnhanceMana.transform.parent.transform.position;
		manaFlowTween["position"] = enhanceDisc.disc.transform.position;
		ManaFlow ();
	}

	// From orb's position to start position
	private void ManaFlowReverse() {
		// Reverse flight, used while a refund counts mana back.
		manaStartPosition = enhanceDisc.disc.transform.position;
		manaFlowTween["position"] = FX_EnhanceMana.transform.parent.transform.position;
		ManaFlow ();
	}

    // internal function
	private void ManaFlow() {
		// Sets the target for the looping oncomplete message; the flight restarts from
		// manaStartPosition each time.
		manaFlowTween["oncompletetarget"] = gameObject;
		PlayEffect (FX_EnhanceMana);
		FX_EnhanceMana.transform.position = manaStartPosition;
		iTween.MoveTo (FX_EnhanceMana.gameObject, manaFlowTween);
	}

	private void StopManaFlow() {
		// Stopping by the table's tween name ends the loop.
		iTween.StopByName(FX_EnhanceMana.gameObject, "ManaFlowTween");
		StopEffect(FX_EnhanceMana);
	}
}
