/*
 * Drives the sliding championship top panel. Initialization loads the three round backgrounds,
 * writes the next semifinal and final dates, shows the league's decorations, picks the slide
 * button sprite and disables the semifinal button on final days. The slide button runs the
 * EnterSubScreen or LeaveSubScreen coroutine, and IsDisplay changes only in that animation's
 * callback. NEW badges read a per-round prefs flag, which the tournament popups set to 1 when they
 * close. Every tap handler shares m_Screen.IsButtonPressed and releases it in its callback.
 */
using UnityEngine;
using System.Collections.Generic;
using static PvPInfomation;

public class ChampionshipSubScreenSlide : ChampionshipSubScreenBase
{
	[Header("For Control")]
	[SerializeField] private UIPanel BasePanel = null;
	[SerializeField] public GameObject SlideButton = null;
	/// <summary>
	/// When this is null, SwitchObject falls back to this component's own GameObject.
	/// </summary>
	[SerializeField] private GameObject ParentObject = null;
	[SerializeField] private UITexture QualifyingBg = null;
	[SerializeField] private UITexture SemifinalBg = null;
	[SerializeField] private UITexture FinalBg = null;
	[SerializeField] private UILabel SemifinalNextDateLabel = null;
	[SerializeField] private GameObject SemifinalButton = null;
	[SerializeField] private UILabel FinalNextDateLabel = null;
	[SerializeField] private GameObject FinalButton = null;
	[SerializeField] private List<GameObject> DecorationListRookie = null;
	[SerializeField] private List<GameObject> DecorationListVeteran = null;
	/// <summary>
	/// Badge on the slide button; it is shown only while the panel is hidden and some round is
	/// still unread.
	/// </summary>
	[SerializeField] private GameObject SlideNewObj = null;
	[SerializeField] private GameObject SemifinalNewObj = null;
	[SerializeField] private GameObject FinalNewObj = null;
	[SerializeField] private ScrollViewSystem ViewSystem = null;

	// ------------------------------------------------------------
	// private
	// ------------------------------------------------------------
	private List<GameObject> DecorationList	{
		get {
			// This getter also hides every object in the other league's list, and it returns null
			// for any other level.
			switch (masterDataManager.Instance.userDataInfo.LeagueLevelType) {
			case PvPInfomation.LeagueLevelType.ROOKIE:
				for (int i = 0; i < DecorationListVeteran.Count; i++)	{
					UIUtil.SetActive(DecorationListVeteran[i], false);
				}
				return DecorationListRookie;
			case PvPInfomation.LeagueLevelType.VETERAN:
				for (int i = 0; i < DecorationListRookie.Count; i++)	{
					UIUtil.SetActive(DecorationListRookie[i], false);
				}
				return DecorationListVeteran;
			default:
				return null;
			}
		}
	}

	// ------------------------------------------------------------
	// override
	// ------------------------------------------------------------
	public override ScreenChampionship.SubScreen SubScreen { get { return ScreenChampionship.SubScreen.TOP; } }

	// ------------------------------------------------------------
	// virtual
	// ------------------------------------------------------------
	/// <summary>
	/// パネルの親オブジェクト
	/// ※パネルを拡縮するときに必要
	/// </summary>
	protected override GameObject SwitchObject { get { return ParentObject ?? gameObject; } }

	/// <summary>
	/// 表示しているか
	/// </summary>
	private bool IsDisplay	{ get; set; }

	/// <summary>
	/// 準決勝の次回開催日
	/// </summary>
	private string SemifinalNextDate {
		get {
			if (TopInfo == null) {
				return string.Empty;
			}
			if (TopInfo.WeekData == null) {
				return string.Empty;
			}
			// A missing TopInfo, WeekData or NextDate each gives an empty label rather than null.
			return TopInfo.WeekData.NextDate ?? string.Empty;
		}
	}

