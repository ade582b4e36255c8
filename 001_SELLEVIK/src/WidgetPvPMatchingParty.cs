/*
 * Runs the slot-roulette reveal of the PvP opponent's party. Initialize registers this widget as
 * the static Instance, starts the looping roll animation on every slot and moves to STANDBY, while
 * SetIcon fills slots with monster icons. ShowMatchingParty switches to SHOW, after which Update
 * stops one slot per interval. Once the last slot stops, it moves to FINISH, runs the registered
 * callback and stops looping sound effects. ShowMatchingParty does nothing outside STANDBY, so it
 * takes effect only once per Initialize.
 */
using System.Collections.Generic;
using UnityEngine;

public class WidgetPvPMatchingParty : UICommonWidget{
    /// <summary>
    /// Seconds between slot stops. With three slots, they stop just after about 0.2, 0.4 and 0.6
    /// seconds into SHOW, depending on frame timing.
    /// </summary>
    private const float STOP_INTERVAL_TIME = 0.2f;

    private enum PVP_ROULETTE_ANIME_ID
    {
	    NONE = 0,
	    ROULETTE_START,
	    ROULETTE_STOP
    };

    private enum ROULETTE_STATE
    {
        NONE,
        STANDBY,
        SHOW,
        FINISH,
    }

    [SerializeField] private List<GameObject> MonsterObjectList = null;
    [SerializeField] private UIPanel          uiPanel = null;
    [SerializeField] private GameObject GO_MatchingLabel;

    /// <summary>
    /// NONE before Initialize, STANDBY while rolling and waiting, SHOW while slots stop one by one,
    /// and FINISH once all have stopped.
    /// </summary>
    private ROULETTE_STATE RouletteState = ROULETTE_STATE.NONE;
    private float m_stopTimer = 0f;
    private int   m_stopCount = 0;
    private System.Action m_StopAnimationCallBack = null;

	[SerializeField]
	private GameObject m_PlayerAttention;

    /// <summary>
    /// Set in Initialize, so it always points at the most recently initialised widget.
    /// </summary>
    private static WidgetPvPMatchingParty instance = null;
    public static WidgetPvPMatchingParty Instance {
        get {
            return instance;
        }
    }

    public UIPanel GetPanel{
        get{
            return uiPanel;
        }
    }

    public void SetIcon( int idx, DungeonDeckMonster dungeonDeckMonster ){
        if( idx < 0 ){
            return;
        }

        if( idx >= MonsterObjectList.Count ){
            return;
        }

        if( dungeonDeckMonster == null ){
            return;
        }
        // Each slot must have a child named WidgetMonsterIcon, and the icon prefab is attached
        // under it.
        GameObject MonsterBaseObj = MonsterObjectList[idx].transform.FindChild("WidgetMonsterIcon").gameObject;

        UIMonsterData data  = MonsterManager.CreateMD_FromDungeonDeckMonster( dungeonDeckMonster );
		// 0でなく、配列の数３以上の要素がいっぱいなら、フルフルを第1スキルまで覚える
		if ( dungeonDeckMonster.AbilityId != null && dungeonDeckMonster.AbilityId.Length >= 3 && dungeonDeckMonster.AbilityId[2] > 0) {
			data.data.Unlock = true;
		}
		// 0でなく、配列の数５以上の要素がいっぱいなら、フルフルをEX進化させる
		if ( dungeonDeckMonster.AbilityId != null && dungeonDeckMonster.AbilityId.Length >= 5 && dungeonDeckMonster.AbilityId[4] > 0) {
			data.data.ExUnlock = true;
		}

		data.IconState = UIMonsterData.ICON_STATE.PVP_ENEMY_MONSTER;
		GameObject MonsterPrefab = MonsterManager.LoadMonsterIconPrefab( data, false );

        GameObject addedObj = NGUITools.AddChildWithoutInstantiate( MonsterBaseObj, MonsterPrefab );

        // ボタンに入れるためColliderが付いていたら削除する
        BoxCollider collider = addedObj.GetComponent<BoxCollider>();

        if( collider != null ){
            GameObject.Destroy( collider );
        }
    }

