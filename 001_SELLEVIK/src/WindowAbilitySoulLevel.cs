/*
 * Lists the abilities in a monster's soul ability group with the soul count each one needs,
 * highlights the current ability, and shows how many more souls are needed to reach the next one.
 * Initialize clears the rows, then takes the soul count and group either from a passed user
 * monster or from a nonzero soulNum and monsterId pair; it hides the window when neither gives
 * data. DataSet loads the group's growth records and the current ability, then SetRowAbility fills
 * the rows in order. The isNowAbility flag, cleared by ResetListView, dims the rows that come
 * after the current one. For a user monster, the soul button opens the upgrade flow of the monster
 * manage screen.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

//----------------------------------------------------------------------
// 魂レベル別アビリティ表示画面
//----------------------------------------------------------------------
public class WindowAbilitySoulLevel : UIWindow
{
	//=========================================
	// Attribute
	//=========================================
	//--------------------------------------------------
	// UI
	//--------------------------------------------------
	
	[SerializeField] private GameObject[] abilityList;
	/// <summary>
	/// Parallel arrays indexed by row; each must be at least as long as the number of rows filled.
	/// </summary>
	[SerializeField] private UILabel[] abilityname;
	[SerializeField] private UILabel[] abilitySoulNum;
	[SerializeField] private GameObject[] abilityHighlight;
	[SerializeField] private GameObject m_soulButton;
	[SerializeField] private GameObject m_soulReferenceBalloon;
	[SerializeField] private UILabel m_referenceLabel;
	
	//--------------------------------------------------
	// Logic
	//--------------------------------------------------
	
	private int m_soulNum;
	private int m_abilityGroupId;
	private userMonsterData m_monsterData;
	/// <summary>
	/// Row i shows record i, in the order the records are returned.
	/// </summary>
	private List<AbilityGrowthTable.AbilityGrowthData> m_grouthData = new List<AbilityGrowthTable.AbilityGrowthData>();
	private int m_nowAbilityId;
	/// <summary>
	/// Set once the current ability's row has been drawn, so the rows after it are dimmed; it must
	/// be cleared before each rebuild.
	/// </summary>
	private bool isNowAbility;
	/// <summary>
	/// The group may hold more records, but only the first 15 become rows.
	/// </summary>
	private const int LIST_MAX_SIZE = 15;

	//----------------------------------------------------------
	// 初期化
	//----------------------------------------------------------
	
	/// <summary>
	/// 初期化
	/// </summary>
	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);

		// Stale rows, the balloon and the dim flag from an earlier open are reset before anything
		// is filled.
		m_grouthData.Clear();
		ResetListView();
		
		if(data.ContainsKey("userMonsterData") && data["userMonsterData"] != null){
			m_monsterData = (userMonsterData)data["userMonsterData"];
			m_soulNum = m_monsterData.Souls;
			m_abilityGroupId = m_monsterData.SoulAbilityGroupId;
			m_soulButton.SetActive(true);
			
			//魂最大限界突破数だったら魂ボタン非表示
			if(m_soulNum >= masterDataManager.Instance.getSoulLimit(m_monsterData.MonsterId)){
				m_soulButton.SetActive(false);
			}
			//魂ボタンをなしで使われた場合(解放条件を見る、ダイアログから開いた場合の為)
			if(data.ContainsKey("NoSoulButton")){
				m_soulButton.SetActive(false);
			}
			DataSet();
		}
		else
		{
			//ユーザー持ちで開かれない場合は魂ボタン非表示
			m_soulButton.SetActive(false);
			
			// Each key is checked before its cast, so a missing key never reaches a cast, but a
			// value that is not a boxed int throws.
			if(data.ContainsKey("soulNum")&&(int)data["soulNum"] != 0
			   &&data.ContainsKey("monsterId")&&(int)data["monsterId"] != 0)
			{
				int monsterId = (int)data["monsterId"];
				monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData(monsterId);
				if(mmd != null){
					m_soulNum = (int)data["soulNum"];
					m_abilityGroupId = mmd.SoulAbilityGroupId;
					DataSet();
				}else{
					Hide();
				}
			}
			else
			{
				Hide();
			}
		}
		
		
	}
	
	
	//----------------------------------------------------------
	// 魂強化系
	//----------------------------------------------------------
	
	public void OnPress_SoulUpgrade()
	{
		if( m_monsterData != null )
		{
			//進化強化画面から開かれた場合は進化強化を直接開く
			if(UIManager.CurrentScreen().GetType() == typeof(ScreenMonsterManage)){
				// This compares the exact type, so a subclass of ScreenMonsterManage takes the
				// else branch.
				ScreenMonsterManage screen = (ScreenMonsterManage)UIManager.CurrentScreen();
				// The second argument is true while the soul count is still below the monster's
				// limit.
				screen.UpgradeMonster(m_monsterData,m_soulNum<masterDataManager.Instance.getSoulLimit(m_monsterData.MonsterId));
			}else{//それ以外のトリガーだった場合は進化強化画面へ
				Dictionary<string ,object > data = new Dictionary<string, object>();
				data.Add("userMonsterData",m_monsterData);
				data.Add("OpenSoulUpgrade",true);
				UIManager.ChangeScreen("ScreenMonsterManage", data);
			}
		}
	}
	
	//----------------------------------------------------------
	// 終了処理
	//----------------------------------------------------------
	
	/// <summary>
	/// 終了処理
	/// </summary>
	public override void OnFinal()
	{
		base.OnFinal();
	}
	
	//----------------------------------------------------------
	// 画面を閉じる
	//----------------------------------------------------------
	
	public void CloseBtn()
	{
		//こっちを通る時は画面を閉じる処理をする
		Hide();
	}

	private void DataSet()
	{
		m_grouthData = MasterDataAssets.GetAllAbilityGrowthRecordByGroupId(m_abilityGroupId);
		// With no current ability the id becomes 0, so no row is highlighted and no row is dimmed
		// unless some ability id is 0.
		AbilityTable.AbilityData nowAbility =  masterDataManager.Instance.getSoulAbilityMasterData(m_abilityGroupId,m_soulNum);
		if(nowAbility!=null){
			m_nowAbilityId = nowAbility.AbilityId;
		}else{
			m_nowAbilityId = 0;
		}
		
		int listCount = m_grouthData.Count;
		//最大設置限界の数を超えている場合は最大限界数まででせっち(UI画面オーバーで見切れる対策)
		if( listCount > LIST_MAX_SIZE)
			listCount = LIST_MAX_SIZE;
	
		for(int i = 0; i < listCount; i++){
			
			// A row whose ability record is missing stays hidden, but the index still advances, so
			// later records keep their own slots.
			int abilityId = m_grouthData[i].AbilityId;
			AbilityTable.AbilityData abilitydata = MasterDataAssets.GetAbilityRecord(abilityId);
			if(abilitydata!=null){
				SetRowAbility(abilitydata,m_grouthData[i].GrowthPoint,i);
			}
		}
	}
	
	private void SetRowAbility(AbilityTable.AbilityData data,int soulNum,int pos){
		abilityList[pos].SetActive(true);
		abilityname[pos].text = data.Name;
		abilitySoulNum[pos].text = soulNum.ToString();
		// The flag is read before this row can set it, so the current row stays white and only
		// later rows get alpha 0.5.
		if(isNowAbility){
			UIWidget widget = abilityList[pos].GetComponent<UIWidget>();
			if(widget != null){
				widget.color = new Color(1f,1f,1f,0.5f);
			}
		}else{
			UIWidget widget = abilityList[pos].GetComponent<UIWidget>();
			if(widget != null){
				widget.color = Color.white;
			}
		}
		
		if(data.AbilityId == m_nowAbilityId){
			abilityHighlight[pos].SetActive(true);
			isNowAbility = true;
			// The balloon sits at the next row's Y and needs that row to exist; for example, 30
			// souls with a next growth point of 50 puts 20 in the label.
			AbilityGrowthTable.AbilityGrowthData nextAbility = MasterDataAssets.GetNextAbilityGrowthRecord(m_abilityGroupId,m_soulNum);
			if(nextAbility != null && abilityList.Length > pos+1){
				m_soulReferenceBalloon.SetActive(true);
				Util.SetLocalY(m_soulReferenceBalloon.transform, abilityList[pos+1].transform.localPosition.y);
				m_referenceLabel.text = UIUtil.Format(UIManager.LocalizeKey("SOUL_REFERENCE_01"), nextAbility.GrowthPoint - m_soulNum);
			}
			
		}else{
			abilityHighlight[pos].SetActive(false);
		}
	}
	
	/// <summary>
	/// 初期化
	/// </summary>
	private void ResetListView(){
		
		for(int i=0;i<abilityList.Length;i++){
			abilityList[i].SetActive(false);
		}
		
		// The balloon stays hidden unless a current-ability row with a following row shows it.
		m_soulReferenceBalloon.SetActive(false);
		isNowAbility = false;
		
	}
	
	public override void Hide()
	{
		base.Hide ();
	}
}
