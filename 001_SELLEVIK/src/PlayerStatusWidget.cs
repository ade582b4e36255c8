/*
 * Shows the player's name, leader monster icon, rank and score, in either class mode or ranking
 * mode. Initialize fills in placeholders through PreUI, and each data update reads the view type,
 * ranking type and rank data from the dictionary and then redraws through PostUI. Update polls the
 * user data every frame, so a name or leader change shows up without a data update.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

// ランキングスコアを含んだプレイヤーのステータスWidget
public class PlayerStatusWidget : UICommonWidget
{
	[SerializeField] GameObject MonsterIcon;       // モンスターのアイコンオブジェクト	
	[SerializeField] GameObject MonsterBorder;       // モンスターの枠オブジェクト	
	[SerializeField] GameObject MonsterAwaken;       // モンスターの覚醒オブジェクト	
	[SerializeField] UILabel UserRankLabel; // プレイヤーのランキング
	[SerializeField] UILabel UserNameLabel; // プレイヤー名
	[SerializeField] UILabel NextStatusLabel;		//次のユーザーランク
	[SerializeField] UILabel UserTotalWinLabel;		// 総合点
	[SerializeField] UISprite m_classRankBadge;

	// ランキングの内部データ
	RankingData m_rankingData = null;

	[SerializeField] RankingManager.RankingType	m_rankingType	= RankingManager.RankingType.DEFAULT;

	[SerializeField] RankingManager.ViewType m_rankingView = RankingManager.ViewType.TOPRANK;		//ランキングかクラスかの判別用

	// 表示中のリーダーモンスターID
	int m_leaderId = -1;

	public override void Initialize(Dictionary<string,object> data, Action<Dictionary<string,object>> cb)
	{
		base.Initialize(data, cb);
		PreUI();
	}

	protected override void OnUpdateData(Dictionary<string,object> data, Action<Dictionary<string,object>> cb)
	{
		base.OnUpdateData(data, cb);
		
		// Cleared first, so an update without "RankData" falls back to the placeholders in ranking
		// mode.
		m_rankingData = null;

		if(data.ContainsKey("ViewType"))
			m_rankingView = (RankingManager.ViewType)data["ViewType"];

		// ランキング種別を取得してくる
		if (data.ContainsKey("RankingType"))
			m_rankingType = (RankingManager.RankingType) data["RankingType"];

		if (data.ContainsKey("RankData"))
			m_rankingData = (RankingData) data["RankData"];

		// 更新処理
		PostUI();
	}
	
	// ----------------------------------------------------------------------
	private void PreUI()
	{
		// 初期化
		UserRankLabel.text	= "-";
		UserNameLabel.text	= masterDataManager.Instance.userDataInfo.Name;
		NextStatusLabel.text = string.Empty;
		UserTotalWinLabel.text 	= "0";

		MonsterManager.SetupLeaderIcon(MonsterIcon, this.MonsterBorder, this.MonsterAwaken);
		// Reset after the icon setup, so the next Update runs the setup again and records the id
		// it used.
		m_leaderId = -1;

		m_classRankBadge.gameObject.SetActive(false);
	}
	
	private void PostUI()
	{
		// DEFAULT shows the player's own class data from PvPSystem and ignores m_rankingData.
		// Every other type shows the passed ranking entry.
		if (m_rankingType == RankingManager.RankingType.DEFAULT)
		{
			// クラス表示
			PvPUserData m_playerData = PvPSystem.Instance.PvPPlayerData;

			string rank = "-";
			// A rank of 0 is shown as "-". Otherwise "{0:n0}" adds group separators, so 12345
			// becomes "12,345" in cultures that use commas.
			if (m_playerData.RankingData.rank != 0)
				rank = string.Format("{0:n0}", m_playerData.RankingData.rank);

			UserRankLabel.text			= rank;
			NextStatusLabel.gameObject.SetActive(true);
			NextStatusLabel.text		= m_playerData.ClassInfo.UserStatusChangeText;
			UserTotalWinLabel.text		= string.Format("{0:n0}", m_playerData.ClassInfo.ClassPoint);

			m_classRankBadge.gameObject.SetActive(false);
		}
		else
		{
			// ランキング表示
			if (m_rankingData != null)
			{
				NextStatusLabel.gameObject.SetActive(false);

				// バッヂをくっつける
				m_classRankBadge.gameObject.SetActive(true);
				PvPUserClassInfo.SetupClassIcon(m_classRankBadge, m_rankingData.arenaClassId);

				UserTotalWinLabel.text		= m_rankingData.score.ToString("n0");
				
				UserRankLabel.text	= m_rankingData.rank.ToString("n0");
			}
			else
			{
				// Without ranking data, the labels go back to their placeholders and the badge is
				// hidden again.
				PreUI();
			}
		}
	}
	
	private void Update()
	{
		// 名前が変わっていたら更新
		if (UserNameLabel.text != masterDataManager.Instance.userDataInfo.Name)
		{
			UserNameLabel.text = masterDataManager.Instance.userDataInfo.Name;
		}

		if (m_leaderId != masterDataManager.Instance.userDataInfo.LeaderMonsterId)
		{
			// 値が異なっていたら更新
			MonsterManager.SetupLeaderIcon(MonsterIcon, this.MonsterBorder, this.MonsterAwaken);
			m_leaderId = masterDataManager.Instance.userDataInfo.LeaderMonsterId;
		}
	}
}
