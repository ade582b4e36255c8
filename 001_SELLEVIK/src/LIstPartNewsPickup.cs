/*
 * Shows one news list row: the message and downloaded banner of the informationListItem at
 * m_data["index"]. Tapping opens a news modal and locks the parent PopupNewsList until that modal
 * closes. Tapping also clears the item's new state. When the index is out of range, the row stays
 * empty and the tap still opens PopupNewsInfo.
 */
using System;
using System.Collections.Generic;

/* Custom Using */
using UnityEngine;

public class LIstPartNewsPickup : UICommonWidget {

	[SerializeField]
	private UITexture m_eventBanner;

	[SerializeField]
	private UILabel m_eventBannerLabel;

	private informationListItem m_item;

	private PopupNewsList parentWindow = null;

	private string m_imagePath = "Images/Event/NewsBanner/";

	public void OnInfo()
	{
		if (parentWindow != null)
		{
			// A second tap while the parent is locked is ignored, so only one modal opens; each
			// modal's close callback releases the lock.
			if (parentWindow.isPopupLock()) return;
			parentWindow.setPopupLock(true);
		}

		Dictionary<string, object> tmpData = new Dictionary<string, object>() { { "index", (int)m_data["index"] }, { "callback", new Action(OpenNews) }, { "CheckOpen", (Action)m_data["CheckOpen"] } };

		bool isTwitterType = false;

		// Reads the list with m_data["index"] only when the index lies within the list.
		if (masterDataManager.Instance.userEtcData.informationListItems.Length > (int)m_data["index"])
		{
			informationListItem item = masterDataManager.Instance.userEtcData.informationListItems[(int)m_data["index"]];
			// Only an in-range, non-null item with CategoryType 6 opens PopupNewsTwitter; every
			// other case falls through to PopupNewsInfo.
			if (item != null && item.CategoryType == 6)
			{
				UIManager.ShowModal("PopupNewsTwitter", tmpData, (cb) => {
					if (parentWindow != null)
					{
						parentWindow.setPopupLock(false);
					}
				});
				isTwitterType = true;
			}
		}

		if(!isTwitterType)
		{
			UIManager.ShowModal("PopupNewsInfo", tmpData, (cb) => {
				if (parentWindow != null)
				{
					parentWindow.setPopupLock(false);
				}
			});
		}

		// Only items with no prize receive ids are marked read here, and ResetUnConfirmCnt runs
		// only while the item is still new, so repeated taps call it once.
		if (m_item != null && m_item.PrizeReceiveIds.Length <= 0)
		{
			if (m_item.IsNew)
			{
				masterDataManager.Instance.userEtcData.ResetUnConfirmCnt();
			}

			m_item.IsNew = false;
		}
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		if (m_data.ContainsKey("PopupNewsList") && m_data["PopupNewsList"] is PopupNewsList)
		{
			parentWindow = m_data["PopupNewsList"] as PopupNewsList;
		}

		int index = (int)m_data["index"];

		if (masterDataManager.Instance.userEtcData.informationListItems.Length > index)
		{
			m_item = masterDataManager.Instance.userEtcData.informationListItems[index];
			m_eventBannerLabel.text = m_item.Message;

			// The image name is the file name of the path with the id appended again: id 12 gives
			// "Images/Event/NewsBanner/12", file name "12", so the name is "1212".
			string imageName = System.IO.Path.GetFileNameWithoutExtension(m_imagePath + m_item.InformationId) +
							m_item.InformationId;

			// SetImage runs only after the download callback, and reads m_item, which is set just
			// above.
			DownloadManager.Instance.StartDownloadRawImage(m_imagePath + m_item.InformationId, m_item.AccessPath, imageName, () => {
				SetImage();
			});
		}
		else
		{
			// m_item stays null here, so OnInfo skips the new-flag handling for this row.
			m_eventBannerLabel.text = String.Empty;
		}
	}

	private void SetImage()
	{
		m_eventBanner.mainTexture = AssetManager.LoadTexture(m_imagePath + m_item.InformationId, 1, 1, TextureFormat.RGBA4444, false, false);
	}

	private void OpenNews()
	{
		// Passed to the news modal as its callback; emptying PrizeReceiveIds lets a later OnInfo
		// tap take the mark-read branch.
		m_item.IsNew = false;
		m_item.PrizeReceiveIds = new int[] { };
	}
}
