/*
 * Shows one pulled item in a movie gacha result list. Initialize turns off the listed buttons,
 * then SetUpData reads the parent popup, the GachaResult, the list index and the flags from the
 * data dictionary, and fills the ball, name, rarity, recommended level, icons and owned state from
 * master data. After Initialize, the Animator drives the widget through PlayAnimGachaBallOpen and
 * the animation-event methods, and OnFinishAllAnim turns the buttons back on. OnInfo builds
 * monster or weapon data from the result and opens the matching information modal.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// ムービーガチャ結果リスト内の各ボックス
public class ListPartMovieGachaResult : UICommonWidget
{
	/// <summary>
	/// Handed out through GetWrapWidget.
	/// </summary>
	[SerializeField]
	private UIWidget		m_wrapWidget = null;

	// モンスター名
	[SerializeField]
	private UILabel			m_monsterName	= null;

	// モンスター画像
	[SerializeField]
	private UITexture		m_monsterIcon	= null;

	// モンスター枠
	[SerializeField]
	private GameObject		m_monsterBorder	= null;

	// 属性
	[SerializeField]
	private UISprite m_attribute		= null;

	// サブ属性
	[SerializeField]
	private UISprite m_subAttribute		= null;

	// 種族
	[SerializeField]
	private UITexture m_tribe			= null;

	// レア度
	[SerializeField]
	private UILabel m_rarity			= null;

	/// <summary>
	/// One entry per rarity step; SetUpData shows only the entry at index Rare - 1, so Rare 5 shows
	/// entry 4 and hides the rest.
	/// </summary>
	[SerializeField]
	private List<GameObject> m_rarityTextList = null;

	// 推奨レベルの黄色背景
	[SerializeField]
	private List<GameObject> m_recommendLevelList = null;

	// 選択されている
	[SerializeField]
	private GameObject	m_selected			= null;

	// 選択されていない
	[SerializeField]
	private GameObject	m_notSelected		= null;

	// 所持済み
	[SerializeField]
	private GameObject	m_isHave			= null;

	// 未所持
	[SerializeField]
	private GameObject	m_isNotHave			= null;

	// ガチャ玉の色ガチャ
	[SerializeField]
	private List<Texture>		m_gachaBallTexturesTop		= null;

	/// <summary>
	/// Indexed the same way as the top list, by BaseRare - 1, so both lists need an entry for every
	/// rarity in use.
	/// </summary>
	[SerializeField]
	private List<Texture>		m_gachaBallTexturesBottom		= null;

	// ガチャ玉
	[SerializeField]
	private GameObject		m_gachaBallTop		= null;
	[SerializeField]
	private GameObject		m_gachaBallBottom		= null;

	// モンスターのリビール演出
	[SerializeField]
	private GameObject		m_revealEffect		= null;

	// おした時に反応していいボタン
	[SerializeField]
	private List<GameObject> m_buttonList		= null;

	/// <summary>
	/// Filled from the data dictionary in SetUpData; OnSelect and OnUnselect can run later without
	/// it, but SetUpData needs it once a result is present.
	/// </summary>
	private PopupMovieGachaResultList m_popupMovieGachaResultList = null;
	private GachaResult m_gachaResult = null;
	/// <summary>
	/// Null when the player does not own a monster of the pulled monster's category; this decides
	/// the owned/new display and how OnInfo builds its data.
	/// </summary>
	private userMonsterData m_userMonsterData = null;

	/// <summary>
	/// Stays -1 when the data has no "ListIndex".
	/// </summary>
	private int m_listIndex = -1;

	// すでにもっているのならtrue
	private bool m_isOverlap = false;

	// noshake状態のガチャ玉から来たのならtrue
	private bool m_isOpened = false;

	// Animation用
	private Action m_cbOpenGachaBall = null;

	public UIWidget GetWrapWidget()
	{
		return m_wrapWidget;
	}

	public int GetListIndex()
	{
		return m_listIndex;
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		// ボタン類左右
		foreach(GameObject obj in m_buttonList)
		{
			// Button and collider are turned off together, so taps do nothing until
			// OnFinishAllAnim turns both back on at the end of the animation.
			UIButton btn = obj.GetComponent<UIButton>();
			BoxCollider col = obj.GetComponent<BoxCollider>();

			if(obj != null && btn != null && col != null)
			{
				btn.enabled = false;
				col.enabled = false;
			}
		}

		SetUpData();
		// The reveal effect starts hidden; only EnableRevealEffect shows it.
		UIUtil.SetActive(m_revealEffect, false);
	}

	private void SetUpData()
	{
		m_popupMovieGachaResultList = UIUtil.GetData<PopupMovieGachaResultList>(m_data, "PopupMovieGachaResultList", null);
		m_gachaResult = UIUtil.GetData<GachaResult>(m_data, "GachaResult", null);
		m_listIndex = UIUtil.GetData<int>(m_data, "ListIndex", -1);
		m_isOverlap = UIUtil.GetData<bool>(m_data, "isOverlap", false);
		m_isOpened = UIUtil.GetData<bool>(m_data, "isOpened", false);

		// With no result the widget keeps its prefab look, and the selection highlight is never
		// set.
		if(m_gachaResult == null)
		{
			return;
		}

		// SkipOpen is for a ball that was already opened; Reset puts the box back at its closed
		// start.
		if(m_isOpened)
		{
			GetComponent<Animator>().SetTrigger("SkipOpen");
		} else
		{
			GetComponent<Animator>().SetTrigger("Reset");
		}


		// 必要なマスター
		monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(m_gachaResult.m_hitMonsterId);
		actionSkillMasterData actionSkillMasterData = masterDataManager.Instance.getActionSkillMasterData(monsterMasterData.ActionSkillId);

		// モンスターをもっているとは限らない
		m_userMonsterData = masterDataManager.Instance.userMonster.getMonsterByCategory( monsterMasterData.MonsterCategoryId );

		// Example: BaseRare 3 picks the textures at index 2; BaseRare 0 or below falls back to
		// index 0.
		int index = monsterMasterData.BaseRare - 1;
		if(index < 0)
		{
			index = 0;
		}
		UIUtil.UITexture_SetTexture(m_gachaBallTop, m_gachaBallTexturesTop[index]);
		UIUtil.UITexture_SetTexture(m_gachaBallBottom, m_gachaBallTexturesBottom[index]);

		// モンスター名
		UIUtil.SetText(m_monsterName, monsterMasterData.MonsterName);

		// モンスターのレア度(星5とか)
		UIUtil.SetText(m_rarity, monsterMasterData.Rare.ToString());

		// モンスターのレア度(Recruit)
		for(int i = 0; i < m_rarityTextList.Count; i ++)
		{
			// Rare 0 matches no entry, so every rarity text is hidden.
			UIUtil.SetActive(m_rarityTextList[i], i == monsterMasterData.Rare - 1);
		}

		// 推奨レベル
		int recommendLvIndex = m_gachaResult.m_recommendLv - 1;
		if(m_recommendLevelList != null && recommendLvIndex >= 0 && m_recommendLevelList.Count > recommendLvIndex)
		{
			for(int i = 0; i < m_recommendLevelList.Count; i ++)
			{
				UIUtil.SetActive(m_recommendLevelList[i], i == recommendLvIndex);
			}
		}
		
		// MonsterAssets
		MonsterManager.SetMonsterIconTexture(monsterMasterData.MonsterId, m_monsterIcon);
		MonsterManager.SetAttributeSprite(monsterMasterData.Attribute, m_attribute, monsterMasterData.AttributeSub, m_subAttribute);
		MonsterManager.SetTribeTexture(monsterMasterData.Tribe, m_tribe);
		
		// 所持モンスター情報
		if(m_userMonsterData != null)
		{
			UIUtil.SetActive(m_isHave, true);
			UIUtil.SetActive(m_isNotHave, false);
			// An owned monster is never flagged new; an unowned one is flagged new unless the data
			// marked it as an overlap.
			GetComponent<Animator>().SetBool("isNew", false);
		} else
		{
			UIUtil.SetActive(m_isHave, false);
			UIUtil.SetActive(m_isNotHave, true);
			GetComponent<Animator>().SetBool("isNew", !m_isOverlap);
		}
		
		// Highlights this box only when the popup's selected index equals this box's index.
		SwitchSelect(m_popupMovieGachaResultList.GetSelectIndex() == m_listIndex);
	}

	private void SwitchSelect(bool isSelected)
	{
		UIUtil.SetActive(m_selected, isSelected);
		UIUtil.SetActive(m_notSelected, !isSelected);
	}

	//////////////////////////////////////////////////////////////////////////
	// 選択
	public void OnSelect()
	{
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_OK );

		if(m_popupMovieGachaResultList != null)
		{
			// The popup is told first, then this box highlights itself.
			m_popupMovieGachaResultList.OnSelectMonster(m_listIndex);
		}
		SwitchSelect(true);
	}

	// 選択解除
	public void OnUnselect()
	{		
		SwitchSelect(false);
	}

	//////////////////////////////////////////////////////////////////////////
	// 押された
	public void OnInfo()
	{
		Dictionary<string, object> dict = new Dictionary<string, object>();
		if(m_gachaResult != null && m_gachaResult.m_hitAssetCategory == AssetData.CATEGORY.MONSTER)
		{
			//モンスター参照

			userMonsterData monsterData = null;
			if(m_userMonsterData != null)
			{
				// 所持済みのモンスター情報を元に、レベルが上がっているとこもあるので反映したデータを作る。
				monsterData = new userMonsterData(m_userMonsterData);

				// とるたびにレベルアップすることがあるのでそれをコピー。
				if(monsterData.Level < m_gachaResult.m_hitMonsterLv){
					monsterData.Level = m_gachaResult.m_hitMonsterLv;
				}

				// 突破してることもあるので
				monsterData.Souls += m_gachaResult.m_hitMonsterSoul;
			} else
			{
				// 新規だった

				monsterData = userMonsterData.CreateUserMonsterData(m_gachaResult.m_hitMonsterId, m_gachaResult.m_hitMonsterLv, m_gachaResult.m_hitMonsterSoul, false, false);
			}
			
			// ゲットしたのが既存モンスターだった場合：限界突破15であり得る。99以上にしないで。
			if( monsterData.Souls > 99 )
				monsterData.Souls = 99;

			// The GachaTop and NoEquip flags go to the information modal along with the monster
			// data.
			dict.Add("monster:userMonsterData", monsterData);
			dict.Add("GachaTop", true);
			dict.Add("NoEquip", true);

			UIManager.ShowModal("ModalMonsterInformation", dict, null, false);
		} else if(m_gachaResult != null && m_gachaResult.m_hitAssetCategory == AssetData.CATEGORY.WEAPON)
		{
			// 武器を見る
			dict.Add("WeaponId", m_gachaResult.m_hitMonsterId);
			dict.Add("GachaTop", true);

			UIManager.ShowModal("ModalWeaponInformation", dict, null, false);
		}
	}

	//////////////////////////////////////////////////////////////////////////
	// Call from Animator
	public void PlayAnimGachaBallOpen(Action callback)
	{
		// The callback is stored before branching, so the skip path can run it at once through
		// OnFinishGachaBallOpen.
		m_cbOpenGachaBall = callback;

		if(m_isOpened)
		{
			// Skip
			OnFinishGachaBallOpen();
		} else
		{
			// これしないとAnimatorStateのTransitionの設定が反映されない
			GetComponent<Animator>().ResetTrigger("Reset");
			// Playing the open animation needs ResetTrigger to clear the Reset trigger set in
			// SetUpData first.
			GetComponent<Animator>().SetTrigger("OpenGachaBall");
		}
	}

	// Animator Function
	public void OnFinishShake()
	{
		// Master data is read again here, so m_gachaResult must be set.
		monsterMasterData monsterMasterData = masterDataManager.Instance.getMonsterMasterData(m_gachaResult.m_hitMonsterId);

		// レア度５なら終わる
		if(monsterMasterData.Rare >= 5)
		{
			// At rarity 5 or above the box asks the popup to hide by its index instead of opening
			// the ball.
			m_popupMovieGachaResultList.ModalHide(m_listIndex);
		} else
		{
			GetComponent<Animator>().SetTrigger("OpenGachaBall");
		}
	}

	// Animator Function
	public void OnFinishGachaBallOpen()
	{
		if(m_cbOpenGachaBall != null)
		{
			// Does nothing when PlayAnimGachaBallOpen was never called.
			m_cbOpenGachaBall();
		}
	}

	// Animator Function
	public void OnFinishAllAnim()
	{
		// ここでできるようにしよ
		foreach(GameObject obj in m_buttonList)
		{
			UIButton btn = obj.GetComponent<UIButton>();
			BoxCollider col = obj.GetComponent<BoxCollider>();
			
			if(obj != null && btn != null && col != null)
			{
				// Undoes the lock set in Initialize once the last animation reports back.
				col.enabled = true;
				btn.enabled = true;
			}
		}
	}

	// リビール演出表示
	public void EnableRevealEffect()
	{
		UIUtil.SetActive(m_revealEffect, true);
	}

	// ガチャ玉開封　SE
	private void SE_BallOpen()
	{
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_GACHA_BALL_OPEN );
	}

	// モンスター入手　SE
	private void SE_MonsterGet()
	{
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_GACHA_MONSTER_GET_SHORT );
	}
}
