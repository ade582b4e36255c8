/*
 * Holds one player unit's equipped-weapon state for a battle: the weapon and skill master data,
 * the charge-turn countdown, remaining skill uses, activation flags, and the UI objects that show
 * them. setEquip and then setEquipActionSkill prime the counters. Each turn, turnEnd arms the
 * reduce flag unless a skill ended that turn, and pieceSelectStart consumes it through chargeTurn,
 * which counts down and lights the charge effect at zero. setSkillReady,
 * checkSkillConditionTypeComboNum and endSkill move a skill from ready to condition met to used,
 * spending a use and restarting the countdown. Nearly all getters go through checkEquip and return
 * 0, false or empty when nothing is equipped, and arena mode swaps in arena values.
 */
using UnityEngine;
using System.Collections.Generic;

public class battlePlayerUnitWeaponData {

	/// <summary>
	/// A value type, so state changes only stick because every method writes straight through the
	/// m_weaponData field; copying it into a local and editing the copy would leave the unit
	/// unchanged.
	/// </summary>
	public struct WeaponData{
		public bool equip;							// 武器の装備状態
		public BattleWeaponData battleWeaponData;	//ユーザーの武器データ
		public bool skillReady;						// スキル起動中
		public bool skillConditionFulfill;			// スキル起動条件を満たしている
		public int equipSkillIndex;					// スキルデータ指定
		public bool limitless;						// マナ無制限
		public bool limit;							// マナ打ち止め
		public int skillRestNum;					// マナ残り数
		public int skillChargeTurn;					// 次スキル発動までのターン数
		public bool skillChargeTurnReduceFlg;		// ターン減算フラグ	パズルが終わったら状態を持たせる
		public bool skillUseTurn;					// アクションスキルを使用して、ターンが終了するもうすでにターン数カウントしていない
	}
	public WeaponData m_weaponData = new WeaponData();

	/// <summary>
	/// One board cell queued for a piece-deleting skill; popSkillTargetBoardPosition hands these
	/// out in score order.
	/// </summary>
	public struct WeaponSkillTargetBoardPosition{
		public int x;
		public int y;
	}
	public List<WeaponSkillTargetBoardPosition> m_weaponSkillTargetBoardPositionList = new List<WeaponSkillTargetBoardPosition>();

	public GameObject m_weaponWidgetObj;		//武器全体ボーン
	public GameObject m_weaponIconObj;			//武器ボーン
	public UITexture m_weaponIconTexture;		//武器アイコン
	public GameObject m_weaponIconFrameObj;		//武器枠ボーン
	public UISprite m_weaponIconFrameSprite;		//武器枠アイコン
	public GameObject m_weaponChargeObj;		//武器ゲージボーン
	public GameObject m_weaponChargeEffectObj;	//武器ゲージMAXエフェクト
	public GameObject m_weaponActivatedEffectObj;	//スキル起動状態エフェクト
	public GameObject m_weaponLimitIconObj;		//武器無制限アイコン
	public GameObject m_weaponSkillQuickEffectObj;//	クイックスキル発動後に一定時間残り続けるエフェクト
	/// <summary>
	/// Saved by the depth-raising call before an effect and written back by
	/// setWeaponStartAnimeEndDepth, so the two calls must come in that order; restoring first puts
	/// back 0.
	/// </summary>
	private int m_weaponIconBaseDepth;
	private int m_weaponIconFrameBaseDepth;	// エフェクトを表示するので位置を調整するための元になるデプス値

	public GameObject m_weaponAttackWidgetObj;		//攻撃時の武器ボーン
	public GameObject m_weaponMainTexObj;	//攻撃時の武器メイン
	public UITexture m_weaponMainTexture;	//攻撃時の武器メイン

	private bool m_weaponSlashTrigger;		// 切り裂く武器の攻撃演出発生フラグ
	private bool m_weaponSlashWaitFlag;		// 切り裂く武器の攻撃演出中フラグ
	private int m_weaponSlashPieceNum;		// 切り裂く武器の攻撃演出用ピース数

	public bool m_arenaFlag;				//アリーナフラグ

