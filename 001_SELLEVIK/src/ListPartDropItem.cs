/*
 * Shows a titled panel of drop-entry cells: Initialize reads the category type, entry list,
 * optional scroll view, stage id and multi flag from the data dictionary, then BuildUI adds one
 * configured cell per entry to the grid and sets the panel depth and title.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 출처항목 카테고리 표시 셀 뷰 
/// </summary>

public class ListPartDropItem : UICommonWidget 
{
	
		#region UI Components

		[SerializeField] private UILabel	m_titleLabel;
		[SerializeField] private UIGrid		DropGridView;
		[SerializeField] private GameObject DropPanel;


		#endregion

		#region Locale Fields

		private DropItem.DROPTYPE Type;
		private List<DropItem> Items;
		private UIScrollView scrollView;

		private bool m_isMulti = false;
		private int m_stageId = -1;
		#endregion

		#region Initial Data
	
		public override void Initialize (Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
		{
			base.Initialize (data,cb);
			
			if( data != null)
			{
 				Type 		= data.ContainsKey("Type")?			(DropItem.DROPTYPE)data["Type"]	: DropItem.DROPTYPE.ITEM;
				Items 		= data.ContainsKey("Items")? 		(List< DropItem>)data["Items"]	: null;
				scrollView 	= data.ContainsKey("ScrollView")? 	(UIScrollView)data["ScrollView"]: null;
				// Defaults to -1; BuildUI forwards it only when positive, so 0 and -1 both leave
				// it out.
				m_stageId = UIUtil.GetData<int>(data, "stageId", -1);
				m_isMulti = UIUtil.GetData<bool>( data, "IsMulti", false );
			}
			// Runs even when data is null, using the fields' current values.
			BuildUI();
		}

		private void BuildUI ()
		{
			for (int i = 0; i < Items.Count; i++)
			{
				GameObject view = UIManager.LoadCommonWidget("DropItemObject",null,null,true).gameObject;
                view.transform.GetComponent<DropItemObject>().setTouchenabled(true);
				// Each loaded cell is parented under the grid as is, with touch enabled before its
				// data arrives.
				NGUITools.AddChildWithoutInstantiate(DropGridView.gameObject,view);

				Dictionary<string,object> data = new Dictionary<string, object>();
				
				data.Add("DropItem",Items[i]);
				data.Add("IsMulti", m_isMulti);
				if(m_stageId > 0)
				{
					data.Add("stageId", m_stageId);
				}
				
				view.transform.GetComponent<DropItemObject>().UpdateData(data, null);
				
				// Lets dragging on a cell scroll the shared view.
				if(scrollView != null)
				{
					view.transform.GetComponent<DropItemObject>().AddDragScrollView(scrollView);
				}
			}
			
			// Depth comes from m_data rather than the local dictionary, defaulting to 0.
			DropPanel.transform.GetComponent<UIPanel>().depth = UIUtil.GetData<int>(m_data, "Depth", 0);

				m_titleLabel.text = DropItem.getDropTypeName(Type);
		
		}
		#endregion
	
	}
