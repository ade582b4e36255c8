/*
 * Holds one gacha's settings for LocalGachaMgr and converts them into a GachaList. Its id lives in
 * the inherited m_nId field, which the constructor sets, and SetDescription, SetFree and SetLock
 * change the other fields afterwards.
 */
using System;
using UnityEngine;

public class LocalGachaSet : LocalBaseData
{
    public string m_oStrName;
    public string m_oStrDescription;
    public GachaData.GachaCategory m_nCategory;
    public GachaData.GachaPrice m_nPriceType;
    public int m_nPrice;
    public bool m_bIsFree;
    public bool m_bIsLock;
    /// <summary>
    /// Remaining count, lowered by DecrementNum, which never lets it go below zero.
    /// </summary>
    public int m_nRestNum;

    public LocalGachaSet( int id, string name, GachaData.GachaCategory category, GachaData.GachaPrice priceType, int price, bool isFree, bool isLock, int restNum )
    {
        m_nId = id;
        m_oStrName = name;
        m_oStrDescription = string.Empty;
        m_nCategory = category;
        m_nPriceType = priceType;
        m_nPrice = price;
        m_bIsFree = isFree;
        m_bIsLock = isLock;
        m_nRestNum = restNum;
    }

    public void SetDescription( string desc )
    {
        m_oStrDescription = desc;
    }

    public void SetFree( bool flag )
    {
        m_bIsFree = flag;
    }

    public void SetLock( bool flag )
    {
        m_bIsLock = flag;
    }

    /// <summary>
    /// Subtracts and clamps at zero, so 3 remaining minus 5 gives 0.
    /// </summary>
    public void DecrementNum(int dec)
    {
        m_nRestNum -= dec;
        if (m_nRestNum < 0)
        {
            m_nRestNum = 0;
        }
    }

    public void DumpLog()
    {
    }

    /// <summary>
    /// GachaOpen is 0 when the set is locked and 1 otherwise. MaxRare is rolled anew on every call
    /// from 1 to 4, because the integer Random.Range excludes 5.
    /// </summary>
    public GachaList CreateGachaList()
    {
        GachaList data = new GachaList();
        data.GachaThemeId = m_nId;
        data.GachaCategory = (int)m_nCategory;
        data.GachaName = m_oStrName;
        data.GachaDescription = m_oStrDescription;
        data.PriceType = (int)m_nPriceType;
        data.Price = m_nPrice;
        data.GachaOpen = this.m_bIsLock ? 0 : 1;
        data.ItemId = 0;
        data.HitMonsterNum = 1;
        data.MinRare = 1;
        data.MaxRare = UnityEngine.Random.Range(1, 5);
        data.StartDateTime = "2010-01-01 00:00:00";
        data.EndDateTime = "2030-01-01 00:00:00";
        return data;
    }
}