	public battlePlayerUnitWeaponData(){
		m_weaponData.equip = false;
		m_weaponData.skillReady = false;
		// -1 is the "no action skill" marker that checkEquipActionSkill tests.
		m_weaponData.equipSkillIndex = -1;
		m_weaponData.limitless = false;
		m_weaponData.limit = false;
		m_weaponData.skillRestNum = 0;
		m_weaponData.skillChargeTurn = 0;
		m_weaponData.skillChargeTurnReduceFlg = false;
		m_weaponData.skillUseTurn = false;

		m_weaponWidgetObj = null;
		m_weaponIconObj = null;
		m_weaponIconTexture = null;
		m_weaponChargeObj = null;

		m_arenaFlag = false;

		m_weaponIconBaseDepth = 0;
		m_weaponIconFrameBaseDepth = 0;

		m_weaponSkillTargetBoardPositionList.Clear();

		m_weaponSlashTrigger = false;
		m_weaponSlashPieceNum = 0;

		m_weaponAttackWidgetObj = null;
		m_weaponMainTexObj = null;
		m_weaponMainTexture = null;
	}

	public void setWeaponChargeEffect(GameObject _effect)
	{
		// Without a widget parent there is nowhere to attach the effect, so it is not stored at
		// all.
		if(_effect == null || m_weaponWidgetObj == null)	return;
		
		m_weaponChargeEffectObj = _effect;
		// Reparented under the weapon widget at its origin and unit scale, and left hidden until
		// setSkillChargeEffect shows it.
		m_weaponChargeEffectObj.transform.parent = m_weaponWidgetObj.transform;
		m_weaponChargeEffectObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		m_weaponChargeEffectObj.transform.localScale = new Vector3(1f, 1f, 1f);
		m_weaponChargeEffectObj.SetActive(false);
		
		// getEquipWeaponAttribute returns 0 when nothing is equipped, so the tint is skipped and
		// the particle keeps its default colours; the effect is expected to carry a
		// ParticleColorChange component.
		int attribute = getEquipWeaponAttribute();
		if(attribute > 0)
		{
			m_weaponChargeEffectObj.GetComponent<ParticleColorChange>().changeColor((monsterMasterData.MONSTER_ATTRIBUTE)attribute, monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE);
		}
	}

	public void setWeaponActivatedEffect(GameObject _effect)
	{
		// Same attach-and-tint steps as the charge effect; this one is toggled by
		// updateActivatedSkillEffect.
		if(_effect == null || m_weaponWidgetObj == null)	return;
		
		m_weaponActivatedEffectObj = _effect;
		m_weaponActivatedEffectObj.transform.parent = m_weaponWidgetObj.transform;
		m_weaponActivatedEffectObj.transform.localPosition = new Vector3(0f, 0f, 0f);
		m_weaponActivatedEffectObj.transform.localScale = new Vector3(1f, 1f, 1f);
		m_weaponActivatedEffectObj.SetActive(false);
		
		int attribute = getEquipWeaponAttribute();
		if(attribute > 0)
		{
			m_weaponActivatedEffectObj.GetComponent<ParticleColorChange>().changeColor((monsterMasterData.MONSTER_ATTRIBUTE)attribute, monsterMasterData.MONSTER_ATTRIBUTE.ATTRIBUTE_NONE);
		}
	}

	//アリーナ状態変更がある場合の状態
	public void changeArenaData()
	{
		// Only ever set to true here; from then on the value, option value and add-point getters
		// read the arena columns.
		m_arenaFlag = true;
	}

	// 装備確認
	public bool checkEquip(){
		// Requires both the weapon data and its skill master, so getters that read SkillMaster
		// after this check do not meet a null there.
		if(m_weaponData.battleWeaponData == null) return false;
		if(m_weaponData.battleWeaponData.SkillMaster == null) return false;

		return m_weaponData.equip;
	}


	// 装備状態
	public void setEquip(BattleWeaponData _weaponData){
		if(_weaponData == null) return;

		// Resets uses, limits and countdown, but leaves equipSkillIndex at -1, so no action skill
		// counts as equipped until setEquipActionSkill runs.
		m_weaponData.equip = true;
		m_weaponData.battleWeaponData = _weaponData;
		m_weaponData.equipSkillIndex = -1;
		m_weaponData.skillRestNum = 0;	//マナ残り数
		m_weaponData.limitless = false;	//マナ制限あり
		m_weaponData.limit = false;		//マナ打ち止めなし
		m_weaponData.skillChargeTurn = 0;	//スキル発動可能
		m_weaponData.skillChargeTurnReduceFlg = false;	//ターン減算不可
	}
	public void clearEquip(){
		// The weapon data reference is kept, but checkEquip now reports false because equip is
		// off.
		m_weaponData.equip = false;
		m_weaponData.equipSkillIndex = -1;
		
		UIUtil.SetActive(m_weaponWidgetObj, false);
		UIUtil.SetActive(m_weaponAttackWidgetObj, false);
	}


