/*
 * Plays a one-off stage opening animation that shows a monster in every listed texture and the
 * stage's name. Initialize keeps the animator disabled and sets the next BGM volume to zero;
 * Update starts the animation and its sound once no UI transition is running. EndForceOpen stops
 * sound effects, restores the BGM volume and opens ScreenWorldMap at the stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ScreenForceOpenAnimation : UIScreen
{
	private enum ANIMATION_STATE
	{
		STOP,
		PLAYING
	}

	[Header("For Monster Image")]
	[SerializeField]
	private List<UITexture> monsterTextures;

	[Header("For Animation")]
	[SerializeField]
	private Animator m_animator;

	[SerializeField]
	private UILabel m_bossName;

	private ANIMATION_STATE m_animState;

	private int m_monsterId = -1;

	private int m_worldStageId = -1;

	private void Awake()
	{
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		if (data == null)
		{
			// With null data it returns before base.Initialize, leaving both IDs at -1.
			return;
		}
		m_monsterId = UIUtil.GetData(data, "monsterId", -1);
		m_worldStageId = UIUtil.GetData(data, "worldStageId", -1);
		WorldStageMasterData worldStageMasterData = masterDataManager.Instance.getWorldStageMasterData(m_worldStageId);
		if (m_bossName != null && worldStageMasterData != null)
		{
			m_bossName.text = worldStageMasterData.Name;
		}
		m_animState = ANIMATION_STATE.STOP;
		// Replaces the serialized animator with the one on this object.
		m_animator = base.gameObject.GetComponent<Animator>();
		m_animator.enabled = false;
		SetupMainMonster();
		GameSoundManager.Instance.setBgmNextVol(0f);
		base.Initialize(data, cb);
	}

	public void EndForceOpen()
	{
		GameSoundManager.Instance.stopAllSE();
		GameSoundManager.Instance.setBgmNextVol(1f);
		Dictionary<string, object> dictionary = new Dictionary<string, object>();
		dictionary.Add("ForcePublicityPopup", true);
		// The stage ID from Initialize, or -1 if none was given.
		dictionary.Add("JumpToLevel", m_worldStageId);
		UIManager.ChangeScreen("ScreenWorldMap", dictionary);
	}

	private void Update()
	{
		// The state switch to PLAYING makes this run only once, so the sound plays a single time.
		if (m_animState == ANIMATION_STATE.STOP && !UIManager.IsInTransition())
		{
			m_animator.enabled = true;
			m_animState = ANIMATION_STATE.PLAYING;
			PlaySE();
		}
	}

	public void SetupMainMonster()
	{
		foreach (UITexture monsterTexture in monsterTextures)
		{
			MonsterManager.SetMonsterTexture(m_monsterId, monsterTexture);
		}
	}

	public void OnPress()
	{
		m_animator.SetTrigger("Press");
	}

	public void PlaySE()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_STAGE_FORCE_OPEN, false, false, 3);
	}

	public override void OnBack()
	{
	}
}
