/// <summary>
/// ダンジョン進化素材情報
/// </summary>
public class DungeonEvolutionMaterial {
    /// <summary>
    /// Zero until DungeonId is set, and no check ties it to any range.
    /// </summary>
    int				dungeon_id;								//!< ワールドダンジョンID
	/// <summary>
	/// Never null after construction because it starts as an empty array. MaterialMonsterIds hands
	/// out and stores this same array reference, so editing the array through the property changes
	/// this object.
	/// </summary>
	int[]			material_monster_ids;					//!< 進化素材モンスターIDリスト

	public DungeonEvolutionMaterial()
	{
	    dungeon_id			= 0;
		material_monster_ids= new int[0];
	}
	
	public int DungeonId{
        get{ return dungeon_id; }
        set{ dungeon_id = value; }
    }

    public int[] MaterialMonsterIds {
        get{ return material_monster_ids; }
        set{ material_monster_ids = value; }
    }

    //================================================================
    //	デバッグ
    //================================================================
	/// <summary>
	/// ログ出力
	/// </summary>
	public void DumpLog( int id ){
    }
}
