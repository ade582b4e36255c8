/*
 * Builds archive-screen data from JSON. ArchiveTopInfo holds one banner's display settings, and
 * GachaArchiveListData holds one archived gacha theme with its monster ids, price and banner. The
 * GachaArchiveListData constructor starts the banner download itself, and BannerDownloadFinished
 * turns true when DownloadManager calls back, so callers check it before showing the image.
 */
using System.Collections.Generic;
using System.IO;

public class ArchiveTopInfo
{
    public ArchiveTopInfo()
    {
        Priority = 0;//表示優先度
        Description = string.Empty;//表示説明
        BannerPath = string.Empty;//バナーファイル名
        BannerUrl = string.Empty;//バナーURL
        IsAddNew = false;//NEWフラグ
        WorldFooterPop = false;//プレゼントポップアップ表示フラグ
    }

	/// <summary>
	/// Expects a non-null json; isAddNew and worldFooterPop become true for any value above 0, so 2
	/// counts as set and a negative value as unset.
	/// </summary>
	public ArchiveTopInfo(JSONObject json)
	{
        Priority = json.GetInt("priority", 0);//表示優先度
        Description = json.GetString("description", string.Empty);//表示説明
        BannerPath = json.GetString("bannerPath", string.Empty);//バナーファイル名
        BannerUrl = json.GetString("bannerUrl", string.Empty);//バナーURL
        IsAddNew = json.GetInt("isAddNew", 0) > 0;//NEWフラグ
        WorldFooterPop = json.GetInt("worldFooterPop", 0) > 0;//プレゼントポップアップ表示フラグ
	}

    /// <summary>
    /// 表示優先度
    /// </summary>
    public int Priority { get; set; }
    /// <summary>
    /// 表示説明
    /// </summary>
    public string Description { get; set; }
    /// <summary>
    /// バナーファイル名
    /// </summary>
    public string BannerPath { get; set; }
    /// <summary>
    /// バナーURL
    /// </summary>
    public string BannerUrl{get;set;}
    /// <summary>
    /// NEWフラグ
    /// </summary>
    public bool IsAddNew { get; set; }
    /// <summary>
    /// プレゼントポップアップ表示フラグ
    /// </summary>
    public bool WorldFooterPop { get; set; }
}

public class GachaArchiveListData
{
	public GachaArchiveListData(JSONObject json)
	{
        MonsterList = new List<int>();

        // A null json leaves every other property at its default and starts no download;
        // MonsterList is then empty.
        if (json != null)
        {
            MonsterList = new List<int>();
            GachaThemeId = json.GetInt("gachaThemeId", 0);
            GachaArchiveDetail = json.GetString("gachaArchiveDetail", string.Empty);
            GachaArchiveTitle = json.GetString("gachaArchiveTitle", string.Empty);
            IsNew = json.GetInt("isNew", 0) > 0;
            BannerPath = json.GetString("bannerPath", string.Empty);
            BannerUrl = json.GetString("bannerUrl", string.Empty);

            SlotIndex = json.GetInt("slotIndex", 0);

            // priceType is cast to GachaData.GachaPrice as given and falls back to MATERIAL; price
            // falls back to 35 when missing.
            PriceType = (GachaData.GachaPrice)json.GetInt("priceType", (int)(GachaData.GachaPrice.MATERIAL));
            Price = json.GetInt("price", 35);

            int[] monsterArray = json.GetIntArray("monsterList");
            for (int i = 0; i < monsterArray.Length; i++)
            {
                MonsterList.Add(monsterArray[i]);
            }
            // Any isRecommend value other than NONE counts as recommended.
            IsRecommend = json.GetInt("isRecommend", (int)(GachaData.GachaRecomendFlag.NONE)) == (int)(GachaData.GachaRecomendFlag.NONE) ? false : true;

            // Runs last, after BannerPath, BannerUrl and SlotIndex are set, because the download
            // uses them.
            DownLoadBannerImage();
        }
	}

	public bool IsRecommend { get; private set; }

	public int GachaThemeId { get; private set; }

	public string GachaArchiveTitle { get; private set; }

    public string GachaArchiveDetail { get; private set; }

	public List<int> MonsterList { get; private set; }

    public string BannerPath { get; private set; }

    public string BannerUrl{get;private set;}

    public int SlotIndex { get; private set; }

    public GachaData.GachaPrice PriceType { get; private set; }
    public int Price { get; private set; }

    /// <summary>
    /// Unlike the other properties, IsNew is a public field that callers may change.
    /// </summary>
    public bool IsNew;
    public bool BannerDownloadFinished { get; private set; }

    private void DownLoadBannerImage()
    {
        BannerDownloadFinished = false;

        // The local name is the banner file name without its extension plus the slot; for example,
        // img/banner_a.png with SlotIndex 3 gives banner_a3.
        string fileName = Path.GetFileNameWithoutExtension(BannerPath) + SlotIndex.ToString();

        DownloadManager.Instance.StartDownloadRawImage(
            BannerPath,
            BannerUrl,
            fileName,
            () =>
            {
                // Set only when DownloadManager invokes this callback.
                BannerDownloadFinished = true;
            }
        );
    }

    public void DumpLog(int id)
    {
    }

}
