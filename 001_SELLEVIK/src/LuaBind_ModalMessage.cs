/*
 * Binds the ModalMessage component for Lua. New attaches a fresh component to a GameObject passed
 * in, and GetComponent wraps one that is already attached. Hide, NextButton and BackButton forward
 * calls to the wrapped instance. OpenLib also exposes the Layout enum as a nested table of integer
 * constants.
 */
using UnityEngine;
using UniLua;
using SELLEVIK.Chopin.Script;
// モーダルメッセージクラス
[LuaBindAttribute]
public sealed class LuaBind_ModalMessage :ICpLuaModule
{
	public LuaBind_ModalMessage ()
	{
	
	}

	public string Name {
			get { return  "ModalMessage"; }
	}

	public System.Type OriginalType {
			get { return typeof(ModalMessage); }
	}

	public int OpenLib (ILuaState lua)
	{
		NameFuncPair[] define_funcs = {
			new NameFuncPair ("Hide", Hide),
			new NameFuncPair ("NextButton", NextButton),
			new NameFuncPair ("BackButton", BackButton),
			new NameFuncPair ("New", __New),
			new NameFuncPair ("GetComponent", __GetComponent)
		};
		
		lua.L_NewLib (define_funcs);
		
		lua.PushValue (-1);
		lua.SetField (-2, "__index");
		//インナーセット
		lua.NewTable ();

		lua.PushInteger ((int)ModalMessage.Layout.ONE_BUTTON);
		lua.SetField (-2, "ONE_BUTTON");

		lua.PushInteger ((int)ModalMessage.Layout.TWO_BUTTON);
		lua.SetField (-2, "TWO_BUTTON");

		lua.PushInteger ((int)ModalMessage.Layout.TWO_BUTTON_TEXT);
		lua.SetField (-2, "TWO_BUTTON_TEXT");

		lua.SetField (-2, "Layout");

		
		return 1;
	}


	private static int __New (ILuaState lua)
	{
		// Argument 1 is the GameObject itself rather than a self table, so scripts call
		// ModalMessage.New(go).
		GameObject obj = lua.ToObject (1)as GameObject;	
	
		ModalMessage instance = obj.AddComponent<ModalMessage> ();
		CpLuaStackControl.PushInstance (lua, "ModalMessage", instance);
		
		return 1;
	}


	public static int __GetComponent (ILuaState lua)
	{
		GameObject obj = lua.ToObject (1)as GameObject;	
	
		// Unlike New, this adds nothing and wraps whatever component the object already has.
		ModalMessage instance = obj.GetComponent<ModalMessage> ();
		CpLuaStackControl.PushInstance (lua, "ModalMessage", instance);
		
		return 1;
	}

	//*********メソッドラッピング関数領域*********
	private static int Hide (ILuaState lua)
	{
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("Hide is function not static.");
		}
		ModalMessage instance = CpLuaStackControl.ToInstance (lua,1)as ModalMessage;
		
		// The stack is cleared before the call, and returning 0 tells Lua there are no results.
		lua.SetTop (0);
		
		instance.Hide ();
		
		return 0;
	}

	private static int NextButton (ILuaState lua)
	{
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("NextButton is function not static.");
		}
		ModalMessage instance = CpLuaStackControl.ToInstance (lua,1)as ModalMessage;
		
		// The label is read from slot 2 before SetTop(0) discards the arguments.
		string buttonLabel = lua.ToString (2);
		
		lua.SetTop (0);
		
		instance.NextButton (buttonLabel);
		
		return 0;
	}

	private static int BackButton (ILuaState lua)
	{
		if (lua.IsTable (1) == false) {
			return lua.L_Error ("BackButton is function not static.");
		}
		ModalMessage instance = CpLuaStackControl.ToInstance (lua,1)as ModalMessage;
		
		// BackButton follows the same order: read the label, clear the stack, then forward the
		// call.
		string buttonLabel = lua.ToString (2);
		
		lua.SetTop (0);
		
		instance.BackButton (buttonLabel);
		
		return 0;
	}

}
