/// <summary>
/// ListPartHistory
///　一覧表示　History用
/// </summary>
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// One row in the history menu. It shows a title and, on tap, opens PopupHistory on the panel
/// matching the row's list id.
/// </summary>
public class ListPartHistory : UICommonWidget
{
	[SerializeField] private UILabel m_title;
	/// <summary>
	/// Read from the data's "index" int and cast. The order of LIST_ID members must therefore match
	/// the indices the owner sends, so 0 gives ID_GACHA and 4 gives ID_MANA.
	/// </summary>
	private LIST_ID m_listId;

	public enum LIST_ID
	{
		ID_GACHA,
		ID_ABIRITY,
		ID_PRESENT,
		ID_CRYSTAL,
		ID_MANA,
	}
	
	public override void Initialize( Dictionary<string,System.Object> data, Action<Dictionary<string,System.Object>> cb )
	{
		///初期化
		base.Initialize(data, cb);

		// Initialize and OnUpdateData both pass the incoming dictionary straight to SetView.
		SetView(data);
	}

	protected override void OnUpdateData( Dictionary<string, System.Object> data = null, Action<Dictionary<string, System.Object>> cb = null )
	{
	    base.OnUpdateData(data, cb);
		SetView(data);
	}
	
	//スクロールリストに表示する部分を決めるところ
	private void SetView(Dictionary<string,System.Object> data)
	{	
		//データチェック
		m_title.text = UIUtil.GetData<string>( data, "title", string.Empty );
		m_listId = (LIST_ID)UIUtil.GetData<int>( data, "index", 0 );
	}
	
	//ボタンを押された時のメソッド
	//ボタンの登録場所は"Button Messege Target" -> 自分のクラス名 -> "OnTap"が押されたように設定してください
	public void OnTap()
	{
		Dictionary<string,System.Object> param = new Dictionary<string,System.Object>();
		// The popup gets the title as it currently shows on the label.
		param[ "title" ] = m_title.text;
		switch( m_listId ) {
		case LIST_ID.ID_GACHA:
			param["panel"] = HistoryDialogManager.Panel.SUMMON;
			UIManager.ShowModal("PopupHistory",param);
			break;
		case LIST_ID.ID_ABIRITY:
			param["panel"] = HistoryDialogManager.Panel.ARTIFACT;
			UIManager.ShowModal("PopupHistory",param);
			break;
		case LIST_ID.ID_PRESENT:
			param["panel"] = HistoryDialogManager.Panel.GIFT;
			UIManager.ShowModal("PopupHistory",param);
			break;
		case LIST_ID.ID_CRYSTAL:
			param["panel"] = HistoryDialogManager.Panel.CRYSTAL;
			UIManager.ShowModal("PopupHistory",param);
			break;
		case LIST_ID.ID_MANA:
			param["panel"] = HistoryDialogManager.Panel.MANA;
			UIManager.ShowModal("PopupHistory",param);
			break;
		// An index outside 0–4 matches no case, so the tap opens nothing.
		default:
			break;
		}
	}
}
