/*
 * Models the artifacts a player owns and the artifact decks built from them. UserArtifactData rows
 * come from parallel JSON arrays, and UserArtifactDeckData keeps MAX_SLOT slots of user artifact
 * ids, where 0 means empty, next to references resolved through
 * ArtifactManager.GetUserArtifactData. Editing goes through EditableUserArtifactDeckData: Init or
 * Copy a working deck, change slots with EditSlot, compare with IsEqual, then commit through the
 * UserArtifactDeckData constructor or OverWrite, which copies the ids and resolves the references
 * again. Those lookups only find user artifacts ArtifactManager already holds; a missing one
 * leaves a null reference.
 */
using System.Collections.Generic;
using System.Diagnostics;

/// <summary>
/// ユーザーアーティファクトデータ
/// </summary>
public class UserArtifactData {
    public static int MAX_ARTIFACT_NUM = 4;

    public int ArtifactId { get; private set; }		// アーティファクトID
    public int UserArtifactId { get; private set; }	// ユーザーアーティファクトID
    public int Level { get; private set; }			// レベル
    public int Exp { get; private set; }		    // 経験値

    public ArtifactMasterCache Master { get; private set; }

    public bool IsNew { get; private set; }

    private UserArtifactData() { }

    /// <summary>
    /// 渡されたユーザーアーティファクトの情報で更新
    /// </summary>
    /// <param name="uad"></param>
    public void UpdateData(UserArtifactData uad) {
        // Both ids must match; otherwise an error is logged and nothing changes, so this only
        // refreshes one owned artifact with newer level, experience and master values.
        if(this.UserArtifactId != uad.UserArtifactId) {
            UnityEngine.Debug.LogError("UserArtifactData NotMatch UsrAfId update " +this.UserArtifactId);
            return;
        }

        if (this.ArtifactId != uad.ArtifactId) {
            UnityEngine.Debug.LogError("UserArtifactData NotMatch AfId update " +this.ArtifactId);
            return;
        }

        this.ArtifactId = uad.ArtifactId;
        // IsNew is not copied, so the flag survives an update.
        this.Level = uad.Level;
        this.Exp = uad.Exp;
        this.Master = uad.Master;
    }

    /// <summary>
    /// apiコール
    /// </summary>
    /// <param name="json"></param>
    public static List<UserArtifactData> CreateListByJson(JSONObject json) {
        // Returns an empty list when userArtifactList or its artifactIds field is missing.
        List<UserArtifactData> udatas = new List<UserArtifactData>();

        JSONObject afDeckJson = json.GetJSONObject("userArtifactList");
        if (afDeckJson != null && afDeckJson.HasField("artifactIds")) {
            int[] afIdsArr = afDeckJson.GetIntArray("artifactIds");
            int[] usrAfIdsArr = afDeckJson.GetIntArray("userArtifactIds");
            int[] afLevelsArr = afDeckJson.GetIntArray("levels");
            int[] afExpsArr = afDeckJson.GetIntArray("exps");

            int cnt = afIdsArr.Length;

            // The four arrays are read as parallel columns, entry i of each describing one
            // artifact; any length mismatch returns an empty list.
            if (usrAfIdsArr.Length != cnt || afLevelsArr.Length != cnt || afExpsArr.Length != cnt) {
                UnityEngine.Debug.LogError("UserArtifactData NoMatch arr length");
                return udatas;
            }

            for (int i = 0; i < cnt; i++) {
                UserArtifactData data = new UserArtifactData();
                data.ArtifactId = afIdsArr[i];
                data.Level = afLevelsArr[i];
                data.UserArtifactId = usrAfIdsArr[i];
                data.Exp = afExpsArr[i];
                data.Master = Singleton<ArtifactManager>.Instance.GetArtifactMaster(data.ArtifactId);
                udatas.Add(data);
            }
        }
        else {
            // 無し
        }

        return udatas;
    }

    // 未設定時のサーバーAPIにはセットしない
    public void SetNew(bool _isNew) {
        // CreateListByJson never sets IsNew, so it starts false and changes only through this
        // method.
        this.IsNew = _isNew;
    }

    [Conditional("DEBUG_USER_ARTIFACT_DATA")]
    static void _DebugLog(object message) {
        UnityEngine.Debug.Log("<color=lightblue>" + "[UsrAfData]" + message + "</color>");
    }
}

