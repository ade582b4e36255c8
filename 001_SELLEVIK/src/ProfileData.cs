/*
 * Holds profile screen data: the player's own details, another player's details, shared play data,
 * favorite monsters and a private stack of ProfileStackItem entries. PushProfileDetail reads
 * UserTemporary.m_bProfilePlayerAsOther to decide which details go on the stack. PopProfileDetail
 * takes the newest entry, restores its data, and writes its user id and player flag back to
 * UserTemporary, so the shared flag follows the stack. Push appends and pop removes the last item,
 * giving last-in, first-out order.
 */
using System;
using System.Collections.Generic;

public class ProfileData
{
    public enum STACK_PUSH_TYPE {
        NONE = 0,
        FROM_COMMENT_LIST,      //!< コメント一覧から
        FROM_PLAY_DATA,         //!< 戦績から
    };
    // プロフィールスタック積む際の戻り値
    public enum STACK_PUSH_RES
    {
        NONE = 0,
        FOR_PLAYER,
        FOR_OTHER,
    };
    // プロフィールスタック戻す際の戻り値
    public enum STACK_POP_RES
    {
        NONE = 0,
        COMMENT_LIST_FOR_PLAYER,
        COMMENT_LIST_FOR_OTHER,
        PLAY_DATA_FOR_PLAYER,
        PLAY_DATA_FOR_OTHER,
    }

    public ProfileDetailData detailData;
    public ProfileDetailData detailDataForOther;
    public ProfilePlayData playData;
    public List<ProfileFavoriteMonsterListItem> favoriteMonsterListItems;
    private List<ProfileStackItem> listProfileStackItem;

    public ProfileData()
    {
        detailData = new ProfileDetailData();
        detailDataForOther = new ProfileDetailData();
        playData = new ProfilePlayData();
        listProfileStackItem = new List<ProfileStackItem>();
        favoriteMonsterListItems = new List<ProfileFavoriteMonsterListItem>();
    }

    public void ClearProfileStack()
    {
        listProfileStackItem.Clear();
    }

    /// <summary>
    /// Returns FOR_PLAYER when the flag is false and FOR_OTHER when it is true; it never returns
    /// NONE.
    /// </summary>
    public STACK_PUSH_RES PushProfileDetail(STACK_PUSH_TYPE type)
    {
        UserTemporary ut = masterDataManager.Instance.userTemporary;
        if (!ut.m_bProfilePlayerAsOther)
        {
            PushProfileDetailForPlayer(type);
            return STACK_PUSH_RES.FOR_PLAYER;
        }
        
        PushProfileDetailForOther(type);
        return STACK_PUSH_RES.FOR_OTHER;
    }

    public void PushProfileDetailForPlayer(STACK_PUSH_TYPE type)
    {
        // 他プレイヤーのプロフィールのデータを退避
        foreach (ProfileStackItem item in listProfileStackItem)
        {
            // Before the new entry is added, Update is called on every entry already stacked,
            // passing the current detailData and playData.
            item.Update(detailData, playData);
        }

        // プレイヤーデータを積む
        ProfileStackItem newItem = new ProfileStackItem(
            true,
            (int)type,
            detailData,
            playData);
        listProfileStackItem.Add(newItem);
    }

    public void PushProfileDetailForOther(STACK_PUSH_TYPE type)
    {
        // プレイヤーのプロフィールのデータを退避
        foreach (ProfileStackItem item in listProfileStackItem)
        {
            // Same steps as the player path but passes detailDataForOther; playData is shared by
            // both paths.
            item.Update(detailDataForOther, playData);
        }
        // 他プレイヤーデータを積む
        ProfileStackItem newItem = new ProfileStackItem(
            false,
            (int)type,
            detailDataForOther,
            playData);
        listProfileStackItem.Add(newItem);
    }

    public STACK_POP_RES PopProfileDetail()
    {
        STACK_POP_RES type = STACK_POP_RES.NONE;
        // Index of the newest entry. It is -1 on an empty stack, so the method returns NONE and
        // changes nothing.
        int cnt = listProfileStackItem.Count - 1;
        if (cnt >= 0)
        {
            ProfileStackItem item = listProfileStackItem[cnt];
            if (!item.IsPlayer)
            {
                // Only other-player entries restore detailDataForOther. Player entries leave
                // detailData untouched but still restore playData.
                detailDataForOther = item.DetailData;
            }

            playData = item.PlayData;

            STACK_PUSH_TYPE stackType = (STACK_PUSH_TYPE)item.Type;
            // An entry pushed as NONE is still popped and written to UserTemporary, but the result
            // stays NONE.
            if (stackType == STACK_PUSH_TYPE.FROM_COMMENT_LIST)
            {
                type = (item.IsPlayer) ? STACK_POP_RES.COMMENT_LIST_FOR_PLAYER : STACK_POP_RES.COMMENT_LIST_FOR_OTHER;
            }
            else if( stackType == STACK_PUSH_TYPE.FROM_PLAY_DATA )
            {
                type = (item.IsPlayer) ? STACK_POP_RES.PLAY_DATA_FOR_PLAYER : STACK_POP_RES.PLAY_DATA_FOR_OTHER;
            }

            // 表示対象に入れ込む
            UserTemporary ut = masterDataManager.Instance.userTemporary;
            ut.m_nProfileTargetUserId = item.UserId;
            ut.m_bProfilePlayerAsOther = !item.IsPlayer;

            listProfileStackItem.RemoveAt(cnt);
        }

        return type;
    }

    public bool IsOpenPublicMonsterData()
    {
        // Reads only the player's own detailData, never detailDataForOther.
        return detailData.IsViewCollection;
    }
}
