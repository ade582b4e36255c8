/*
 * Holds paid and free crystal and mana amounts from a response. The JSON constructor reads the
 * short keys cry, cryFree, mana and manaFree, each falling back to 0, and the values are fixed
 * after construction.
 */
using System;

// 購入資産情報
[Serializable]
public class PurchaseAssetInfo
{

    public PurchaseAssetInfo()
    {
        Crystal = 0;
        CrystalFree = 0;
        Mana = 0;
        ManaFree = 0;
    }

    public PurchaseAssetInfo(JSONObject json)
    {
        Crystal = json.GetInt("cry", 0);
        CrystalFree = json.GetInt("cryFree", 0);
        Mana = json.GetInt("mana", 0);
        ManaFree = json.GetInt("manaFree", 0);
    }

    /// <summary>有償石</summary>
    public int Crystal { get; private set; }

    /// <summary>無償石</summary>
    public int CrystalFree { get; private set; }

    /// <summary>マナ</summary>
    public int Mana { get; private set; }

    /// <summary>無償マナ</summary>
    public int ManaFree { get; private set; }
}
