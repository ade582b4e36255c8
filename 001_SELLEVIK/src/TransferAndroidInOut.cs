
/// <summary>
/// The account transfer between Android devices (PopupTransferAndroidInOut), as the title opens
/// it: to take this account to another device, or to take another device's account over.
/// </summary>
public class TransferAndroidInOut
{
	public enum TRANS_TYPE
	{
		BACKUP,
		RESTORE,
	}
}
