using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// PVPランキング画面 ウィジェット
/// </summary>
public class WidgetPvPRanking : DRVColumn{

    [SerializeField]
    private UILabel userName;               // ユーザ名
    [SerializeField]
    private UILabel userRank;               // ユーザーランキング
    [SerializeField]
    private UITexture monsterIcon;            // モンスターアイコン
    [SerializeField]
    private UISprite monsterAttribute;        // 属性

	/// <summary>
	/// 初期化
	/// </summary>
	/// <param name="data">リストデータ</param>
	/// <param name="cb">コールバック</param>
    public override void Initialize( Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb ) {
        base.Initialize( data, cb );
        SetUp();
    }

    /// <summary>
    /// 表示更新
    /// </summary>
    /// <param name="data">リストデータ</param>
    /// <param name="cb">コールバック</param>
    protected override void OnUpdateData( Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb ) {
        base.OnUpdateData( data, cb );
        SetUp();
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    private void SetUp() {

        // ユーザー名
        userName.text = "UserName";

        // ランキング
        string localizemessagetext = "Rank {0}位";
        // The rank is always formatted as 0.
        userRank.text = string.Format( localizemessagetext, 0 );

        // モンスターアイコン
        MonsterManager.SetMonsterIconTexture( 0, monsterIcon );

        // 属性
        monsterAttribute.spriteName = "MonsterAttribute_" + Random.Range( 1, 5 );

        

    }
}
