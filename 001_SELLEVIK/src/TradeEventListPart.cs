/*
 * An event list entry for trade events. Initialize tags the entry as a trade event and, when
 * "TradeEventInfo" is present, sets the localized description and starts downloading the banner
 * image. The buttons open either the matching news item or the prize exchange list.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class TradeEventListPart : ListPartEventBase
{
	[SerializeField]private UILabel Description;
	[SerializeField]private UITexture BannerTexture;
	[SerializeField]private UILabel ItemNumLabel;
	[SerializeField]private UILabel ItemTitleLabel;

	/// <summary>
	/// TInfo is never assigned or read in this class.
	/// </summary>
	private WorldTowerEventInfo TInfo;
	private TradeEventInfo m_tradeInfo;

	public PopupEventList Parent;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		EventType = EVENT_TYPE_FOR_EVENTLIST.TRADE_EVENT;
		if (data.ContainsKey("TradeEventInfo"))
		{
			m_tradeInfo = (TradeEventInfo)data["TradeEventInfo"];
			InitSoloTowerListPart ();
		}
	}

	//-------------------------------------------------------------------------------

	void InitSoloTowerListPart ()
	{
		// The description key is built from the event type's name, so each trade event type needs
		// its own localization entry.
		string rankTableKey = "EVENTLIST_EXCHANGE_" + m_tradeInfo.eventType.ToString();
		Description.text = UIManager.LocalizeKey (rankTableKey);
		Texture tex = null;

		// Runs after the download and loads the saved file from filePath. The banner is changed
		// only when loading gives a texture.
		Action DownLoadedCallback = () => {
			tex = AssetManager.LoadTexture (m_tradeInfo.eventlistImageData.filePath, 1, 1, TextureFormat.RGBA4444, false, false);
			if (null != tex) {
				this.BannerTexture.mainTexture = tex;
			}
		};

		// The download starts only when image data exists, its url is not null, and filePath is
		// not the empty string.
		if (null != m_tradeInfo.eventlistImageData
			&& null != m_tradeInfo.eventlistImageData.url 
			&& string.Empty != m_tradeInfo.eventlistImageData.filePath)
		{
			if (null != m_tradeInfo.eventlistImageData.url 
				&& string.Empty != m_tradeInfo.eventlistImageData.filePath)
			{
				DownloadManager.Instance.StartDownloadRawImage(m_tradeInfo.eventlistImageData.filePath
				                        , m_tradeInfo.eventlistImageData.url
				                        , m_tradeInfo.eventlistImageData.filePath, DownLoadedCallback);
			}
		}
	}

	/// <summary>
	/// 詳細ウィンドウを表示する
	/// </summary>
	public void OpenWebView()
	{
		int _InfoId = 0;
		if (null != m_tradeInfo) {
			_InfoId = m_tradeInfo.InformationId;
		} else {
			Debug.LogWarning("NO INFO DATA!!");
			return;
		}

		// 該当するInformationIndexを探す
		// webview表示
		for(int i=0; i<masterDataManager.Instance.userEtcData.informationListItems.Length;i++)
		{
			// 見つかったらインデックスを書いて、loopを抜ける。
			if(masterDataManager.Instance.userEtcData.informationListItems[i].InformationId==_InfoId)
			{
				Dictionary<string,object> pData = new Dictionary<string, object>();
				pData.Add("index",i);
				UIManager.ShowModal("PopupNewsInfo",pData,null);
				
				break;
			}
		}
	}

	public void OpenTradeList()
	{
		// Every open modal is closed before the exchange list is shown.
		UIManager.HideAllModals();
		UIManager.ShowModal("ModalPrizeExchangeList",null,null);
	}
	
	/// <summary>
	/// Parses a Unix timestamp string into a local date and formats it as year, month and day.
	/// long.Parse throws on text that is not a number.
	/// </summary>
	string ConvertTimeStampToYearMonth (string TimeStamp)
	{
		System.DateTime _Date = GlobalTime.GetLocalDateFromUnixTimestamp (long.Parse (TimeStamp));
		return _Date.ToString ("yyyy/MM/dd");
	}
}
