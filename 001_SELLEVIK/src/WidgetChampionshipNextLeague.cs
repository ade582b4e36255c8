using System.Collections.Generic;

/// <summary>
/// A slide of the help shown after a championship round's first win or a loss (PopupSlideHelp),
/// drawn as the tips slides are: what the next league (or the retry) holds.
/// </summary>
public class WidgetChampionshipNextLeague : WidgetTipsSlide
{
	public const string WIDGET_NAME = "WidgetChampionshipNextLeague";

	private const int SLIDE_COUNT = 2;

	/// <summary>
	/// The help's slides for the result: text CHAMPIONSHIP_NEXT_LEAGUE_{type}_01 ..., picture
	/// Tutorial_Championship_NextLeague_{type}_001 ....
	/// </summary>
	public static List<Dictionary<string, object>> GetSlideHelpParam(ChampionshipMatchConfirm.HelpPopupType type)
	{
		List<Dictionary<string, object>> paramList = new List<Dictionary<string, object>>();
		for (int slide = 1; slide <= SLIDE_COUNT; ++slide)
		{
			string textKey = UIUtil.Format("CHAMPIONSHIP_NEXT_LEAGUE_{0}_{1:D2}", (int)type, slide);
			paramList.Add(new Dictionary<string, object>
			{
				{ "WidgetName", WIDGET_NAME },
				{ "Title", UIManager.LocalizeTitleKey(textKey) },
				{ "Description", UIManager.LocalizeKey(textKey) },
				{ "ImageFileName", UIUtil.Format("Tutorial_Championship_NextLeague_{0}_{1:D3}", (int)type, slide) },
			});
		}
		return paramList;
	}
}
