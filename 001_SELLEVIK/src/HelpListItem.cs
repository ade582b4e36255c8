/*
 * Plain holder for one help entry: an id, a title and a relative link path. AccessPath turns the
 * stored path into a usable one through APIAgent.FixPath. GetJsonString writes the title and id as
 * a small JSON object.
 */
using UnityEngine;
using System;

public class HelpListItem
{
    private int					help_id;			// HELPID
    private string				title;				// タイトル
    private string				after_path;			// リンクパス

    //--------------------------------------------------------------------------------
    // コンストラクタ
    //--------------------------------------------------------------------------------
    public HelpListItem()
    {
        help_id = 0;
        title = String.Empty;
        after_path = String.Empty;
    }

    //--------------------------------------------------------------------------------
    // プロパティ
    //--------------------------------------------------------------------------------
    public int HelpId
    {
        get { return help_id; }
        set { help_id = value; }
    }
    public string Title
    {
        get { return title; }
        set { title = value; }
    }
    public string AfterPath
    {
        get { return after_path; }
        set { after_path = value; }
    }
    public string AccessPath
    {
        // Computed on every read and not cached, so it follows any later change made through
        // AfterPath.
        get { return APIAgent.Instance.FixPath(after_path); }
    }

    //--------------------------------------------------------------------------------
    // デバッグ用ログ出力
    //--------------------------------------------------------------------------------
    public void DumpLog(int id)
    {
    }

	//--------------------------------------------------------------------------------
	// JSON文字列化
	//--------------------------------------------------------------------------------
	public string GetJsonString()
	{
        // Built by plain string joins. For id 12 and title Start the result is
        // {"title":"Start","helpid":"12"}. The id is written inside quotes, so a reader gets it as
        // a string, not a number.
        string  result = String.Empty;

		result += "{";
        result += "\"title\":" + "\"" + title + "\"";
		result += ",";
        result += "\"helpid\":" + "\"" + help_id + "\"";
		result += "}";

        return result;
	}
}
