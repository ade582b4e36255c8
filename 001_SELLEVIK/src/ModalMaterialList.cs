/*
 * Shows material icons in a scroll view and, while enabled, listens for touches so that pressing
 * an icon shows its name label until the touch ends. Awake caches the UIScrollView under the child
 * named ScrollView, which both AddMaterialListParts overloads use as icon parent and drag target.
 * Handlers are added in OnEnable and removed in OnDisable and OnDestroy. Only icons from the grid
 * overload go into partsList, so only they can be picked by a touch.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


public class ModalMaterialList : UIWindow
{

	// Use this for initialization
	private void Awake(){
		comScrollView = transform.FindChild ("ScrollView").GetComponent<UIScrollView> ();
	}

	public override void  Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		SetPanelDepthByParent(scrollView, 1);
		ShowUI();
	}

	void AddMaterialListParts(float x,float y,int materialCode){
		// 素材アイコン
		Dictionary<string,object> data = new Dictionary<string,object>();
		// With no owned record for the code, a record with count 0 is made so the widget still
		// gets data for that code.
		userMaterialData md = masterDataManager.Instance.userMonster.getMaterialData(materialCode);
		if(md == null){ //ダミーデータ生成
			md = new userMaterialData();
			md.MaterialCode = materialCode;
			md.MaterialNum = 0;
		}
		data.Add("userMaterialData",md);
		GameObject materialIcon = UIManager.LoadCommonWidget("WidgetMaterialIcon",data,comScrollView.transform).gameObject;
		materialIcon.transform.localPosition = new Vector3(x,y,0);

		//スクロールをつける
		UIDragScrollView dsv = materialIcon.AddComponent<UIDragScrollView>();
		dsv.scrollView = comScrollView;
	}
	
	/// <summary>
	/// j is the column and 0 is the header cell; for j &gt; 0 the code is j*100 + i*10 with
	/// iAsAttr, else j*100 + i, so i=3, j=2 gives 230 or 203.
	/// </summary>
	void AddMaterialListParts(int i,int j,float ypos,bool iAsAttr){
		// 素材アイコン
		GameObject materialIcon;
		if(j != 0){

			Dictionary<string,object> data = new Dictionary<string, object>();
			userMaterialData md = masterDataManager.Instance.userMonster.getMaterialData(iAsAttr?j*100 + i*10:j*100 + i);
			if(md == null){ //ダミーデータ生成
				md = new userMaterialData();
				md.MaterialCode = iAsAttr?j*100 + i*10:j*100 + i;
				md.MaterialNum = 0;
			}
			data.Add("userMaterialData",md);
			materialIcon = UIManager.LoadCommonWidget("WidgetMaterialIcon",data,comScrollView.transform).gameObject;
			
		}else{
			materialIcon = UIManager.LoadCommonWidget("WidgetMaterialIcon",null,comScrollView.transform).gameObject;
			materialIcon.GetComponent<WidgetMaterialIcon>().ShowMaterialType(iAsAttr,i);
		}

		// Columns are 90 apart from x = -125, so j=0 sits at -125 and j=2 at 55.
		materialIcon.transform.localPosition = new Vector3(-125+90*j,ypos,-1);

		//各列に対しスクロールをつける
		UIDragScrollView dsv = materialIcon.AddComponent<UIDragScrollView>();
		dsv.scrollView = comScrollView;

		//管理しているゲームオブジェクトに追加
		partsList.Add(materialIcon);
	}

	
	private void ShowUI() {

	}

	void OnEnable() {
		setDelegate();
	}
	void OnDisable() {
		deleteDelegate();
	}

	public override void OnDestroy() {
		deleteDelegate();
		base.OnDestroy();
	}
	private void setDelegate() {
		EasyTouch.On_TouchDown += On_TouchDown;
		EasyTouch.On_TouchUp += On_TouchUp;
	}
	private void deleteDelegate() {
		EasyTouch.On_TouchDown -= On_TouchDown;
		EasyTouch.On_TouchUp -= On_TouchUp;
	}
	
	private void On_TouchDown(Gesture gesture){

		// 前表示していた名前を非表示
		if(currentPartsShown != null){
			currentPartsShown.ShowNameLabel(false);
		}

		//素材アイコンを押したかチェック
		Ray ray = UIManager.Camera.ScreenPointToRay(gesture.position);
		RaycastHit hit;
		// A hit whose collider belongs to no entry of partsList leaves every label hidden, since
		// the shown one was already hidden above.
		bool isHit = Physics.Raycast(ray, out hit, float.MaxValue);
		if (!isHit) {
			//押してない
			return;
		}
		//押した
		
		for(int i =0;i<partsList.Count;i++){
			if(hit.collider.Equals(partsList[i].collider)){
				currentPartsShown = partsList[i].GetComponent<WidgetMaterialIcon>();
				currentPartsShown.ShowNameLabel(true);
				break;
			}
		}
		
	}
	private void On_TouchUp(Gesture gesture){
		// 前表示していた名前を非表示
		if(currentPartsShown != null){
			currentPartsShown.ShowNameLabel(false);
		}
	}

	// パーツ達
	List<GameObject> partsList = new List<GameObject>();
	//現在詳細を表示しているアイコン
	private WidgetMaterialIcon currentPartsShown;

	// スクロールビュー系
	private UIScrollView comScrollView;
	public UIPanel scrollView;
}
