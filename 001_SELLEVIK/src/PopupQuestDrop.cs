/*
 * Shows what a quest drops. Initialize reads the icon id, name and monster flag from the modal
 * data, and SetDisplayItem picks the monster or evolution-material texture and sets the name
 * label.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//=============================================================================
/// <summary>
/// クエストチャレンジ時のドロップ確認画面
/// </summary>
public class PopupQuestDrop : UIWindow
{
	[SerializeField]	private UITexture										Icon;
	[SerializeField]	private UILabel											DropItemName;

	#region Method
	/// <summary>
	/// モーダルを開いたときの初期処理
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		
		if(data != null){
			// When data is not null, all three keys must be present with these types. Null data
			// leaves the icon and name unset.
			int iconID = (int)data["IconID"];
			string itemName = (string)data["ItemName"];
			bool monster = (bool)data["IsMonster"];
			SetDisplayItem( iconID,itemName,monster);
		}
	}
	//ドロップアイテムの表示と名前をセット
	private void SetDisplayItem(int ID,string Name,bool Monster)
	{
		// 表示
		if(Monster){
			MonsterManager.SetMonsterIconTexture(ID, Icon);
		}else{
			MonsterManager.SetEvolutionMaterialIconTexture(ID, Icon);
		}
		DropItemName.text = Name;
		
	}
	#endregion
}
