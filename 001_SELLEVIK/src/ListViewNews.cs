/*
 * Rebuilds the news list grid from the user's information list items. Load clears the old rows,
 * adds one news widget per item, and moves each widget to the no-blur layer. It then re-lays out
 * the grid and resets the scroll.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// お知らせリスト
/// </summary>
public class ListViewNews : MonoBehaviour
{

	//スクロールビュー
	[SerializeField]
	private UIScrollView scrollView = null;

	//グリットコントロール
	[SerializeField]
	private UIGrid grid = null;

	//ScrollPanelのUIPanel
	[SerializeField]
	private UIPanel panel = null;

	public UIPanel GetUIPanel()
	{
		return panel;
	}

	/// <summary>
	/// ロード
	/// </summary>
	public void Load()
	{
		GameObject gameObject = grid.gameObject;

		//子オブジェクト削除
		RemoveAll();


		// Each item is passed to its row under the key "item", which is the key the news row
		// widget reads.
		foreach (informationListItem data in masterDataManager.Instance.userEtcData.informationListItems)
		{
			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("item", data);
			UIBase item = UIManager.LoadCommonWidget("ListPartNews", dic);
			// The layer change covers the whole widget hierarchy, so the child objects render on
			// the no-blur layer as well.
			UIUtil.RecursiveLayerChange(item.transform, UIManager.LayerNoBlur);
			NGUITools.AddChildWithoutInstantiate(gameObject, item.gameObject);
		}

		grid.Reposition();
		scrollView.ResetPosition();
	}
	private void RemoveAll()
	{
		List<Transform> listChild = grid.GetChildList();
		for (int index = 0; index < listChild.Count; index++)
		{
			// Detaching first keeps the children that are waiting to be destroyed out of the
			// Reposition that follows in Load.
			listChild[index].parent = null;
			UnityEngine.Object.Destroy(listChild[index].gameObject);
		}
	}

}
