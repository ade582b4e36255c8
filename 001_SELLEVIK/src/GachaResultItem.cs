/// <summary>
/// Describes one drawn monster by user and master id, with category, souls and feint flag. The
/// offset properties read focus points from monster master data.
/// </summary>
public class GachaResultItem
{
	private int user_monster_id;
	private int monster_master_id;

	public GachaResultItem() {
		user_monster_id = 0;
		monster_master_id = 0;
	}

	public int UserMonsterId {
		get { return user_monster_id; }
		set { user_monster_id = value; }
	}

	public int MonsterMasterId {
		get { return monster_master_id; }
		set { monster_master_id = value; }
	}

	public AssetData.CATEGORY AssetCategory{
		get;set;
	}
	
	public int Souls {
		get;set;
	}

	public bool Feint {
		get;set;
	}

	/// <summary>
	/// Looks up master data on every read without caching. An unknown master id returns 0.
	/// </summary>
	public int MonsterOfsX{
		get{
			monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData( monster_master_id );
			if( mmd != null ){
				return mmd.FocusPointX;
			}
			return 0;
		}
	}
	
	/// <summary>
	/// Same lookup as MonsterOfsX, returning the Y focus point or 0.
	/// </summary>
	public int MonsterOfsY{
		get{
			monsterMasterData mmd = masterDataManager.Instance.getMonsterMasterData( monster_master_id );
			if( mmd != null ){
				return mmd.FocusPointY;
			}
			return 0;
		}
	}

	public void DumpLog( int id )
	{
	}
}
