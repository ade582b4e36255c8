//--------------------------------
// 再誕演出画面
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Plays the rebirth sequence for one monster. The Animator stays disabled until the incoming
/// transition ends. The BGM is held at the rebirth volume until the monster information modal
/// closes, and then the screen moves to monster management.
/// </summary>
public class ScreenRebirthAnimation : UIScreen
{
	/// <summary>
	/// アニメーションの状態
	/// </summary>
	enum ANIMATION_STATE
	{
		STOP,		///< 停止
		PLAYING,	///< 再生中
	}

	/***********************************************
	 * For Monster Image
	/***********************************************/
	[Header("For Monster Image")]
	[SerializeField] UITexture monsterTexture;
	[SerializeField] GameObject[] m_rocks;

	/// <summary>
	/// Seconds over which EvolveLoopStrength ramps from 0 to 1 after StartEvolveLoop is called.
	/// </summary>
	const float evolveDuration = 4f;

	// For Animation
	[Header("For Animation")]
	[SerializeField] Animator anim;

	/***********************************************
	 * For MaterialMonster
	/***********************************************/
	[Header("For MaterialMonster")]
	[SerializeField] UITexture[] materialMonsterTextureList;


	[Header("For Particle")]
	[SerializeField] ParticleSystem[] materialParcileList;

	[SerializeField] ParticleSystem[] parcileList;


	/// <summary>
	/// 再誕演出用のモンスター
	/// </summary>
	private userMonsterData m_userMonsterData;
	private monsterMasterData m_rebirthMonsterMstData;
	/// <summary>
	/// STOP from Initialize until Update first sees no transition, then PLAYING; nothing here sets
	/// it back to STOP.
	/// </summary>
	private ScreenRebirthAnimation.ANIMATION_STATE m_animState;	//!< アニメーションの状態

	private float m_animBgmVolume = 1.0f;
	/// <summary>
	/// While true, Update keeps pushing m_animBgmVolume to the sound manager; only the information
	/// modal's close callback clears it.
	/// </summary>
	private bool m_isVolAdjustment = true;
	/// <summary>
	/// Counts down from evolveDuration; zero or below means no ramp is running.
	/// </summary>
	float evolveTimer;


	/// <summary>
	/// 再誕に必要なクエストクリア情報
	/// </summary>
	List<MonsterRebirthRelationTable.MonsterRebirthRelationData> m_requirementList = null;


	/** 必要なモンスターのリスト */
	System.Collections.Generic.List<MonsterTable.MonsterData> m_reqMonsterList;

	void Awake()
	{
	}

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data"></param>
	/// <param name="cb"></param>
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		// With null data this returns before base.Initialize, and the lookups below never run.
		if (data != null )
		{
			if( data.ContainsKey("userMonsterData") )
			{
				m_userMonsterData = (userMonsterData)data["userMonsterData"];
			}

			if( data.ContainsKey("MonsterMaster") )
			{
				m_rebirthMonsterMstData = (monsterMasterData)data["MonsterMaster"];
			}
		}
		else
		{
			// ダメでしょ
			return;
		}

		// Needs the "MonsterMaster" entry; without it m_rebirthMonsterMstData is null here.
		m_requirementList = MasterDataAssets.GetMonsterRebirthDataList(m_rebirthMonsterMstData.MonsterCategoryId);
		m_requirementList.Sort(
			(MonsterRebirthRelationTable.MonsterRebirthRelationData a, MonsterRebirthRelationTable.MonsterRebirthRelationData b) => {
				// Ascending Idx order decides which material slot each requirement fills in
				// SetupRequirement.
				return a.Idx - b.Idx;
			});

		m_animState = ScreenRebirthAnimation.ANIMATION_STATE.STOP;

		Animator p_anim = gameObject.GetComponent<Animator>(); 
		// Kept disabled so the sequence, and the buttons it enables, cannot start during the
		// screen transition; Update turns it on.
		p_anim.enabled = false;

		SetupMainMonster();
		SetupRequirement();

		// キャラクターが飛び出した時のボリューム
		// エフェクトエディタにあわせて調整する
		m_animBgmVolume = masterDataManager.Instance.REBIRTH_ANIMATION_BGM_VOLUME;

