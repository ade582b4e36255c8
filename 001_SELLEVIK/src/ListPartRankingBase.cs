/*
 * Draws one row of a paged ranking list. Initialize and OnUpdateData both register BuildRanking
 * and RankingManager's page actions, read the display options and collider setting, then pick a
 * mode. With a RankingData under "RankData" the row shows that entry through BuildRanking; without
 * one it becomes a paging row whose next and previous buttons call RankingManager. Touches pass
 * the entry to the parent PopupRankingList. BuildRanking is virtual, so subclasses can replace the
 * drawing while reusing SetupRank and SetupPaging.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary> ランキングリストの詳細情報操作部品クラス </summary>
public class ListPartRankingBase : UICommonWidget
{
	[Header("Base Ranking Parts")]
	[SerializeField] private UISprite m_topRankIcon;
	[SerializeField] private UILabel m_nameLabel;
	[SerializeField] private UILabel m_titleLabel;
	[SerializeField] private UISprite m_titleSprite;
	[SerializeField] private UITexture m_titleSubTexture;
	[SerializeField] private UISprite m_namePlate;
	
	[SerializeField] private UILabel m_rankLabel;
	[SerializeField] private UILabel m_scoreLabel;
	[SerializeField] private UILabel m_scoreLabelNoTexture;
	[SerializeField] private UITexture m_scoreIconTexture;
	
	[SerializeField] private GameObject m_selfRibbon;
	[SerializeField] private UISprite m_classIcon;
	
	[SerializeField] private UISprite m_backgroundSprite;
	[SerializeField] private GameObject m_topRankOverlay;

	[SerializeField] private Collider m_collider;		// タップ範囲
	[SerializeField] private GameObject m_pressableBorder;	// タップ可能フラグ

	/// <summary>
	/// Set to true by every Initialize or OnUpdateData that finds no RankData.
	/// </summary>
	public bool IsPagingUI { get; set; }
	
	/// <summary>
	/// Registered by SetupPaging and run only from OnNormalUI.
	/// </summary>
	private Action m_BuildNormalUI;
	private Action m_NextAction;    // 次ページへ
	private Action m_PreviousAction;    // 前ページへ
	
	[SerializeField] protected GameObject UIWrap;
	[SerializeField] protected GameObject PagingWrap;
	[SerializeField] protected GameObject PreviousButton;
	[SerializeField] protected GameObject NextButton;

	protected RankingData RD;
	private PopupRankingList m_parentWindow;
	private bool m_usePvpClass = false;
	private Texture m_scoreTexture;


	/// <summary> 初期化 </summary>
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		// HasNextPage and HasPreviousPage are read once here, so button visibility reflects the
		// manager at this moment and only changes on the next data update.
		SetupPaging(BuildRanking, RankingManager.Instance.NextPage, RankingManager.Instance.PreviousPage, RankingManager.Instance.HasNextPage, RankingManager.Instance.HasPreviousPage);
		m_usePvpClass = UIUtil.GetData(data, "UsePvpIcon", false);
		m_scoreTexture = UIUtil.GetData<Texture>(data, "ScoreIcon", null);
		
		// Collider and border are switched back on before DisableCollider is applied, so a reused
		// row does not keep an earlier disabled state.
		if (m_collider != null)
		{
			m_collider.enabled = true;
		}

		if (m_pressableBorder != null)
		{
			m_pressableBorder.SetActive(true);
		}


		var disableCollider = UIUtil.GetData(data, "DisableCollider", false);
		// The border is hidden only when a collider also exists; BuildRanking later reads the
		// border's active state to choose its background set.
		if (disableCollider && m_collider != null)
		{
			m_collider.enabled = false;

			if (m_pressableBorder != null)
			{
				m_pressableBorder.SetActive(false);
			}
		}



		// A missing or null "RankData" selects paging mode; any other type makes the cast throw.
		RD = data.ContainsKey("RankData") ? (RankingData)data["RankData"] : null;
		IsPagingUI = RD == null ? true : false;
		
		// Only Initialize reads the parent window; OnUpdateData keeps the one already set.
		if (data.ContainsKey("ParentWindow"))
		{
			m_parentWindow = (PopupRankingList)data["ParentWindow"];
		}

		if (IsPagingUI)
		{
			OnPagingUI();
		}
		else
		{
			OnNormalUI();
		}
	}



	/// <summary> データ更新 </summary>
	override protected void OnUpdateData(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		// Repeats Initialize's steps, except that the parent window is left unchanged.
		base.OnUpdateData(data, cb);

		SetupPaging(BuildRanking, RankingManager.Instance.NextPage, RankingManager.Instance.PreviousPage, RankingManager.Instance.HasNextPage, RankingManager.Instance.HasPreviousPage);
		m_usePvpClass = UIUtil.GetData(data, "UsePvpIcon", false);
		m_scoreTexture = UIUtil.GetData<Texture>(data, "ScoreIcon", null);

		if (m_collider != null)
		{
			m_collider.enabled = true;
		}

		if (m_pressableBorder != null)
		{
			m_pressableBorder.SetActive(true);
		}

		var disableCollider = UIUtil.GetData(data, "DisableCollider", false);
		if (disableCollider && m_collider != null)
		{
			m_collider.enabled = false;

			if (m_pressableBorder != null)
			{
				m_pressableBorder.SetActive(false);
			}
		}


		RD = data.ContainsKey("RankData") ? (RankingData)data["RankData"] : null;
		IsPagingUI = RD == null ? true : false;

		if (IsPagingUI)
		{
			OnPagingUI();
		}
		else
		{
			OnNormalUI();
		}
	}



	/// <summary> ランキングの情報更新 </summary>
	protected virtual void BuildRanking()
	{
		// RD must be non-null; this runs through OnNormalUI, which is reached only when RankData
		// was supplied.
		SetupRank();
		m_nameLabel.text = RD.nickName;
		string Format = UIManager.LocalizeKey(RD.dispValue, "{0}");

		// A missing rank or score shows the out-of-range text. Outside PvP mode the score label,
		// its parent and the no-texture label are moved to local y 0. Nothing here moves them back
		// for later entries that have scores.
		if (RD.rank <= 0 || RD.score <= 0)
		{
			m_scoreLabel.text = UIManager.LocalizeKey("RANKING_OUT_OF_RANGE");

			if (!m_usePvpClass)
			{
				Vector3 temp = m_scoreLabel.transform.parent.localPosition;
				temp.y = 0;
				m_scoreLabel.transform.parent.localPosition = temp;
				Vector3 temp2 = m_scoreLabel.transform.localPosition;
				temp2.y = 0;
				m_scoreLabel.transform.localPosition = temp2;
				Vector3 temp3 = m_scoreLabelNoTexture.transform.localPosition;
				temp3.y = 0;
				m_scoreLabelNoTexture.transform.localPosition = temp3;
			}
		}
		else
		{
			// E.g. score 1234567 with the fallback "{0}" format gives "1,234,567" in a culture
			// that uses comma separators.
			m_scoreLabel.text = UIUtil.Format(Format, string.Format("{0:n0}", RD.score));
		}
		// Both labels get the same text; the steps below decide which one is visible.
		m_scoreLabelNoTexture.text = m_scoreLabel.text;

		int overlayOffset = 0;
		// A hidden border picks a second sprite set offset by 10: rank 2 gives
		// "Button_Square_Ranking12", self gives "...15" and others give "...14".
		if (!m_pressableBorder.activeSelf)
		{
			overlayOffset = 10;
		}
		
		m_selfRibbon.SetActive(RD.self);

		if (RD.rank >= 1 && RD.rank <= 3)
		{
			m_topRankOverlay.SetActive(true);
			m_backgroundSprite.spriteName = "Button_Square_Ranking" + (overlayOffset + RD.rank).ToString("D2");
		}
		else
		{
			m_topRankOverlay.SetActive(false);

			if (RD.self)
			{
				m_backgroundSprite.spriteName = "Button_Square_Ranking" + (overlayOffset + 5).ToString("D2");
			}
			else
			{
				m_backgroundSprite.spriteName = "Button_Square_Ranking" + (overlayOffset + 4).ToString("D2");
			}
		}

		UserTitle.SetupTitle(m_titleLabel, m_titleSprite, m_titleSubTexture, RD.titleId, false);

		m_namePlate.spriteName = UserFrame.GetNameFrameSprite(RD.frameId);

		// With a score icon the textured label is shown; otherwise the plain label is used.
		if (m_scoreTexture != null)
		{
			m_scoreIconTexture.mainTexture = m_scoreTexture;
			m_scoreIconTexture.gameObject.SetActive(true);
			m_scoreLabel.gameObject.SetActive(true);
			m_scoreLabelNoTexture.gameObject.SetActive(false);
		}
		else
		{
			m_scoreIconTexture.gameObject.SetActive(false);
			m_scoreLabel.gameObject.SetActive(false);
			m_scoreLabelNoTexture.gameObject.SetActive(true);
		}

		// PvP mode overrides that label choice based only on whether the entry has an arena class,
		// whatever the score texture.
		if (m_usePvpClass)
		{
			if (RD.arenaClassId != ArenaClassID.NONE)
			{
				m_classIcon.gameObject.SetActive(true);
				PvPUserClassInfo.SetupClassIcon(m_classIcon, RD.arenaClassId);
				m_scoreLabel.gameObject.SetActive(true);
				m_scoreLabelNoTexture.gameObject.SetActive(false);
			}
			else
			{
				m_classIcon.gameObject.SetActive(false);
				m_scoreLabel.gameObject.SetActive(false);
				m_scoreLabelNoTexture.gameObject.SetActive(true);
			}
		}
		else
		{
			m_classIcon.gameObject.SetActive(false);
		}
	}

	/// <summary> ランキング表記の設定 </summary>
	protected void SetupRank()
	{
		// Ranks 1 to 3 show an icon, rank 0 an empty label, and others, including negatives, the
		// localized RANKING_UNIT format with the grouped rank inserted.
		if (RD.rank > 0 && RD.rank <= 3)
		{
			m_topRankIcon.gameObject.SetActive(true); ;
			m_topRankIcon.spriteName = "Ranking_Icon_" + RD.rank.ToString("D2");
			if (m_rankLabel != null)
			{
				m_rankLabel.gameObject.SetActive(false);
			}
		}
		else if (RD.rank == 0)
		{
			m_topRankIcon.gameObject.SetActive(false);
			string rankStr = string.Empty;
			if (m_rankLabel != null)
			{
				m_rankLabel.gameObject.SetActive(true);
				m_rankLabel.text = rankStr;
			}
		}
		else
		{
			m_topRankIcon.gameObject.SetActive(false);
			string rankStr = UIManager.LocalizeKey("RANKING_UNIT");
			if (m_rankLabel != null)
			{
				m_rankLabel.gameObject.SetActive(true);
				m_rankLabel.text = string.Format(rankStr, string.Format("{0:n0}", RD.rank));
			}
		}
	}

	/// <summary> タッチ操作を親ウィンドウへ通知 </summary>
	public void OnTouch()
	{
		// Touches are ignored when no parent window was given.
		if (m_parentWindow != null)
		{
			m_parentWindow.OnPartTouch(RD);
		}
	}

	/// <summary> UI 切り替え用コールバック登録 </summary>
	protected void SetupPaging(Action CBForNormalUI, Action CBForNextButton, Action CBForBackButton, bool ShowNext, bool ShowBack)
	{
		m_BuildNormalUI = CBForNormalUI;
		m_NextAction = CBForNextButton;
		m_PreviousAction = CBForBackButton;

		// Each button is shown or hidden by its flag; missing buttons are skipped.
		ToogleNextButton(ShowNext);
		ToogleBackButton(ShowBack);
	}

	private void OnPagingUI()
	{

		// Paging mode hides the entry content; UIWrap is required, while PagingWrap is optional.
		UIWrap.SetActive(false);
		if (PagingWrap != null)
			PagingWrap.SetActive(true);
	}

	private void OnNormalUI()
	{
		UIWrap.SetActive(true);
		if (PagingWrap != null)
			PagingWrap.SetActive(false);

		// The entry is drawn only in normal mode, through the action SetupPaging registered.
		if (m_BuildNormalUI != null)
			m_BuildNormalUI();
	}

	/// <summary> 次へボタン表示設定 </summary>
	protected void ToogleNextButton(bool Flag)
	{
		if (NextButton != null)
			NextButton.SetActive(Flag);
	}

	/// <summary> 前へボタン表示設定 </summary>
	protected void ToogleBackButton(bool Flag)
	{
		if (PreviousButton != null)
			PreviousButton.SetActive(Flag);
	}

	/// <summary> ページネーション：次へ制御 </summary>
	public void OnNext()
	{
		// Runs the next-page action registered by SetupPaging, which is RankingManager's NextPage.
		if (m_NextAction != null)
		{
			m_NextAction();
		}
	}

	/// <summary> ページネーション：前へ制御 </summary>
	public void OnPrevious()
	{
		if (m_PreviousAction != null)
		{
			m_PreviousAction();
		}
	}
}
