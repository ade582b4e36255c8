/*
 * Fills the underground result popup from data. When bossInfo is true and master data exists for
 * bossMonsterId, it shows the boss's name, attribute and tribe icons, remaining HP and damage
 * dealt. Otherwise the detail block is hidden and only the next box shows. A non-null data must
 * hold all four keys, because each is cast directly.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PopupUndergroundResult : UIWindow
{
	//=========================================
	// 基本表示
	//=========================================
	[SerializeField]
	private GameObject m_monsterDeteal;
	[SerializeField]
	private GameObject m_nextBox;

	[SerializeField]
	private GameObject	m_attributeIcon;
	[SerializeField]
	private GameObject	m_subAttributeIcon;
	[SerializeField]
	private GameObject	m_tribeIcon;
	[SerializeField]
	private GameObject	m_monsterName;
	[SerializeField]
	private GameObject	m_monsterHp;
	[SerializeField]
	private GameObject	m_monsterDamage;
	
	//=========================================
	// パラメータ
	//=========================================
	private bool m_bossInfoFlag;//ボス参加フラグ
	private int m_bossHp;
	private int m_bossMaxHp;
	private int m_bossMonsterId;

	/**
	 * \~japanese-en
	 * \ru 初期化
	 * \~japanese-end
	 * \param data IN/OUTパラメータ(拡張用)
	 * \param cb 選択結果の通知を受取るデリゲート
	 */
	public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string,object> > cb)
	{
		base.Initialize(data,cb);

		m_bossInfoFlag = false;
		if(data != null) {
			m_bossInfoFlag = (bool)data["bossInfo"];
			m_bossHp = (int)data["bossHp"];
			m_bossMaxHp = (int)data["bossMaxHp"];
			m_bossMonsterId = (int)data["bossMonsterId"];
		}
		
		if(m_bossInfoFlag) {
			monsterMasterData eneMonData =
				masterDataManager.Instance.getMonsterMasterData(m_bossMonsterId);
			if(eneMonData != null) {
				m_monsterName.GetComponent<UILabel>().text = eneMonData.MonsterName;
				MonsterManager.SetAttributeSprite(eneMonData.Attribute,
					m_attributeIcon.GetComponent<UISprite>(),
					eneMonData.AttributeSub, m_subAttributeIcon.GetComponent<UISprite>());
				MonsterManager.SetTribeTexture(eneMonData.Tribe, 
					m_tribeIcon.GetComponent<UITexture>());
				
				m_monsterHp.GetComponent<UILabel>().text = UIUtil.Format("{0:n0}", m_bossHp);
				// Damage is max HP minus remaining HP, floored at 0. Max 50000 with 12000
				// remaining gives 38000, shown with the {0:n0} pattern. Remaining HP above max
				// shows 0.
				int bossDamage = m_bossMaxHp - m_bossHp;
				if(bossDamage < 0) {
					bossDamage = 0;
				}
				m_monsterDamage.GetComponent<UILabel>().text = UIUtil.Format("{0:n0}", bossDamage);
				
				m_monsterDeteal.SetActive(true);
				m_nextBox.SetActive(true);
			} else {
				m_monsterDeteal.SetActive(false);
				m_nextBox.SetActive(true);
			}
		} else {
			m_monsterDeteal.SetActive(false);
			m_nextBox.SetActive(true);
			// With no boss at all, the next box is raised 165 units in local space.
			Util.SetLocalY(m_nextBox.transform, m_nextBox.transform.localPosition.y + 165);
		}
	}
	/**
	 * \~japanese-en
	 * \ru 終了処理
	 * \~japanese-end
	 */
	public override void OnFinal()
	{
		base.OnFinal();
	}
}
