/*
 * Shows a popup for one stage that lists its synergy monsters and offers a movie button.
 * Initialize takes a positive "stageId" and an optional "EventInfo", then sends a
 * WORLD_GET_STAGE_HINT request. It fills the title, banner and labels and binds the scroll view
 * while that request is pending. The success handler reads masterDataManager's adventhintdata to
 * build the icons and pick the movie button, and a failure hides the popup. That handler uses
 * m_viewSystem, which Initialize assigns only after sending the request.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/**
* @file   PopupWorldPickupDetailSkill.cs
* @brief  イベント進行時の説明ポップアップ
*/
public class PopupQuestPublicitySkill : UIWindow {
	[SerializeField]
	private int MonsterListNum = 15;

	/** 動画タイトル */
	[SerializeField]
	private UILabel TitleLabel = null;
	/** 動画タイトル */
	[SerializeField]
	private UILabel VideoLabel = null;
	/** シナジーモンスター */
	[SerializeField]
	private UILabel SynergyLabel = null ;
	/** シナジーモンスター */
	[SerializeField]
	private UILabel BolloonLabel = null ;
	/** シナジーモンスター */
	[SerializeField]
	private UILabel NoticeLabel = null ;

	[SerializeField]
	private UITexture m_eventBanner;

	/// <summary>
	/// Compared against the full ID count, not the capped list size.
	/// </summary>
	[SerializeField]
	private int enableScrollNumMin = 4;
	[SerializeField]
	private UISprite m_arrowSprite;


	[SerializeField]
	private GameObject m_moviePlayObj;  // 動画再生ボタン
	[SerializeField]
	private GameObject m_movieNonObj;   // 動画非対応ボタン
	
	/// <summary>
	/// ScrollViewSystem
	/// </summary>
	private ScrollViewSystem m_viewSystem = null;
	private UIPanel m_items;

	private int m_stageId = 0;
	private WorldEventInfo m_eventInfo = null;
	
	
	/**
	* 初期化処理
	* @param data	設定データ
	* @param cb		コールバック
	*/
	public override void Initialize( Dictionary<string, object> data, Action<Dictionary< string, object> > cb ) {
		base.Initialize (data, cb);

		// The value must be a boxed int for the cast, and a missing or non-positive ID hides the
		// popup before any request is sent.
		if (data.ContainsKey("stageId") && ((int)data["stageId"]) > 0)
		{
			m_stageId = (int)data["stageId"];
		}
		else
		{
			Hide();
			return;
		}

		if (data.ContainsKey("EventInfo"))
		{
			m_eventInfo = (WorldEventInfo)data["EventInfo"];
		}

		InitUI();

		// The success and failure handlers are named by string in this request, so renaming those
		// methods breaks the callbacks.
		RequestSynergyMonsterList(m_stageId);

		if(m_eventInfo != null)
		{
			// The monster for the event's current difficulty supplies the name placed into the
			// title format.
			WorldEventDifficultyInfo diffInfo = m_eventInfo.GetDifficultyInfo(m_eventInfo.GetDifficulty());
			int monsterID = diffInfo.MonsterId;
			monsterMasterData masterData = masterDataManager.Instance.getMonsterMasterData (monsterID);
		 	TitleLabel.text = UIUtil.Format (UIManager.LocalizeKey("SKILL_VIDEO_TITLE_TEXT"), masterData.MonsterName);
			if(string.IsNullOrEmpty(m_eventInfo.BannerFilePath) == false)
			{
				Debug.LogWarning(m_eventInfo.BannerFilePath);
				// If loading returns null, the banner keeps whatever texture it already had.
				Texture backTexture = AssetManager.LoadTexture(m_eventInfo.BannerFilePath, 1, 1, TextureFormat.RGBA4444, false, false);
				if(backTexture != null)
				{
					m_eventBanner.mainTexture = backTexture;
				}	
			}
		}
		else
		{
			TitleLabel.text = string.Empty ;
		}
		VideoLabel.text = UIManager.LocalizeKey("SKILL_VIDEO_TEXT");
		SynergyLabel.text = UIManager.LocalizeKey("SYNERGY_BTN_TEXT") ;
		BolloonLabel.text = UIManager.LocalizeKey("WORLDMAP_PICKUP_01") ;
		NoticeLabel.text = UIManager.LocalizeKey("SYNERGY_MONSTER_NO_TARGET") ;

		// These hierarchy paths must match the prefab exactly, or FindChild returns null and the
		// next line throws.
		var go = transform.FindChild( "wrap/SynergyContainer/ScrollViewSystem" ).gameObject;
		m_viewSystem = go.GetComponent< ScrollViewSystem >();
		m_viewSystem.Init();
		if ( m_viewSystem.ScrollView != null )
		{
			// Sets the scroll panel's depth from this window's panel, offset by 1.
			this.SetPanelDepthByParent( m_viewSystem.ScrollView.panel, 1 );
		}

		m_items = transform.FindChild("wrap/SynergyContainer/ScrollViewSystem/Drag/Items").GetComponent<UIPanel>();
		if(m_items != null)
		{
			this.SetPanelDepthByParent( m_items, 1 );
		}
	}