/// <summary>
/// 編集用ユーザーアーティファクトデッキデータ
/// </summary>
public class EditableUserArtifactDeckData
{
    public int DeckIdx { get; private set; }
    public int[] UserArtifactIds { get; private set; }
    public UserArtifactData[] RefUserArtifactDatas { get; private set; }

    public EditableUserArtifactDeckData() { }

    /// <summary>
    /// スロットのアーティファクトをセット/null可
    /// </summary>
    /// <param name="_slotIdx"></param>
    /// <param name="_uad"></param>
    public void EditSlot(int _slotIdx, UserArtifactData _uad = null) {
        // Init or Copy must run first so the arrays exist, and _slotIdx must be inside them;
        // passing null empties the slot by storing id 0 and a null reference.
        int userArtifactId = 0;
        if(_uad != null) {
            userArtifactId = _uad.UserArtifactId; // 指定がなければ0
        }

        UserArtifactIds[_slotIdx] = userArtifactId;
        UserArtifactData userArtifactData = null;
        if(userArtifactId > 0) {
            // The reference is looked up again by id instead of storing _uad, so the slot holds
            // ArtifactManager's instance, or null if the manager does not know the id.
            userArtifactData = Singleton<ArtifactManager>.Instance.GetUserArtifactData(userArtifactId);
        }
        RefUserArtifactDatas[_slotIdx] = userArtifactData;
    }

    /// <summary>
    /// 編集用データを新規作成する 中身は空のデッキ
    /// </summary>
    /// <param name="_deckIdx"></param>
    public void Init(int _deckIdx) {
        // Every slot starts at id 0 with a null reference, an empty deck of MAX_SLOT slots.
        DeckIdx = _deckIdx;
        UserArtifactIds = new int[UserArtifactDeckData.MAX_SLOT];
        RefUserArtifactDatas = new UserArtifactData[UserArtifactDeckData.MAX_SLOT];
    }

    public void Copy(UserArtifactDeckData uadd) {
        DeckIdx = uadd.DeckIdx;
        int afLength = uadd.UserArtifactIds.Length;
        // Fresh arrays keep EditSlot changes from reaching the source deck's arrays; the
        // UserArtifactData objects themselves are shared.
        UserArtifactIds = new int[afLength];
        uadd.UserArtifactIds.CopyTo(UserArtifactIds, 0);
        RefUserArtifactDatas = new UserArtifactData[afLength];
        uadd.RefUserArtifactDatas.CopyTo(RefUserArtifactDatas, 0);
    }

    /// <summary>
    /// Compares deck index, slot count and the id in each slot; references are not compared, since
    /// they follow from the ids. A DeckIdx or length mismatch is also logged as an error.
    /// </summary>
    public bool IsEqual(UserArtifactDeckData uadd) {
        if(this.DeckIdx != uadd.DeckIdx) {
            UnityEngine.Debug.LogError("not equal DeckIdx " + this.DeckIdx + "!=" + uadd.DeckIdx);
            return false;
        }

        int usrAfLength = UserArtifactIds.Length;
        if(uadd.UserArtifactIds.Length != usrAfLength) {
            UnityEngine.Debug.LogError("not equal usrAfLength "+usrAfLength+" != "+uadd.UserArtifactIds.Length);
            return false;
        }

        for(int i=0; i< usrAfLength; i++) {
            if (UserArtifactIds[i] != uadd.UserArtifactIds[i]) {
                return false;
            }
        }

        return true;
    }

    [Conditional("DEBUG_EDIT_USER_ARTIFACT_DECK_DATA")]
    static void _DebugLog(object message) {
        UnityEngine.Debug.Log("<color=lightblue>" + "[EditUsrAfDeckData]" + message + "</color>");
    }
}

/// <summary>
/// ユーザーアーティファクトデッキデータ
/// </summary>
public class UserArtifactDeckData {
    /// <summary>
    /// Slot count used by Init in both deck classes and as the upper bound for slot indexes read
    /// from JSON.
    /// </summary>
    public static int MAX_SLOT = 4;
    public int DeckIdx { get; private set; }
    public int[] UserArtifactIds { get; private set; }
    public UserArtifactData[] RefUserArtifactDatas { get; private set; }

    private UserArtifactDeckData() {}

    // 専用作成
    public UserArtifactDeckData(int _deckIdx) {
        this.DeckIdx = _deckIdx;
        Init();
    }

