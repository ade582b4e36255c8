/*
 * Holds one monster album entry: a monster id and its STATUS. CompareTo orders entries by
 * monsterId ascending, so Array.Sort or List.Sort on these entries sorts them by id. CollectionId
 * looks the monster up through masterDataManager each time it is read.
 */
using System;

/// <summary>
/// モンスター図鑑クラス
/// </summary>
public class monsterAlbumData : IComparable
{
    /// <summary>
    /// NONE, DISCOVERY and GET are 0, 1 and 2 by declaration order.
    /// </summary>
    public enum STATUS
    {
        NONE,
        DISCOVERY,
        GET
    };

    private int monsterId;              /// <summary>モンスター図鑑No</summary>
    private STATUS status;              /// <summary>取得状態</summary>

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public monsterAlbumData()
    {
        monsterId = 0;
        status = STATUS.NONE;
    }

    /// <summary>
    /// コンストラクタ
    /// </summary>
    public monsterAlbumData( int id, int stat )
    {
        monsterId = id;
        // The int is cast without a range check, so 5 is stored as an undefined STATUS value.
        status = (STATUS) stat;
    }
    
    /// <summary>
    /// モンスター図鑑No
    /// </summary>
    public int MonsterId
    {
        get { return monsterId; }
        set { monsterId = value; }
    }

    /// <summary>
    /// プロフィール公開ページ用
    /// </summary>
    public int CollectionId
    {
        get
        {
            // Looks up master data on each read and returns 0 when none is found for the id.
            monsterMasterData masterData = masterDataManager.Instance.getMonsterMasterData(monsterId);
            if (masterData != null)
            {
                return masterData.MonsterCollectionId;
            }
            else
            {
                return 0;
            }
        }
    }
    
    /// <summary>
    /// 取得状態
    /// </summary>
    public STATUS Status
    {
        get { return status; }
        set { status = value; }
    }

	/// <summary>
	/// ログに出力します
	/// </summary>
	public void DumpLog(int i)
	{
	}


    /// <summary>
    /// Monster_idでソートをする際に使います
    /// </summary>
    public int CompareTo(object _x)
    {
        // Comparing 3 with 7 gives a negative result. Passing another type throws
        // InvalidCastException, and passing null throws NullReferenceException when monsterId is
        // read.
        monsterAlbumData x = (monsterAlbumData)_x;

        return monsterId.CompareTo(x.monsterId);
    }
}