	// アクションスキル判定
	public bool checkEquipActionSkillForm(actionSkillMasterData _skillData){
		if(m_weaponData.battleWeaponData == null) return false;
		if(m_weaponData.battleWeaponData.SkillMaster == null) return false;
		
		// A skill matches only when width, height and PuzzleParam all equal the weapon skill's;
		// _skillData must not be null.
		if(m_weaponData.battleWeaponData.SkillMaster.Width == _skillData.Puzzle_width &&
		   m_weaponData.battleWeaponData.SkillMaster.Height == _skillData.Puzzle_height &&
		   m_weaponData.battleWeaponData.SkillMaster.PuzzleParam == _skillData.PuzzleParam){
			return true;
		}
		return false;
	}

	// アクションスキル判定
	public bool checkEquipActionSkill(){
		if(!checkEquip()) return false;
		// Needs both an equipped weapon and a chosen skill index.
		if(m_weaponData.equipSkillIndex == -1) return false;

		return true;
	}

	// アクションスキル装備
	public void setEquipActionSkill(int _skillIndex){
		m_weaponData.equipSkillIndex = _skillIndex;
		// Uses come from the skill master's LimitNum; for example LimitNum 3 gives 3 uses, while
		// LimitNum 0 leaves the skill unlimited.
		m_weaponData.skillRestNum = getEquipSkillLimitNum();	//マナ残り数

		m_weaponData.limitless = true;	//マナ制限なし
		// Any positive use count turns limitless off, so endSkill will count uses down.
		if(m_weaponData.skillRestNum > 0) m_weaponData.limitless = false;	// マナ制限あり
		m_weaponData.limit = false;		// マナ打ち止めなし

		// 開始時からスキルを使えるパターン
		if(checkEquipSkillFirstAttack()){
			// FastAttackFlag 1 lets the skill fire on the first turn; otherwise it waits the full
			// ChargeTurn, for example 4 turns.
			m_weaponData.skillChargeTurn = 0;	// 開始からスキル発動可能
		}
		else{
			m_weaponData.skillChargeTurn = getEquipSkillChargeTurn();	//マナ回復ターン数
		}
	}

	// 残り回数やスキル可能ターンを送受信してきたデータに変える用
	public void loadEquipWeaponInfo(int _restNum, int _chargeTurn, bool _chargeTurnReduceFlg, bool _limit)
	{
		// Overwrites the live counters with received values, but leaves limitless and the skill
		// index as they are.
		m_weaponData.skillRestNum = _restNum;			//マナ残り数
		m_weaponData.skillChargeTurn = _chargeTurn;		//次スキル発動までのターン数
		m_weaponData.skillChargeTurnReduceFlg = _chargeTurnReduceFlg;										//ターン減算フラグ
		m_weaponData.limit = _limit;					//マナ打ち止め
		
		// Shows the widget only if it is still hidden; if already visible,
		// setStartChargeTurnObject returns without refreshing the gauge.
		setStartChargeTurnObject(false);
	}


