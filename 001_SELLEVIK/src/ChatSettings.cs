/*
 * Groups the chat configuration. It holds static connection values, with TcpDomain cut from the
 * socket URL in the user's temporary master data, plus per-instance switches, limits and emotion
 * icon lists with defaults. ChatSystem reads the fields it needs, with these same names, through
 * ChatManager's Settings.
 */
using UnityEngine;

public class ChatSettings
{
    public static string TCP_PORT_API { get { return NpAddrController.CHAT_PORT_API_URL; } }
    /// <summary>
    /// Template for the connection URL; ChatSystem fills {0} with the host:port domain through
    /// UIUtil.Format.
    /// </summary>
    public const string TCP_URL_PRM = "{0}/?projectid=gsgurotama";
    public const int DECK_POST_WAIT_TIME = 10;

    /// <summary>
    /// The chat server's host:port, that of the socket server the socket server URL reply names
    /// (null until it has come); without it the domain is asked of TCP_PORT_API.
    /// </summary>
    public static string TcpDomain
    {
        get
        {
            string url = masterDataManager.Instance.userTemporary.m_sSocketUrl;
            if (string.IsNullOrEmpty(url))
            {
                return null;
            }
            // Cuts at the first '/' or '?', so "h:1/p?q" yields "h:1"; a URL with neither is
            // returned whole.
            int end = url.IndexOfAny(new char[] { '/', '?' });
            return (end < 0) ? url : url.Substring(0, end);
        }
    }

    public bool WorldChatOn = false;
    public bool GuildChatOn = false;
    public bool MultiChatOn = false;
    public int WorldLogLimit = 30;
    public int LogRotationLimit = 50;
    public int WorldUnlockLv = 10;
    public int GuildLogLimit = 30;
    public int MultiLogLimit = 30;
    public int WorldMsgLength = 30;
    public int GuildMsgLength = 30;
    public int MultiMsgLength = 30;
    public int MultiShortMsgLength = 20;
    public int WorldPenaltySec = 60;
    public int WorldPollingSec = 5;
    public int WorldBgPollingSec = 5;
    public int GuildChatPort = 18024;
    public int MultiChatPort = 18024;
    /// <summary>
    /// ChatSystem compares the reconnect value with differences of UIUtil.GetNowTime and passes the
    /// ping value to NpCloud.PingIntervalTime.
    /// </summary>
    public int TCP_RECONNECT_SEC = 2;
    public int TCP_PINGPONG = 3;
    public int[] NormalChatEmotionIcons = { 1, 2, 5, 13, 14, 15, 16, 17, 18, 19, 20, 21 };
    public int[] BattleChatEmotionIcons = { 1, 2, 5, 13, 14, 15, 16, 17, 18, 19, 20, 21 };

    public float BattleMsgDisplayTime {
        get
        {
            ConstantNumberTable.ConstantNumberData data = MasterDataAssets.GetConstantNumber("BATTLE_MSG_DISPLAY_TIME");
            if(data != null){
                // The stored value is in hundredths: a constant of 350 gives 3.5, and without the
                // constant 4.0 is used.
                return data.Value / 100.0f;
            }
            return 4.0f;
        }
    }
}
