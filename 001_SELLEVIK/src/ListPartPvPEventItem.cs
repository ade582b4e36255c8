/*
 * A PvP event entry in the event list. Initialize reads "WorldPvPEventInfo" from the data and,
 * only when the world map screen is current and loaded, finds the event's map object. It then
 * fills the period, description, banner, arena coin count, coin name and time left. MoveToArena
 * sets a one-time forced arena trip, pans the camera to the event object and touches it on
 * arrival, and hides the parent list. OpenWebView opens the news popup for the entry with the same
 * InformationId.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ListPartPvPEventItem : UICommonWidget {
	[SerializeField]
	private UILabel Time;

	[SerializeField]
	private UILabel Description;

	[SerializeField]
	private UITexture BannerTexture;

	[SerializeField]
	private UILabel labelCoinNum;

	[SerializeField]
	private UILabel labelCoinTitle;

	[SerializeField]
	private UILabel m_timeLeft;

	private WorldPvPEventInfo Info;
	private WorldMap map;
	private MapObject m_EventStageObject;

	public PopupEventList Parent;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb) {
		base.Initialize(data, cb);
		Info = (WorldPvPEventInfo)data["WorldPvPEventInfo"];
		InitMapCamera();
		InitPvPEventListPart();
	}

	private void InitMapCamera() {
		// On any other screen, or before the map loads, map stays null and MoveToArena does
		// nothing.
		if (UIManager.CurrentScreen().GetType() == typeof(ScreenWorldMap) &&
			WorldMapDataManager.Instance.IsWorldMapLoaded()) {
			map = WorldMapDataManager.Instance.WorldMapObj.GetComponent<WorldMap>();
			m_EventStageObject = map.GetAdventMapObject(Info.WorldPositionId);
		}
	}

	private void InitPvPEventListPart() {
		String openTime = ListPartTreasureEventItem.ConvertTimeStampToYMDHMS(Info.OpenTime.ToString());
		String closeTime = ListPartTreasureEventItem.ConvertTimeStampToYMDHMS(Info.CloseTime.ToString());
		// The period is the open and close timestamps turned into date strings, joined by " ~ ".
		Time.text = openTime + " ~ " + closeTime;
		Description.text = UIUtil.ReplaceLine(Info.Description);
		BannerTexture.mainTexture = AssetManager.LoadTexture(Info.BannerImagePath, 1, 1, TextureFormat.RGBA4444, false, false);
		labelCoinNum.text = string.Format("{0:n0}", PvPSystem.Instance.PvPPlayerData.ArenaCoin);
		ItemTable.ItemData itemData = MasterDataAssets.GetItemData(3);
		labelCoinTitle.text = string.Format("{0}", itemData.Name);

		m_timeLeft.text = Info.DisplayTimeString(false);
	}

	public void MoveToArena() {
		if (map == null) {
			return;
		}
		ChampionshipDataManager.Instance.CommonInfo.SetForceGoToArenaOnce();
		// The object is touched in the arrival callback, so the arena opens only after the camera
		// move ends.
		map.MoveCameraToObject(m_EventStageObject, map.DefaultZoomToPercent(), () => {
			m_EventStageObject.ForceTouch();
			return;
		},
		1, 0);
		// Parent must be set; the list is hidden right after the move starts, not when it ends.
		Parent.Hide();
	}

	public void OpenWebView() {
		for (int i = 0; i < masterDataManager.Instance.userEtcData.informationListItems.Length; i++) {
			if (masterDataManager.Instance.userEtcData.informationListItems[i].InformationId == Info.InformationId) {
				Dictionary<string, object> data = new Dictionary<string, object>();
				// Passes the position of the first matching news entry; with no match, no popup
				// opens.
				data.Add("index", i);
				UIManager.ShowModal("PopupNewsInfo", data, null, false);
				break;
			}
		}
	}
}