	// 各パラメータの取得
	public int getEquipWeaponId(){
		// This and the getters below return 0, empty or false when unequipped, so callers need not
		// check checkEquip first.
		if(!checkEquip()) return 0;
		
		return m_weaponData.battleWeaponData.WeaponId;
	}
	public int getEquipWeaponSoul(){
		if(!checkEquip()) return 0;
		
		return m_weaponData.battleWeaponData.Soul;
	}
	public int getEquipSkillType(){
		if(!checkEquip()) return 0;

		return m_weaponData.battleWeaponData.SkillMaster.ProcType;
	}
	public int getEquipSkillTurn(){
		if(!checkEquip()) return 0;

		return m_weaponData.battleWeaponData.SkillMaster.Turn;
	}
	public int getEquipSkillRate(){
		if(!checkEquip()) return 0;

		return m_weaponData.battleWeaponData.SkillMaster.Rate;
	}
	public int getEquipSkillTargetType(){
		if(!checkEquip()) return 0;

		return m_weaponData.battleWeaponData.SkillMaster.TargetType;
	}
	public int getEquipSkillTargetAttribute(){
		if(!checkEquip()) return 0;

		return m_weaponData.battleWeaponData.SkillMaster.TargetAttribute;
	}
	public int getEquipSkillTargetTribe(){
		if(!checkEquip()) return 0;

		return m_weaponData.battleWeaponData.SkillMaster.TargetTribe;
	}
	public int getEquipSkillValue(){
		if(!checkEquip()) return 0;

		// Arena battles use separate balance values for the same skill.
		if(m_arenaFlag)	return m_weaponData.battleWeaponData.SkillMaster.ArenaValue;
		return m_weaponData.battleWeaponData.SkillMaster.Value;
	}
	public int getEquipSkillOptionTargetType(){
		if(!checkEquip()) return 0;
		
		return m_weaponData.battleWeaponData.SkillMaster.OptionTargetType;
	}
	public int getEquipSkillOptionTargetAttribute(){
		if(!checkEquip()) return 0;
		
		return m_weaponData.battleWeaponData.SkillMaster.OptionTargetAttribute;
	}
	public int getEquipSkillOptionTargetTribe(){
		if(!checkEquip()) return 0;
		
		return m_weaponData.battleWeaponData.SkillMaster.OptionTargetTribe;
	}
	public int getEquipSkillOptionValue(){
		if(!checkEquip()) return 0;
		
		if(m_arenaFlag)	return m_weaponData.battleWeaponData.SkillMaster.ArenaOptionValue;
		return m_weaponData.battleWeaponData.SkillMaster.OptionValue;
	}
	public int getEquipSkillAddType(){
		if(!checkEquip()) return 0;

		return m_weaponData.battleWeaponData.SkillMaster.AddType;
	}
	public int getEquipSkillAddPoint(){
		if(!checkEquip()) return 0;
		
		if(m_arenaFlag)	return m_weaponData.battleWeaponData.SkillMaster.ArenaAddPoint;
		return m_weaponData.battleWeaponData.SkillMaster.AddPoint;
	}
	public int getEquipWeaponAttribute(){
		if(!checkEquip()) return 0;

		return m_weaponData.battleWeaponData.Master.Attribute;
	}
	public int getEquipSkillAttribute(){
		if(!checkEquip()) return 0;

		return m_weaponData.battleWeaponData.SkillMaster.SkillAttribute;
	}

	public string getEquipWeaponName(){
		if(!checkEquip()) return string.Empty;

		return m_weaponData.battleWeaponData.GrowthMaster.WpnName;
	}
	public string getEquipSkillDesc(){
		if(!checkEquip()) return string.Empty;

		return m_weaponData.battleWeaponData.SkillMaster.Description;
	}

	public bool checkEquipSkillFirstAttack(){
		if(!checkEquip()) return false;

		return m_weaponData.battleWeaponData.SkillMaster.FastAttackFlag == 1;
	}

	public int getEquipSkillChargeTurn(){
		if(!checkEquip()) return 0;

		return m_weaponData.battleWeaponData.SkillMaster.ChargeTurn;
	}

	public int getEquipSkillLimitNum(){
		if(!checkEquip()) return 0;

		return m_weaponData.battleWeaponData.SkillMaster.LimitNum;
	}

	public int getEquipSkillAnimationId(){
		if(!checkEquip()) return 0;

		return m_weaponData.battleWeaponData.SkillMaster.AnimationId;
	}

	public int getEquipSkillRestNum(){
		if(!checkEquip()) return 0;

		return m_weaponData.skillRestNum;
	}

	public int getEquipNowSkillChargeTurn(){
		if(!checkEquip()) return 0;

		return m_weaponData.skillChargeTurn;
	}
	public bool checkEquipSkillChargeTurnReduceFlag(){
		if(!checkEquip()) return false;
		
		return m_weaponData.skillChargeTurnReduceFlg;
	}

	public bool checkEquipSkillLimit(){
		// Reports true when unequipped, so a missing weapon is treated like exhausted uses and
		// checkSkillChargeTurn answers false.
		if(!checkEquip()) return true;

		return m_weaponData.limit;
	}

	public int getEquipSkillConditionType(){
		if(!checkEquip()) return 0;
		
		return m_weaponData.battleWeaponData.SkillMaster.ConditionType;
	}

	public int getEquipSkillConditionValue(){
		if(!checkEquip()) return 0;
		
		return m_weaponData.battleWeaponData.SkillMaster.ConditionValue;
	}


