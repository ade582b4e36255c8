/*
 * Rebuilds a scrolling grid of gacha monster rows for one gacha. Load clears the grid, looks up
 * the master data for each monster in the chosen list, sorts the monsters, and adds one common
 * widget per monster. It then re-lays out the grid, resets the scroll, and can anchor the panel
 * using the inspector margins.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// ガチャリスト
/// </summary>
public class ListViewGachaList : MonoBehaviour
{
	//スクロールビュー
	[SerializeField]
	private UIScrollView scrollView = null;

	//スクロールパネル
	[SerializeField]
	private UIPanel scrollPanel = null;

	//グリットコントロール
	[SerializeField]
	private UIGrid grid = null;

	//アンカー左
	[SerializeField]
	private int left = 0;
	//アンカー下
	[SerializeField]
	private int bottom = 0;
	//アンカー右
	[SerializeField]
	private int right = 0;
	//アンカー上
	[SerializeField]
	private int top = 0;

	public UIPanel GetUIPanel()
	{
		return scrollPanel;
	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// ガチャ一覧リストロード
	/// </summary>
	/// <param name="lavel">ガチャモンスターリストのインデックス</param>
	/// <param name="anchor">アンカー</param>
	public void Load(int lavel, GameObject anchor = null)
	{


		//子オブジェクト削除
		RemoveAll();

		GachaData tempGachaData = masterDataManager.Instance.gachaData;

		List<GachaMonster> monsterList = tempGachaData.gachaMonsterList[lavel];

		List<monsterMasterData> workData = new List<monsterMasterData>();
		//変換する
		foreach (GachaMonster data in monsterList)
		{
			workData.Add(masterDataManager.Instance.getMonsterMasterData(data.monsterId));
		}

		// The sort puts higher rarity first and breaks ties by ascending monster id. For example,
		// (Rare 5, id 10), (Rare 4, id 1), (Rare 5, id 3) sorts to (5,3), (5,10), (4,1).
		workData.Sort((monsterMasterData x, monsterMasterData y) =>
		{

			return x.Rare != y.Rare ? y.Rare - x.Rare : x.MonsterId - y.MonsterId;

		});



		for (var i = 0; i < workData.Count; i++)
		{
			var dic = new Dictionary<string, object>();

			dic.Add("monsterId", workData[i].MonsterId);

			var widget = UIManager.LoadCommonWidget("ListPartGachamonster", dic, null);
			NGUITools.AddChildWithoutInstantiate(grid.gameObject, widget.gameObject);
		}
		// Repositioning runs after every child is added, and the scroll resets afterwards so the
		// view starts at the top of the new layout.
		grid.Reposition();
		scrollView.ResetPosition();

		// コンテンツ表示エリアのサイズ設定
		if (anchor != null)
		{
			// The four inspector margins are applied against the given anchor. With no anchor, the
			// panel keeps its current anchoring.
			scrollPanel.SetAnchor(anchor, left, bottom, right, top);
		}

	}

	//------------------------------------------------------------------------------
	/// <summary>
	/// コンテンツを全て削除する
	/// </summary>
	private void RemoveAll()
	{
		List<Transform> listChild = grid.GetChildList();
		for (int index = 0; index < listChild.Count; index++)
		{
			// Each child is detached before Destroy because Destroy takes effect only at the end
			// of the frame. Without this, the later Reposition would still lay out the old rows.
			listChild[index].parent = null;
			UnityEngine.Object.Destroy(listChild[index].gameObject);
		}
		Resources.UnloadUnusedAssets();
	}

}
