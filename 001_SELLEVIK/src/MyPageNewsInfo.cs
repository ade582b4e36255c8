/*
 * Holds one news entry: the category of the page it links to, that page's path, a title and a date
 * string, all freely settable.
 */
using UnityEngine;

public class MyPageNewsInfo {

	/// <summary>
	/// Values count up from 0 in declaration order, so NORMAL is 0 and COLOSSEUM is 6; reordering
	/// the members changes these numbers.
	/// </summary>
	public enum CATEGORY_TYPE{
		NORMAL = 0,					//小ネタ
		MONSTER,					//モンスター追加
		SHOP,						//SHOP
		GACHA,						//ガチャ
		ENDLESS,					//エンドレスステージ
		EVENT,						//イベント
		COLOSSEUM,					//コロシアム
	};

	private CATEGORY_TYPE linkCategoryType;//該当ページ
	private string infoViewPath;//該当ページのアドレス
	private string title;
	private string date;

	//更新日時

	public MyPageNewsInfo(CATEGORY_TYPE _t = CATEGORY_TYPE.NORMAL, string _path = "",string _title = "",string _date = ""){
		linkCategoryType = _t;
		infoViewPath = _path;
		title = _title;
		date = _date;
	}


	public  CATEGORY_TYPE LinkCategoryType{
		get{ return linkCategoryType; }
		set{ linkCategoryType = value; }
	}
	
	public  string InfoViewPath{
		get{ return infoViewPath; }
		set{ infoViewPath = value; }
	}

	public  string Title{
		get{ return title; }
		set{ title = value; }
	}

	public  string Date{
		get{ return date; }
		set{ date = value; }
	}

	/// <summary>
	/// Every field is overwritten, so omitted arguments reset to NORMAL and empty strings rather
	/// than keeping the old values.
	/// </summary>
	public void SetData(CATEGORY_TYPE _t = CATEGORY_TYPE.NORMAL, string _path = "",string _title = "",string _date = ""){

		linkCategoryType = _t;
		infoViewPath = _path;
		title = _title;
		date = _date;
	}

	public void DumpLog(int id)
	{
	}
}
