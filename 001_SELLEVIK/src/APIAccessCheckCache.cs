/*
 * Decides whether the information list can come from cache: false while unread notices exist, true
 * when cached items exist, otherwise false.
 */
using UnityEngine;

public class  APIAccessCheckCache
{
    public APIAccessCheckCache()
    {
    }

    public static bool CheckForSYSTEM_GET_INFORMATION_LIST()
    {

        //お知らせ未読があると、通信する
        if (masterDataManager.Instance.userEtcData.myPageStatus.NumInfo > 0)
        {
            return false;
        }

        //キャッシュがある
        if (masterDataManager.Instance.userEtcData.informationListItems.Length > 0)
        {
            return true;
        }
        
        return false;
    }
}
