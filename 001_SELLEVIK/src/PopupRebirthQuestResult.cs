/*
 * Shows the result popup after a rebirth quest. It reads the monster and the title from the init
 * data, then shows the monster's icon, its evolved form when one exists, and a localized
 * description. It also lowers the next BGM volume and plays a clear sound. Tapping rebirth
 * restores the BGM volume to 1.0 and moves to the monster management screen with the same monster
 * data.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class PopupRebirthQuestResult : UIWindow
{
	[HeaderAttribute("Set Monster Image")]
	[SerializeField]
	private UITexture monsterTexture;
	[SerializeField]
	private UITexture evolvedMonsterTexture;
	[SerializeField]
	private UITexture m_background;

	[HeaderAttribute("Set Label")]
	[SerializeField]
	private UILabel m_titleLable;
	[SerializeField]
	private UILabel m_descriptionLabel;

	private string m_titleName = string.Empty;
	private userMonsterData m_userMonsterData;

	public override void Initialize(Dictionary<string,object> data, Action<Dictionary<string,object>> cb)
	{
		base.Initialize(data, cb);

		// Both keys are optional. With null data the popup logs a warning and returns before any
		// texture, label or sound is set.
		if (data != null)
		{
			if (data.ContainsKey("UserMonsterData"))
			{
				m_userMonsterData = (userMonsterData)data["UserMonsterData"];
			}
			if (data.ContainsKey("TitleName"))
			{
				m_titleName = (string)data["TitleName"];
			}
		}
		else
		{
			Debug.LogWarning("notfound param");
			return;
		}

		AssetManager.SetGeneralTexture("Single_Rebirth_Bg", m_background);

		m_titleLable.text = m_titleName;

		// The master record is looked up by the user monster's id; if none matches, the icon, the
		// evolved image and the description are all left unset.
		monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(m_userMonsterData.MonsterId);
		if(monsterMasterData != null)
		{
			MonsterManager.SetMonsterIconTexture(monsterMasterData.MonsterId, monsterTexture);

			// An EvolutionAfterID of zero or less means there is no evolved form, so the evolved
			// texture is left as it is.
			if(monsterMasterData.EvolutionAfterID > 0)
			{
				MonsterManager.SetMonsterTexture(monsterMasterData.EvolutionAfterID, evolvedMonsterTexture, null, true);
			}

			m_descriptionLabel.text = UIUtil.Format(UIManager.LocalizeKey("REBIRTH_ABLE_MONSTER", null), monsterMasterData.MonsterName);
		}

		float getBgmNextVol = masterDataManager.Instance.REBIRTH_ANIMATION_BGM_VOLUME;
		GameSoundManager.Instance.setBgmNextVol(getBgmNextVol);
		GameSoundManager.Instance.playSE (GameSoundManager._SOUND_SE._SOUND_SE_REBIRTH_BATTLE_CLEAR);
	}

	public void OnTapRebirth()
	{
		// Resets the BGM volume lowered in Initialize before leaving. The next screen receives the
		// monster under the key userMonsterData, spelled differently from the UserMonsterData key
		// read in Initialize.
		GameSoundManager.Instance.setBgmNextVol(1.0f);
		Dictionary<string, object> param = new Dictionary<string, object>();
		param.Add("userMonsterData", m_userMonsterData);

		UIManager.ChangeScreen("ScreenMonsterManage",param);
	}

}
