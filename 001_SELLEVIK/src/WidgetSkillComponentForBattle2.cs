/*
 * Builds a battle popup that shows one monster's stats, its three action skills as they stand
 * after its last evolution, and three ability boxes. Awake looks up the child objects once.
 * Initialize or UpdateMonster then hands the data dictionary to the base window and calls ShowUI,
 * which reads m_data, fills MonsterDetail and MonsterHP from master data, and lays out the skill
 * patterns, lock chains and ability boxes. The skillId array set in ShowUI is shared with the
 * alpha and display loops, which stop at the first empty slot. After setup an iTween value loop
 * named "aaa" fades the skill patterns out and back in, swapping pattern textures between fades,
 * until it is stopped by that name.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Holds the labels, sprite and textures of the monster detail panel, found by child name under the
/// given object, and writes one monster's values into them.
/// </summary>
public class MonsterDetail
{
	/// <summary>
	/// Both lookup tables hold this many entries, one per attribute and one per tribe.
	/// </summary>
	private const int MaxElementNum = 5;  //要素数最大

	/// <summary>
	/// HP gauge sub-panel, built from the "guarge_hp" child.
	/// </summary>
	private MonsterHP HP;

	private UILabel MonsterLVString;
	private UILabel MonsterMaxLvString;
	private UILabel MonsterAttackString;
	private UILabel MonsterAttributeString;
	private UILabel MonsterSpiecesString;

	private UILabel MonsterLV;
	private UILabel MonsterMaxLv;
	private UILabel MonsterAttack;
	private UILabel MonsterAttribute;
	private UILabel MonsterSpieces;
	private UILabel MonsterName;
	private UISprite MonsterSpiecesSprite;
	private UITexture MonsterIconTexture;
	private UITexture MonsterIconFrameTexture;

	private string[] Attributes = new string[MaxElementNum];
	private string[] Spieces = new string[MaxElementNum];

	/// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="_obj">Monster detail object.</param>
	public MonsterDetail(GameObject _obj)
	{
		// A null object leaves every field null, and SetData needs them set, so only call SetData
		// on a detail built from a real object.
		if(_obj == null)
		{
			return;
		}

		// A missing child name makes FindChild return null and the .gameObject access throw, so
		// the prefab must carry every name used below exactly as written.
		GameObject hp_obj = _obj.transform.FindChild("guarge_hp").gameObject;
		HP = new MonsterHP(hp_obj);

		MonsterLVString = _obj.transform.FindChild("L_MonsterlLv._ttl").gameObject.GetComponent<UILabel>();
		MonsterMaxLvString = _obj.transform.FindChild("L_MonsterMaxLv._ttl").gameObject.GetComponent<UILabel>();
		MonsterAttackString = _obj.transform.FindChild("L_MonsterlATK._ttl").gameObject.GetComponent<UILabel>();
		MonsterAttributeString = _obj.transform.FindChild("L_MonsterlAttribute_ttl").gameObject.GetComponent<UILabel>();
		MonsterSpiecesString = _obj.transform.FindChild("L_MonsterlSpieces_ttl").gameObject.GetComponent<UILabel>();

		MonsterLV = _obj.transform.FindChild("L_MonsterlLv.").gameObject.GetComponent<UILabel>();
		MonsterMaxLv = _obj.transform.FindChild("LMonster_lv_MAX").gameObject.GetComponent<UILabel>();
		MonsterAttack = _obj.transform.FindChild("LMonster_atk_now").gameObject.GetComponent<UILabel>();
		MonsterAttribute = _obj.transform.FindChild("L_MonsterlAttribute").gameObject.GetComponent<UILabel>();
		MonsterSpieces = _obj.transform.FindChild("L_MonsterlSpieces").gameObject.GetComponent<UILabel>();
		MonsterName = _obj.transform.FindChild("L_MonsterlName").gameObject.GetComponent<UILabel>();
		MonsterSpiecesSprite = _obj.transform.FindChild("MosterSpieces").gameObject.GetComponent<UISprite>();
		MonsterIconTexture = _obj.transform.FindChild("MosnterIcon").gameObject.GetComponent<UITexture>();
		MonsterIconFrameTexture = _obj.transform.FindChild("MosnterIconFrame").gameObject.GetComponent<UITexture>();

		// The label lookups above must finish first, because this call writes the fixed caption
		// texts into them.
		SetAttrAndSpieces();
	}

	/// <summary>
	/// ShowUI hands this texture to the async icon loader.
	/// </summary>
	public UITexture MonsterIcon
	{
		get{ return MonsterIconTexture; }
		set{ MonsterIconTexture = value; }
	}

	/// <summary>
	/// Gets or sets the icon border.
	/// </summary>
	/// <value>The icon border.</value>
	public UITexture MonsterIconFrame
	{
		get{ return MonsterIconFrameTexture; }
		set{ MonsterIconFrameTexture = value; }
	}

	/// <summary>
	/// 各属性と種族をセットする
	/// </summary>
	private void SetAttrAndSpieces()
	{
		// Slots 0 to 4 run fire, water, wood, light, dark and beast, spirit, dragon, devil, god;
		// SetData picks them with the master value minus one, so a value of 3 gives slot 2, wood
		// or dragon.
		Attributes[0] = UIManager.LocalizeKey("MONSTER_ATTRIBUTE_FIRE", "[火]");
		Attributes[1] = UIManager.LocalizeKey("MONSTER_ATTRIBUTE_WATER", "[水]");
		Attributes[2] = UIManager.LocalizeKey("MONSTER_ATTRIBUTE_WOOD", "[木]");
		Attributes[3] = UIManager.LocalizeKey("MONSTER_ATTRIBUTE_SHINE", "[光]");
		Attributes[4] = UIManager.LocalizeKey("MONSTER_ATTRIBUTE_DARK", "[闇]");
		Spieces[0] = UIManager.LocalizeKey("SUMMON_TOP_TRIBE_1", "[ビースト]");
		Spieces[1] = UIManager.LocalizeKey("SUMMON_TOP_TRIBE_2", "[スピリット]");
		Spieces[2] = UIManager.LocalizeKey("SUMMON_TOP_TRIBE_3", "[ドラゴン]");
		Spieces[3] = UIManager.LocalizeKey("SUMMON_TOP_TRIBE_4", "[デビル]"); 
		Spieces[4] = UIManager.LocalizeKey("SUMMON_TOP_TRIBE_5", "[ゴッド]");

		// Captions are written once here; SetData only changes the value labels.
		MonsterLVString.text = UIManager.LocalizeKey("ENHANCE_RESULT_LV");
		MonsterAttributeString.text = UIManager.LocalizeKey("MONSTER_ATTRIBUTE", "属性");
		MonsterSpiecesString.text = UIManager.LocalizeKey("MONSTER_SPIECES", "種族");
		MonsterMaxLvString.text = UIManager.LocalizeKey("STATUS_LV_MAX", "MaxLV.");
		MonsterAttackString.text = UIManager.LocalizeKey("STATUS_ATK", "ATK");
	}

	/// <summary>
	/// データを詰める
	/// </summary>
	/// <param name="_data">Data.</param>
	/// <param name="_lv">Lv.</param>
	/// <param name="_nowHP">Now HP.</param>
	/// <param name="_maxHP">Max HP.</param>
	/// <param name="_atk">Atk.</param>
	/// <param name="_maxLv">Max LV.</param>
	public void SetData(monsterMasterData _data, int _lv, int _nowHP, int _maxHP, int _atk, int _maxLv)
	{
		// The HP gauge is filled first through MonsterHP, then the value labels.
		HP.SetData(_nowHP, _maxHP);

		MonsterLV.text = _lv.ToString();
		// Attribute and Tribe are read as one-based: Attribute 1 shows Attributes[0], and a value
		// of 0 or above 5 falls outside the five-entry array and throws.
		MonsterAttribute.text = Attributes[_data.Attribute - 1];
		MonsterSpieces.text = Spieces[_data.Tribe - 1];
		MonsterName.text = _data.MonsterName;
		MonsterAttack.text = _atk.ToString();					
		MonsterMaxLv.text = _maxLv.ToString();

		// The sprite name uses the raw tribe value, so tribe 2 selects "MonsterSpecies_2".
		MonsterSpiecesSprite.spriteName = "MonsterSpecies_" + _data.Tribe;
	}
}

/// <summary>
/// Wraps the HP gauge: two number labels, a caption and a progress bar found under the gauge
/// object.
/// </summary>
public class MonsterHP
{
	private UILabel nowHP;
	private UILabel maxHP;
	private UILabel HPString;
	private UIProgressBar HPbar;

	public MonsterHP(GameObject _obj)
	{
		if(_obj == null)
		{
			return;
		}

		nowHP = _obj.transform.FindChild("LMonster_hp_now").gameObject.GetComponent<UILabel>();
		maxHP = _obj.transform.FindChild("LMonster_hp_MAX").gameObject.GetComponent<UILabel>();
		HPbar = _obj.transform.FindChild("guarge_hp_cont").gameObject.GetComponent<UIProgressBar>();
		HPString = _obj.transform.FindChild("L_MonsterlHP._ttl").gameObject.GetComponent<UILabel>();

		// The caption is set once at construction; SetData changes only the numbers and bar.
		HPString.text = UIManager.LocalizeKey("ENHANCE_RESULT_HP");
	}

	/// <summary>
	/// データをセットする
	/// </summary>
	/// <param name="_nowHP">Now HP.</param>
	/// <param name="_maxHP">Max HP.</param>
	public void SetData(int _nowHP, int _maxHP)
	{
		this.nowHP.text = _nowHP.ToString();
		this.maxHP.text = _maxHP.ToString();

		// Both values are cast to float before dividing so the bar gets a fraction: 750 of 1000
		// gives 0.75 instead of integer 0. Under float rules a max of 0 gives infinity, or NaN
		// when now is also 0.
		float _hp = (float)_nowHP / (float)_maxHP;
		this.HPbar.value = _hp;
	}
}

public class WidgetSkillComponentForBattle2 : UIWindow
{
	/// <summary>
	/// Counts the evolution steps GetFinalSkillList follows; ShowUI resets it to 0 before the walk.
	/// </summary>
	private int evolNum;

	/// <summary>
	/// Shown only when the passed data has a "tutorial" key.
	/// </summary>
	[SerializeField]
	private GameObject TutorialGlow;

	private const int MaxSkillNum = 3;  //スキル数最大

	private MonsterDetail monsterDetail;

	/// <summary>
	/// Final skill IDs from the last ShowUI; a 0 marks an empty slot and ends the alpha and display
	/// loops, so slots after the first 0 are skipped even if nonzero.
	/// </summary>
	private int[] skillId = new int[MaxSkillNum];
	
	/// <summary>
	/// Two chain overlays, one between each pair of skill slots; slot i above 0 uses entry i-1.
	/// </summary>
	[SerializeField]
	private GameObject[] LockChainObj = new GameObject[2];

	private GameObject[] AbilityObj = new GameObject[MaxSkillNum];

	private SkillPattern[] SkillPatterns = new SkillPattern[MaxSkillNum];

	/// <summary>
	/// Localized headings for skills 1 to 3, passed to each pattern's SetData.
	/// </summary>
	private string[] SkillNumStr = new string[MaxSkillNum];
	
	private void Awake()
	{
		// ShowUI relies on these lookups, so Awake must have run before Initialize or
		// UpdateMonster. Children are found under "wrap" by path with the slot index appended,
		// e.g. NewSkill/SkillPattern0 and Box_Ablity0.
		Transform wrap = base.transform.FindChild("wrap");
		
		for(int i = 0; i < MaxSkillNum; i++){
			SkillPatterns[i] = new SkillPattern(wrap.FindChild("NewSkill/SkillPattern"+i).gameObject);
			AbilityObj[i] = wrap.FindChild("Box_Ablity"+i).gameObject;
		}

		monsterDetail = new MonsterDetail(wrap.FindChild("MonsterDetail").gameObject);

		SkillNumStr[0] = UIManager.LocalizeKey("SKILLCOMPONENT_SKILL1");
		SkillNumStr[1] = UIManager.LocalizeKey("SKILLCOMPONENT_SKILL2");
		SkillNumStr[2] = UIManager.LocalizeKey("SKILLCOMPONENT_SKILL3");
	}

	public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize (data, cb);

		// Chains start hidden; ShowUI shows the chain for any slot whose skill changes on
		// evolution or is missing.
		for(int i = 0; i < LockChainObj.Length; i++)
		{
			LockChainObj[i].SetActive(false);
		}

		ShowUI();
	}

	public void UpdateMonster (Dictionary<string, object>data) {
		// Reuses an open window for another monster: it reactivates the object, rebinds the data
		// with the stored callback, plays the open sound, and clears chains and patterns before
		// ShowUI redraws.
		gameObject.SetActive (true);
		
		base.Initialize (data, m_callback);

		GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_DIALOG_OPEN, false, false, 3);
		
		for(int i = 0; i < LockChainObj.Length; i ++)
		{
			LockChainObj[i].SetActive(false);
		}
		
		for(int i = 0; i < MaxSkillNum; i ++)
		{
			// Every slot is blacked out first; ShowUI then fills only the slots whose final skill
			// is nonzero.
			SkillPatterns[i].BlackOut();
		}

		ShowUI();
	}

	//この関数でどのタイプのスキルかを判定する
	int kindOfSkill (int _abilityID, int _monsterID, int _soulValue)
	{
		// Returns 0 when the ID is the monster's normal ability, 2 for its first secret ability, 1
		// when it matches the soul ability for its soul group and soul value, and -1 otherwise.
		// The checks run in that order, so an ID matching both the normal and secret ability
		// counts as 0.
		monsterMasterData data = masterDataManager.Instance.getMonsterMasterData(_monsterID);
		if (data != null && data.AbilityId == _abilityID)
		{
			return 0; //通常覚醒
		}

		if (data != null && data.SecretAbilityId1 == _abilityID)
		{
			//進化覚醒
			return 2;
		}

		// With no monster master data the soul lookup uses group 0.
		AbilityTable.AbilityData SecretAbility = masterDataManager.Instance.getSoulAbilityMasterData(data != null ? data.SoulAbilityGroupId : 0, _soulValue);
		if (SecretAbility != null && SecretAbility.AbilityId == _abilityID)
		{
			//魂の絆解除属性
			return 1;
		}

		//一致するものがない
		return -1;
	}




	/// <summary>
	/// Follows EvolutionAfterID recursively and overwrites the three skill IDs at each step, so the
	/// array ends holding the last form's skills; an ID of 0 or less ends the walk. For a chain 11
	/// -&gt; 12 -&gt; 0 the array ends with form 12's skills and evolNum at 2.
	/// </summary>
	void GetFinalSkillList (int monsterID, ref int[] _finalSkill)
	{
		//このIDは無効
		if (monsterID <= 0)
		{
			return;
		}

		evolNum++;

		// Every positive ID in the chain needs master data, since data is used without a null
		// check.
		monsterMasterData data = masterDataManager.Instance.getMonsterMasterData(monsterID);
		_finalSkill[0]=data.ActionSkillId1;
		_finalSkill[1]=data.ActionSkillId2;
		_finalSkill[2]=data.ActionSkillId3;
		GetFinalSkillList(data.EvolutionAfterID, ref _finalSkill);
	}


	/// <summary>
	/// Reads m_data and draws the whole window: detail panel, skill slots, ability boxes and icon
	/// frame, then starts the fade loop.
	/// </summary>
	void ShowUI ()
	{
		// Required keys are read in turn; a missing monsterID, soul, hp or maxHp, lv or attack key
		// ends ShowUI before anything is drawn. Values are unboxed as int, so they must be stored
		// as int.
		int monsterId = -1;
		if (m_data.ContainsKey("monsterID"))
		{
			monsterId = (int)m_data["monsterID"];
		}
		else
		{
			return;
		}

		int soulValue = 1;
		if (m_data.ContainsKey("soul"))
		{
			soulValue = (int)m_data["soul"];
		}
		else
		{
			return;
		}

		int hp, maxHp;
		if (m_data.ContainsKey("hp") && m_data.ContainsKey("maxHp"))
		{
			hp    = (int)m_data["hp"];
			maxHp = (int)m_data["maxHp"];
		}
		else
		{
			return;
		}
	
		int lv = 0;
		if (m_data.ContainsKey("lv"))
		{
			lv = (int)m_data["lv"];
		}
		else
		{
			return;
		}

		int atk = 0;
		if (m_data.ContainsKey("attack"))
		{
			atk = (int)m_data["attack"];
		}
		else
		{
			return;
		}

		if(m_data.ContainsKey("tutorial")) {
			TutorialGlow.SetActive(true);
		}else{
			TutorialGlow.SetActive(false);
		}

		//モンスターのマスターデータを取得
		monsterMasterData monsterdata = masterDataManager.Instance.getMonsterMasterData(monsterId);

		//詳細
		monsterDetail.SetData(monsterdata, lv, hp, maxHp, atk, monsterdata.MaxLevel);
		// The icon loads in a coroutine and may appear after the rest of the window.
		StartCoroutine(MonsterManager.SetMonsterIconTextureAsync(monsterId, monsterDetail.MonsterIcon, null));

		// baseSkill keeps the current form's skills and finalSkill starts as a copy, so a monster
		// with no evolution ends with equal arrays.
		int[] baseSkill = new int[3];
		int[] finalSkill = new int[3];
		baseSkill[0] = finalSkill[0] = monsterdata.ActionSkillId1;
		baseSkill[1] = finalSkill[1] = monsterdata.ActionSkillId2;
		baseSkill[2] = finalSkill[2] = monsterdata.ActionSkillId3;
		evolNum = 0;
		//最終進化のスキルリストを取得
		GetFinalSkillList(monsterdata.EvolutionAfterID, ref finalSkill);

		// skillId now refers to the finalSkill array, so the fade loops read these final IDs.
		skillId = finalSkill;

		//スキルフラグ。baseと同じものはtrue、異なるもの・なしはfalse
		bool[] chainFlag = new bool[MaxSkillNum];
		// A slot's flag is true only when its final skill is nonzero and equal to the current one;
		// base 5,7,0 and final 5,9,0 give true, false, false.
		for (int i = 0; i < MaxSkillNum; i++)
		{
			// 第2～第3はロックしているかどうか
			bool flag = true;
			
			if( finalSkill[i] != 0 ) {
				// 進化でスキルが変わる場合
				if(baseSkill[i] != finalSkill[i]) flag = false;
			}
			
			if( finalSkill[i] == 0 ) {
				// 第2～第3が習得していない場合
				flag = false;
			}
			
			chainFlag[i] = flag;
		}
		
		// Empty final slots are blacked out. Filled slots 1 and 2 show chain i-1 when their flag
		// is false; slot 0 has no chain. Each filled pattern takes its texture and data from the
		// final skill, and lockFlag is the inverse of its flag.
		for(int i = 0; i < MaxSkillNum; i ++) {
			if(finalSkill[i] == 0 ) {
				SkillPatterns[i].BlackOut();
			}else{
				
				
				
				// 第2～第3の必殺スキルが習得して無い場合強制的にロックする
				if(i > 0 && !chainFlag[i] ) {
					LockChainObj[i-1].SetActive(true);
				}else if(i > 0 && chainFlag[i] ) {
					LockChainObj[i-1].SetActive(false);
				}		

				actionSkillMasterData SkillData = masterDataManager.Instance.getActionSkillMasterData(finalSkill[i]);
							
				SkillPatterns[i].SetTexture(SkillData.SkillID);

				SkillPatterns[i].SetData(SkillData, SkillNumStr[i]);				


				SkillPatterns[i].lockFlag = !chainFlag[i];
				SkillPatterns[i].ActiveTrue();
			}
		}

		// Stops a fade loop still running from an earlier show before a new one starts.
		iTween.StopByName(gameObject,"aaa");


		// New BoxAbility wrappers are built over the same three objects on each show.
		BoxAbility[] boxAbility = new BoxAbility[MaxSkillNum];
		
		for(int i = 0; i < MaxSkillNum; i ++){
			boxAbility[i] = new BoxAbility(AbilityObj[i]);
		}
		
		bool[] abilityFlag = new bool[MaxSkillNum];
		abilityFlag[0] = abilityFlag[1] = abilityFlag[2] = false;

		bool isActiveBorder = false;

		// Checks keys ability1 to ability3. kindOfSkill sorts each ID into box 0 (normal), 1
		// (soul) or 2 (secret) by kind, not by key number, so ability3 can fill box 0; kind -1
		// fills no box. Two IDs of one kind write the same box, and the later key wins.
		for(int i = 0; i < MaxSkillNum; i++)
		{	
			string abilityKey = "ability" + (i + 1);

			if(m_data.ContainsKey(abilityKey) )
			{
				Debug.Log("ability ID : " + (int)m_data[abilityKey]);
				int skillKind = kindOfSkill((int)m_data[abilityKey], monsterId, soulValue);
			
				if (skillKind == 0)
				{
					abilityFlag[0] = true;
					boxAbility[0].SetEvolAbility((int)m_data[abilityKey], monsterdata.EvolutionAfterID);
				}
				
				if (skillKind == 1)
				{
					abilityFlag[1] = true;
					boxAbility[1].SetSoulAbility(monsterId, soulValue);
				}
				
				if (skillKind == 2)
				{
					abilityFlag[2] = true;
					boxAbility[2].SetArousalAbility(monsterId, (int)m_data[abilityKey]);
				}
					
				// Once any passed ability is an unlocked secret ability the frame uses the
				// attribute border; later keys are not checked after the first true.
				if(!isActiveBorder)
				{
					isActiveBorder = masterDataManager.Instance.IsSecretAbilityUnlocked(monsterId, (int)m_data[abilityKey]);
				}
			}

			Debug.Log("show flag : " + abilityFlag[i]);
		}

		// Boxes still unfilled get placeholder calls: -1 for the evolution and secret boxes, soul
		// value 1 for the soul box.
		if(!abilityFlag[0])
		{
			boxAbility[0].SetEvolAbility(-1, monsterdata.EvolutionAfterID);
		}
		
		if(!abilityFlag[1])
		{
			boxAbility[1].SetSoulAbility(monsterId, 1);
		}
		
		if(!abilityFlag[2])
		{
			boxAbility[2].SetArousalAbility(monsterId, -1);
		}


		// Border 0 is passed when no unlocked secret ability was found.
		if (isActiveBorder) 
		{
			MonsterManager.SetMonsterBorderTexture (monsterdata.Attribute, monsterDetail.MonsterIconFrame);
		} 
		else 
		{
			MonsterManager.SetMonsterBorderTexture (0, monsterDetail.MonsterIconFrame);
		}


		//スキルパターンをめくるアニメーション
		RotateSkillPattern();
		// With the rotate call above, this shows the first pattern face at full alpha before the
		// fade loop starts.
		DisplaySkillPattern();
		
		OnUpdatePuzzlePieceAlpha(1.0f);
		StartAnimation();
	}

	/// <summary>
	/// Starts the loop: after 1.8 s alpha fades from 1 to 0 over 0.3 s, calling
	/// OnUpdatePuzzlePieceAlpha each frame and then OnCompletePuzzlePieceAlphaFadeOut. Every tween
	/// here uses the name "aaa" so ShowUI can stop it.
	/// </summary>
	public void StartAnimation () {

		iTween.ValueTo(base.gameObject, iTween.Hash(
			"name", "aaa",
			"from",1,
			"to", 0,
			"time", 0.3f,
			"delay", 1.8f,
			"onupdate","OnUpdatePuzzlePieceAlpha",
			"onupdatetarget",base.gameObject,
			"oncomplete","OnCompletePuzzlePieceAlphaFadeOut",
			"oncompletetarget",base.gameObject
		));
	}

	/// <summary>
	/// Runs a closeCallback from the data if present, then deactivates. The value is cast to
	/// Action, so any other stored type throws.
	/// </summary>
	public override void HideImmediately()
	{
		//閉じるときになにかコールバック
		if (m_data.ContainsKey("closeCallback"))
		{
			Action act = (Action)m_data["closeCallback"];
			act();
		}
		gameObject.SetActive(false);
	}

	/// <summary>
	/// Resets the patterns to full alpha, plays the close sound, then lets the base window hide.
	/// </summary>
	public override void Hide()
	{
		OnUpdatePuzzlePieceAlpha(1.0f);
		GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_DIALOG_CLOSE, false, false, 3);
		base.Hide();
	}

	/// <summary>
	/// Empty override, so the back action does nothing in this window.
	/// </summary>
	public override void OnBack()
	{
	}

	/// <summary>
	/// Applies one alpha to the patterns in slot order, stopping at the first empty skill slot.
	/// </summary>
	public void OnUpdatePuzzlePieceAlpha (float value)
	{
		for(int i = 0; i < MaxSkillNum; i ++){
			if(skillId[i] == 0 ) {
				break;
			}
			SkillPatterns[i].UpdateAlpha(value);
		}
	}

	/// <summary>
	/// Runs when the fade-out ends: swaps and redisplays pattern textures while they are invisible,
	/// then fades back in over 0.3 s after 0.1 s.
	/// </summary>
	public void OnCompletePuzzlePieceAlphaFadeOut ()
	{
		RotateSkillPattern();
		DisplaySkillPattern();

		iTween.ValueTo(base.gameObject, iTween.Hash(
			"name", "aaa",
			"from", 0,
			"to", 1,
			"time", 0.3f,
			"delay", 0.1f,
			"onupdate","OnUpdatePuzzlePieceAlpha",
			"onupdatetarget",base.gameObject,
			"oncomplete","OnCompletePuzzlePieceAlphaFadeIn",
			"oncompletetarget",base.gameObject
			));
	}

	/// <summary>
	/// Runs when the fade-in ends; waits 1.8 s and fades out again, whose completion calls
	/// OnCompletePuzzlePieceAlphaFadeOut, so the two callbacks loop until stopped by name.
	/// </summary>
	public void OnCompletePuzzlePieceAlphaFadeIn ()
	{
		iTween.ValueTo(base.gameObject, iTween.Hash(
			"name", "aaa",
			"from", 1,
			"to", 0,
			"time", 0.3f,
			"delay", 1.8f,
			"onupdate","OnUpdatePuzzlePieceAlpha",
			"onupdatetarget",base.gameObject,
			"oncomplete","OnCompletePuzzlePieceAlphaFadeOut",
			"oncompletetarget",base.gameObject
			));

	}
	
	/// <summary>
	/// Calls changeTexture on all three patterns, empty ones included; callers here ignore the true
	/// result.
	/// </summary>
	bool RotateSkillPattern ()
	{
		for(int i = 0; i < MaxSkillNum; i ++)
		{
			SkillPatterns[i].changeTexture();
		}

		return true;
	}
	
	/// <summary>
	/// Shows patterns in slot order and stops at the first slot whose skill ID is 0.
	/// </summary>
	void DisplaySkillPattern ()
	{
		for(int i = 0; i < MaxSkillNum; i ++){

			if(skillId[i] == 0 ) {
				break;
			}
			SkillPatterns[i].DisplaySkillPattern();
		}
	}


}
