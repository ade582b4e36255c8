/*
 * Leader-ranking row. It builds the shared ranking row through the base class, then draws the
 * entry's leader monster icon and border.
 */
using System.Collections.Generic;
using UnityEngine;

public class ListPartLeaderRanking : ListPartRankingBase
{
    [Header("Leader Ranking Parts")]
    [SerializeField] private UITexture MonsterIcon = null;
    [SerializeField] private UISprite MonsterBorder = null;
    [SerializeField] private UISprite MonsterAwaken = null;

    public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.Initialize(data, cb);
    }

    protected override void OnUpdateData(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
    {
        base.OnUpdateData(data, cb);
    }

    protected override void BuildRanking()
    {
        base.BuildRanking();
        int monsterid = RD.leaderMonsterId;
        MonsterTable.MonsterData mData = MasterDataAssets.GetMonsterRecord(monsterid);
        // A non-awakened leader passes 0 instead of the monster's attribute to the border setter.
        // The ex-unlock flag is passed in either case.
        MonsterManager.SetMonsterBorderTexture(RD.leaderMonsterAwaken? mData.Attribute :0, MonsterBorder, MonsterAwaken, RD.leaderMonsterExUnlock);
        MonsterManager.SetMonsterIconTexture(monsterid, this.MonsterIcon);
    }
}
