/*
 * Hosts battle inside the UI screen system. On Initialize and OnFinal it sets the battle camera to
 * depth-only clearing, one step above the UI camera. It passes back presses to the battleMain
 * component taken from m_battleMainObject, and on final leaves any joined multi chat room.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenBattle : UIScreen
{
	public GameObject m_battleMainObject;
	private battleMain m_battleMain;

	// ---------------- public function ---------------- //
	
	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		//注目ミッション再表示チェック
		TargetMissionManager.Instance.SetMissionAppearForce();
		
		// 背景を戦闘に移動させる場合は ClearFlags.Depth
		// 背景を戦闘に移動させない場合は ClearFlags.SolidColor
		if (UIManager.BattleCamera != null){
			UIManager.BattleCamera.clearFlags = CameraClearFlags.Depth;
			// One depth above the UI camera makes the battle camera render after it.
			UIManager.BattleCamera.depth = UIManager.Camera.depth + 1;
		}

		m_battleMain = m_battleMainObject.GetComponent<battleMain>();
	}
	
	public override void OnFinal() {
		// ビューの切り替えなどを有効化
		UIManager.controlCacheBeforeChangeScreen();
		// 背景を戦闘に移動させる場合は ClearFlags.Depth
		// 背景を戦闘に移動させない場合は ClearFlags.SolidColor
		if (UIManager.BattleCamera != null){
			UIManager.BattleCamera.clearFlags = CameraClearFlags.Depth;
			UIManager.BattleCamera.depth = UIManager.Camera.depth + 1;
		}

		// A room is left only when a MultiRoomId is set.
		if (!string.IsNullOrEmpty(Singleton<ChatManager>.Instance.MultiRoomId))
		{
			Singleton<ChatManager>.Instance.LeaveMultiRoom(null);
		}
		
		base.OnFinal();
	}

	public override void OnScreenChange(Dictionary<string, object> passingParameters)
	{
		// Marks the screen FINAL without calling the base implementation.
		this.m_state = UIBase.UIState.FINAL;
	}

	public override void OnBack()
	{
		// Back is ignored if m_battleMainObject had no battleMain component.
		if (m_battleMain != null)
		{
			m_battleMain.onBackMenuButton();
		}
	}
}
