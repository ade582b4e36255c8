/// <summary>
/// The coloured square buttons of the button atlas: a colour's sprite name.
/// </summary>
public static class ATLAS_BUTTON
{
	public enum BUTTON_TYPE
	{
		NORMAL,
		BLUE,
		GREEN,
		DARK_RED,
	}

	private static readonly string[] s_spriteNames =
	{
		"Button_Square_Normal",
		"Button_Square_Blue",
		"Button_Square_Green",
		"Button_Square_DarkRed",
	};

	public static string GetButtonName(BUTTON_TYPE type)
	{
		return s_spriteNames[(int)type];
	}
}
