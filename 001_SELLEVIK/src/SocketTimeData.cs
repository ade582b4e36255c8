/*
 * Stores the multi-play, PvP and championship time settings from the socket server URL response.
 * Each setting is kept by its setter and returned unchanged by its property.
 */
using UnityEngine;

public class SocketTimeData
{

    private response_GET_SOKET_SERVER_URL.TimeSettingMulti m_MultiSetting;
    public response_GET_SOKET_SERVER_URL.TimeSettingMulti Multi
    {
        get
        {
            return m_MultiSetting;
        }
    }

    public void SetMultiTime(response_GET_SOKET_SERVER_URL.TimeSettingMulti _setting)
    {
        m_MultiSetting = _setting;
    }

    private response_GET_SOKET_SERVER_URL.TimeSettingPvP m_PvPSetting;
    public response_GET_SOKET_SERVER_URL.TimeSettingPvP PvP
    {
        get
        {
            return m_PvPSetting;
        }
    }
    public void SetPvPTime(response_GET_SOKET_SERVER_URL.TimeSettingPvP _setting)
    {
        m_PvPSetting = _setting;
    }

    private response_GET_SOKET_SERVER_URL.TimeSettingChampionship m_ChampionSetting;
    public response_GET_SOKET_SERVER_URL.TimeSettingChampionship Championship
    {
        get
        {
            return m_ChampionSetting;
        }
    }

    public void SetChampionshipData(response_GET_SOKET_SERVER_URL.TimeSettingChampionship _setting)
    {
        m_ChampionSetting = _setting;
    }

    /// <summary>
    /// All three settings remain null until their setters are called.
    /// </summary>
    public SocketTimeData()
    {
    }
}
