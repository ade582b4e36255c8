using System.Collections.Generic;

/// <summary>
/// A slide of the help shown once the player first gets an artifact (PopupSlideHelp), drawn as
/// the tips slides are.
/// </summary>
public class WidgetArtifactFirstGet : WidgetTipsSlide
{
	public const string WIDGET_NAME = "WidgetArtifactFirstGet";

	private const int SLIDE_COUNT = 3;

	/// <summary>
	/// The help's slides: text ARTIFACT_FIRST_GET_01 ..., picture Tutorial_Artifact_FirstGet_001 ....
	/// </summary>
	public static List<Dictionary<string, object>> ArtifactFirstGetParam
	{
		get
		{
			List<Dictionary<string, object>> paramList = new List<Dictionary<string, object>>();
			for (int slide = 1; slide <= SLIDE_COUNT; ++slide)
			{
				string textKey = UIUtil.Format("ARTIFACT_FIRST_GET_{0:D2}", slide);
				paramList.Add(new Dictionary<string, object>
				{
					{ "WidgetName", WIDGET_NAME },
					{ "Title", UIManager.LocalizeTitleKey(textKey) },
					{ "Description", UIManager.LocalizeKey(textKey) },
					{ "ImageFileName", UIUtil.Format("Tutorial_Artifact_FirstGet_{0:D3}", slide) },
				});
			}
			return paramList;
		}
	}
}
