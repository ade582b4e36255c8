
/// <summary>
/// Values a reply uses with a special meaning.
/// </summary>
public class ResultCode
{
	/// <summary>
	/// A notice id (forced popup, help) that is not used: the windows show a notice only for ids
	/// of 0 or more.
	/// </summary>
	public const int DIALOG_ID_NOT_USE = -1;
}
