/*
 * Holds one row of localized message data: a numeric id, a search key, a language key and the
 * text, all read-only once built. Rows come from the public four-argument constructor or from
 * makeInstance, which reads snake_case keys from a JSONObject.
 */
using UnityEngine;


/// <summary>
/// 多言語メッセージマスターデータ
/// </summary>
public class LocalizeMessageMasterData
{
	private int localize_message_id;               /// <summary>多言語メッセージID</summary>
	private string searchKey;         /// <summary>検索キー</summary>
	private string languageKey;          /// <summary>言語キー</summary>
	private string text;               /// <summary>テキスト</summary>

    /// <summary>
    /// コンストラクタ（初期化に使用）
    /// </summary>
    private LocalizeMessageMasterData() { }

    /// <summary>
    /// Takes the values as given, with no checks; null strings are stored unchanged.
    /// </summary>
    public LocalizeMessageMasterData(int _id, string _searchKey, string _languageKey, string _text)
    {
        localize_message_id = _id;
        searchKey	 = _searchKey ;
		languageKey	 = _languageKey ;
        text        = _text;
    }

	/// <summary>
    /// 多言語メッセージID
    /// </summary>
    public int localizeMessageId
    {
        get { return localize_message_id; }
    }

	/// <summary>
	/// 検索キー
	/// </summary>
	public string SearchKey
	{
		get { return searchKey; }
	}

	/// <summary>
	/// 言語キー
	/// </summary>
	public string LanguageKey
	{
		get { return languageKey; }
	}

    /// <summary>
    /// テキスト
    /// </summary>
    public string Text
    {
        get { return text; }
    }

	/// <summary>
	/// インスタンス作成
	/// </summary>
	public static LocalizeMessageMasterData makeInstance(JSONObject json)
	{
		// The object initializer can set the private fields because it runs inside the class,
		// which is also why the private parameterless constructor exists.
		LocalizeMessageMasterData instance = new LocalizeMessageMasterData(){
			localize_message_id	= json.GetInt("localize_message_id")	,
			searchKey			= json.GetString("search_key")	,
			languageKey			= json.GetString("language_key")	,
			text			= json.GetString("text")
		};
		
		return instance;
	}

	/// <summary>
	/// ログに出力します
	/// </summary>
	public void DumpLog(int i)
	{
	}
}
