/*
 * Holds one login bonus entry: its claim status, its name, its login count, its open and close
 * times kept as strings, and the assets it hands out. STATUS lists the four claim states. Asset
 * gives just the first asset, or a new empty AssetData when the array is empty.
 */
using UnityEngine;
using System;

public class LoginBonusItem
{
    /// <summary>
    /// Public field that the Status property also reads and writes, so either path changes the same
    /// value.
    /// </summary>
    public STATUS                   status;
    private string					name;				// ログインボーナス名
    private int						loginCount;			// ログイン回数
    private string					openTime;			// 開始日時
    private string					closeTime;			// 終了日時
    /// <summary>
    /// Starts as an empty array, not null, until a caller assigns a different array through Assets.
    /// </summary>
    private AssetData[]				assets;				// 配布アイテム

    //--------------------------------------------------------------------------------
    // コンストラクタ
    //--------------------------------------------------------------------------------
    public LoginBonusItem()
    {
        status = STATUS.NONE;
        name = String.Empty;
        loginCount = 0;
        openTime = String.Empty;
        closeTime = String.Empty;
        assets = new AssetData[0];
    }

    //--------------------------------------------------------------------------------
    // プロパティ
    //--------------------------------------------------------------------------------
    public STATUS Status
    {
        get { return status; }
        set { status = value; }
    }
    public string Name
    {
        get { return name; }
        set { name = value; }
    }
    public int LoginCount
    {
        get { return loginCount; }
        set { loginCount = value; }
    }
    public string OpenTime
    {
        get { return openTime; }
        set { openTime = value; }
    }
    public string CloseTime
    {
        get { return closeTime; }
        set { closeTime = value; }
    }
    public AssetData[] Assets
    {
        get { return assets; }
        set { assets = value; }
    }
    public AssetData Asset
    {
        get 
        {
            // Only the first asset is exposed. In the empty case every read builds a new
            // AssetData, so repeated reads return different objects.
            if (assets.Length > 0)
            {
                return assets[0];
            }
            return new AssetData();
        }
    }

    //--------------------------------------------------------------------------------
    // デバッグ用ログ出力
    //--------------------------------------------------------------------------------
    public void DumpLog(int id)
    {
    }

    //--------------------------------------------------------------------------------
    // 列挙型：獲得状態
    //--------------------------------------------------------------------------------
    public enum STATUS
    {
        NONE = 0,   // 不明
        YET = 1,    // 未獲得
        GET = 2,    // 獲得可能
        DONE =3,    // 獲得済
    }
}
