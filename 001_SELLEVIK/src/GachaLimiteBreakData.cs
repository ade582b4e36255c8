/*
 * Carries one limit-break draw's data: the base monster, hit id and category, soul count, feint
 * flag and soul-over items, all as plain settable properties.
 */
using System.Collections.Generic;

/// <summary>
/// 限界突破時に使うガチャ情報。
/// </summary>
public class GachaLimiteBreakData : IMissionRewardMonster
{
	private userMonsterData base_monster;
	private int hit_monster_id;
	private int hit_souls;
	private bool feint;

	/// <summary>
	/// Only the hit id is set explicitly. The remaining fields keep defaults of null, 0 and false.
	/// </summary>
	public GachaLimiteBreakData()
	{
		hit_monster_id = 0;
	}

	public userMonsterData BaseMonster
	{
		get { return base_monster; }
		set { base_monster = value; }
	}
	
	public int HitMonsterId
	{
		get { return hit_monster_id; }
		set { hit_monster_id = value; }
	}
	
	public AssetData.CATEGORY AssetCategory{
		get;set;
	}
	
	public int HitSouls
	{
		get { return hit_souls; }
		set { hit_souls = value; }
	}
	
	public bool Feint
	{
		get { return feint; }
		set { feint = value; }
	}

	public List<AssetData> SoulOverItems
	{
		get;
		set;
	}

}
