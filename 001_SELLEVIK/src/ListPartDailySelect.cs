/*
 * One row of the daily-stage selection popup shows a stage's attribute, name and timing, and lets
 * the player pay star pieces to force its gate open. Initialize reads "StageData" and
 * "PopupDailySelect" and hides the row if either is missing. A button tap checks the star-piece
 * balance against a cost looked up in forceStageInfo. If a gate is already crystal-opened, it
 * first asks for confirmation naming that gate. It then shows a use-item confirmation and calls
 * the unlock API, whose Success or Cancel callback clears the popup's shared IsLock. Update counts
 * down live only on the row whose stage is the running daily event.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListPartDailySelect : UICommonWidget
{
	[SerializeField] private UISprite m_attributeIcon = null;
	[SerializeField] private UILabel m_stageName = null;
	[SerializeField] private UILabel m_timeTitle = null;
	[SerializeField] private UILabel m_timeValue = null;
	[SerializeField] private GameObject m_buttonGameObject = null;

	private WorldStageTable.WorldStageData m_stageData = null;
	private PopupDailySelect m_popupDailySelect = null;

	/// <summary>
	/// Holds the cost read on each button press and stays -1 until the first press.
	/// </summary>
	int m_useCrystal = -1;

	/// <summary>
	/// Passed to RefreshEvent on success. It is cleared after confirming over an already-opened
	/// gate and reset by Cancel.
	/// </summary>
	bool m_useUnlockEffect = true;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		m_stageData = UIUtil.GetData<WorldStageTable.WorldStageData>(data, "StageData");
		m_popupDailySelect = UIUtil.GetData<PopupDailySelect>(data, "PopupDailySelect");

		if (m_stageData != null && m_popupDailySelect != null)
		{
			MonsterManager.SetAttributeSprite(m_stageData.Attribute, m_attributeIcon);
			m_stageName.text = m_stageData.Name;
			// Rows matching the open event or the crystal-opened event get a disabled button and
			// show the closing time. The open event is checked first, so a stage matching both
			// shows its time.
			if (m_popupDailySelect.OpenEventInfo != null && m_stageData.WorldStageId == m_popupDailySelect.OpenEventInfo.WorldStageId)
			{
				UIUtil.SetDisableButtonWithLabel(m_buttonGameObject, true, false, 0.6f);
				//オーバー
				m_timeTitle.text = UIManager.LocalizeKey("CLOSE_TIME");
				m_timeValue.text = LIstPartEvolveInfo.GetTimeString(m_popupDailySelect.OpenEventInfo.TimeTillClose);
			}
			else if (m_popupDailySelect.OpenEventCrystalInfo != null && m_stageData.WorldStageId == m_popupDailySelect.OpenEventCrystalInfo.WorldStageId)
			{
				UIUtil.SetDisableButtonWithLabel(m_buttonGameObject, true, false, 0.6f);
				//オーバー
				m_timeTitle.text = UIManager.LocalizeKey("CLOSE_TIME");
				m_timeValue.text = LIstPartEvolveInfo.GetTimeString(m_popupDailySelect.OpenEventCrystalInfo.TimeTillClose);
			}
			else if (m_popupDailySelect.DailyEventInfo != null && m_stageData.WorldStageId == m_popupDailySelect.DailyEventInfo.stageId)
			{
				//開催中
				m_timeTitle.text = UIManager.LocalizeKey("OPEN_TIME");
			}
			else
			{
				//開催時間　属性に応じて開催時間が異なる
				SetingDaily();
			}
		}
		else
		{
			Hide();
		}
	}

	public void OnButton()
	{
		if (m_popupDailySelect.IsLock)
			return;

		m_popupDailySelect.IsLock = true;

		// Item key (10, 2) matches the areaId and subId that UnlockGate sends.
		ForceStageInfoItem item = masterDataManager.Instance.forceStageInfo.GetItem(10, 2);
		m_useCrystal = item.assetNum;

		// A balance equal to the cost is enough; for example, 50 star pieces against a cost of 50
		// passes.
		if (masterDataManager.Instance.userDataInfo.StarPiece >= m_useCrystal)
		{
			if (m_popupDailySelect.OpenEventCrystalInfo != null)
			{
				WorldStageTable.WorldStageData worldStageData = MasterDataAssets.GetWorldStageMasterByDungeonID(m_popupDailySelect.OpenEventCrystalInfo.WorldStageId);

				var ParamAlert = new Dictionary<string, object>();
				ParamAlert.Add("Title", UIManager.LocalizeTitleKey("SOUL_GATE_FORCE_OPEN"));
				ParamAlert.Add("Message", UIUtil.Format(UIManager.LocalizeKey("SOUL_GATE_FORCE_OPEN"), worldStageData.Name));
				ParamAlert.Add("Layout", ModalMessage.Layout.TWO_BUTTON);
				ParamAlert.Add("DisableTimer", 1.5f);

				UIManager.ShowModal("ModalMessage", ParamAlert, (x) =>
				{
					if (x.ContainsKey("Response") && (string)x["Response"] == "success")
					{
						m_useUnlockEffect = false;
						UseItemConfirm();
					}
					else
					{
						m_popupDailySelect.IsLock = false;
					}
				}, false);
			}
			else
			{
				UseItemConfirm();
			}
		}
		else
		{
			var ParamAlert = new Dictionary<string, object>();
			ParamAlert.Add("Title", UIManager.LocalizeTitleKey("BOOST_ITEM_CRYSTAL_LACK"));
			ParamAlert.Add("Message", UIManager.LocalizeKey("BOOST_ITEM_CRYSTAL_LACK"));
			ParamAlert.Add("Layout", ModalMessage.Layout.TWO_BUTTON);

			// The lock stays set until OpenCrystalShop, through Cancel, releases it.
			UIManager.ShowModal("ModalMessage", ParamAlert, OpenCrystalShop);
		}
	}

	private void Update()
	{
		if (m_popupDailySelect == null || m_popupDailySelect.DailyEventInfo == null || m_stageData == null)
			return;
		if (m_stageData.WorldStageId != m_popupDailySelect.DailyEventInfo.stageId) return;

		// Subtracts the seconds elapsed since InfoGetTime from the server's remaining time. For
		// example, 3700 minus 100 elapsed gives 3600, shown as 01:00:00. Hours are capped at 99,
		// and once the time is no longer positive the label keeps its last value.
		int realRemain = m_popupDailySelect.DailyEventInfo.remainUxTime - (int)(Time.time - m_popupDailySelect.InfoGetTime);
		bool isOver = (realRemain <= 0);
		if (!isOver)
		{
			int rHour = realRemain / 3600;
			int rMinute = (realRemain % 3600) / 60;
			int rSecond = (realRemain % 3600) % 60;
			if (rHour > 99)
			{
				rHour = 99;
			}
			m_timeValue.text = string.Format("{0:d2}:{1:d2}:{2:d2}", rHour, rMinute, rSecond);
		}
	}

	private void UseItemConfirm()
	{
		Dictionary<string, object> param = new Dictionary<string, object>();
		List<WorldStageRequirementItem> needItems = new List<WorldStageRequirementItem>();
		needItems.Add(new WorldStageRequirementItem(1, 2, 0, m_useCrystal, 0)); // StarPiece
		param.Add("UseItemList", needItems);
		param.Add("Title", m_stageData.Name);
		param.Add("TitleSub", UIManager.LocalizeKey("QUEST_USE_ITEM"));

		// Released before the confirm popup opens. UnlockGate sets the lock again on success, and
		// closing without a "Response" key releases it.
		m_popupDailySelect.IsLock = false;

		System.Action successCallback = UnlockGate;
		param.Add("SuccessCallback", successCallback);

		UIManager.ShowModal("PopupUseTicketConfirm", param, (cb) =>
		{
			if (!cb.ContainsKey("Response"))
			{
				m_popupDailySelect.IsLock = false;
			}
		});
	}

	private void UnlockGate()
	{
		m_popupDailySelect.IsLock = true;

		APIAccessParameter accessParam = new APIAccessParameter();
		Dictionary<string, object> infoParam = new Dictionary<string, object>();
		// Area 10 and sub 2 match the forceStageInfo lookup used for the cost.
		infoParam.Add("areaId", 10);
		infoParam.Add("worldStageId", m_stageData.WorldStageId);
		infoParam.Add("subId", 2);
		infoParam.Add("useAssetNum", m_useCrystal);
		accessParam.m_parameterDictionary = infoParam;

		APIAgent.Instance.Access(APIAccessId.ID.WORLD_UNLOCK_GATE, this, "Success", "Cancel", accessParam);
	}

	private void OpenCrystalShop(Dictionary<string, object> cb)
	{
		if (cb.ContainsKey("Response") && (string)cb["Response"] == "success")
		{
			var num = m_useCrystal;
			// Opens the crystal shop with the needed amount, and both of its close callbacks run
			// Cancel.
			ShopManager.OpenShop(PopupShop.SHOP_LIST_TYPE.CRYSTALSHOP, false, Cancel, Cancel, null, false, true, ShopManager.FromWhrere.NONE, num);
		}
		else
		{
			Cancel();
		}
	}

	private void Success()
	{
		if (m_popupDailySelect.RefreshEvent != null)
		{
			m_popupDailySelect.RefreshEvent(m_useUnlockEffect);
		}
		m_popupDailySelect.IsLock = false;
		m_popupDailySelect.Hide();
	}

	/// <summary>
	/// Requests the system configuration again, unlocks the popup and restores the unlock effect
	/// for the next attempt.
	/// </summary>
	private void Cancel()
	{
		APIAgent.Instance.Access(APIAccessId.ID.GET_SYSTEM_CONF, null);
		m_popupDailySelect.IsLock = false;
		m_useUnlockEffect = true;
	}

	private void SetingDaily()
	{
		m_timeTitle.text = UIManager.LocalizeKey("EVENT_DATE");

		// Attribute 5 maps to Monday and attributes 1 to 4 map to Tuesday through Friday. Any
		// other value leaves m_timeValue unchanged.
		switch (m_stageData.Attribute)
		{
			case 5:
				m_timeValue.text = UIManager.LocalizeKey("MONDAY");
				break;
			case 1:
				m_timeValue.text = UIManager.LocalizeKey("TUESDAY");
				break;
			case 2:
				m_timeValue.text = UIManager.LocalizeKey("WEDNESDAY");
				break;
			case 3:
				m_timeValue.text = UIManager.LocalizeKey("THURSDAY");
				break;
			case 4:
				m_timeValue.text = UIManager.LocalizeKey("FRIDAY");
				break;
		}
	}
}
