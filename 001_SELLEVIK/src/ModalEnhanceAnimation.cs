/*
 * Plays the monster enhancement level-up animation. Initialize reads the new and old monster
 * records and feeds the level-up count and max-level flag to the Animator. Its animation events
 * call the private methods below to place the circling manas, play sounds, show the level status
 * widget and finish. At the end it opens the monster information window, waits for its callback,
 * then runs the end callback and hides. Taps skip only when CanSkip was passed in or the level-up
 * text event has fired.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ModalEnhanceAnimation : UIWindow
{
	[SerializeField] Animator anim;
	private UIPanel bgPanel;

	#region For MonsterTexture
	[Header("For MonsterTexture")]
	[SerializeField] private UITexture m_monsterTexture;
	#endregion

	#region マナ系
	[Header ("マナ系")] 
	[SerializeField] private List<GameObject> m_circlingManas = new List<GameObject>();
	[SerializeField] private GameObject m_circlingManasContainer;
	[SerializeField] private GameObject m_levelMaxEffect;
	[SerializeField] private List<GameObject> m_levelUpEffects;
	#endregion

	//-------------------------------------
	//	コールバック受け取り

	private System.Action EndCallback;
	private bool m_isInitialized = false;

	//-------------------------------------
	//	モンスター情報

	//	タップによって中断できるかどうか
	private bool	m_canSkip = false;
	private bool	m_isLevelMax = false;
	private int	m_levelUpCount = 0;
	private monsterMasterData m_hitMMD = null;
	private userMonsterData m_userMonster = null;
	private userMonsterData m_oldUserMonster = null;
	private WidgetLevelStatus	m_levelStatus = null;
	private bool isDisplayInformation = false; //ステータスUP情報を表示完了フラグ

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
		base.Initialize(data, cb);

		// OldUserMonster must be present, since its MonsterId is read below; AddLevel defaults to
		// 1 when missing.
		m_userMonster = UIUtil.GetData<userMonsterData>(data, "UserMonster");
		m_oldUserMonster = UIUtil.GetData<userMonsterData>(data, "OldUserMonster");
		m_levelUpCount = 1;
		if (data != null && data.ContainsKey("AddLevel"))
		{
			m_levelUpCount = (int)data["AddLevel"];
		}
		
		if (data != null && data.ContainsKey("CanSkip")) {
			m_canSkip = (bool)data["CanSkip"];
		}

	    StartCoroutine( SetPanelDepths() );

		// Init sets EndCallback to its null default, so SetAnimCallBack has to be called after
		// Initialize for the callback to be kept.
		Init(m_oldUserMonster.MonsterId);
		
		MonsterManager.UpdateMonsterData();
		MonsterManager.SetMonsterTexture(m_oldUserMonster.MonsterId, m_monsterTexture, null, true);
		m_isLevelMax = m_userMonster.IsLevelMax;
		
		_setLevelUpCount( m_levelUpCount );
		_setMaxLevelFlg( m_isLevelMax );
		
		anim.speed = 1f;
	}

	/// <summary>
	/// Falls back to the given id when no owned monster matches. Otherwise it also overwrites
	/// m_isLevelMax with that monster's flag.
	/// </summary>
	private int GetMyMonsterIDFromBaseID(int _baseMonsterID)
	{
		var monsterData = MonsterManager.GetMonsterDataByMonsterID(_baseMonsterID, true);
		if (monsterData == null)
			return _baseMonsterID;

		m_isLevelMax = monsterData.data.IsLevelMax;
		return monsterData.data.MonsterId;
	}

	/// <summary>
	/// Waits frame by frame until the widget is attached to a panel and raises that panel's depth
	/// by 3. It then gives the BGPanel child an offset of -1 through SetPanelDepthByParent.
	/// </summary>
	private IEnumerator SetPanelDepths() {
		UIWidget w = GetComponent<UIWidget>();
	    while ( w.panel == null ) {
		    yield return new WaitForEndOfFrame();
	    }
	    w.panel.depth += 3;
	    
	    bgPanel = transform.FindChild("Wrap/BGPanel").GetComponent<UIPanel>();
	    SetPanelDepthByParent(bgPanel, -1);
    }

	void Start()
	{
		StartCoroutine( WaitForInit() );
	}

	private IEnumerator WaitForInit() {
		while ( ! m_isInitialized ) {
			yield return new WaitForEndOfFrame();
		}
	}

	public void SetAnimCallBack(System.Action callback) {
		EndCallback = callback;
	}

	private void Init(int monsterId, System.Action callback=null) {
		EndCallback = callback;
		m_isInitialized = true;
	}

	private void _setMaxLevelFlg(bool isMaxLevel) {
		anim.SetBool("IsMaxLevel", isMaxLevel);
	}

	private void _setLevelUpCount(int levelUpCount) {
		anim.SetInteger("LevelUpCount", levelUpCount);
	}

	private void _setRestartTrigger() {
		anim.SetTrigger ("Restart");
	}

	/// <summary>
	/// Only works once skipping is allowed; the Animator decides what the Press trigger does.
	/// </summary>
	public void OnPress() {
		if ( ! m_canSkip ) return;

		anim.SetTrigger ("Press");
	}

	//--------------------------------------------------------------------------------
	//	以下AnimationEvent
	//--------------------------------------------------------------------------------

	private void ManaFlow() {
	}

	private void LevelUpStart() {
		ShowCirclingManas();
	}

	//--------------------------------------------------------------------------------
	//--------------------------------------------------------------------------------

	//	レベルアップ演出
	private void ShowCirclingManas() {
		int maxCirclingManaCount = m_circlingManas.Count;
		//	レベルアップ回数
		int centerCircle = m_levelUpCount;		//	レベルアップ回数
		// No more manas are shown than there are prepared objects.
		if ( centerCircle > maxCirclingManaCount )
			centerCircle = maxCirclingManaCount;

		float radius = 320.0f;	//	発生位置、半径から出現箇所を指定する：モンスター名の列をはみ出す事は避ける
		// Manas are spread evenly on a circle of radius 320. For 4 level-ups the step is 90
		// degrees, and they land at (320,0), (0,320), (-320,0) and (0,-320).
		float step = 360.0f / centerCircle;
		float factor = CalcFactor( m_levelUpCount, maxCirclingManaCount, 98, 1.0f, 1.5f );

		//	表示アクティブ
		for ( int i = 0; i < centerCircle; i++ ) {
			if ( m_circlingManas[i] == null )
				continue;

			float radian = i * step * Mathf.Deg2Rad;
			m_circlingManas[i].transform.localPosition = new Vector3( radius * Mathf.Cos( radian ), radius * Mathf.Sin( radian ), 0 );
			m_circlingManas[i].transform.localScale *= factor;
			m_circlingManas[i].SetActive(true);
		}

		//	レベルアップ回数以外は非表示化
		for ( int i = centerCircle; i < maxCirclingManaCount; i++ ) {
			if ( m_circlingManas[i] == null )
				continue;

			m_circlingManas[i].SetActive(false);
		}
	}

	//	レベルアップ回数から拡大率を求める
	float CalcFactor( int val, int min, int max, float minFactor, float maxFactor )
	{
		// Returns 0 for a zero value and otherwise ramps linearly from minFactor at min to
		// maxFactor at max. Example: val 52, min 6, max 98 gives 1 + 46 * 0.5 / 92 = 1.25.
		if ( val == 0 ) {
			return 0.0f;
		} else if( val <= min)
		{
			return minFactor;
		} else if ( val >= max )
		{
			return maxFactor;
		} else {
			float factor = ( maxFactor - minFactor ) / ( max - min );
			return ( val - min ) * factor + minFactor;
		}
	}

	private void ShowLevelMaxEffect() {
		if ( m_levelMaxEffect == null )
			return;

		m_levelMaxEffect.SetActive(true);
	}

	private void HideLevelMaxEffect() {
		if ( m_levelMaxEffect == null )
			return;

		m_levelMaxEffect.SetActive(false);
	}

	private void EndMonster() {
		EndAnimation ();

		// 高速化はここで解除する
		anim.speed = 1f;
	}

	// マナ演出終了に渡す
	private void EndMana()
	{

	}

	private void EndAnimation() {
		StartCoroutine( DisplayMonsterInformation() );
	}

	//--------------------------------------------------------------------------------
	//	演出後の情報表示を行わせる
	//--------------------------------------------------------------------------------
	private void Destroy() {
		// Runs the end callback, if one is set, before hiding.
		if ( EndCallback != null ) {
			EndCallback();
		}

		Hide ();
	}

	//	ステータスアップ演出終了後にモンスター情報をUI描画させるトリガー関数
	private IEnumerator DisplayMonsterInformation()
	{
		isDisplayInformation = false;

		Dictionary<string, object> param = new Dictionary<string, object> ();
		// Without both monster records it skips the information window and finishes at once.
		// Otherwise it waits frame by frame for that window's callback before Destroy runs.
		if ( m_userMonster != null && m_oldUserMonster != null ) {
			param.Add("monster:userMonsterData", m_userMonster);		//	強化後
			param.Add("OldUserMonster", m_oldUserMonster);			//	強化前
			param.Add("MonsterBaseId", m_userMonster.MonsterId);		// 上書き
			param.Add("AnimationMode", ModalMonsterInformation.MIAnimationMode.LEVELUP);
			UIManager.ShowModal("ModalMonsterInformation", param, delegate(Dictionary<string,object> x){ isDisplayInformation = true; } );

			while ( ! isDisplayInformation  ) {
				yield return new WaitForEndOfFrame();
			}
		}

		Destroy();
	}

	#region セーブ条件を達成していない場合のアニメ用サブTutSave要求
	void SaveSubTutorial()
	{
		DataAgent.Instance.SaveSubTutorialStep(DataAgent.SubStep.Soul);			// サブチュートリアル保存
		APIAccessParameter paramater = new APIAccessParameter();
		// The step value is queued through ReserveAccess, after the sub-tutorial step is saved
		// through DataAgent.
		paramater.m_nTutorialStep = 65600;
		APIAgent.Instance.ReserveAccess(APIAccessId.ID.TUTORIAL_SET_STEP, paramater, null, null);
	}
	#endregion

	#region SE
	void SE_ManaFall()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_SOUL_FALL, false, false, 3);
	}

	void SE_ManaIn()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_SOUL_IN, false, false, 3);
	}

	void SE_LevelUp1()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_SOUL_GROW_1, false, false, 3);
	}

	void SE_LevelUp2()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_SOUL_GROW_2, false, false, 3);
	}

	void SE_LevelUp3()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_SOUL_GROW_3, false, false, 3);
	}

	void SE_LevelUp4()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_SOUL_GROW_4, false, false, 3);
	}

	void SE_LevelUpText()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_SOUL_UP_TEXT, false, false, 3);


		Dictionary<string, object> d = new Dictionary<string, object>();
		d.Add ( "UserMonster", m_userMonster);
		d.Add ( "OldUserMonster", m_oldUserMonster);
		
		// The level status widget gets the same new and old records, is parented under this window
		// and has its animation started with 0.8.
		UIBase widget                =       UIManager.LoadCommonWidget("WidgetLevelStatus", d, transform);
		
		if (widget != null)        {
			m_levelStatus = widget.GetComponent<WidgetLevelStatus>();
		}
		
		if (m_levelStatus != null)        {
			m_levelStatus.StartAnimation(0.8f);
		}

		// レベル演出に入ったら、操作を受け付ける
		m_canSkip = true;
	}

	void SE_LevelMax()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_SOUL_MAX, false, false, 3);
	}

	void SE_Jiggle()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_SOUL_JIGGLE, false, true, 3);
	}

	#endregion
}