		// すぐに設定しないと、直前のボリュームに戻されるので
		GameSoundManager.Instance.setBgmNextVol(m_animBgmVolume);
		m_isVolAdjustment = true;

		// これが言わないと、呼ばれたことにならないから
		base.Initialize(data,cb);
	}
	void Start()
	{
		anim.SetBool("IsShowEvolved",true);
	}
	void Update()
	{
		// 演出直後に、ボタンが押せる状態になるので、演出中は外しておく。
		if (m_animState == ScreenRebirthAnimation.ANIMATION_STATE.STOP
			&& UIManager.IsInTransition() == false)
		{
			Animator p_anim = gameObject.GetComponent<Animator>();
			p_anim.enabled = true;
			m_animState = ScreenRebirthAnimation.ANIMATION_STATE.PLAYING;
		}

		if(evolveTimer>0f)
		{
			evolveTimer-= Time.deltaTime;
			// Example: with 1 second left of 4, strength is 1 - 1/4 = 0.75; it reaches about 1 as
			// the timer runs out.
			this.anim.SetFloat("EvolveLoopStrength",1f-(evolveTimer/evolveDuration));
		}

		// 削ぎ落しした結果、止まってしまっていたので、入れました
		if( m_isVolAdjustment
		   && m_animBgmVolume != GameSoundManager.Instance.getNowVolume())	// ゲストやリミテッドが、立ち絵を変更した場合にも動作する
		{
			GameSoundManager.Instance.setBgmNextVol( m_animBgmVolume );
		}
	}


	/// <summary>
	/// Shows the user's monster and activates the rock decoration whose index equals its rarity,
	/// hiding the others.
	/// </summary>
	public void SetupMainMonster()
	{
		MonsterManager.SetMonsterTexture (m_userMonsterData.MonsterId, monsterTexture, null, true );

		monsterMasterData p_Data=masterDataManager.Instance.getMonsterMasterData(m_userMonsterData.MonsterId);
		int i=p_Data.Rare;
		bool boo=false;
		for(int j=0;j<m_rocks.Length;j++)
		{
			// If the matching slot is null, i is raised so the next slot up is used. Example: Rare
			// 2 with m_rocks[2] null makes i 3, so m_rocks[3] is shown.
			if(j==i)
			{
				if(m_rocks[j]==null)
				{
					// 該当する装飾がない場合には、一つ上の装飾を確認する
					i++ ;
				}
				else
				{
					boo=true;
					m_rocks[j].SetActive(true);
				}
			}
			else
			{
				if(m_rocks[j]!=null)
				{
					m_rocks[j].SetActive(false);
				}
			}
		}
		// When rarity is past the array end, or only null slots follow it, the last slot is shown
		// instead.
		if(boo==false)
		{
			if(m_rocks[m_rocks.Length-1]!=null)
			{
				m_rocks[m_rocks.Length-1].SetActive(true);
			}
		}
	}

	/// <summary>
	/// Fills the material icon slots in Idx order with the monsters needed for rebirth, then turns
	/// off flash and particle effects on unfilled slots. Returns before touching any effect when
	/// there are no requirements.
	/// </summary>
	public void SetupRequirement()
	{
		if( m_requirementList.Count == 0 )
		{
			return;
		}

		// 所持しているキャラは、顔アイコンを取得してセットする
		int p_index = 0;
		foreach(MonsterRebirthRelationTable.MonsterRebirthRelationData p_data in m_requirementList)
		{
			if( p_index >= materialMonsterTextureList.Length )
			{
				// 4段階の分までしか表示しない
				break;
			}

			// Requirements for the rebirth monster's own category take no slot and do not advance
			// p_index.
			if( m_rebirthMonsterMstData.MonsterCategoryId == p_data.NeedMonsterCategoryId )
			{
				// ★4、もしくは母が必要だった時には、母の進化系であるキャラにする
				// なので、何もしない
			}
			else if (materialMonsterTextureList[p_index])
			{
				int monsterId = 0;

				// ベースキャラ以外が必要の場合は、現在の表示に置き換える
				// 該当のキャラを持っていない場合は、最大まで強化する
				userMonsterData p_userMonster = masterDataManager.Instance.userMonster.getMonsterByCategory(p_data.NeedMonsterCategoryId);
				// Owned monsters show their current form; unowned ones show the maximum evolution
				// step of that category.
				if( p_userMonster != null )
				{
					// 持っている場合
					monsterId = p_userMonster.MonsterId;
				}
				else
				{
					// 足らない場合
					int v_maxStep = masterDataManager.Instance.getMaxStepMonsterMasterData(p_data.NeedMonsterCategoryId);
					monsterMasterData p_masterData = masterDataManager.Instance.getEvolutionMonsterMasterData(p_data.NeedMonsterCategoryId, v_maxStep);
					monsterId = p_masterData.MonsterId;
				}

				MonsterManager.SetMonsterIconTexture( monsterId,  materialMonsterTextureList[p_index]);

				p_index++;
			}
		}

		// 余ったスロットは隠す
		for(int p_index2 = 0; p_index2<materialMonsterTextureList.Length; p_index2++)
		{
			// Slots below p_index were filled above; only the rest lose their flash.
			if( p_index2 < p_index )
			{
				continue;
			}

			if (materialMonsterTextureList[p_index2])
			{
				ParticleSystem p_Icon_Flash = materialMonsterTextureList[p_index2].transform.FindChild("icon_Flash").GetComponent<ParticleSystem>();
				if(p_Icon_Flash != null)
				{
					p_Icon_Flash.enableEmission = false;
				}
			}
		}

		for(int v_index = 0; v_index<materialParcileList.Length; v_index++)
		{
			// Particles are paired with icon slots by index, so those at p_index or beyond stop
			// emitting.
			if( v_index < p_index )
			{
				continue;
			}

			if (materialParcileList[v_index])
			{
				materialParcileList[v_index].enableEmission = false;		
			}
		}
	}

	public void OnPress()
	{
		anim.SetTrigger("Press");
	}
	public void StartEvolveLoop()
	{
		// Restarts the ramp in Update from strength 0.
		evolveTimer = evolveDuration;
	}


	/// <summary>
	/// Stops every particle in parcileList and shows the information modal for the rebirth target
	/// in REBIRTH mode.
	/// </summary>
	public void EndEvolve()
	{
		for(int i=0;i<parcileList.Length;i++)
		{
			parcileList[i].Stop ();
		}

		// モーダルにモンスターの詳細ウィンドウ表示
		UIMonsterData userMonster = MonsterManager.GetMonsterDataByMonsterID(this.m_rebirthMonsterMstData.MonsterId, false);
		Dictionary<string, object> modalInfoData = new System.Collections.Generic.Dictionary<string, object>();
		modalInfoData.Add( "monster:userMonsterData", userMonster.data);
		modalInfoData.Add("AnimationMode", ModalMonsterInformation.MIAnimationMode.REBIRTH);
		modalInfoData.Add ("ScreenRebirth",true);

		UIManager.ShowModal("ModalMonsterInformation", modalInfoData, (Dictionary<string, object> z)=>{
			// Cleared before the volume is reset to 1.0; otherwise the next Update would push the
			// rebirth volume back.
			m_isVolAdjustment = false;
			GameSoundManager.Instance.setBgmNextVol( 1.0f );

			Dictionary<string, object> input = new System.Collections.Generic.Dictionary<string, object>();
			input.Add("userMonsterData", userMonster.data);

			// The rebirth target's data, not the original m_userMonsterData, is handed to
			// ScreenMonsterManage.
			UIManager.ChangeScreen("ScreenMonsterManage", input, null, false);
		},false);
	}

	public void ChangeMonster()
	{
		// Replaces the displayed monster with the rebirth target, using the same texture call as
		// SetupMainMonster.
		MonsterManager.SetMonsterTexture (m_rebirthMonsterMstData.MonsterId, monsterTexture, null, true );
	}

	// 再誕：キャラ進化時
	public void PlaySE()	// キャラ変身時
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_REBIRTH_HERO_EVOLVE, false, false, 3);
	}

	public void PlaySE_Jingle()	// キャラ変身時
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_REBIRTH_HERO_EVOLVE_JINGLE, false, false, 3);
	}

	public override void OnBack()
	{
		// ボタンロック中なので、何もしない
	}
}
