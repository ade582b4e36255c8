/// <summary>
/// ガチャ情報クラス
/// </summary>
public class GachaBannerItem
{
    /// <summary>
    /// Every field starts as 0 or an empty string, so a new item reports no ID and empty names,
    /// times and path until the setters run.
    /// </summary>
    public GachaBannerItem ()
    {
        gacha_banner_id                 =   0;
        gacha_banner_img_name           =   string.Empty;
        open_time                       =   string.Empty;
        close_time                      =   string.Empty;
        gacha_banner_img_path           =   string.Empty;
    }

    /// <summary>
    /// Backing fields for the public properties below; each property reads and writes its field
    /// with no checks or conversion.
    /// </summary>
    int gacha_banner_id;
    string gacha_banner_img_name;
    string open_time;
    string close_time;
    string gacha_banner_img_path;

    //ガチャバナーID
    public int GachaBannerId
    {
        get { return gacha_banner_id; }
        set { gacha_banner_id = value; }
    }
    //バナー表示する際のファイル名
    public string GachaBannerImgName
    {
        get { return gacha_banner_img_name; }
        set { gacha_banner_img_name = value; }
    }
    //表示開始時間
    public string OpenTime
    {
        // Open and close times are held as strings exactly as given; nothing here parses or
        // compares them.
        get { return open_time; }
        set { open_time = value; }
    }
    //表示終了時間
    public string CloseTime
    {
        get { return close_time; }
        set { close_time = value; }
    }
    //バナーのファイルパス
    public string GachaBannerImgPath
    {
        get { return gacha_banner_img_path; }
        set { gacha_banner_img_path = value; }
    }

	/// <summary>
	/// デバッグ用ログ出力.
	/// </summary>
	/// <param name="id">Identifier.</param>
	public void DumpLog(int id)
	{
	}
}
