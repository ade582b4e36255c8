/*
 * Rebuilds the present-notice list grid from the user's information detail items. This follows the
 * same clear, add rows, reposition and reset flow as the news list. The difference is that each
 * row gets its item under the key "result" and is placed in the grid before its layer is changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// プレゼントお知らせのリスト
/// </summary>
public class ListViewNewsPresent : MonoBehaviour
{

	//スクロールビュー
	[SerializeField]
	private UIScrollView scrollView = null;

	//グリットコントロール
	[SerializeField]
	private UIGrid grid = null;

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

		// Every detail item gets a row; none are filtered out here.
		foreach (informationDetailItem data in masterDataManager.Instance.userEtcData.informationDetailListItems)
		{

			Dictionary<string, object> dic = new Dictionary<string, object>();
			dic.Add("result", data);
			UIBase item =	UIManager.LoadCommonWidget("ListPartNewsPresent", dic);

			NGUITools.AddChildWithoutInstantiate(gameObject, item.gameObject);
			UIUtil.RecursiveLayerChange(item.transform, UIManager.LayerNoBlur);

		}

		// Reposition must come after all rows are added so the grid lays out the full set in one
		// pass.
		grid.Reposition();
		scrollView.ResetPosition();
	}

	private void RemoveAll()
	{
		List<Transform> listChild = grid.GetChildList();
		for (int index = 0; index < listChild.Count; index++)
		{
			// Children are taken off the grid before Destroy so they are out of the grid's child
			// list before the deferred destroy happens.
			listChild[index].parent = null;
			UnityEngine.Object.Destroy(listChild[index].gameObject);
		}
	}

}
