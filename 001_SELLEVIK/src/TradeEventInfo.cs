/*
 * Holds an event type, an information id and an optional banner image descriptor parsed from JSON.
 * The JSON constructor resets both ints to 0 first, so a null json leaves them at 0 and only logs
 * an error. A missing "assetbundle" object leaves eventlistImageData null and logs a warning.
 */
using System.IO;
using UnityEngine;

public class TradeEventInfo
{
    //--------------------------------------------------------------------------
    //イベント情報取得API(絞り込みなし)
    //--------------------------------------------------------------------------

    public int eventType                    { get; private set; }       // 生存判定1：生存 0：無効
    public int InformationId                { get; private set; }       // ログインボーナスのID
    /// <summary>
    /// Null unless the JSON carried an assetbundle object, so readers have to handle null.
    /// </summary>
    public DownloadImageData eventlistImageData;//イメージバナー

    //--------------------------------------------------------------------------
	//イベント情報取得API(assetbundleが返ってくる)
	//--------------------------------------------------------------------------

	// アセットバンドル
	private void DownLoadBannerImage(string imagePath, string accessURL, int slotIndex) {
        // The download name is the file name without its extension followed by the slot index; for
        // example, "banner/top.png" with slot 3 gives "top3". No completion callback is passed.
        string name = Path.GetFileNameWithoutExtension(imagePath ) + slotIndex;
		DownloadManager.Instance.StartDownloadRawImage(imagePath, accessURL, name, null);
	}

    //--------------------------------------------------------------------------
	//イベント情報取得API
	//--------------------------------------------------------------------------
    public TradeEventInfo() {
        this.eventType = 0;
        this.InformationId = 0;
    }
    
    public TradeEventInfo(JSONObject json)
    {
        this.eventType = 0;
        this.InformationId = 0;
		
        if (json != null) {
            this.eventType = json.GetInt("eventType", 0);
            this.InformationId = json.GetInt("informationId", 0);
			JSONObject assetbundle = json.GetJSONObject("assetbundle");
	                if (assetbundle != null) {
	                    this.eventlistImageData = new DownloadImageData(assetbundle);
	                } else {
	                    Debug.LogWarning("eventlistImageData is NULL");
	                }

        } else {
            Debug.LogError("invalid error");
        }
    }
}