	/// <summary>
	/// 画面初期化
	/// </summary>
	private void InitUI()
	{
		// Both buttons stay hidden until the hint response decides which one to show.
		m_moviePlayObj.SetActive(false);
		m_movieNonObj.SetActive(false);

	}

	/// <summary>
	/// Movieボタン設定
	/// </summary>
	private void SetMovieButton()
	{
		// The unsupported button is the default, and it stays shown when the hint data is null or
		// the movie URL is null or empty.
		m_movieNonObj.SetActive(true);

		AdventHintData adventData = masterDataManager.Instance.adventhintdata;

		if(adventData == null)
		{
			return;
		}

		if(adventData.movieUrl != null && adventData.movieUrl.Length > 0)
		{
			m_moviePlayObj.SetActive(true);
			m_movieNonObj.SetActive(false);
		}
	}

	/// <summary>
	/// シナジーモンスターリストのリクエスト
	/// </summary>
	private void RequestSynergyMonsterList(int _stageId)
	{
		// 通信パラメータ
		var paramator = new APIAccessParameter();
		// The stage ID travels in the hint deck number field of the request.
		paramator.m_nWorldDeckNoForHint = _stageId;

		// Webリクエスト送信
		APIAgent.Instance.Access(
				APIAccessId.ID.WORLD_GET_STAGE_HINT,
				this,
				"SuccessSynergyMonsterList",
				"FailedSynergyMonsterList",
				paramator);
	}

	/// <summary>
	/// シナジーモンスターリスト取得成功してきたとき.
	/// </summary>
	private void SuccessSynergyMonsterList()
	{
		// Both calls read adventhintdata independently, so each one checks it for null.
		SetSynergyMonsterIcons();
		SetMovieButton();
	}

	/// <summary>
	/// シナジーモンスターリスト取得失敗しちゃったとき.
	/// </summary>
	private void FailedSynergyMonsterList()
	{
		Hide();
	}

	private void SetSynergyMonsterIcons()
	{
		AdventHintData adventData = masterDataManager.Instance.adventhintdata;

		if(adventData == null)
		{
			return;
		}

		int[] targetMonsterIDs = adventData.recommendMonsterIds;

		List<Dictionary< string, object> > list = new List<Dictionary<string, object>> ();
		if(targetMonsterIDs.Length > 0)
		{
			// Stops at whichever is smaller, the ID count or MonsterListNum.
			for ( int i = 0; i < targetMonsterIDs.Length && i<MonsterListNum ; i++ )
			{
				Dictionary< string, object> item = new Dictionary<string, object>();
				item.Add( "monsterId", targetMonsterIDs[i] );
				item.Add ("isPickuped", false);  // true/falseで光らせるか決める
				item.Add ("skillPosition",1);  // skillの有無設定する
				list.Add( item );
			}

			NoticeLabel.gameObject.SetActive(false);
			m_viewSystem.SetData ("WidgetSynergyMonster", list);
		}
		else
		{
			NoticeLabel.gameObject.SetActive(true);
		}

		// スクロールできるのは4人以上の時
		// それ以下はスクロールさせない
		if(targetMonsterIDs.Length >= enableScrollNumMin)
		{
			m_arrowSprite.gameObject.SetActive(true);
			m_viewSystem.ScrollView.GetComponent<UIScrollView>().enabled = true;
		}
		else
		{
			m_arrowSprite.gameObject.SetActive(false);
			m_viewSystem.ScrollView.GetComponent<UIScrollView>().enabled = false;
		}
	}

	/// <summary>
	/// Public so the play button can call it, and it reads adventhintdata again at click time.
	/// </summary>
	public void OnMovieBrowser()
	{
		AdventHintData adventData = masterDataManager.Instance.adventhintdata;
		if(adventData == null)
		{
			return;
		}

		Application.OpenURL(adventData.movieUrl);
	}
}
