/*
 * Shows the rebirth-quest unlock screen. Initialize reads the owned monster and the rebirth master
 * entry, draws the background and the rebirth monster, lowers the BGM to the rebirth volume and
 * plays the unlock sound. EndAnimation restores full volume and returns to ScreenRebirthTop with
 * the same monster, asking it to open the challenge.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ScreenRebirthQuestOpen : UIScreen 
{
	/***********************************************
	 * For Monster Image
	/***********************************************/
	[Header("For Monster Image")]
	[SerializeField] UITexture monsterTexture;
	[SerializeField] UITexture m_background;

	/// <summary>
	/// 再誕演出用のモンスター
	/// </summary>
	private userMonsterData m_userMonsterData;
	private monsterMasterData m_rebirthMonsterMstData;

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data"></param>
	/// <param name="cb"></param>
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		// データを取得
		// これが言わないと、呼ばれたことにならないから
		base.Initialize(data, cb);
		if (data != null )
		{
			// 必要なものから、可能性の高い物だけを、存在チェックして利用する
			if( data.ContainsKey("userMonster") )
			{
				// EndAnimation passes this value on to ScreenRebirthTop under the same
				// "userMonster" key.
				m_userMonsterData = (userMonsterData)data["userMonster"];
			}

			if( data.ContainsKey("MonsterMaster") )
			{
				m_rebirthMonsterMstData = (monsterMasterData)data["MonsterMaster"];
			}
		}
		else
		{
			// base.Initialize has already run, so null data still counts as initialized, but
			// nothing is drawn and the volume is left unchanged.
			return;
		}

		// 背景の描画
		AssetManager.SetGeneralTexture("Single_Rebirth_Bg", m_background);

		MonsterManager.SetMonsterTexture (m_rebirthMonsterMstData.MonsterId, monsterTexture, null, true );

		float vol = masterDataManager.Instance.REBIRTH_ANIMATION_BGM_VOLUME;
		GameSoundManager.Instance.setBgmNextVol( vol );

		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_REBIRTH_BATTLE_UNLOCK, false, false, 3);
	}

	public void EndAnimation()
	{
		GameSoundManager.Instance.setBgmNextVol( 1f );

		// ScreenRebirthTopの更新
		Dictionary<string, object> input = new System.Collections.Generic.Dictionary<string, object>();
		input.Add("userMonster", m_userMonsterData);
		input.Add("AutoOpenChallenge","1");
		UIManager.ChangeScreen("ScreenRebirthTop", input, null, false);

	}

	public override void OnBack()
	{
		// ボタンロック中なので、何もしない
	}
}
