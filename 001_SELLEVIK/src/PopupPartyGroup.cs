using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Changes the party group a party window shows (WidgetQuestParty.OnPartyGroupChange): the
/// caller's party is data["CallerPtTotalIdx"] (a total party index); the group tapped (its number,
/// from 1) gives the party at the same place in that group, which becomes the last used one and
/// is returned as "GrpChangedPtIdx" (nothing is returned for the caller's own group).
/// </summary>
public class PopupPartyGroup : UIWindow
{
	private int m_callerPtTotalIdx;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_callerPtTotalIdx = UIUtil.GetData<int>(data, "CallerPtTotalIdx", DataAgent.Instance.LastUsedParty);
	}

	public void OnTapGroup(int groupNo)
	{
		int group = groupNo - 1;
		int deckNum = masterDataManager.Instance.userDataInfo.DeckNumMax - group * userData.PARTY_NUM_BY_GRP;
		if (group < 0 || deckNum <= 0)
		{
			return;
		}
		if (group != userData.CalcPartyGrpIdxByTotalPartyIdx(m_callerPtTotalIdx))
		{
			int partyIdxByGrp = Mathf.Min(userData.ConvertTotalPartyIdxToByGrp(m_callerPtTotalIdx), Mathf.Min(deckNum, userData.PARTY_NUM_BY_GRP) - 1);
			int totalPartyIdx = group * userData.PARTY_NUM_BY_GRP + partyIdxByGrp;
			MonsterManager.SaveLastUsedParty(totalPartyIdx);
			AddToReturnData("GrpChangedPtIdx", totalPartyIdx);
		}
		Hide();
	}
}
