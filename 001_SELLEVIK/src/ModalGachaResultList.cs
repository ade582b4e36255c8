/*
 * Shows the results of a multi-pull gacha as balls or boxes that fall into slots and open one
 * after another, then offers a retry button, a summary of soul and overflow items, and bonus item
 * popups. Initialize reads the pull count and gacha index, picks a retry strategy from the gacha's
 * category and price type, and builds one ListPartGachaResult per result. Each part calls back
 * through GoToNext or ModalHide to advance a shared animation index. When the index reaches the
 * pull count, OnFinish clears the saved progress and shows the retry button. The skip flags and
 * animation index are static, so they carry over between instances of this window.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

/// <summary>
/// Window for the result list; the retry logic lives in the nested strategy classes at the end, and
/// the blink cycle is driven from Update.
/// </summary>
public class ModalGachaResultList : UIWindow
{
	[SerializeField]
	private UILabel titl;

	[SerializeField]
	private List<GameObject> GachaResultPositionList;

	[SerializeField]
	private List<UnityEngine.Texture> gachaBallTopTextures;

	[SerializeField]
	private List<UnityEngine.Texture> gachaBallBottomTextures;

	[SerializeField]
	private List<UnityEngine.Texture> gachaBoxTopTextures;

	[SerializeField]
	private List<UnityEngine.Texture> gachaBoxRightTextures;

	[SerializeField]
	private List<UnityEngine.Texture> gachaBoxLeftTextures;

	[SerializeField]
	private GameObject closeBtn;
	[SerializeField]
	private GameObject openBtn;
	[SerializeField]
	private GameObject soulOverItemBtn;

	/// <summary>
	/// Indexed by (int)Retry.Type, so the order must follow PaymentType: Mana, Crystal, Item.
	/// PayIconList, PayWordList and PayCostList follow the same order.
	/// </summary>
	[SerializeField]
	private List<UISprite> GachaButtonList;

	[SerializeField]
	private List<GameObject> PayIconList;

	[SerializeField]
	private List<UILabel> PayWordList;

	[SerializeField]
	private List<UILabel> PayCostList;

	[SerializeField]
	private GameObject m_balloonObject;

	[SerializeField]
	private List<UILabel> m_balloonLabelList;

	[SerializeField]
	private GameObject m_balloonNormalSet;
	[SerializeField]
	private GameObject m_balloonIconSet;
	[SerializeField]
	private UITexture m_balloonIconTexture;

	public enum BallType
	{
		BallTop,
		BallBottom
	}

	/// <summary>
	/// Static, so a skip started with OnAllOpen still holds when the window is opened again to go
	/// on with the same results; result parts read it live through their IsSkip delegate.
	/// </summary>
	private static bool IsSkip;
	/// <summary>
	/// Null means no run is in progress; OnFinish sets it back to null and the AnimationIndex
	/// property then reads it as 0.
	/// </summary>
	private static int? _AnimationIndex;
	/// <summary>
	/// When true, the IsSkip delegate may refuse to skip some results; a first open reloads it from
	/// the master data and a resume turns it off.
	/// </summary>
	private static bool IsLimitedSkip = true;
	/// <summary>
	/// Number of results to reveal; the animation ends once AnimationIndex reaches it.
	/// </summary>
	private int PlayNum;
	/// <summary>
	/// Set while a retry, summary popup or hide is in progress, so repeated taps and Hide are
	/// ignored until a callback clears it.
	/// </summary>
	private bool IsBtnLock;
	private bool IsFinish;
	/// <summary>
	/// Row n holds the slot indexes for a draw of n+1 results, and entry i is the
	/// GachaResultPositionList slot for result i. With 2 results, row 1 {12, 13} puts result 0 in
	/// slot 12 and result 1 in slot 13. Draws of more than 10 results have no row and are skipped
	/// in SetUpResult.
	/// </summary>
	private List<List<int>> m_gachaIndexesList = new List<List<int>> {
		new List<int>(){1},
		new List<int>(){12, 13},
		new List<int>(){0, 1, 2},
		new List<int>(){0, 1, 2, 4},
		new List<int>(){0, 1, 2, 14, 15},
		new List<int>(){0, 1, 2, 3, 4, 5},
		new List<int>(){0, 1, 2, 3, 4, 5, 7},
		new List<int>(){0, 1, 2, 3, 4, 5, 16, 17},
		new List<int>(){0, 1, 2, 3, 4, 5, 6, 7, 8},
		new List<int>(){0, 1, 2, 3, 4, 5, 6, 7, 8, 10},
	};

	/// <summary>
	/// Parts in creation order, so the entry at AnimationIndex is the part to open next.
	/// </summary>
	private List<ListPartGachaResult> ResultList = new List<ListPartGachaResult>();
	private int GachaIndex;
	/// <summary>
	/// Back closes the window only once every result is shown.
	/// </summary>
	private bool IsUseOnBack;
	private IRetryStrategy Retry;
	/// <summary>
	/// Maps the gacha price type to a strategy constructor; CreateRetryStrategy checks the ticket
	/// category before this lookup, and price types missing here fall back to RetryNone.
	/// </summary>
	private static readonly IDictionary<GachaData.GachaPrice, Func<int, IRetryStrategy>> RetryFactoryDic = new Dictionary<GachaData.GachaPrice, Func<int, IRetryStrategy>>() {
		{ GachaData.GachaPrice.Mana, (int gachaIndex) => new RetryMana(gachaIndex) },
		{ GachaData.GachaPrice.Crystal, (int gachaIndex) => new RetryCrystal(gachaIndex) },
		{ GachaData.GachaPrice.Free, (int gachaIndex) => new RetryFree(gachaIndex) },
		{ GachaData.GachaPrice.Ticket, (int gachaIndex) => new RetryTicket(gachaIndex) },
	};

	/// <summary>
	/// Parts that take part in the soul blink cycle, filled once by SetUpBlinkList.
	/// </summary>
	private List<ListPartGachaResult> BlinkList;
	private List<AssetData> m_totalSoulOverItems;
	private bool IsBlink;
	/// <summary>
	/// Counts blink callbacks in the current round; Update starts the next round only after every
	/// listed part has reported.
	/// </summary>
	private int BlinkFinishCount;

	// ===========================================================================
	// プロパティ

	private UISprite GachaButton
	{
		// Throws if the list holds fewer entries than the enum value of Retry.Type; RetryNone
		// reports Item, which is index 2.
		get { return this.GachaButtonList[(int)Retry.Type]; }
	}

	private UILabel PayWord
	{
		get { return this.PayWordList[(int)Retry.Type]; }
	}

	private UILabel PayCost
	{
		get { return this.PayCostList[(int)Retry.Type]; }
	}

	private static int AnimationIndex
	{
		// An unset index reads as 0, so a fresh run starts with the first result.
		get { return _AnimationIndex ?? 0; }
		set { _AnimationIndex = value; }
	}

	private bool IsNoMoreAnimation
	{
		// Also true when PlayNum is 0, which makes Initialize finish at once.
		get { return AnimationIndex >= PlayNum; }
	}

	private List<GachaResult> GachaResultList
	{
		get { return masterDataManager.Instance.gachaData.m_gachaResultList; }
	}

	private int GachaOverviewType
	{
		// Picks the summary layout for ModalPrizeOverview: the weapon variant when the current
		// gacha has the weapon setting, otherwise the plain short total, including when the gacha
		// data or the index is missing.
		get
		{
			var type = ModalPrizeOverview.DISP_TYPE.SHORT_TOTAL;
			GachaData gachaData = masterDataManager.Instance.gachaData;
			if (gachaData != null && gachaData.gachaLists != null)
			{
				if (gachaData.gachaLists.ContainsKey(GachaIndex))
				{
					GachaList gachaData2 = gachaData.gachaLists[GachaIndex];
					if (gachaData2.IsSetting(GachaList.GachaSettings.IS_WEAPON_GACHA))
					{
						type = ModalPrizeOverview.DISP_TYPE.SHORT_TOTAL_WPN;
					}
				}
			}
			return (int)type;
		}
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		// Runs first so that m_data is filled before the keys below are read from it.
		base.Initialize(data, cb);

		IsUseOnBack = false;
		this.GachaIndex = UIUtil.GetData<int>(m_data, "GachaIndex", 0);
		this.PlayNum = UIUtil.GetData<int>(m_data, "playNum", 0);
		GachaList gachaList = UIUtil.GetData<GachaList>(this.m_data, "gachaList", null);
		bool IsFirstOpen = UIUtil.GetData<bool>(this.m_data, "IsFirstOpen", false);
		bool fromResume = UIUtil.GetData<bool>(this.m_data, "fromResume", false);

		// For the free categories the gacha to retry is swapped for a default gacha, and its price
		// is written into m_data so that SetUpGachaButton can later tell whether a paid retry
		// exists.
		if (gachaList != null)
		{
			GachaData.GachaCategory gachaCategory = gachaList.GachaType;
			bool pickupFlg = true;
			switch (gachaCategory)
			{
				case GachaData.GachaCategory.NormalFree:
					this.GachaIndex = masterDataManager.Instance.gachaData.GetDefaultIndex(GachaData.GachaCategory.Nomal, true);
					break;

				case GachaData.GachaCategory.AnniversaryFree:
					int specialFreeIndex = masterDataManager.Instance.gachaData.GetDefaultIndexByThemeId(gachaList.Overwrite);
					// A non-positive index counts as no match; the GachaIndex already read from
					// the data is then kept and no price is stored.
					if (specialFreeIndex > 0)
					{
						this.GachaIndex = specialFreeIndex;
						TutorialManager.Instance.SetGachaSubStatus();
					}
					else
					{
						pickupFlg = false;
					}
					break;

				default:
					pickupFlg = false;
					break;
			}

			if (pickupFlg && (0 <= this.GachaIndex) && masterDataManager.Instance.gachaData.gachaLists.ContainsKey(this.GachaIndex))
			{
				this.m_data["Price"] = masterDataManager.Instance.gachaData.gachaLists[this.GachaIndex].Price;
			}
		}

		// Built after any redirect above, so the retry targets the redirected gacha.
		this.Retry = this.CreateRetryStrategy(this.GachaIndex);

		// A first open starts the run over; a later open that is not a resume grays the open
		// button for the configured tap time; a resume marks every result as shown and skips the
		// animation.
		if (IsFirstOpen)
		{
			ModalGachaResultList.AnimationIndex = 0;
			IsSkip = false;
			IsLimitedSkip = masterDataManager.Instance.gachaData.GachaSkipLimitEnable;
		}
		else if (!fromResume)
		{
			StartCoroutine(this.OpenButtonLimit(masterDataManager.Instance.gachaData.GachaTapTimeList));
		}
		if (fromResume)
		{
			ModalGachaResultList.AnimationIndex = this.PlayNum;
			IsSkip = true;
			IsLimitedSkip = false;
		}

		// Must run before the finish check, because OnFinish sets up the retry button and starts
		// the blink cycle over the parts created here.
		this.SetUpAll();

		if (this.IsNoMoreAnimation)
		{
			this.OnFinish();
		}
		Singleton<ChatManager>.Instance.ShowOverlayChat(null, null);
	}

	private IEnumerator OpenButtonLimit(float LimitTime)
	{
		// Only the look changes; the button is not disabled while gray.
		UIUtil.SetGray(this.openBtn, true);
		yield return new WaitForSeconds(LimitTime);
		UIUtil.SetGray(this.openBtn, false);
		yield break;
	}

	public override void OnBack()
	{
		if (IsUseOnBack)
		{
			base.OnBack();
		}
	}

	public override void Hide()
	{
		// Keeps the window open while a retry or popup is running; the return flag tells the
		// caller to go back to the monster top.
		if (this.IsBtnLock)
			return;

		AddToReturnData("ReturnToMonsterTop", true);
		Singleton<ChatManager>.Instance.HideOverlayChat();
		base.Hide();
	}

	// ===========================================================================
	// 内部関数

	private void SetUpAll()
	{
		this.SetUpTitle();
		this.SetUpRetryButton();
		this.SetUpResultList();
		this.SetUpOpenButton();
	}

	/// <summary>
	/// タイトルの設定
	/// </summary>
	private void SetUpTitle()
	{
		// The localized format takes the pull count as {0}.
		titl.text = string.Format(UIManager.LocalizeKey("10REN_GACHA_RESULT"), this.PlayNum);
	}

	/// <summary>
	/// リトライボタンの設定
	/// </summary>
	private void SetUpRetryButton()
	{
		// 非表示
		foreach (UISprite GachaButton in this.GachaButtonList)
		{
			if (GachaButton == null)
				continue;

			if (GachaButton.gameObject.activeSelf)
				GachaButton.gameObject.SetActive(false);
		}

		// ガチャ吹き出し
		string GachaDescription = null;
		//ガチャ吹き出し表示対象データ
		if (masterDataManager.Instance.gachaData.gachaLists.ContainsKey(this.GachaIndex) &&
			masterDataManager.Instance.gachaData.gachaLists[this.GachaIndex].IsSetting(GachaList.GachaSettings.IS_STEPUP_GACHA))
		{
			GachaDescription = masterDataManager.Instance.gachaData.gachaLists[this.GachaIndex].GachaDescription;
		}
		if (GachaDescription != null && GachaDescription.Length > 0)
		{
			this.m_balloonObject.SetActive(true);
			foreach (UILabel balloonDescription in this.m_balloonLabelList)
			{
				if (balloonDescription == null)
					continue;

				balloonDescription.text = GachaDescription;
			}
		}
		else
		{
			this.m_balloonObject.SetActive(false);
		}

		// Chooses between the plain balloon and the icon balloon; the icon texture is loaded only
		// the first time, while it is still empty.
		if (masterDataManager.Instance.gachaData.GetGachaWidgetBalloonIcon(this.GachaIndex) == GachaData.GachaWidgetBalloonIcon.None)
		{
			this.m_balloonNormalSet.SetActive(true);
			this.m_balloonIconSet.SetActive(false);
		}
		else
		{
			this.m_balloonIconSet.SetActive(true);
			this.m_balloonNormalSet.SetActive(false);
			if (m_balloonIconTexture.mainTexture == null)
			{
				AssetManager.SetGeneralIcon("CMIcon_001", this.m_balloonIconTexture);
			}
		}

	}

	private void SetUpResultList()
	{
		// A fresh run drops every ball into place; a window reopened partway rebuilds the parts at
		// once, each result before AnimationIndex revealed and the rest hidden. With
		// AnimationIndex 3, results 0 to 2 are revealed and 3 onward stay hidden.
		if (ModalGachaResultList.AnimationIndex == 0 && !this.IsFinish)
		{
			StartCoroutine(this.SetUpFallBall());
			//アニメーション開始時に回す
		}
		else
		{
			for (int i = 0; i < this.GachaResultList.Count && i < this.GachaResultPositionList.Count; i++)
			{
				ListPartGachaResult.Status status = ModalGachaResultList.AnimationIndex <= i ? ListPartGachaResult.Status.Hide : ListPartGachaResult.Status.Revealed;
				//アニメーション中の対象のアイテム以降はHide
				if (this.IsFinish)
				{
					status = ListPartGachaResult.Status.Revealed;
				}
				this.SetUpResult(i, status);
			}
			// Opens the ball at the current index after the delay; it does nothing once finished.
			StartCoroutine(this.SetUpBallOpen());
		}
	}

	private IEnumerator SetUpFallBall()
	{
		int i = 0;
		while (i < this.GachaResultList.Count && i < this.GachaResultPositionList.Count)
		{
			// One part is created per frame, so the balls fall in a staggered order.
			this.SetUpResult(i, ListPartGachaResult.Status.FallBall);
			yield return 0;
			i++;
		}

		StartCoroutine(this.SetUpBallOpen());
	}

	private IEnumerator SetUpBallOpen()
	{
		if (this.IsFinish)
		{
			yield break;
		}
		yield return new WaitForSeconds(masterDataManager.Instance.gachaData.GachaTapTimeAnim);
		// Guards against an index past the parts that were actually created, which can happen when
		// SetUpResult skipped some.
		if (this.ResultList.Count > ModalGachaResultList.AnimationIndex)
		{
			this.ResultList[ModalGachaResultList.AnimationIndex].BallOpen();
		}

	}

	/// <summary>
	/// Creates one result part at the slot chosen by m_gachaIndexesList and hands it delegates for
	/// skip state, finish state, textures and the two advance callbacks.
	/// </summary>
	private void SetUpResult(int index, ListPartGachaResult.Status status)
	{
		// nullチェック
		if (null == this.m_gachaIndexesList)
			return;

		// 越境チェック
		if ((this.GachaResultList.Count - 1 >= this.m_gachaIndexesList.Count) || (index >= this.m_gachaIndexesList[this.GachaResultList.Count - 1].Count) || this.m_gachaIndexesList[this.GachaResultList.Count - 1][index] >= this.GachaResultPositionList.Count)
			return;

		// パネルの親
		GameObject gachaResultPosition = this.GachaResultPositionList[this.m_gachaIndexesList[this.GachaResultList.Count - 1][index]];
		GachaResult gachaResult = this.GachaResultList[index];

		// パネルオブジェクトの生成
		Dictionary<string, object> data = new Dictionary<string, object>() {
			{ "index", index },
			{ "result", gachaResult },
			{ "status", status },

			// スキップ中判定・強制スキップ判定
			{ "IsSkip", new Func<int, bool, bool, bool>((rare, isNew, isSetResult) => {
				// With limited skip on, a result whose rare value is at least GachaTapLimitRare
				// and that is new or a set result always returns false, so it plays even while
				// skipping; all other results follow IsSkip.
				if (ModalGachaResultList.IsLimitedSkip) {
					if (rare < masterDataManager.Instance.gachaData.GachaTapLimitRare)
						return ModalGachaResultList.IsSkip ? true : false;

					if (!isNew && !isSetResult)
						return ModalGachaResultList.IsSkip ? true : false;
					return false;
				} else {
					return ModalGachaResultList.IsSkip ? true: false;
				}
			})},

			// 終了中判定
			{ "IsFinish", new Func<bool>(() => {
				return this.IsFinish ? true : false;
			})},

			// 各種情報
			{ "GetGachaTextureTop", new Func<GachaBallType, Texture>((type) => {return gachaBallTopTextures[(int)type];})},
			{ "GetGachaTextureBottom", new Func<GachaBallType, Texture>((type) => {return gachaBallBottomTextures[(int)type];})},
			{ "GetGachaBoxTextureTop", new Func<GachaBallType, Texture>((type) => {return gachaBoxTopTextures[(int)type];})},
			{ "GetGachaBoxTextureRight", new Func<GachaBallType, Texture>((type) => {return gachaBoxRightTextures[(int)type];})},
			{ "GetGachaBoxTextureLeft", new Func<GachaBallType, Texture>((type) => {return gachaBoxLeftTextures[(int)type];})},

			// 終了トリガー
			{ "GoToNext", new Action(this.NextAnimation) },
			{ "ModalHide", new Action<Dictionary<string, object>>(this.ModalHide) },
		};
		UIBase ui = UIManager.LoadCommonWidget("ListPartGachaResult", data, gachaResultPosition.transform);
		// The cast throws if the loaded widget is not a ListPartGachaResult.
		this.ResultList.Add((ListPartGachaResult)ui);
	}

	private void SetUpOpenButton()
	{
		// While skipping there is nothing to open by hand, so the open-all button is hidden.
		this.openBtn.SetActive(!IsSkip);
		this.m_totalSoulOverItems = null;
		this.soulOverItemBtn.SetActive(false);//一応
	}

	/// <summary>
	/// ガチャボタンの設定
	/// </summary>
	private void SetUpGachaButton()
	{
		// A missing or zero price hides the retry button; only the free-category redirect in
		// Initialize stores this key.
		int price = this.m_data.ContainsKey("Price") ? (int)this.m_data["Price"] : 0;
		if (price == 0)
		{
			this.GachaButton.gameObject.SetActive(false);
			return;
		}
		if (!this.Retry.IsDisplayGachaButton)
		{
			this.GachaButton.gameObject.SetActive(false);
			return;
		}

		this.GachaButton.gameObject.SetActive(true);
		this.GachaButton.spriteName = this.Retry.GachaButtonSpriteName;

		// Only the icon matching the payment type is shown. Index 2 is PaymentType.Item, whose
		// icon texture is loaded from the gacha's price type.
		for (int n = 0; n < this.PayIconList.Count; n++)
		{
			GameObject payIcon = PayIconList[n];
			int curIndex = (int)Retry.Type;
			if (n == curIndex)
			{
				payIcon.SetActive(true);
				if (n == 2)
				{
					UITexture texture = payIcon.GetComponent<UITexture>();
					if (texture != null)
					{
						AssetManager.SetItemTexture(masterDataManager.Instance.gachaData.gachaLists[GachaIndex].PriceType, texture);
					}
				}
			}
			else
			{
				payIcon.SetActive(false);
			}
		}
		// The fallback text is used when the localize key is missing; {0} gets the retry pull
		// count.
		this.PayWord.text = UIUtil.Format(UIManager.LocalizeKey("GACHA_RESULT_X_REN_AGAINTEXT", "もう一度\n{0}連召喚\nする"), this.Retry.GachaCount);
		this.PayCost.text = this.Retry.GachaCostLabel;
		// The cost label is recolored when the current price is below the original price.
		if (masterDataManager.Instance.gachaData.gachaLists[GachaIndex].Price < masterDataManager.Instance.gachaData.gachaLists[GachaIndex].OriginalPrice)
		{
			this.PayCost.color = new Color(0.58f, 0.9f, 0, 1);
		}
	}

	// ===========================================================================
	// コールバック関数

	/// <summary>
	/// 全開けボタン
	/// </summary>
	public void OnAllOpen()
	{
		// Parts pick the flag up through their IsSkip delegate, so the results still to open play
		// through quickly.
		ModalGachaResultList.IsSkip = true;
		this.openBtn.SetActive(false);
	}

	/// <summary>
	/// 魂とオーバーアイテムまとめ
	/// </summary>
	public void OnSoulOverItemBtn()
	{
		if (this.IsBtnLock)
		{
			return;
		}
		this.IsBtnLock = true;
		// The summary is opened only after CheckSoulOverItems found items; with none, the lock is
		// released at once.
		if (this.m_totalSoulOverItems != null)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("DataList", this.m_totalSoulOverItems);
			data.Add("DispType", (ModalPrizeOverview.DISP_TYPE)this.GachaOverviewType);
			UIManager.ShowModalNoBgmFade("ModalPrizeOverview", data, delegate (Dictionary<string, object> x)
			{
				this.IsBtnLock = false;
			}, false);
		}
		else
		{
			this.IsBtnLock = false;
		}
	}
	/// <summary>
	/// ガチャ結果表示終了時の処理
	/// </summary>
	private void OnFinish()
	{
		// Clears the static run state so the next first open or resume starts clean, and deletes
		// the saved result files so the run is not resumed again.
		ModalGachaResultList.IsSkip = false;
		this.IsFinish = true;
		ModalGachaResultList._AnimationIndex = null;
		this.PlayNum = 0;
		LocalQuestMgr.DeleteOtherDataFile();
		LocalQuestMgr.DeleteFileByName("GachaResult");
		// Runs after IsFinish is set and before back is allowed, so the retry button and the back
		// key become usable together.
		this.SetUpGachaButton();
		this.openBtn.SetActive(false);
		this.IsUseOnBack = true;
		StartCoroutine(BlinkSoulAbility());
		// Bonus popups go first and CheckSoulOverItems runs after the last one closes; without
		// bonuses it runs right away.
		if (masterDataManager.Instance.gachaData.m_gachaBonusList.Count > 0)
		{
			//WaitGetItemOpen内でCheckSoulOverItems呼ぶ
			StartCoroutine(this.WaitGetItemOpen(0.1f));
		}
		else
		{
			CheckSoulOverItems();
		}
	}
	private IEnumerator EnableCloseButtonDelay(float seconds)
	{
		yield return new WaitForSeconds(seconds);
		this.closeBtn.SetActive(true);
		yield break;
	}
	private void CheckSoulOverItems()
	{
		// Cleared first so the summary button reflects only the current totals; the close button
		// then appears after the configured delay either way.
		this.m_totalSoulOverItems = null;
		var allRows =  masterDataManager.Instance.gachaData.GetTotalSoulOverItems();
		if (allRows != null && allRows.Count > 0)
		{
			this.m_totalSoulOverItems = allRows;
			this.soulOverItemBtn.SetActive(true);
		}
		StartCoroutine(EnableCloseButtonDelay(masterDataManager.Instance.gachaCloseDelaySec));
	}

	/// <summary>
	/// 魂の点滅コルーチン
	/// </summary>
	private IEnumerator BlinkSoulAbility()
	{
		// resultlistの生成が完了するまで待つ
		while (this.ResultList.Count == 0)
		{
			yield return 0;
		}
		this.SetUpBlinkList();
	}

	/// <summary>
	/// 魂の点滅リストの設定
	/// </summary>
	private void SetUpBlinkList()
	{
		this.BlinkList = new List<ListPartGachaResult>();
		foreach (ListPartGachaResult Result in this.ResultList)
		{
			// Parts with no blink status are left out, and the included parts all start in the
			// SoulFirst state.
			if (Result.CurrentBlinkStatus == ListPartGachaResult.BlinkStatus.None)
				continue;
			Result.CurrentBlinkStatus = ListPartGachaResult.BlinkStatus.SoulFirst;
			this.BlinkList.Add(Result);
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
		// Nothing blinks until the blink list is built and non-empty.
		if (this.BlinkList == null || this.BlinkList.Count == 0)
			return;
		// A new round starts only after every part in the list has called back, so all listed
		// parts blink in step.
		if (this.IsBlink && this.BlinkFinishCount < this.BlinkList.Count)
			return;

		this.IsBlink = true;
		this.BlinkFinishCount = 0;
		// All parts play the status taken from the first entry, which keeps them in the same
		// phase.
		ListPartGachaResult.BlinkStatus curstatus = this.BlinkList[0].CurrentBlinkStatus;
		foreach (ListPartGachaResult Result in this.BlinkList)
		{
			Result.Blink(curstatus, () => {
				this.BlinkFinishCount++;
			});
		}
	}

	/// <summary>
	/// ガチャ再実行ボタン
	/// </summary>
	public void OnPressGacha()
	{
		if (this.IsBtnLock)
		{
			return;
		}
		this.IsBtnLock = true;
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK, false, false, 3);
		// Execute invokes its first delegate when its confirm popup, message or shop closes, so
		// the lock is released then.
		Action error = () => {
			this.IsBtnLock = false;
		};
		Action next = () => {
			UIManager.ChangeScreen("ScreenGachaTop");
		};
		// A sufficient balance leads to a confirm popup, and too little leads to the shop prompt
		// of the strategy.
		this.Retry.Execute(error, next);
	}

	/// <summary>
	/// アイテム取得から演出を行う
	/// </summary>
	private IEnumerator WaitGetItemOpen(float _wait)
	{
		yield return new WaitForSeconds(_wait);
		int finishCount = 0;
		// Copied up front because the bonus list is cleared at the end of this method, before any
		// popup closes, so the close callbacks compare against this copy.
		int bonusCount = masterDataManager.Instance.gachaData.m_gachaBonusList.Count;
		for (int n = 0; n < masterDataManager.Instance.gachaData.m_gachaBonusList.Count; n++)
		{
			GachaBonus bonus = masterDataManager.Instance.gachaData.m_gachaBonusList[n];
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("fromGachaResult", true);
			UIBase modal = UIManager.ShowModalNoBgmFade("ModalStageClearItemGet", param, delegate ( Dictionary<string, object> x)
			{
				// An exchange type above zero opens the trade popup first, and that bonus counts
				// as done only when the trade popup closes.
				int exchangeTrade = UIUtil.GetData<int>(x, "exchangeType", -1);
				if (exchangeTrade > 0)
				{
					//アイテム処理を行う
					Dictionary<string, object> dic = new Dictionary<string, object>();
					dic.Add("Type", exchangeTrade);
					UIManager.ShowModal("PopupTrade", dic, delegate ( Dictionary<string, object> cb)
					{
						finishCount++;
						// The last bonus to close triggers the soul and overflow check, whatever
						// order the popups close in.
						if (finishCount >= bonusCount)
						{
							//ボーナスアイテムポップアップ後にOBアイテムチェック
							CheckSoulOverItems();
						}
					}, false);
				}
				else
				{
					finishCount++;
					if (finishCount >= bonusCount)
					{
						//ボーナスアイテムポップアップ後にOBアイテムチェック
						CheckSoulOverItems();
					}
				}
			}, false);
			//ダミードロップデータ作ってそのままModalStageClearItemGetに投げる
			DropItem.DROPTYPE drop = DropItem.ConvertAssetCategoryToDropType((int)bonus.m_assetData.AssetCategoryId);
			ItemTable.ItemData item = MasterDataAssets.GetItemData(bonus.m_assetData.AssetValue);
			string name = item.Name + "×" + bonus.m_assetData.AssetNum;
			DropItem dropItem = new DropItem(drop, bonus.m_assetData.AssetValue, name, DropItem.ITEM_STATE.NONE, 0);
			dropItem.Num = bonus.m_assetData.AssetNum;
			modal.gameObject.GetComponent<ModalStageClearItemGet>().InitDropItem(dropItem);
		}
		masterDataManager.Instance.gachaData.m_gachaBonusList.Clear();
	}

	// ===========================================================================

	/// <summary>
	/// 次のアニメーションを再生する
	/// </summary>
	private void NextAnimation()
	{
		// Moves to the next result; past the last one it finishes, otherwise the next part opens
		// its ball.
		ModalGachaResultList.AnimationIndex += 1;
		if (this.IsNoMoreAnimation)
		{
			this.OnFinish();
		}
		else
		{
			// Throws when the index is past the created parts, which can happen when SetUpResult
			// skipped results.
			this.ResultList[ModalGachaResultList.AnimationIndex].BallOpen();
		}
	}

	/// <summary>
	/// 次のアニメーションの表示をする
	/// </summary>
	/// <param name="data"></param>
	private void ModalHide(Dictionary<string, object> data)
	{
		// The index moves on first, so the stored progress already points past this result when
		// the window is hidden and opened again.
		ModalGachaResultList.AnimationIndex++;
		// Null data means no reveal is pending, so the run finishes here; otherwise the entries
		// are passed up to the caller, and each of the five keys must be present or the indexer
		// throws.
		if (data == null)
		{
			this.OnFinish();
		}
		else
		{
			this.AddToReturnData("GachaResult", data["GachaResult"]);
			this.AddToReturnData("AddSoul", data["AddSoul"]);
			this.AddToReturnData("MaxSoul", data["MaxSoul"]);
			this.AddToReturnData("FixedFlag", data["FixedFlag"]);
			this.AddToReturnData("AnimType", data["AnimType"]);
			this.Hide();
		}
	}
	#region retryer
	/// <summary>
	/// The order matters: the values index GachaButtonList, PayIconList, PayWordList and
	/// PayCostList.
	/// </summary>
	private enum PaymentType
	{
		Mana,
		Crystal,
		Item
	}

	/// <summary>
	/// The ticket category wins over the price type; missing gacha data or an unknown index or
	/// price type gives RetryNone, which shows no button.
	/// </summary>
	private IRetryStrategy CreateRetryStrategy(int gachaIndex)
	{
		GachaData gachaData = masterDataManager.Instance.gachaData;
		if ((null == gachaData) || (null == gachaData.gachaLists) || !(gachaData.gachaLists.ContainsKey(gachaIndex))) {
			return new RetryNone();
		}
		GachaList gachaList = gachaData.gachaLists[gachaIndex];
		if (GachaData.GachaCategory.Ticket == gachaList.GachaType)
		{
			return new RetryTicket(gachaIndex);
		}
		GachaData.GachaPrice priceType = (GachaData.GachaPrice)gachaList.PriceType;
		if (!RetryFactoryDic.ContainsKey(priceType))
			return new RetryNone();
		return RetryFactoryDic[priceType](gachaIndex);
	}

	private interface IRetryStrategy
	{
		PaymentType Type { get; }
		bool IsDisplayGachaButton { get; }
		string GachaButtonSpriteName { get; }
		string GachaCount { get; }
		string GachaCostLabel { get; }
		void Execute(Action callback, Action errorCallback);
	}

	private abstract class AbstractRetryStrategy : IRetryStrategy
	{
		/// <summary>
		/// Throws if the index is not in gachaLists; CreateRetryStrategy checks for that before
		/// creating any subclass.
		/// </summary>
		public AbstractRetryStrategy(int gachaIndex)
		{
			this.GachaIndex = gachaIndex;
			this.TargetGachaList = masterDataManager.Instance.gachaData.gachaLists[this.GachaIndex];
		}
		protected int GachaIndex
		{
			get; private set;
		}
		protected GachaList TargetGachaList { get; private set; }
		public string GachaCount {
			// Formatted with group separators, for use in the retry text and the cost label.
			get { return this.GachaPlayCount.ToString("n0"); }
		}
		public string GachaCostLabel {
			get { return this.GachaCost.ToString("n0"); }
		}
		protected bool CanGachaRetry {
			// True when the balance covers the clamped pull count, which can be more than the
			// balance allows when the minimum is raised.
			get { return this.GachaPlayableCount >= this.GachaPlayCount;}
		}
		protected virtual int GachaPlayableCount {
			// A zero price means the maximum is always playable; otherwise this is the balance
			// divided by the price, rounded down.
			get { return this.GachaPrice == 0 ? this.GachaRollMax : this.HavingCost / this.GachaPrice; }
		}
		protected int GachaPlayCount
		{
			// The affordable count clamped into the range from roll minimum to roll maximum. With
			// both at 10, price 300 and balance 5000, 16 is clamped to 10 for a cost of 3000; with
			// balance 1000, 3 is raised to 10, so CanGachaRetry is false and Execute opens the
			// shop.
			get
			{
				if (this.GachaPlayableCount < this.GachaRollMin)
				{
					return this.GachaRollMin;
				}
				else if (this.GachaPlayableCount > this.GachaRollMax)
				{
					return this.GachaRollMax;
				}
				else
				{
					return this.GachaPlayableCount;
				}
			}
		}
		protected int GachaPrice
		{
			get
			{
				return this.TargetGachaList.Price;
			}
		}
		protected int GachaCost
		{
			get
			{
				return this.GachaPrice * this.GachaPlayCount;
			}
		}

		int? _GachaRollMax;
		/// <summary>
		/// Cached after the first successful lookup; mini free gachas read their own constant. If
		/// the constant is missing, 10 is returned and the lookup is tried again on the next read.
		/// </summary>
		private int GachaRollMax {
			get {
				if (null == this._GachaRollMax) {
					ConstantNumberTable.ConstantNumberData constantNumberData = null;

					if (GachaData.GachaCategory.MiniFree == this.TargetGachaList.GachaType) {
						constantNumberData = MasterDataAssets.GetConstantNumber("MINI_GACHA_ROLL_MAX");
					} else {
						constantNumberData = MasterDataAssets.GetConstantNumber("GACHA_ROLL_MAX");
					}
					if (null != constantNumberData) {
						this._GachaRollMax = constantNumberData.Value;
					}
				}
				return this._GachaRollMax ?? 10;
			}
		}

		int? _GachaRollMin;
		/// <summary>
		/// Same caching and fallback to 10 as GachaRollMax, using the minimum constants.
		/// </summary>
		private int GachaRollMin {
			get {
				if (null == this._GachaRollMin) {
					ConstantNumberTable.ConstantNumberData constantNumberData = null;

					if (GachaData.GachaCategory.MiniFree == this.TargetGachaList.GachaType) {
						constantNumberData = MasterDataAssets.GetConstantNumber("MINI_GACHA_ROLL_MIN");
					} else {
						constantNumberData = MasterDataAssets.GetConstantNumber("GACHA_ROLL_MIN");
					}
					if (null != constantNumberData) {
						this._GachaRollMin = constantNumberData.Value;
					}
				}
				return this._GachaRollMin ?? 10;
			}
		}
		WindowIndicator indicator;


		public abstract PaymentType Type { get; }
		public abstract bool IsDisplayGachaButton { get; }
		public abstract string GachaButtonSpriteName { get; }
		protected abstract int HavingCost { get; }

		/// <summary>
		/// Enough balance shows the ticket confirm for ticket gachas or the gacha confirm for
		/// others; otherwise the subclass's OpenShop runs, which by default just invokes the
		/// callback.
		/// </summary>
		public void Execute(Action callback, Action errorCallback)
		{
			if (CanGachaRetry)
			{
				this.indicator = UIManager.ShowCommonWindow("WindowIndicator", null) as WindowIndicator;
				if (TutorialManager.Instance.IsTutorial)
				{
					TutorialManager.Instance.Sequence = TutorialManager._SEQ_TUTORIAL._SEQ_GACHA_4;
					TutorialManager.Instance.StopIdle();
				}

				// チケットのときは確認へ
				if (GachaData.GachaCategory.Ticket == this.TargetGachaList.GachaType) {
					Dictionary<string, object> data = new Dictionary<string, object>();
					List<WorldStageRequirementItem> itemList = new List<WorldStageRequirementItem>();
					// The required item count is the price times the clamped pull count.
					itemList.Add(new WorldStageRequirementItem(1, WorldStageRequirementItem.WORLD_STAGE_CONDITION.HAVE_ITEM, this.TargetGachaList.PriceType, this.TargetGachaList.Price * this.GachaPlayCount, 0));
					data.Add("UseItemList", itemList);
					data.Add("Title", this.TargetGachaList.GachaName);
					data.Add("UseItemName", true);
					string msg = UIManager.LocalizeKey("GACHA_POPUPMESSAGE");
					msg = string.Format(msg, this.TargetGachaList.MinRare, this.TargetGachaList.MaxRare, this.GachaPlayCount);
					msg = msg.Replace("\n", string.Empty);
					data.Add("TitleSub", msg);
					data.Add("s_GachaId", this.GachaIndex);
					data.Add("playNum", this.GachaPlayCount);
					UIManager.ShowModal("PopupUseTicketConfirm", data, delegate (Dictionary<string, object> cb)
					{
						callback();
					}, false);
				}
				else {
					Dictionary<string, object> data = new Dictionary<string, object>();
					data.Add("s_GachaId", this.GachaIndex);
					// Combined delegate, so invoking it runs callback and then errorCallback.
					data.Add("ErrorCB", callback + errorCallback);
					data.Add("playNum", this.GachaPlayCount);
					data.Add("isFree", false);
					data.Add("screenForceChange", true);
					data.Add("archiveTitle", this.TargetGachaList.ArchiveTitle);
					// The gold card flag is added only for a retry of exactly 10 pulls with a gold
					// card active for this gacha theme.
					if (10 == this.GachaPlayCount)
					{
						int themaID = this.TargetGachaList.GachaThemeId;
						UserBonusItem goldCard = masterDataManager.Instance.userEtcData.GetBonusItem(UserBonusItem.BONUS_ITEM.GOLD_CARD);
						if (goldCard != null && goldCard.isActiveGacha(themaID))
						{
							data.Add("goldCard", true);
						}
					}
					UIManager.ShowModal("PopupGachaConfirm", data, delegate (Dictionary<string, object> x)
					{
						callback();
					}, false);
				}
			}
			else
			{
				this.OpenShop(callback);
			}
		}

		protected virtual void OpenShop(Action callback)
		{
			callback();
		}
	}
	private class RetryMana : AbstractRetryStrategy
	{
		public RetryMana(int gachaIndex) : base(gachaIndex) { }
		public override PaymentType Type {
			get { return PaymentType.Mana; }
		}
		public override bool IsDisplayGachaButton {
			// Only a non-zero price shows the retry button.
			get { return this.GachaPrice != 0; }
		}
		protected override int HavingCost
		{
			get
			{
				return masterDataManager.Instance.userDataInfo.Gamemoney;
			}
		}

		public override string GachaButtonSpriteName {
			get {
				// Normal and normal free gachas use their own button sprite; other mana gachas use
				// the general one.
				if (masterDataManager.Instance.gachaData.gachaLists[GachaIndex].GachaType == GachaData.GachaCategory.Nomal ||
				    masterDataManager.Instance.gachaData.gachaLists[GachaIndex].GachaType == GachaData.GachaCategory.NormalFree)
				{
					return "Button_bg_summon_n";
				}
				return "Button_bg_summon";
			}
		}
		protected override void OpenShop(Action callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("Title", UIManager.LocalizeKey("REQUIRE_MANA_TITLE"));
			data.Add("Message", UIManager.LocalizeKey("QUEST_ITEM_EMPTY_GOTO_SHOP"));
			data.Add("Layout", ModalMessage.Layout.TWO_BUTTON);
			// A success response opens the mana shop with the cost of the clamped pull count as
			// the amount needed; any other response just calls back.
			UIManager.ShowModal("ModalMessage", data, delegate(Dictionary<string, object> x)
			{
				if (x.ContainsKey("Response") && (string)x["Response"] == "success")
				{
					int payment = this.GachaCost;
					ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.MANASHOP, false, callback, callback, null, false, false, ShopManager.FromWhrere.NONE, payment);
				}
				else
				{
					callback();
				}
			}, false);
		}
	}
	private class RetryCrystal : AbstractRetryStrategy
	{
		public RetryCrystal(int gachaIndex) : base(gachaIndex) { }
		public override PaymentType Type
		{
			get { return PaymentType.Crystal; }
		}
		public override bool IsDisplayGachaButton {
			get { return this.GachaPrice != 0; }
		}
		protected override int HavingCost
		{
			get
			{
				return masterDataManager.Instance.userDataInfo.StarPiece;
			}
		}
		public override string GachaButtonSpriteName {
			get {
				return "btn_round_blue";
			}
		}
		protected override void OpenShop(Action callback)
		{
			Dictionary<string, object> data = new Dictionary<string, object>();
			data.Add("Title", UIManager.LocalizeKey("ERROR_CRYSTAL"));
			data.Add("Message", UIManager.LocalizeKey("QUEST_ITEM_EMPTY_GOTO_SHOP"));
			data.Add("Layout", ModalMessage.Layout.TWO_BUTTON);
			// Same flow as the mana shop prompt, opening the crystal shop instead.
			UIManager.ShowModal("ModalMessage", data, delegate(Dictionary<string, object> x)
			{
				if (x.ContainsKey("Response") && (string)x["Response"] == "success")
				{
					int payment = this.GachaCost;
					ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.CRYSTALSHOP, false, callback, callback, null, false, false, ShopManager.FromWhrere.NONE, payment);
				}
				else
				{
					callback();
				}
			}, false);
		}
	}
	/// <summary>
	/// Free gachas get no retry: the index is ignored and every member behaves as RetryNone.
	/// </summary>
	private class RetryFree : RetryNone
	{
		public RetryFree(int gachaIndex) { }
	}
	private class RetryTicket : AbstractRetryStrategy
	{
		public RetryTicket(int gachaIndex) : base(gachaIndex) { }
		public override PaymentType Type
		{
			get { return PaymentType.Item; }
		}
		public override bool IsDisplayGachaButton {
			get {
				// This price type never shows the button; for the others the button appears only
				// when the current item count covers the pull count.
				if (TargetGachaList.PriceType == 62)
					return false;

				return this.CanGachaRetry;
			}
		}
		protected override int HavingCost
		{
			get
			{
				return masterDataManager.Instance.userDataInfo.GetItemCount(this.TargetGachaList.PriceType);
			}
		}
		public override string GachaButtonSpriteName {
			get {
				return "Button_bg";
			}
		}
	}
	/// <summary>
	/// Used when no retry is possible: the button stays hidden, the labels are empty, and Execute
	/// just invokes the first callback.
	/// </summary>
	private class RetryNone : IRetryStrategy
	{
		public RetryNone() { }
		public bool IsDisplayGachaButton {
			get {
				return false;
			}
		}
		public PaymentType Type
		{
			// Item is index 2, so the button, word and cost lists need at least three entries even
			// when no retry is shown.
			get { return PaymentType.Item; }
		}
		public string GachaButtonSpriteName {
			get { return string.Empty; }
		}
		public string GachaCount {
			get { return string.Empty; }
		}
		public string GachaCostLabel {
			get { return string.Empty; }
		}
		public void Execute(Action callback, Action errorCallback)
		{
			callback();
		}
	}
	#endregion retryer
	#region logger
	/// <summary>
	/// Calls to this method are left out of the build unless the DEBUG_GACHA_RESULT_LIST symbol is
	/// defined.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG_GACHA_RESULT_LIST")]
	private void _DebugLog(object message)
	{
		Debug.Log("<color=lime>[GACHARLIST]" + message + "</color>");
	}
	#endregion logger
}
