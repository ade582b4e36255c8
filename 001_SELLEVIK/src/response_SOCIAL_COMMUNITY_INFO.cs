using System;


public class response_SOCIAL_COMMUNITY_INFO : responseBase
{
    /// <summary>
	/// コンストラクタ
	/// </summary>
	/// <param name="json">パース前のJSONデータ</param>
    public response_SOCIAL_COMMUNITY_INFO(JSONObject json)
    {
        // リンクURL文字列を受け取る
        this.m_linkUrl = json.GetString( "url", string.Empty );
        // バナーURL文字列を受け取る
        this.m_bannerUrl = json.GetString( "bannerUrl", string.Empty );
        // FilePass文字列を受け取る
        this.m_filePath = json.GetString( "filePass", string.Empty );

        // ExtraType を受け取る
        this.m_extraType = json.GetInt( "extraType", 0 );
    }

    // リンクURL
    private string m_linkUrl = string.Empty;

    // バナーURL
    private string m_bannerUrl = string.Empty;

    // 各ロケールのHTML置き場
    private string m_filePath = string.Empty;

    /// <summary>
    /// リンクURLを取得
    /// </summary>
    /// <returns></returns>
    public string GetLinkUrl()
    {
        return this.m_linkUrl;
    }

    /// <summary>
    /// バナーURLを取得
    /// </summary>
    /// <returns></returns>
    public string GetBammerUrl()
    {
        return this.m_bannerUrl;
    }

    /// <summary>
    /// ファイルパスを取得
    /// </summary>
    /// <returns></returns>
    public string GetFilePath()
    {
        return this.m_filePath;
    }


    // Extra Type
    private int m_extraType;

    public int GetExtraType()
    {
        return this.m_extraType;
    }
}
