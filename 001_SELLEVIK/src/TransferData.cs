/*
 * Carries the account transfer code and its expiry as strings, both starting empty. UserId is not
 * stored but read from APIAgent.Instance on each access, so it follows the current API user.
 */
using System;

[Serializable]
public class TransferData
{
	private string transfer_code;
	private string expire_time;

	/// <summary>ユーザID</summary>
	public int UserId
	{
		get { return APIAgent.Instance.userId; }
	}
	/// <summary>引き継ぎコード</summary>
	public string TransferCode
	{
		get { return transfer_code; }
		set { transfer_code = value; }
	}
	/// <summary>有効期限</summary>
	public string ExpireTime
	{
		get { return expire_time; }
		set { expire_time = value; }
	}

	/// <summary>コンストラクタ</summary>
	public TransferData()
	{
		transfer_code = string.Empty;
		expire_time = string.Empty;
	}

    public void DumpLog()
    {
    }
}
