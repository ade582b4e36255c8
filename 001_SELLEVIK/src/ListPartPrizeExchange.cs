/*
 * One entry in a prize exchange list. Initialize reads the exchange data, type, exchange id, item
 * id and owning ModalPrizeExchangeList from the dictionary, taking each value only when it has the
 * expected type. It then fills the labels and, when both banner paths are set, starts a banner
 * download. OnGoToTrade locks the list and opens PopupTrade. On close, the list is unlocked, the
 * item count is refreshed, and the modal reloads its top when the entry's viewType is 1 or the
 * popup reports an exchange.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ListPartPrizeExchange : UICommonWidget
{
	[SerializeField]
	UILabel m_Description;

	[SerializeField]
	UILabel m_TermLabel;

	[SerializeField]
	UILabel m_ItemNum;

	[SerializeField]
	UILabel m_ItemName;

	[SerializeField]
	UILabel m_ItemUnitName;

	[SerializeField]
	UITexture m_BannerTexture;

	[SerializeField]
	UITexture m_ItemTexture;

	/// <summary>
	/// Keeps the enum's default value when "type" is missing or is not an int.
	/// </summary>
	private ExchangeData.EXCHANGE_TYPE	m_ExcahangeType	;

	private ExchangeListData m_exChangeData = null;
	private ModalPrizeExchangeList m_ListModal = null;

	/// <summary>
	/// GetData gives 0 when "exchangeId" is missing, and SetExChangeData then falls back to the
	/// data's assetExchangeId.
	/// </summary>
	private int m_ExchangeId = -1;
	/// <summary>
	/// Stays -1 when "itemID" is missing or is not an int.
	/// </summary>
	private int m_ItemID	 = -1;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		if(data == null)
		{
			return;
		}

		if( data.ContainsKey("exChangeData") && data["exChangeData"] is ExchangeListData )
		{
			m_exChangeData = data["exChangeData"] as ExchangeListData;
		}

		if( data.ContainsKey("type") && data["type"] is int )
		{
			m_ExcahangeType = (ExchangeData.EXCHANGE_TYPE)(int)data["type"];
		}

		m_ExchangeId = UIUtil.GetData<int>(data, "exchangeId", 0);

		if( data.ContainsKey("itemID") && data["itemID"] is int )
		{
			m_ItemID = (int)data["itemID"];
		}

		if( data.ContainsKey("listModal") && data["listModal"] is ModalPrizeExchangeList )
		{
			m_ListModal = data["listModal"] as ModalPrizeExchangeList;
		}

		SetExChangeData();
		DownLoadBanner();
	}

	private void SetExChangeData()
	{
		if(m_exChangeData == null)
		{
			return;
		}

		if(m_ExchangeId <= 0)
		{
			m_ExchangeId = m_exChangeData.assetExchangeId;
		}

		if(m_Description != null)
		{
			m_Description.text = m_exChangeData.name;
		}

		if(m_ItemNum != null)
		{
			if(m_exChangeData.userItemCnt != null && m_exChangeData.userItemCnt.Count > 0)
			{
				// Shows the first owned-count entry with group separators, e.g. 12345 as 12,345
				// under a comma-grouping culture; with no entries the label keeps its old text.
				m_ItemNum.text = string.Format("{0:n0}", m_exChangeData.userItemCnt[0].AssetNum);
			}
		}

		if(m_ItemUnitName != null)
		{
			m_ItemUnitName.text = UserItemData.GetUnitNameByItemID(m_ItemID);
		}
		
		if(m_ItemTexture != null)
		{
			UserItemData.SetItemTexture(m_ItemID, m_ItemTexture);
		}

		if(m_ItemName != null)
		{
			ItemTable.ItemData itemData = MasterDataAssets.GetItemData(m_ItemID);
			if ( itemData != null )
			{
				string Name = itemData.Name;
				// An empty master name leaves the label's previous text.
				if (!String.IsNullOrEmpty( Name ))
				{
					m_ItemName.text = Name;
				}
			}
		}

		// 期間表示
		if( m_TermLabel != null && m_exChangeData.IsShowTermDate() )
		{
			m_TermLabel.text = m_exChangeData.GetTermString();
			m_TermLabel.gameObject.SetActive(true);
		} else if( m_TermLabel != null )
		{
			m_TermLabel.gameObject.SetActive(false);
		}
	}

	private void DownLoadBanner()
	{
		if(m_exChangeData == null)
		{
			return;
		}
		
		// バナーロード
		
		string bannerBundlePath     = m_exChangeData.bundlePath;
		string bannerResourcesPath  = m_exChangeData.accessPath;
		
		// The download starts only when both paths are set; bundlePath is passed as both the first
		// and third argument.
		if( !String.IsNullOrEmpty( bannerBundlePath ) && !String.IsNullOrEmpty( bannerResourcesPath ))
		{
			DownloadManager.Instance.StartDownloadRawImage( bannerBundlePath, bannerResourcesPath, bannerBundlePath,  FinishDownLoadBanner );
		}
	}

	///ダウンロード完了処理
	private void FinishDownLoadBanner()
	{
		// バナーテクスチャがnullかbundlePath（イメージ）がなければとりやめ
		if( m_BannerTexture == null || string.IsNullOrEmpty(m_exChangeData.bundlePath) )
		{
			return;
		}
		
		// Loads the downloaded banner by its bundle path; a failed load leaves the texture
		// unchanged.
		Texture loadTexture = AssetManager.LoadTexture( m_exChangeData.bundlePath, 1, 1, TextureFormat.RGBA4444, false, false );
		
		if( loadTexture == null )
		{
			return;
		}
		
		m_BannerTexture.mainTexture = loadTexture;
	}

	public void OnGoToTrade()
	{
		// While the list is locked, further taps are ignored, so only one trade popup opens at a
		// time.
		if (m_ListModal == null || m_ListModal.ListLock)
		{
			return;
		}

		m_ListModal.ListLock = true;

		Dictionary<string, object>	dialogData =
			new Dictionary<string, object>();

		dialogData.Add( "Type", (int)m_ExcahangeType );
		dialogData.Add( "ExchangeId", m_ExchangeId );

		UIManager.ShowModal( "PopupTrade", dialogData, closeCallBack, false );
	}

	private void closeCallBack( Dictionary<string, object> _dict )
	{
		if (m_ListModal != null)
		{
			m_ListModal.ListLock = false;
		}

		if( m_ItemNum != null )
		{
			// Reads the current count from user data, since the trade may have changed it.
			m_ItemNum.text = string.Format("{0:n0}", masterDataManager.Instance.userDataInfo.GetItemCount(m_ItemID));
		}
		
		if( m_ListModal != null )
		{
			// Needs m_exChangeData to be set, because its viewType is read whenever a list modal
			// exists.
			if( m_exChangeData.viewType == 1 || _dict.ContainsKey( "exchanged" ) )
			{
				m_ListModal.ChildCallTopReload();
			}
		}
	}
}
