/*
 * Plays a grade-up reward sequence and shows the player's new profile frame. Initialize checks the
 * "Type" entry and the animation, then stores "Value" as the grade number. setGradeImage fills the
 * reward name, grade icons, frame parts, player name and leader monster icon from that grade. A
 * small state machine drives the sequence: Update starts GET_REWARD on the first frame, taps
 * advance to PROFILE_VIEW and then CLOSE, and each state plays its own clip. Update hides the
 * window once the close clip stops. ChangeGradeUpState holds a lock for UNSKIPPABLE_TIME after
 * each change, so fast taps cannot skip a state.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class ModalMissionClearGradeGet : UIWindow
{
	/// <summary>
	/// Seconds after each state change during which further change requests are dropped, not
	/// queued.
	/// </summary>
	private const float UNSKIPPABLE_TIME = 0.5f;

	#region Serialize Members

	[SerializeField] private Animation	m_animationGradeUp;		// グレードアップアニメーション
	[SerializeField] private UILabel	m_rewardNameLabel;		// 報酬種別
	[SerializeField] private UITexture	m_gradeIconTex;			// グレードアイコン
	[SerializeField] private UITexture	m_gradePlateTex;		// グレードプレート
	[SerializeField] private UISprite	m_namePlateSprite;		// 名前プレート
	[SerializeField] private UILabel	m_nameLabel;			// 名前
	[SerializeField] private UITexture	m_MonsterTexture;		// モンスターアイコン
	[SerializeField] private UISprite	m_MonsterBorder;		// モンスター枠
	[SerializeField] private UISprite	m_MonsterAwakeSprite;	// モンスターの覚醒状態

	[Header("Frame Parts Objects")]
	[SerializeField] private UITexture	m_frameBackground;
	[SerializeField] private UISprite[]	m_frameLeftSprites;
	[SerializeField] private UISprite[]	m_frameRightSprites;
	[SerializeField] private UISprite[]	m_frameCornerSprites;
	[SerializeField] private GameObject[]	m_frameSideObjects;
	[SerializeField] private UISprite	m_frameName;
	[SerializeField] private UISprite	m_frameNumber;
	
	#endregion // Serialize Members

	#region Private Enums

	private enum GradeUpState
	{
		NONE = 0,

		GET_REWARD,

		PROFILE_VIEW,

		CLOSE,
	}
	#endregion // Private Enums

	#region Member Variables

	/// <summary>
	/// Starts at NONE, the enum default, which Update treats as the signal to begin the opening
	/// animation.
	/// </summary>
	private GradeUpState	m_gradeUpState;
	private int	m_value;
	/// <summary>
	/// True while ChangeGradeUpState is waiting out UNSKIPPABLE_TIME.
	/// </summary>
	private bool m_changeStageLock;

	#endregion // Member Variables

	#region UIWindow Methods

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		if(!data.ContainsKey("Type"))
		{
			// A missing "Type" closes the window before any visuals are set.
			Hide();
			return;
		}

		int	type = (int)data["Type"];

		if(m_animationGradeUp == null)
		{
			// Update and ChangeGradeUpState use the animation unconditionally, so the window
			// closes here if it is unassigned.
			Hide();
			return;
		}

		int	num = 0;
		if(data.ContainsKey("Num"))
		{
			num = (int)data["Num"];
		}
		m_value = 0;
		if(data.ContainsKey("Value"))
		{
			m_value = (int)data["Value"];
		}

		// setItem hides the window for any type other than 23, but the sound below still plays.
		setItem(type);
		SE_MonsterGet();
	}

	//=========================================================================
	/** [MonoBehaviour]フレーム更新
	*/
	private void Update()
	{
		// ChangeGradeUpState sets the new state before its first yield, and StartCoroutine runs it
		// up to that yield at once. So the NONE case starts only one coroutine, even though Update
		// runs every frame.
		switch(m_gradeUpState)
		{
			// 表示中
			case GradeUpState.NONE:
				StartCoroutine(ChangeGradeUpState(GradeUpState.GET_REWARD));
				break;

			// 終了待機中
			case GradeUpState.CLOSE:
				// The window stays open until the close clip has finished playing.
				if(!m_animationGradeUp.isPlaying)
				{
					Hide();
				}
				break;
		}
	}

	public override void OnFinal()
	{
		base.OnFinal();

		//使用したリソースを開放
		m_frameBackground.mainTexture = null;

		Resources.UnloadUnusedAssets();
	}

	#endregion // UIWindow Methods

	private void setItem(int type)
	{
		if(type == 23)
		{
			setGradeImage();
		}else{
			Hide();
		}
	}

	private void setGradeImage()
	{
		// The type is read again from the stored data; m_value is the grade number from "Value".
		m_rewardNameLabel.text = AssetData.GetAssetName((int)m_data["Type"], m_value);
		AssetManager.SetGeneralIcon(UserFrame.GetFrameIconImage(m_value), m_gradeIconTex);
		AssetManager.SetGeneralIcon(UserFrame.GetFrameCategoryImage(m_value), m_gradePlateTex);

		m_namePlateSprite.spriteName	= UserFrame.GetNameFrameSprite(m_value);

		SetupFrame();

		m_nameLabel.text = masterDataManager.Instance.userDataInfo.Name;

		monsterMasterData	monsterMaster = masterDataManager.Instance.getMonsterMasterData(masterDataManager.Instance.userDataInfo.LeaderMonsterId);
		userMonsterData	editeMonster = masterDataManager.Instance.userMonster.getMonsterByCategory(monsterMaster.MonsterCategoryId);
		MonsterManager.SetMonsterIconTexture(monsterMaster.MonsterId, m_MonsterTexture);
		bool isUseSecretSkill = MonsterManager.IsAbilityUnlocked(editeMonster, monsterMaster.SecretAbilityId1);
		bool isUnlock = editeMonster.Unlock;
		// The border and awakening sprite are set when the leader's secret ability is unlocked or
		// the monster's Unlock flag is set; otherwise only the awakening sprite is hidden.
		if(isUseSecretSkill || isUnlock)
		{
			MonsterManager.SetMonsterBorderTexture(monsterMaster.Attribute, m_MonsterBorder, m_MonsterAwakeSprite, false);
		}
		else
		{
			m_MonsterAwakeSprite.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// 選択された数値の見た目に切り替える
	/// </summary>
	private void SetupFrame()
	{
		// メインテクスチャ
		AssetManager.SetGeneralTexture(UserFrame.GetFrameBackgroundImage(m_value), m_frameBackground);
		m_frameBackground.gameObject.SetActive(true);

		// 横
		foreach(var leftSprite in m_frameLeftSprites)
		{
			leftSprite.spriteName = UserFrame.GetFrameLeftImage(m_value);
		}
		foreach(var rightSprite in m_frameRightSprites)
		{
			rightSprite.spriteName = UserFrame.GetFrameRightImage(m_value);
		}
		// 角
		foreach(var cornerSprite in m_frameCornerSprites)
		{
			cornerSprite.spriteName = UserFrame.GetFrameCornerImage(m_value);
		}

		// フレーム名
		m_frameName.spriteName = UserFrame.GetFrameBackgroundNameImage(m_value);
		m_frameName.gameObject.SetActive(true);

		// フレーム番号
		m_frameNumber.spriteName = UserFrame.GetFrameBackgroundNumberImage(m_value);
		m_frameNumber.gameObject.SetActive(true);

		// 飾り(下)
		int		useSideIndex = (m_value-1) % 3;
		int		cornerGroup = ((m_value-1) / 3) + 1;
		for(int i = 0; i < useSideIndex+1; ++i)
		{
			if((cornerGroup == 1 && i == 2) || cornerGroup != 1)
			{
				m_frameCornerSprites[i].gameObject.SetActive(true);
			}
		}
		// 飾り(横)
		if(useSideIndex >= 0)
		{
			m_frameSideObjects[useSideIndex].SetActive(true);
		}
	}

	/// <summary>
	/// 画面をタップしたときの処理
	/// </summary>
	public void OnTapScreen()
	{
		// 現在の進行状況によって処理を変える
		switch(m_gradeUpState)
		{
			case GradeUpState.GET_REWARD:
				StartCoroutine(ChangeGradeUpState(GradeUpState.PROFILE_VIEW));
				break;
			case GradeUpState.PROFILE_VIEW:
				StartCoroutine(ChangeGradeUpState(GradeUpState.CLOSE));
				break;
			case GradeUpState.CLOSE:
				// 終了タイミングを待つ
				break;
			default:
				Hide();
				break;
		}
	}

	/// <summary>
	/// The state field changes immediately, while the lock still blocks another change for
	/// UNSKIPPABLE_TIME. A request arriving during the lock exits without playing a clip or
	/// changing state.
	/// </summary>
	private IEnumerator ChangeGradeUpState(GradeUpState newState)
	{
		if(m_changeStageLock)
		{
			yield break;
		}
		m_changeStageLock = true;

		switch(newState)
		{
			case GradeUpState.GET_REWARD:
				m_animationGradeUp.Play("ListPartMissionGradeGetOpen");
				break;
			case GradeUpState.PROFILE_VIEW:
				m_animationGradeUp.Play("ListPartMissionGradeGetChange");
				break;
			case GradeUpState.CLOSE:
				m_animationGradeUp.Play("ListPartMissionGradeGetClose");
				break;
		}

		m_gradeUpState = newState;

		yield return new WaitForSeconds(UNSKIPPABLE_TIME);

		m_changeStageLock = false;
	}

	private void SE_MonsterGet()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_GACHA_MONSTER_GET, false, false, 3);
	}
}