    public void ShowMatchingParty(){
        if( RouletteState != ROULETTE_STATE.STANDBY ){
            return;
        }

        // Both counters restart so the first stop comes one full interval after the reveal begins.
        m_stopTimer = 0f;
        m_stopCount = 0;

        GO_MatchingLabel.SetActive( false );

        RouletteState = ROULETTE_STATE.SHOW;
		// The attention marker is shown only for battles against real players.
		if ( PvPSystem.PvPInfo.IsNPCBattle() == false )
		{
			UIUtil.SetActive( m_PlayerAttention, true );
		}
    }

	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize( Dictionary<string , object > data ,System.Action< Dictionary< string, object > > cb ) {
        base.Initialize( data, cb );
        instance = this;

        // ルーレット回転
        for( int i = 0; i < MonsterObjectList.Count; i++ ){
            setAnime( i, PVP_ROULETTE_ANIME_ID.ROULETTE_START );
        }

		UIUtil.SetActive( m_PlayerAttention, false );
        RouletteState = ROULETTE_STATE.STANDBY;
    }

    public void Update(){
        if( RouletteState == ROULETTE_STATE.SHOW ){
            m_stopTimer += Time.deltaTime;

            // Each time the accumulated time passes the interval, the next slot stops. The timer
            // resets to zero rather than subtracting the interval, so any overshoot in that frame
            // is dropped.
            if( m_stopTimer > STOP_INTERVAL_TIME ){
                if( m_stopCount < MonsterObjectList.Count ){
                    setAnime( m_stopCount, PVP_ROULETTE_ANIME_ID.ROULETTE_STOP );
                }
                m_stopTimer = 0f;
                m_stopCount++;
            }

            // Checked in the same frame as the stop, so with three slots the callback runs in the
            // frame the third slot stops. With an empty slot list, it runs on the first SHOW
            // frame.
            if( m_stopCount >= MonsterObjectList.Count ){
		        RouletteState = ROULETTE_STATE.FINISH;

                // Only the last callback passed to RegisterStopAnimationCallBack runs, since
                // registering overwrites it, and it may be null.
                if( m_StopAnimationCallBack != null ){
                    m_StopAnimationCallBack();
                }
                StopSELoop();
            }
        }
    }

    public void RegisterStopAnimationCallBack( System.Action _action ){
        m_StopAnimationCallBack = _action;
    }

    private void setAnime( int idx, PVP_ROULETTE_ANIME_ID _anime ){
        if( idx < 0 || idx >= MonsterObjectList.Count ){
            return;
        }

        Animation animation = MonsterObjectList[ idx ].GetComponent<Animation>();

        if( animation == null ){
            return;
        }

	    if ( _anime == PVP_ROULETTE_ANIME_ID.ROULETTE_START ) {
			// Skips the restart while the roll clip is already playing, so repeated START calls do
			// not reset the roll.
			if (! animation.IsPlaying( "Motion_PvP_SlotRoll") ) {
                animation.Stop();
		        animation.Play( "Motion_PvP_SlotRoll" );
				animation.wrapMode = WrapMode.Loop;

            }
        } else if (_anime == PVP_ROULETTE_ANIME_ID.ROULETTE_STOP ) {

            // The stop sound is tied to starting the stop clip, so a slot that is already stopping
            // does not play it twice.
            if( !animation.IsPlaying("Motion_PvP_SlotStop") ){
                animation.Stop();
                animation.Play( "Motion_PvP_SlotStop" );
                animation.wrapMode = WrapMode.Once;

                //ストップ音を再生
                SE_RouletteStop();
            }
	    } else if (_anime == PVP_ROULETTE_ANIME_ID.NONE ){
            animation.Stop();
        } else {

        }
    }

    // インスタンス破壊時
    public override void OnDestroy() {

        // ルーレット音を停止
        StopSELoop();
    }

    // ルーレット回転音再生
    public void SE_RouletteStart(){
        GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PVP_ROULETTE_START, true, false, 3 );
    }

    // ルーレットストップ音再生
    private void SE_RouletteStop(){
        GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PVP_ROULETTE_STOP, false, false, 3 );
    }

    private void StopSELoop(){
        // Reached both on FINISH and from OnDestroy, so looping sound effects are stopped when the
        // reveal ends or the widget is destroyed.
        GameSoundManager.Instance.stopLoopSe();
    }


}