	// 武器常時表示オブジェクトチャージ初期化
	public void initChargeTurnObject(){
		// Loads both textures while equipped, then hides all weapon UI; setStartChargeTurnObject
		// and setAttackWeaponObject reveal it later.
		if(checkEquip()){	// 装備している
			AssetManager.SetWeaponIconTexture(getEquipWeaponId(), m_weaponIconTexture);
			UIUtil.SetActive(m_weaponIconObj, true);

			AssetManager.SetWeaponTexture(getEquipWeaponId(), m_weaponMainTexture, true);
			UIUtil.SetActive(m_weaponMainTexObj, false);
		}
		
		UIUtil.SetActive(m_weaponWidgetObj, false);
		UIUtil.SetActive(m_weaponLimitIconObj, false);
		UIUtil.SetActive(m_weaponAttackWidgetObj, false);
	}
	// 武器常時表示オブジェクトチャージ開始
	public void setStartChargeTurnObject(bool _startAnime){
		if(!checkEquip()) return;

		if(m_weaponWidgetObj == null) return;
		// An already active widget means this has run before, so the gauge is not refreshed again
		// here.
		if(m_weaponWidgetObj.activeSelf) return;

		UIUtil.SetActive(m_weaponWidgetObj, true);

		updateChargeTurnObject();
	}
	// 武器攻撃時オブジェクト開始
	public void setAttackWeaponObject(){
		if(!checkEquip()) return;
		
		if(m_weaponAttackWidgetObj == null) return;
		if(m_weaponAttackWidgetObj.activeSelf) return;
		
		UIUtil.SetActive(m_weaponAttackWidgetObj, true);
	}

	// 武器常時表示オブジェクトチャージグラフィック
	public void setSkillChargeEffect(bool _dead){
		// Needs an action skill, since only that has a countdown to finish.
		if(!checkEquip()) return;
		
		if(!checkEquipActionSkill()) return;

		// A dead unit skips the effect and sound but still gets its gauge refreshed.
		if(!_dead){
			if( checkSkillChargeTurn() ){
				UIUtil.SetActive(m_weaponChargeEffectObj, true);
				
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_MONSTER_LV_UP);
			}
		}
		
