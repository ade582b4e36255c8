/*
 * Debug input window that takes its input type from the open data, and hides itself at once when
 * the data or its "inputType" key is missing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ModalDebugInput : UIWindow
{
	#region EDITOR

	//		入力の受け先UILabel
	[SerializeField] UILabel	inputCode = null;		//	入力エリア

	#endregion

	#region COMPONENT METHOD

	public enum DEBUG_INPUT_TYPE
	{
		UUID_DECODE,
	}
	private DEBUG_INPUT_TYPE m_debugInputType = DEBUG_INPUT_TYPE.UUID_DECODE;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		if ( data == null || !data.ContainsKey("inputType") ) {
			Hide();
			return;
		}

		// inputType must be stored as a boxed int; unboxing any other type throws before the enum
		// cast.
		m_debugInputType = (DEBUG_INPUT_TYPE)(int)data["inputType"];
	}

	#endregion

	#region CALLBACK / ACTION AREA

	public void OnSendCode()
	{
	}

	public void OnCopyBtn()
	{
	}

	#endregion
}
