/*
 * Shows a notice that an area or stage cannot be entered, with the message picked by flags in data
 * and formatted with the Area and Stage strings. With LockMap it finds the WorldMap on the current
 * world or tower map screen and keeps map control forced on until the popup finishes. When a
 * HintChallenge popup finds an extra parameter set waiting in worldQuestData, it swaps the plain
 * view for a two-button view. The return and challenge actions are built from that parameter set,
 * which is then cleared so it is used only once.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupNoEntry : UIWindow
{
	[SerializeField]
	private UILabel popupText = null;
	[SerializeField]
	private UILabel m_btnPopupText	= null;
	[SerializeField]
	private GameObject m_defaultObject = null;
	[SerializeField]
	private GameObject m_btnObject = null;
	[SerializeField]
	private GameObject m_effectObj = null;
	private bool m_needEfect = false;

	private System.Action m_returnAction;
	private System.Action m_challengeAction;
	
	private WorldMap m_map                   = null;

	/// <summary>
	/// IgnoreCallback clears this, and OnFinal then skips base.OnFinal and only marks the window
	/// CLOSED.
	/// </summary>
	private bool DoCallback = true;
	
	public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string, object>> cb )
	{
		base.Initialize( data, cb );

		string area = string.Empty;
		string stage = string.Empty;
		m_needEfect = false;

		//情報を上書きしたいポップアップなので、置き換えます
		string textKey = popupText.text;

		var etcPram = new Dictionary<string, object>();
		if (data != null)
		{
			if (data.ContainsKey("Area"))
			{
				area = (string)data["Area"];
			}
			if (data.ContainsKey("Stage"))
			{
				stage = (string)data["Stage"];
			}
			if (data.ContainsKey("IgnoreCallback"))
			{
				DoCallback = false;
			}
			// Later checks overwrite earlier ones, so UseText beats HintChallenge, which beats
			// HintTarget, which beats isPiece or NormalQuest.
			if (data.ContainsKey("isPiece"))
			{
				textKey = UIManager.LocalizeKey("MONSTER_PIECE_LOCATION_MESSAGE");
			}
			else if (data.ContainsKey("NormalQuest"))
			{
				textKey = UIManager.LocalizeKey("MATERIAL_LOCATION_MESSAGE");
			}
			if (data.ContainsKey("HintTarget"))
			{
				textKey = UIManager.LocalizeKey("NO_ENTRY_HINT_TARGET");
			}
			if (data.ContainsKey("HintChallenge"))
			{
				textKey = UIManager.LocalizeKey("NO_ENTRY_HINT_CHALLENGE");
			}
			if (data.ContainsKey("FlashEfect"))
			{
				m_needEfect = true;
			}
			if (data.ContainsKey("UseText"))
			{
				textKey = (string)data["UseText"];
			}
			//ポップアップが立ち上がっているマップオブジェクトをタッチできないように
			if (m_data.ContainsKey("LockMap"))
			{
				if (UIManager.CurrentScreen() != null)
				{
					if (UIManager.CurrentScreen().GetType() == typeof(ScreenWorldMap))
					{
						if (WorldMapDataManager.Instance.IsWorldMapLoaded())
						{
							m_map = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
						}
					}
					else if (UIManager.CurrentScreen().GetType() == typeof(ScreenTowerMap))
					{
						if (TowerMapDataManager.Instance.IsWorldMapLoaded())
						{
							m_map = TowerMapDataManager.Instance.TowerMap.GetComponent<WorldMap>();
						}
					}
				}

				if (m_map != null)
				{
					m_map.ForceMapControl(true);
				}
			}

			//追加パラメータが積まれていた場合はそっか
			etcPram = masterDataManager.Instance.worldQuestData.popupNoEntryEtcParam;
			if (etcPram != null)
			{
				if (etcPram.ContainsKey("materialId") && data.ContainsKey("HintChallenge"))
				{
					// ボタンを表示する
					m_defaultObject.SetActive(false);
					m_btnObject.SetActive(true);
					//それぞれボタンの処理を定義
					m_returnAction = 
						() => {
							// The lambdas capture the local etcPram and data, so they still work
							// after the shared field is set to null below.
							Dictionary<string, object> param = new Dictionary<string, object>();
							param.Add("materialId", (int)etcPram["materialId"]);

							//中身のデータが存在してたら渡してやる
							if (etcPram.ContainsKey("StageData"))
							{
								param.Add("StageData", (List<UserStageData>)etcPram["StageData"]);
							}
							
							UIManager.ShowModal("PopupEvolveInfoDetail", param);
							Hide();
							return;
						}
					;
					m_challengeAction = 
						() => 
						{ 
							if (data.ContainsKey("MapObject"))
							{
								var mapObject = (MapObject)data["MapObject"];
								mapObject.ForceTouch();
							}
							
							Hide();
							return;
						}
					;
					masterDataManager.Instance.worldQuestData.popupNoEntryEtcParam = null;
				}
				else if (etcPram.ContainsKey("FromMission") && data.ContainsKey("HintChallenge"))
				{
					// ボタンを表示する
					m_defaultObject.SetActive(false);
					m_btnObject.SetActive(true);
					//それぞれボタンの処理を定義
					m_returnAction = 
						() => {
							// Hides first and then moves the world map camera to the player, if
							// the map component is found.
							var map = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
							Hide();
							if (map != null)
							{
								map.MoveCameraToPlayer();
							}
							return;
						}
					;
					m_challengeAction = 
						() => 
						{ 
							if (data.ContainsKey("MapObject"))
							{
								var mapObject = (MapObject)data["MapObject"];
								mapObject.ForceTouch();
							}
							
							Hide();
							return;
						}
					;

					masterDataManager.Instance.worldQuestData.popupNoEntryEtcParam = null;
				}
			}
		}

		// Area fills {0} and Stage {1}, and both default to empty; both labels get the same text,
		// so either view shows it.
		popupText.text = string.Format(textKey, area, stage);
		m_btnPopupText.text = string.Format(textKey, area, stage);

		if (m_needEfect)
		{
			m_effectObj.SetActive( true );
		}
	}

	public override void OnFinal()
	{
		// Releases the control forced on in Initialize, and does nothing when no map was found.
		if (m_data != null && m_data.ContainsKey("LockMap") && m_map != null)
		{
			m_map.ForceMapControl(false);
		}

		if (DoCallback)
		{
			base.OnFinal();
		}
		else
		{
			m_state = UIState.CLOSED;
		}
	}

	public void OnReturn()
	{
		// When no parameter set matched, both actions stay null and both buttons do nothing.
		if (m_returnAction != null)
		{
			m_returnAction();
		}
	}

	public void OnChallenge()
	{
		if (m_challengeAction != null)
		{
		    m_challengeAction();
		}
	}
}