		updateChargeTurnObject();
	}

	public void updateChargeTurnObject(){
		if(!checkEquip()) return;
		
		// Once uses run out, the gauge stays visible with the limit icon.
		if(checkEquipSkillLimit()){
			UIUtil.SetActive(m_weaponChargeObj, true);

			UIUtil.SetActive(m_weaponLimitIconObj, true);
		}
		else{
			// The gauge is hidden only when an action skill is equipped and its countdown has
			// reached 0.
			if(!checkEquipActionSkill()){	// なにもスキルがなくても通常攻撃ゲージは表示する
				UIUtil.SetActive(m_weaponChargeObj, true);
			}
			else if(m_weaponData.skillChargeTurn > 0){
				UIUtil.SetActive(m_weaponChargeObj, true);
			}
			else{
				UIUtil.SetActive(m_weaponChargeObj, false);
			}
		}
	}

	// ターンごとのチャージスキル発動待機カウント
	public void chargeTurn(bool _dead){

		if(!checkEquip()) return;
		
		if(!checkEquipActionSkill()) return;

		// Counts only once per armed turn; turnEnd arms the flag and pieceSelectStart clears it
		// right after this call.
		if(!m_weaponData.skillChargeTurnReduceFlg) return;
		if(m_weaponData.skillChargeTurn <= 0) return;
		
		// Example: a countdown of 2 reaches 0 after two armed turns, and only then does the charge
		// effect and sound fire.
		m_weaponData.skillChargeTurn--;			// スキルカウント
		if(m_weaponData.skillChargeTurn <= 0){	// スキルカウント0で初期値にする、そして何かしら演出
			m_weaponData.skillChargeTurn = 0;
			
			setSkillChargeEffect(_dead);
		}
		
		updateChargeTurnObject();
	}

	/// <summary>
	/// chargeTurn must run before the reduce flag is cleared below, or the armed turn would be lost
	/// and the countdown would never move.
	/// </summary>
	public void pieceSelectStart(bool _dead){
		if(!checkEquip()) return;
		
		// ターンごとのチャージスキル発動待機カウント
		chargeTurn(_dead);
		
		// ターン進行のタイミング判定
		m_weaponData.skillChargeTurnReduceFlg = false;
		
		// 武器斬撃とピース削除数の判定
		clearSlashTrigger();									// 斬撃演出によるピース削除開始フラグ
		// The slash state from the previous turn is dropped so each selection phase starts
		// counting from zero.
		clearSlashWaitFlag();									// 斬撃演出中フラグ
		clearWeaponSlashPiece();								// 武器斬撃アニメーション用ピース削除数
	}
	
	public void turnEnd(){
		if(!checkEquip()) return;
		
		// When a skill ended the turn, endSkill has just restarted the countdown, so the flag
		// stays off and that restart is not cut short by a turn.
		if(!m_weaponData.skillUseTurn){
			m_weaponData.skillChargeTurnReduceFlg = true;	// ターン進行のタイミング判定
		}
		m_weaponData.skillReady = false;	// スキル起動状態をオフ
		m_weaponData.skillConditionFulfill = false;	// スキル起動条件を満たした状態をオフ
		clearSkillTargetBoardPositionList();
		// Cleared after the check above, so only the turn in which the skill was used is skipped.
		m_weaponData.skillUseTurn = false;	// アクションスキルを使用してターン終了だったが、チャージスキル発動待機カウントした
		
		// 武器斬撃とピース削除数の判定
		clearSlashTrigger();									// 斬撃演出によるピース削除開始フラグ
		clearSlashWaitFlag();									// 斬撃演出中フラグ
		clearWeaponSlashPiece();								// 武器斬撃アニメーション用ピース削除数
		
		UIUtil.SetActive(m_weaponChargeEffectObj, false);
		clearQuickSkillEffect();	// クイックスキル発動後に一定時間残り続けるエフェクト
	}

	// スキルチャージ終了判定
	public bool checkSkillChargeTurn(){
		// True only with an action skill equipped, uses left, and the countdown at 0.
		if(!checkEquip()) return false;
		if(!checkEquipActionSkill()) return false;
		
		if(checkEquipSkillLimit()) return false;

		if(m_weaponData.skillChargeTurn <= 0){
			return true;
		}

		return false;
	}

	// 装備判定
	public bool checkEquipSkillIndex(int _skillIndex){
		// Also false when no action skill is set, even if _skillIndex is -1.
		if(!checkEquip()) return false;
		if(!checkEquipActionSkill()) return false;

		if(m_weaponData.equipSkillIndex == _skillIndex){
			return true;
		}
		
		return false;
	}

	// スキルの起動準備
	public void setSkillReady(){
		if(!checkEquip()) return;
		if(!checkEquipActionSkill()) return;

		m_weaponData.skillReady = true;

		// ConditionType 0 means no extra condition, so the skill counts as met at once; type 1
		// waits for checkSkillConditionTypeComboNum.
		if(getEquipSkillConditionType() == 0){
			m_weaponData.skillConditionFulfill = true;
		}
	}

	//スキルの起動判定
	public bool checkSkillActivated(){
		// Both the ready and condition flags must be set.
		if(!checkEquip()) return false;
		if(!checkEquipActionSkill()) return false;

		return m_weaponData.skillReady && m_weaponData.skillConditionFulfill;
	}

	// スキルの起動キャンセル
	public void cancelSkillActivated(){
		// Clears both flags without a checkEquip guard, then hides the ready effect.
		m_weaponData.skillReady = false;
		m_weaponData.skillConditionFulfill = false;

		updateActivatedSkillEffect();
	}

	// スキル終了
	public void endSkill(){
		// Marks this turn so turnEnd does not arm the countdown.
		m_weaponData.skillUseTurn = true;	// アクションスキルを使用して、ターンが終了するもうすでにターン数カウントしていない
		m_weaponData.skillReady = false;
		m_weaponData.skillConditionFulfill = false;

		// Example: 1 use left drops to 0, sets limit and skips the countdown restart; 3 uses left
		// drops to 2 and the countdown restarts.
		if(!m_weaponData.limitless){	// マナ残り数ありの場合
			m_weaponData.skillRestNum--;
			if(m_weaponData.skillRestNum <= 0){
				m_weaponData.skillRestNum = 0;
				
				m_weaponData.limit = true;	// マナ打ち止め
			}
		}
		
		// Unlimited skills never hit the limit and always restart the countdown from ChargeTurn.
		if(!checkEquipSkillLimit()){
			m_weaponData.skillChargeTurn = getEquipSkillChargeTurn();	// カウント回復
		}
		
		// チャージスキルのターン表示更新
		updateChargeTurnObject();
		updateActivatedSkillEffect();
	}

	public void updateActivatedSkillEffect(){
		if(!checkEquipActionSkill()) return;
		
		if(checkEquip()){
			if(checkSkillActivated()){
				// The standby sound plays only when the effect goes from hidden to shown, not on
				// every refresh.
				if(m_weaponActivatedEffectObj != null && !m_weaponActivatedEffectObj.activeSelf){
					GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_PUZZLE_SKILL_STANDBY_ENERGY);
				}
				UIUtil.SetActive(m_weaponActivatedEffectObj, true);
			}
			else{
				UIUtil.SetActive(m_weaponActivatedEffectObj, false);
			}
		}
		else{
			UIUtil.SetActive(m_weaponActivatedEffectObj, false);
		}
	}

	// 起動条件を満たしてない状態で、ターンが終了した場合
	public void clearActivatedSkillEffect(){
		// Hides the effect but leaves the skill flags as they are.
		UIUtil.SetActive(m_weaponActivatedEffectObj, false);
	}

	// ピース削除に絡むスキル対象盤座標リストを追加
	public void addSkillTargetBoardPositionList(int _x, int _y){
		// Duplicates are not filtered, so the same cell can be queued twice.
		WeaponSkillTargetBoardPosition targetBoardPosition = new WeaponSkillTargetBoardPosition();
		targetBoardPosition.x = _x;
		targetBoardPosition.y = _y;

		m_weaponSkillTargetBoardPositionList.Add(targetBoardPosition);
	}
	// ピース削除に絡むスキル対象盤座標リストを初期化
	public void clearSkillTargetBoardPositionList(){
		// Also called from turnEnd so targets never carry over to the next turn.
		m_weaponSkillTargetBoardPositionList.Clear();
	}
	// ピース削除に絡むスキル対象盤座標リストを左下優先で調べながら返し、使用したぶんはリストから削除
	public WeaponSkillTargetBoardPosition popSkillTargetBoardPosition(){
		// Returns the queued cell with the highest score and removes it from the list.
		WeaponSkillTargetBoardPosition popPosition = new WeaponSkillTargetBoardPosition();

		int maxIndex = -1;
		int max = -1;
		int result = -1;
		for(int ii=0; ii<m_weaponSkillTargetBoardPositionList.Count; ii++){
			// Score = (5 - x) + y * 6, so larger y wins first and smaller x breaks ties within a
			// row; for example (0,0) scores 5, (5,1) scores 6 and (2,1) scores 9, so (2,1) is
			// popped. On equal scores the earlier entry wins.
			result = (5 - m_weaponSkillTargetBoardPositionList[ii].x) + (m_weaponSkillTargetBoardPositionList[ii].y * 6);
			
			if(max < result){
				maxIndex = ii;
				max = result;
			}
		}

		// An empty list yields (-1, -1), which callers must treat as "nothing left".
		if(maxIndex != -1){
			popPosition.x = m_weaponSkillTargetBoardPositionList[maxIndex].x;
			popPosition.y = m_weaponSkillTargetBoardPositionList[maxIndex].y;
			m_weaponSkillTargetBoardPositionList.RemoveAt(maxIndex);
		}
		else{
			popPosition.x = -1;
			popPosition.y = -1;
		}
		
		return popPosition;
	}

	// ConditionTypeがCOMBO_MAX_GEの時の判定
	public void checkSkillConditionTypeComboNum(int _comboNum){
		// Runs only while the skill is ready and not yet met, so it can switch the condition on
		// once and never off.
		if(!checkEquipActionSkill()) return;
		if(!m_weaponData.skillReady) return;
		if(m_weaponData.skillConditionFulfill) return;
		
		// Example: ConditionValue 5 is met by a combo of 5 or more; a combo of 4 leaves the skill
		// waiting.
		if(getEquipSkillConditionType() == 1 && getEquipSkillConditionValue() <= _comboNum){
			m_weaponData.skillConditionFulfill = true;

			updateActivatedSkillEffect();
		}
	}

	// 武器演出関連
	public void setWeaponStartAnimeDepth(){
		// 通常
		if(m_weaponIconTexture != null)	m_weaponIconBaseDepth = m_weaponIconTexture.depth;
		// エフェクト用に調整
		if(m_weaponIconTexture != null)	m_weaponIconTexture.depth = m_weaponIconBaseDepth + 30;
		
		// 通常
		if(m_weaponIconFrameSprite != null)	m_weaponIconFrameBaseDepth = m_weaponIconFrameSprite.depth;
		// エフェクト用に調整
		if(m_weaponIconFrameSprite != null)	m_weaponIconFrameSprite.depth = m_weaponIconFrameBaseDepth + 30;
	}

	/// <summary>
	/// Puts back the depths saved before the icon was raised 30 above its base for the start
	/// effect.
	/// </summary>
	public void setWeaponStartAnimeEndDepth(){
		// 通常に戻す
		if(m_weaponIconTexture != null)	m_weaponIconTexture.depth = m_weaponIconBaseDepth;
		// 通常に戻す
		if(m_weaponIconFrameSprite != null)	m_weaponIconFrameSprite.depth = m_weaponIconFrameBaseDepth;
	}

	// クイックスキル発動後に一定時間残り続けるエフェクト
	public bool checkLoadQuickEffect(){
		// Lets callers load the quick effect only once.
		if(m_weaponSkillQuickEffectObj == null) return false;
		return true;
	}
	public void loadQuickSkillEffect(GameObject _obj, GameObject _root){
		if(_obj == null) return;
		m_weaponSkillQuickEffectObj = _obj;
		// _root must be non-null whenever _obj is given.
		m_weaponSkillQuickEffectObj.transform.parent = _root.transform;
		m_weaponSkillQuickEffectObj.SetActive(false);
	}
	public void setQuickSkillEffect(float _x, float _y){
		if(m_weaponSkillQuickEffectObj == null) return;
		
		Util.SetX(m_weaponSkillQuickEffectObj.transform, _x);
		Util.SetY(m_weaponSkillQuickEffectObj.transform, _y);
		m_weaponSkillQuickEffectObj.SetActive(true);
		// Stop, then Clear, then Play restarts the particles from nothing, even when the effect
		// was still running.
		m_weaponSkillQuickEffectObj.particleSystem.Stop();
		m_weaponSkillQuickEffectObj.particleSystem.Clear();
		m_weaponSkillQuickEffectObj.particleSystem.Play();
	}
	public void clearQuickSkillEffect(){
		if(m_weaponSkillQuickEffectObj == null) return;
		m_weaponSkillQuickEffectObj.SetActive(false);
	}

	// 切り裂く武器の攻撃演出用ピース数
	public bool checkSlashTrigger(){
		if(!checkEquip()) return false;
		// The trigger is reported only for skills with AddType 1; other skills always read false.
		if(getEquipSkillAddType() != 1) return false;

		return m_weaponSlashTrigger;
	}
	public void setSlashTrigger(){
		if(!checkEquip()) return;
		
		m_weaponSlashTrigger = true;
	}
	public void clearSlashTrigger(){
		m_weaponSlashTrigger = false;
	}
	public bool checkSlashWaitFlag(){
		if(!checkEquip()) return false;

		return m_weaponSlashWaitFlag;
	}
	public void setSlashWaitFlag(){
		if(!checkEquip()) return;
		
		m_weaponSlashWaitFlag = true;
	}
	
	public void clearSlashWaitFlag(){
		m_weaponSlashWaitFlag = false;
	}

	/// <summary>
	/// Counts add up across calls until pieceSelectStart or turnEnd resets them.
	/// </summary>
	public void addWeaponSlashPiece(int _addNum){
		if(!checkEquip()) return;

		m_weaponSlashPieceNum += _addNum;
	}
	public int getWeaponSlashPiece(){
		if(!checkEquip()) return 0;
		return m_weaponSlashPieceNum;
	}
	public void clearWeaponSlashPiece(){
		m_weaponSlashPieceNum = 0;
	}

	/// <summary>
	/// Drops texture and material references and the weapon data; after this, checkEquip reports
	/// false, so every getter returns its default.
	/// </summary>
	public void destroyData(){
		if(m_weaponIconTexture != null){
			m_weaponIconTexture.mainTexture = null;
			m_weaponIconTexture.material = null;
		}
		if(m_weaponMainTexture != null){
			m_weaponMainTexture.mainTexture = null;
			m_weaponMainTexture.material = null;
		}
		
		m_weaponData.battleWeaponData = null;
	}
}