    // 編集用から生成
    public UserArtifactDeckData(EditableUserArtifactDeckData editUadd) {
        // Init must come before OverWrite so the arrays exist for the copy; DeckIdx is taken from
        // the editable deck.
        Init();
        OverWrite(editUadd);
    }

    /// <summary>
    /// サーバーAPIから複数生成
    /// </summary>
    /// <param name="json"></param>
    /// <returns></returns>
    public static List<UserArtifactDeckData> CreateListByJson(JSONObject json) {
        List<UserArtifactDeckData> uadds = new List<UserArtifactDeckData>();

        // Each deck object supplies deckNum (0 when absent) plus parallel userArtifactIds and
        // slots arrays that place each id in a slot.
        JSONObject jsonDeck = json.GetJSONObject("artifactDeckList");
        if (jsonDeck != null && !jsonDeck.IsEmpty) {
            int deckCnt = jsonDeck.Count;
            for (int i = 0; i < deckCnt; i++) {
                JSONObject deckObj = jsonDeck[i];
                UserArtifactDeckData uadd = new UserArtifactDeckData(deckObj.GetInt("deckNum", 0));
                int[] userArtifactIdsArr = deckObj.GetIntArray("userArtifactIds");
                int[] slotsArr = deckObj.GetIntArray("slots");

                int cnt = userArtifactIdsArr.Length; // 枠数ではなく実際に所持しているものなので配列数は実質スロット数と一致する
                // Example: ids [101,0] with slots [2,0] sets slot 2 to 101 and resolves its
                // reference, sets slot 0 to empty, and leaves slots 1 and 3 empty from Init; a
                // slot outside 0 to MAX_SLOT-1 is logged and skipped.
                for (int j = 0; j < cnt; j++) {
                    int slot = slotsArr[j];
                    if(slot < 0 || slot >= MAX_SLOT) {
                        UnityEngine.Debug.LogError("UserArtifactDeckData irregular slot " + slot);
                        continue;
                    }

                    int userArtifactId = userArtifactIdsArr[j];
                    uadd.UserArtifactIds[slot] = userArtifactId;

                    if(userArtifactId == 0) {
                        uadd.RefUserArtifactDatas[slot] = null;
                    }
                    else {
                        uadd.RefUserArtifactDatas[slot] = Singleton<ArtifactManager>.Instance.GetUserArtifactData(userArtifactId);
                        if (uadd.RefUserArtifactDatas[slot] == null) {
                            UnityEngine.Debug.LogError("RefUserArtifactDatas is null " + userArtifactId);
                        }
                    }
                }

                uadds.Add(uadd);
            }
        }
        else {
            // no have deck
        }

        return uadds;
    }

    private void Init() {
        this.UserArtifactIds = new int[MAX_SLOT];
        this.RefUserArtifactDatas = new UserArtifactData[MAX_SLOT];
    }

    /// <summary>
    /// 上書き
    /// </summary>
    /// <param name="editUadd"></param>
    public void OverWrite(EditableUserArtifactDeckData editUadd) {
        this.DeckIdx = editUadd.DeckIdx;
        int usrAfLength = editUadd.UserArtifactIds.Length;
        // A length mismatch is only logged: a longer source then makes CopyTo throw, and a shorter
        // one leaves the trailing slots with their previous ids and references.
        if(usrAfLength != UserArtifactIds.Length) {
            UnityEngine.Debug.LogError("OW " + usrAfLength + " != " + UserArtifactIds.Length);
        }
        editUadd.UserArtifactIds.CopyTo(UserArtifactIds, 0);

        // References are rebuilt from the copied ids rather than taken from the editable deck.
        for(int i=0; i< usrAfLength; i++) {
            int usrAfId = UserArtifactIds[i];
            if(usrAfId == 0) {
                RefUserArtifactDatas[i] = null;
            }
            else {
                RefUserArtifactDatas[i] = Singleton<ArtifactManager>.Instance.GetUserArtifactData(usrAfId);
                if (RefUserArtifactDatas[i] == null) {
                    UnityEngine.Debug.LogError("RefUserArtifactDatas is null " + usrAfId);
                }
            }
        }
    }

    /// <summary>
    /// Calls are compiled out unless DEBUG_USER_ARTIFACT_DECK_DATA is defined.
    /// </summary>
    [Conditional("DEBUG_USER_ARTIFACT_DECK_DATA")]
    static void _DebugLog(object message) {
        UnityEngine.Debug.Log("<color=lightblue>" + "[UsrAfDeckData]" + message + "</color>");
    }
}
