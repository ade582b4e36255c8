using System.Collections.Generic;

/// <summary>
/// Shared definitions of the additional worlds (the underground and its collabo variant).
/// </summary>
public static class AdditionalWorldUtil
{
	/// <summary>
	/// Which additional world a gate, layer or stage belongs to.
	/// </summary>
	public enum EventType
	{
		Underground = 1,
		Collabo = 2,
	}

	/// <summary>
	/// The slides of the help shown the first time the underground opens (PopupSlideHelp's "ParamList").
	/// </summary>
	public static List<Dictionary<string, object>> OpenSubTutoParam
	{
		get
		{
			var param = new List<Dictionary<string, object>>();
			for (int i = 1; i <= 3; i++)
			{
				string key = "UNDERGROUND_TUTORIAL_" + i.ToString("D2");
				param.Add(new Dictionary<string, object>()
				{
					{ "WidgetName", "WidgetTipsSlide" },
					{ "Title", UIManager.LocalizeTitleKey(key) },
					{ "Description", UIManager.LocalizeKey(key) },
					{ "ImageFileName", "Tutorial_underground_" + i.ToString("D2") },
				});
			}
			return param;
		}
	}
}
