/*
 * Age check popup. Proceed stores AgeConfirm as COMPLETE in PlayerPrefs and returns AgeConfirmed
 * true; Deny first swaps the text for a guardian question and, on a later press, hides and sets
 * PopupShop.STATE to DEACTIVE.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// 年齢確認
/// </summary>
public class PopupAgeConfirmation : UIWindow
{
	#region UIWindow_event
	[SerializeField]
	UILabel Infomation;

	int	TapCount;
	#endregion
	#region UIWindow_methods
	
	public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
	{
		base.Initialize( data, cb );

	}
	/// <summary>
	///  OK ボタンを押した場合
	/// </summary>
	public void Proceed()
	{
		PlayerPrefs.SetString("AgeConfirm", "COMPLETE");
		PlayerPrefs.Save();
		AddToReturnData("AgeConfirmed", true );
		Hide();
	}
	/// <summary>
	///  NO ボタンを押した場合
	/// </summary>
	public void Deny()
	{
		// TapCount starts at 0, so the first press only changes the text and any later press
		// closes.
		if( TapCount++ == 0 )
		{
			Infomation.text = UIManager.LocalizeKey("SHOP_AGREEMENT2","ほごしゃの方のかくにんは\nとれていますか？");
		}
		else
		{
			Hide();
			PopupShop.STATE = PopupShop.SHOPSTATE.DEACTIVE;
		}
		
	}
	
	
	#endregion //UIWindow_methods
	
}
