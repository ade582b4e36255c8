/*
 * Drum-roll view for gacha results. Start shares Data, the ball flag, the texture and hide
 * callbacks, and animationIndex capped at animationNum through PassingParameter, then loads and
 * rebuilds the rows. LoadMonsterData adds one GachaMonster for each new result, then each
 * limit-break hit, then each mana entry.
 */
using UnityEngine;
using System.Collections.Generic;

public class DrumRollViewGachaResultList : DrumRollView
{
	[SerializeField] private UIPanel panel;
	int animationNum = 4;
	
	public UIPanel Panel { get { return panel; } }
	
	public bool isShowGachaBall  { get; set; }
	public System.Action<GachaBallType, UITexture, ModalGachaResultList.BallType> SetGachaBallTexture {get; set;}
	public System.Action ModalHide { get; set; }
	public int animationIndex {get; set;}
		
	protected override void Start ()
	{
		PassingParameter = new Dictionary<string, object>();
		PassingParameter.Add("Data", Data);
		PassingParameter.Add("ShowGachaBall", isShowGachaBall);
		PassingParameter.Add("SetGachaBallTexture", SetGachaBallTexture);
		PassingParameter.Add("ModalHide", ModalHide);
		int index = (animationIndex < animationNum)? animationIndex: animationNum;
		PassingParameter.Add("animationIndex", index);
		LoadData = LoadMonsterData;
		
		base.Start ();
		
		RebuildDrumRow();
	}
	
	void LoadMonsterData()
	{
		List<monsterMasterData> dataBuff = new List<monsterMasterData>();
		
		foreach (GachaResultData result in masterDataManager.Instance.gachaData.gachaResults)
		{
			AddData(result.GachaResultItems[0].MonsterMasterId, GachaData.ResultType.New);
		}
		
		foreach (GachaLimiteBreakData result in masterDataManager.Instance.gachaData.gachaLimitBreak)
		{
			AddData(result.HitMonsterId, GachaData.ResultType.Soul);
		}
		
		foreach (GachaMonster orb in masterDataManager.Instance.gachaData.gachaMana)
		{
			AddData(orb.monsterId, GachaData.ResultType.Mana);
		}

		// Removes leading items so the animated item lands on the capped index; for example,
		// animationIndex 7 with animationNum 4 removes 3 items, which puts item 7 at index 4.
		if (animationIndex > animationNum)
		{
			for (int i = 0; i < (animationIndex - animationNum); i++)
			{
				Data.Remove(Data[0]);
			}
		}
		
	}
	
	void AddData(int monsterId, GachaData.ResultType resultType)
	{
		// Every result entry is marked as collected and without a ribbon; only the id and the
		// result type vary.
		GachaMonster gData = new GachaMonster();
		
		gData.monsterId = monsterId;
		gData.ribbonFlg = false;
		gData.isCollection = true;
		gData.resultType = resultType;
		
		Data.Add(gData);
	}
}
