/*
 * Shows a scrollable list of underground layers passed in data and reports the chosen layer id
 * back. Initialize reads the title, current layer id, layer dictionary and SetLayerId callback,
 * sets panel depths and starts BuildList. BuildList makes one parameter dictionary and one list
 * widget per layer and hands UIWrapContent an index callback. Every widget shares one delegate,
 * which forwards res["SetLayerId"] to the caller's callback and then hides the popup.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PopupUndergroundList : UIWindow
{
	//=========================================
	// 列数
	//=========================================
	private const int ROW_NUM_MAX = 7; 

	//=========================================
	// For scroll
	//=========================================
	
	// パネルコンポーネント
	[Header("For scroll")]
	[SerializeField]
	private UIPanel ScrollViewPanel = null;

	// シークバーコンテナコンポーネント
	[SerializeField]
	private UIPanel ScrollBarContainer = null;

	[SerializeField]
	private UIWrapContent m_wrapContent = null;
	
	//=========================================
	// For view
	//=========================================
	
	// タイトルラベル
	[SerializeField]
	[Header("For view")]
	private GameObject m_title = null;

	//=========================================
	// private
	//=========================================
	private int m_layerId = 1;
	/// <summary>
	/// Layer info keyed by layer id. Both loops in BuildList enumerate it in the same order, which
	/// keeps m_paramList indices aligned with widget indices.
	/// </summary>
	private Dictionary<int, AdditionalWorldLayerInfo> m_layerList;
	private List<Dictionary<string, object>> m_paramList = new List<Dictionary<string, object>>();
	private Action<int> m_cbAction;
	private Action<Dictionary<string, object>> m_cbListAction;

	/**
	 * \~japanese-en
	 * \ru 初期化
	 * \~japanese-end
	 * \param data IN/OUTパラメータ(拡張用)
	 * \param cb 選択結果の通知を受取るデリゲート
	 */
	public override void Initialize( Dictionary<string, object> data, Action<Dictionary<string,object> > cb)
	{
		base.Initialize(data,cb);

		// タイトル設定
		UIUtil.UILabel_SetText(m_title, UIUtil.GetData<string>(data, "Title", string.Empty));

		// 表示用データ
		m_layerId = UIUtil.GetData<int>(data, "LayerId", 1);
		m_layerList = UIUtil.GetData<Dictionary<int, AdditionalWorldLayerInfo>>(data, "LayerDic", new Dictionary<int, AdditionalWorldLayerInfo>());
		// コールバックアクション
		m_cbAction = UIUtil.GetData<Action<int>>(data, "SetLayerId", null);
		
		// パネルの深さを設定する
		SetPanelDepthByParent(ScrollViewPanel, 1);
		SetPanelDepthByParent(ScrollBarContainer, 1);

		// BuildList never yields a value, so the whole list is built before Initialize returns.
		StartCoroutine("BuildList");
	}

	private IEnumerator BuildList() {
		// データを記憶
		foreach(KeyValuePair<int, AdditionalWorldLayerInfo> layer in m_layerList) {
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("layerInfo", layer.Value);
			// Only the entry whose key equals the current layer id gets "select"; a LayerId with
			// no matching key marks nothing.
			if(layer.Key == m_layerId) {
				param.Add("select", true);
			}
			m_paramList.Add(param);
		}
		// 共通処理
		m_cbListAction =
			delegate(Dictionary<string, object> res) {
				// The layer id is passed on only when the widget's result has SetLayerId and a
				// callback was given; the popup hides either way.
				if(res.ContainsKey("SetLayerId") && m_cbAction != null) {
					m_cbAction((int)res["SetLayerId"]);
				}
				this.Hide();
			};
		// リスト生成
		int index = 0;
		foreach(KeyValuePair<int, AdditionalWorldLayerInfo> layer in m_layerList) {
			UIBase _uiBase = UIManager.LoadCommonWidget("UIWidgets/ListPartUndergroundList", m_paramList[index], m_wrapContent.transform);
			GameObject newPart = _uiBase.gameObject;
			
			// リストは生成側で並び順を設定する
			float posY = (float)m_wrapContent.itemSize * (float)(index) * -1f;
			newPart.transform.localPosition = new Vector3(newPart.transform.localPosition.x, posY, 0f);
			UpdateSeriesListPart(newPart, index, index);
			
			index++;
		}
		// リスト更新
		m_wrapContent.ResetFirstTime();
		m_wrapContent.onInitializeItem = UpdateSeriesListPart;
		// Wrap indices run from 0 down to -(Count-1), so 4 layers give a minIndex of -3.
		m_wrapContent.minIndex = -(m_layerList.Count - 1);
		m_wrapContent.InitialSetup();
		yield break;
	}

	private void UpdateSeriesListPart(GameObject gobj, int index, int realIndex) {
		// Indices arrive as 0 or negative because minIndex is negative, so the sign is dropped to
		// index m_paramList: -2 reads entry 2. Indices past the list leave the widget unchanged.
		realIndex = (realIndex < 0) ? -realIndex : realIndex;
		if(realIndex >= 0 && realIndex < m_paramList.Count) {
			// 表示用データ
			Dictionary<string, object> param = m_paramList[realIndex];
			// 共通ワイジェット
			ListPartUndergroundList listPart = gobj.GetComponent<ListPartUndergroundList>();
			if(listPart != null) {
				// 更新処理
				listPart.UpdateData(param, m_cbListAction);
			}
		}
	}
	/**
	 * \~japanese-en
	 * \ru 終了処理
	 * \~japanese-end
	 */
	public override void OnFinal()
	{
		base.OnFinal();
	}

	/**
	 * \~japanese-en
	 * \ru 隠す
	 * \~japanese-end
	 */
	public override void Hide()
	{
		base.Hide();
	}
}
