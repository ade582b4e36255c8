using System;
using UnityEngine;

/// <summary>
/// The player's cloud account (the device's games service, where achievements and a backup of the
/// account go): the sign-in state, the choice to sign in at launch, and the cloud flags, both kept
/// in PlayerPrefs. This device has no games service: a sign-in fails, and nothing is saved to it.
/// </summary>
public class CloudDataManager : Singleton<CloudDataManager>
{
	public enum ACCOUNT_SIGN_STATUS
	{
		NOT_CONNECT,
		SIGN_IN_SUCCESS,
		SIGN_IN_FAIL,
		NEED_INSTALL,
	}

	[Flags]
	public enum CLOUD_PREFS_BITFLAG
	{
		/// <summary>
		/// The account moved to this device must be saved as the latest one before the next login.
		/// </summary>
		NEED_LATEST_DEVICE_UPDATE = 1 << 0,
	}

	private const string PREFS_BITFLAG = "CloudPrefsBitFlag";
	private const string PREFS_AUTO_SIGN_IN = "CloudAutoSignIn";
	private const float AUTO_SAVE_INTERVAL_SEC = 60f;

	/// <summary>
	/// The user signed in before the account was saved as this device's (SAVE_LATEST_USER_DEVICE).
	/// </summary>
	public int oldUserId;

	/// <summary>
	/// How the account was saved as this device's (1 to 3, the reply of SAVE_LATEST_USER_DEVICE).
	/// </summary>
	public int resultUpdateLatestDevice;

	public ACCOUNT_SIGN_STATUS accountStatus { get; private set; }

	public bool GetCloudBitFlag(CLOUD_PREFS_BITFLAG flag)
	{
		return (PlayerPrefs.GetInt(PREFS_BITFLAG, 0) & (int)flag) != 0;
	}

	public void SetCloudBitFlag(CLOUD_PREFS_BITFLAG flag, bool on)
	{
		int bits = PlayerPrefs.GetInt(PREFS_BITFLAG, 0);
		bits = on ? (bits | (int)flag) : (bits & ~(int)flag);
		PlayerPrefs.SetInt(PREFS_BITFLAG, bits);
		PlayerPrefs.Save();
	}

	public bool GetAutoSignIn()
	{
		return PlayerPrefs.GetInt(PREFS_AUTO_SIGN_IN, 0) != 0;
	}

	public void SetAutoSignIn(bool on)
	{
		PlayerPrefs.SetInt(PREFS_AUTO_SIGN_IN, on ? 1 : 0);
		PlayerPrefs.Save();
	}

	public bool IsSignedIn()
	{
		return accountStatus == ACCOUNT_SIGN_STATUS.SIGN_IN_SUCCESS;
	}

	/// <summary>
	/// Signs in to the games service; with none on this device the sign-in fails.
	/// </summary>
	public void SignIn()
	{
		accountStatus = ACCOUNT_SIGN_STATUS.SIGN_IN_FAIL;
	}

	/// <summary>
	/// Signs out after delaySec seconds.
	/// </summary>
	public void SignOut(float delaySec)
	{
		Invoke("SignOutNow", delaySec);
	}

	private void SignOutNow()
	{
		accountStatus = ACCOUNT_SIGN_STATUS.NOT_CONNECT;
	}

	/// <summary>
	/// Signs in at launch when the player chose to.
	/// </summary>
	public void TryAutoSignIn()
	{
		if (GetAutoSignIn() && !IsSignedIn())
		{
			SignIn();
		}
	}

	/// <summary>
	/// Backs the account up to the games service while the world map is shown, when signed in;
	/// with no games service on this device there is never a sign-in, so nothing is backed up.
	/// </summary>
	public void TryAutoSave()
	{
		if (IsSignedIn() && !IsInvoking("BackUp"))
		{
			InvokeRepeating("BackUp", 0f, AUTO_SAVE_INTERVAL_SEC);
		}
	}

	public void StopTryAutoSave()
	{
		CancelInvoke("BackUp");
	}

	private void BackUp()
	{
		Debug.LogWarning("CloudDataManager: no games service to back the account up to");
	}
}