	/// <summary>
	/// 決勝の次回開催日
	/// </summary>
	private string FinalNextDate {
		get {
			if (TopInfo == null) {
				return string.Empty;
			}
			if (TopInfo.MonthData == null) {
				return string.Empty;
			}
			return TopInfo.MonthData.NextDate ?? string.Empty;
		}
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void InitializeSubScreen(Dictionary<string, object> param) {
		Setup();
		InitializeFinish();
	}

	/// <summary>
	/// Setup
	/// </summary>
	private void Setup() {
		SetupBg();
		SetupNextDate();
		SetupDecoration();
		SetupLeagueLevel();
		SetupButton();
		// IsDisplay starts false, so on first setup the slide badge can show.
		SetupNewObject(IsDisplay);
	}

	// NEW情報取出
	private bool IsShowNewObj(RoundType _round) {
		// PrefsのKey生成
		string prefsKey = UIUtil.Format("CHAMPIONSHIP_TOURNAMENT_NEW_{0}", (int)_round);

		// 既読ならfalseを返す
		return (ElestPrefs.GetInt(prefsKey) == 1) ? false : true;
	}

	// NEWObjの表示
	private bool m_NeedToReadPrefs = true;
	/// <summary>
	/// m_NeedToReadPrefs starts true and becomes false once both rounds are read. After that this
	/// method returns at once and the badges keep their last state.
	/// </summary>
	private void SetupNewObject(bool _display) {
		// Prefs更新が不必要なら処理しない
		if (!m_NeedToReadPrefs) {
			return;
		}
		// 新着情報の取出
		var isShowObjSemifinals = IsShowNewObj(RoundType.SEMIFINALS);
		var isShowObjFinal = IsShowNewObj(RoundType.FINAL);
		// 新着オブジェクトの表示
		UIUtil.SetActive(SemifinalNewObj, isShowObjSemifinals);
		UIUtil.SetActive(FinalNewObj, isShowObjFinal);
		// For example, with the semifinal unread, the final read and the panel hidden, the
		// semifinal badge and the slide badge show and the final badge hides. With the panel
		// shown, the slide badge hides.
		UIUtil.SetActive(SlideNewObj, (isShowObjSemifinals || isShowObjFinal) && !_display);
		// 更新が必要か保存
		m_NeedToReadPrefs = isShowObjSemifinals || isShowObjFinal;
	}

	private void SetupLeagueLevel() {
		string button_sprite;

		// LeagueLevelによる切り替え
		switch (masterDataManager.Instance.userDataInfo.LeagueLevelType) {
		case LeagueLevelType.ROOKIE:
			// Rookie gets the green sprite; veteran and every other level share the default
			// sprite.
			button_sprite = "Button_Trapezoid_002_Green";
			break;
		case LeagueLevelType.VETERAN:
			button_sprite = "Button_Trapezoid_002";
			break;
		default:
			button_sprite = "Button_Trapezoid_002";
			break;
		}

		// Spriteの設定
		var uiButton = SlideButton.GetComponent<UIButton>();
		uiButton.normalSprite = button_sprite;
	}

	private void SetupBg() {
		// BgImage
		string BgNum = "";
		// Each round panel gets its own texture, from 000 for qualifying to 002 for the final.
		BgNum = "PVP_RoadtoChampionship_000";
		AssetManager.PvP.SetTexture(QualifyingBg, BgNum);

		BgNum = "PVP_RoadtoChampionship_001";
		AssetManager.PvP.SetTexture(SemifinalBg, BgNum);

		BgNum = "PVP_RoadtoChampionship_002";
		AssetManager.PvP.SetTexture(FinalBg, BgNum);
	}

	private void SetupNextDate() {
		UIUtil.SetText(SemifinalNextDateLabel, SemifinalNextDate);
		UIUtil.SetText(FinalNextDateLabel, FinalNextDate);
	}

	private void SetupButton() {
		if (TodaySchedule == null) {
			return;
		}
		// The semifinal button is disabled only when today's round is the final.
		UIUtil.SetDisableButtonWithLabel(SemifinalButton, TodaySchedule.RoundType == PvPInfomation.RoundType.FINAL, false, 0.6f, false);
	}

	/// <summary>
	/// Setup装飾
	/// </summary>
	private void SetupDecoration() {
		if (DecorationList == null) {
			return;
		}
		if (TodaySchedule == null) {
			return;
		}
		for (int i = 0; i < DecorationList.Count; i++) {
			if (DecorationList[i] == null) {
				continue;
			}
			// Unlike the history screen, every entry in the current league's list is shown
			// whatever the round; TodaySchedule only decides whether this runs.
			DecorationList[i].SetActive(true);
		}
	}

	/// <summary>
	/// スライドボタン押下
	/// </summary>
	public void OnTapSlideButton() {
		if (m_Screen.IsButtonPressed) {
			return;
		}
		m_Screen.IsButtonPressed = true;

		// IsDisplay flips inside the callback after the coroutine runs, so IsButtonPressed stays
		// set during the animation.
		if (IsDisplay) {
			System.Action callBack = () => {
				IsDisplay = false;

				// 押下許可
				m_Screen.IsButtonPressed = false;
			};
			StartCoroutine(LeaveSubScreen(callBack));
		} else {
			System.Action callBack = () => {
				IsDisplay = true;
				
				// 押下許可
				m_Screen.IsButtonPressed = false;
			};
			// Passing true here hides the slide badge before the panel opens, while the round
			// badges follow their stored flags.
			SetupNewObject(!IsDisplay);
			StartCoroutine(EnterSubScreen(callBack));
		}
	}

	/// <summary>
	/// 準決勝パネル押下
	/// ボタン含む
	/// </summary>
	public void OnTapSemifinalTournament() {
		if (m_Screen.IsButtonPressed) {
			return;
		}
		m_Screen.IsButtonPressed = true;

		RoundType round = RoundType.SEMIFINALS;
		var dic = new Dictionary<string, object>() {
			{"RoundType", round},
			{"UpdateSeed", false},
		};
		UIManager.ShowModal("PopupChampionshipTournament", dic, (x) => {
			// After the popup closes, the round is marked read and the badges are refreshed with
			// the current display state.
			SetPrefs(round);
			SetupNewObject(IsDisplay);

			m_Screen.IsButtonPressed = false;
		}, false);
	}

	/// <summary>
	/// 決勝パネル押下
	/// ボタン含む
	/// </summary>
	public void OnTapFinalTournament() {
		if (m_Screen.IsButtonPressed) {
			return;
		}
		m_Screen.IsButtonPressed = true;

		RoundType round = RoundType.FINAL;
		var dic = new Dictionary<string, object>() {
			{"RoundType", round},
			{"UpdateSeed", false},
		};
		UIManager.ShowModal("PopupChampionshipTournament", dic, (x) => {
			SetPrefs(round);
			SetupNewObject(IsDisplay);

			m_Screen.IsButtonPressed = false;
		}, false);
	}

	/// <summary>
	/// Prefsの登録
	/// </summary>
	private void SetPrefs(RoundType _round) {
		// Writes and saves only while the round is still unread, so repeat visits do not save
		// again.
		if (IsShowNewObj(_round)) {
			// PrefsのKey生成
			string prefsKey = UIUtil.Format("CHAMPIONSHIP_TOURNAMENT_NEW_{0}", (int)_round);
			
			// 情報の保存
			ElestPrefs.SetInt(prefsKey, 1);
			ElestPrefs.Save();
		}
	}

	/// <summary>
	/// 入場演出終了
	/// </summary>
	public override void EnterAnimationEnd() {
		// Only forwards to the base class.
		base.EnterAnimationEnd();
	}

	/// <summary>
	/// 退場演出終了
	/// </summary>
	public override void LeaveAnimationEnd() {
		base.LeaveAnimationEnd();

		// Badges are refreshed after the leave animation, using the IsDisplay value held at that
		// moment.
		SetupNewObject(IsDisplay);
	}
}
