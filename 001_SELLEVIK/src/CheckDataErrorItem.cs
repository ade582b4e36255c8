
/// <summary>
/// A failed parameter check (CheckData): the error's code and its localised title and message
/// (keys CHECK_DATA_ and the error's name).
/// </summary>
public class CheckDataErrorItem
{
	private CheckData.ERROR m_error;

	public CheckDataErrorItem(CheckData.ERROR error)
	{
		m_error = error;
	}

	public string GetErrorCode()
	{
		return "E-CK" + ((int)m_error).ToString("00");
	}

	public string GetErrorTitle()
	{
		return UIManager.LocalizeTitleKey("CHECK_DATA_" + m_error);
	}

	public string GetErrorMessage()
	{
		return UIManager.LocalizeKey("CHECK_DATA_" + m_error);
	}
}
