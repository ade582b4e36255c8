/*
 * Opens the monster album and installs the icon handlers. Initialize sets the scroll view and
 * scroll bar panel depths, then Load assigns two static callbacks on MonsterManager, replacing any
 * handlers set before. Only icons in the ALBUM_OWN_MONSTER state respond. A press opens the
 * monster information modal. A touch returns the monster id under "leaderMonsterChanged" and hides
 * the window.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupMonsterAlbumList : UIWindow {
	[SerializeField]
	UIPanel m_scrollViewPanel;
	[SerializeField]
	UIPanel m_scrollBarPanel;

	private void Awake() {
	}

	public override void Initialize(System.Collections.Generic.Dictionary<string, object> data, Action<Dictionary<string, object>> cb = null) {
		base.Initialize(data, cb);

		SetPanelDepthByParent(m_scrollViewPanel, 1);
		// The scroll bar gets a higher depth than the scroll view so it draws above the list.
		SetPanelDepthByParent(m_scrollBarPanel, 2);

		Load();
	}

	private void Load(){
		// アイコンを押した時
		MonsterManager.monsterIconOnPress = (UIMonsterData monster) => {
			if(MonsterManager.isIgnoreIconCallbacks){
				return;
			}
			if(monster.IconState == UIMonsterData.ICON_STATE.ALBUM_OWN_MONSTER){
				// The static flag blocks further icon presses and touches while the information
				// modal is open; the modal's close callback clears it.
				MonsterManager.isIgnoreIconCallbacks = true;
				Dictionary<string,object> modalData = new Dictionary<string, object>();
				modalData.Add("MonsterId",monster.data.MonsterId);
				modalData.Add("auraOff",true);
				modalData.Add("MonsterAlbum",true);
				UIManager.ShowModal("ModalMonsterInformation", modalData,(x)=>{
					MonsterManager.isIgnoreIconCallbacks = false;
				});
			}
		};

		MonsterManager.monsterIconOnTouch = (UIMonsterData monster) => {
			if(MonsterManager.isIgnoreIconCallbacks){
				return;
			}
			if(monster.IconState == UIMonsterData.ICON_STATE.ALBUM_OWN_MONSTER){
				// The chosen id is passed back to the caller through the return data before
				// hiding.
				AddToReturnData("leaderMonsterChanged" , monster.data.MonsterId);
				Hide();
			}
		};
	}
}
