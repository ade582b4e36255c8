/*
 * API result codes, with zero for success and 100 upward for failures, plus two dialog modes.
 */
namespace Kayac.Lobi.SDK
{
	public enum APIStatusCode
	{
		Success = 0,
		NetworkError = 100,
		ResponseError = 101,
		FatalError = 102
	}
}
namespace NativeDialogModes
{
	public enum eModes
	{
		WEBVIEW_DIALOG_MODE = 0,
		FAST_APP_SWITCH_SHARE_DIALOG = 1
	}
}
