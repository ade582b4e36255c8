///<summary>
/// サーバー連携から独立させた情報の API アクセス処理.
///</summary>
public class APIAccessOffline
{
    //-------------------------------.
    // 「通信リクエスト設定」メソッド.

    /// <summary>
    /// アクセスリクエストをセットする.（通信はしない）.
    /// </summary>
    public static void SetAccessRequest(APIRequest request, APIAccessId.ID id, APIAccessParameter param)
    {
        // Marked local so no network access takes place.
        request.SetLocal();
    }

    //-------------------------------.
    // 「通信内容反映」メソッド.

    /// <summary>
    /// アクセスリクエストの結果を反映する.（通信はしない）.
    /// </summary>
    public static void UpdateResult(APIAccessId.ID id, APIRequestResult result, APIAccessParameter param)
    {
        // Always reports success, whatever id and param are.
        result.SetSuccessForLocal();
    }
}
