///ドロップに使用しているアイテムリストの基底クラス
public class RewardBase
{
    /// <summary>
    /// Zero until set; protected so derived reward types can read it directly.
    /// </summary>
    protected int id;	//!<固有ID
    protected AssetData asset;	//!<アセット情報
    public RewardBase()
    {
        id = 0;
        // asset starts as a fresh AssetData rather than null. The Asset setter can replace it,
        // including with null.
        asset = new AssetData();
    }

    /// <summary>
    /// id
    /// </summary>
    public int Id
    {
        get { return id; }
        set { id = value; }
    }

    /// <summary>
    /// AssetData情報
    /// </summary>
    public AssetData Asset
    {
        get { return asset; }
        set { asset = value; }
    }

    //================================================================
    //	デバッグ
    //================================================================

    /// <summary>
    /// ログ出力
    /// </summary>
    public void DumpLog()
    {
    }
}
