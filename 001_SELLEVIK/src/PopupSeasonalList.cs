/*
 * Builds a scrollable list of seasonal monsters grouped by term from the MonsterManager's term
 * dictionary. It can optionally play a level-up animation on every pooled row, and it shows a
 * one-slide help popup the first time that animation finishes. Initialize runs Setup before
 * PlayLevelUp, so the scroll view's pooled objects already exist when the animation starts. The
 * help button's visibility comes from the window data.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// シーズナルモンスター一覧ポップアップ
/// </summary>
public class PopupSeasonalList : UIWindow
{
	/// <summary>
	/// 1行に表示するモンスター数
	/// </summary>
	private const int MonsterPerRow = 4;

	[SerializeField]
	private UITexture BannerTexture;

	[SerializeField]
	private ScrollViewSystem ViewSystem;

	[SerializeField]
	private GameObject HelpButton;

	/// <summary>
	/// Read from the window data and false by default, so the level-up animation plays only when
	/// the caller asks for it.
	/// </summary>
	private bool IsLevelUp
	{
		get { return GetData<bool>("IsLevelUp", false); }
	}

	/// <summary>
	/// Uses the "Banner" texture from the window data when one is given, otherwise falls back to
	/// the PvP asset "bnr_seasonal_list".
	/// </summary>
	private Texture Banner
	{
		get
		{
			Texture banner = GetData<Texture>("Banner", null);
			if (banner != null)
			{
				return banner;
			}
			return AssetManager.PvP.GetTexture("bnr_seasonal_list");
		}
	}

	private bool IsDisplayHelpButton
	{
		get { return GetData<bool>("IsDisplayHelpButton", true); }
	}

	private Dictionary<SeasonalTerm, List<SeasonalMonsterCategory>> SeasonalDic
	{
		get { return Singleton<MonsterManager>.Instance.SeasonalDicByTerm; }
	}

	/// <summary>
	/// Persisted flag where any stored value above 0 counts as finished; the setter saves at once,
	/// so the sub-tutorial opens automatically only once across sessions.
	/// </summary>
	private bool IsSubTutoFinish
	{
		get { return ElestPrefs.GetInt("SEASONAL_MONSTER_LIST_TUTO") > 0; }
		set
		{
			ElestPrefs.SetInt("SEASONAL_MONSTER_LIST_TUTO", value ? 1 : 0);
			ElestPrefs.Save();
		}
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		Setup();
		PlayLevelUp();
		UIUtil.SetActive(HelpButton, IsDisplayHelpButton);
	}

	private void Setup()
	{
		SetupBanner();
		SetupScrollView();
	}

	private void SetupBanner()
	{
		if (BannerTexture == null)
		{
			return;
		}
		BannerTexture.mainTexture = Banner;
	}

	private void SetupScrollView()
	{
		if (SeasonalDic == null)
		{
			return;
		}
		if (ViewSystem == null)
		{
			return;
		}
		ViewSystem.Init();
		if (ViewSystem.ScrollView != null)
		{
			SetPanelDepthByParent(ViewSystem.ScrollView.panel, 1);
			SetPanelDepthByParent(ViewSystem.BarContainerPanel, 1);
		}

		// Flattens the dictionary into rows: one Term header row per term, followed by monster
		// rows of up to MonsterPerRow entries each; only the first header added gets IsFirst true.
		List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
		bool isFirst = true;
		foreach (KeyValuePair<SeasonalTerm, List<SeasonalMonsterCategory>> pair in SeasonalDic)
		{
			if (pair.Value == null)
			{
				continue;
			}
			List<SeasonalMonsterCategory> monsterList = pair.Value;

			Dictionary<string, object> termData = new Dictionary<string, object>();
			termData.Add("LayoutType", ListPartSeasonalList.LayoutType.Term);
			termData.Add("SeasonalTerm", pair.Key);
			termData.Add("IsFirst", isFirst);
			list.Add(termData);
			isFirst = false;

			int index = 0;
			// Example: 10 monsters give rows of 4, 4 and 2, since count is capped by what remains;
			// an empty list gives only the header row.
			while (index < monsterList.Count)
			{
				int count = Math.Min(MonsterPerRow, monsterList.Count - index);
				Dictionary<string, object> rowData = new Dictionary<string, object>();
				rowData.Add("LayoutType", ListPartSeasonalList.LayoutType.Monster);
				rowData.Add("MonsterList", monsterList.GetRange(index, count));
				rowData.Add("IsLevelUp", IsLevelUp);
				list.Add(rowData);
				index += count;
			}
		}
		ViewSystem.SetData("ListPartSeasonalList", list, null, true);
	}

	private void PlayLevelUp()
	{
		if (!IsLevelUp)
		{
			return;
		}
		if (ViewSystem == null)
		{
			return;
		}
		// count is shared by every row's callback; when the number of finished rows reaches the
		// pool size, the sub-tutorial opens unless it was already seen.
		int count = 0;
		foreach (ScrollViewSystem.PoolObject poolObject in ViewSystem.ObjectList)
		{
			if (poolObject == null)
			{
				continue;
			}
			GameObject go = poolObject.MyGameObject;
			if (go == null)
			{
				continue;
			}
			ListPartSeasonalList part = go.GetComponent<ListPartSeasonalList>();
			part.PlayLevelUp(() =>
			{
				count++;
				if (count == ViewSystem.ObjectList.Count)
				{
					if (IsSubTutoFinish)
					{
						return;
					}
					IsSubTutoFinish = true;
					OpenSubTuto(null);
				}
			});
		}
	}

	public void OnTapHelp()
	{
		OpenSubTuto(null);
	}

	public void OnTapGacha()
	{
		UIManager.ChangeScreen("ScreenGachaTop", null, null, false);
	}

	/// <summary>
	/// The optional callback runs when the help modal closes; SubTutoParam builds a fresh slide
	/// list on each call.
	/// </summary>
	public void OpenSubTuto(Action callback = null)
	{
		Dictionary<string, object> data = new Dictionary<string, object>();
		data.Add("ParamList", SubTutoParam);
		UIManager.ShowModal("PopupSlideHelp", data, (Dictionary<string, object> x) =>
		{
			if (callback != null)
			{
				callback();
			}
		}, false);
	}

	/// <summary>
	/// A single slide built from the SEASONAL_TUTORIAL_05 title and description keys and the
	/// matching image.
	/// </summary>
	private static List<Dictionary<string, object>> SubTutoParam
	{
		get
		{
			List<Dictionary<string, object>> list = new List<Dictionary<string, object>>();
			Dictionary<string, object> slide = new Dictionary<string, object>();
			slide.Add("WidgetName", "WidgetTipsSlide");
			slide.Add("Title", UIManager.LocalizeTitleKey("SEASONAL_TUTORIAL_05", null));
			slide.Add("Description", UIManager.LocalizeKey("SEASONAL_TUTORIAL_05", null));
			slide.Add("ImageFileName", "Tutorial_seasonal_05");
			list.Add(slide);
			return list;
		}
	}
}
