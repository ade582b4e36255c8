/*
 * Keeps the client's artifact state: static master caches, the artifacts the user owns keyed by
 * userArtifactId, and artifact decks kept in two parallel maps, committed and editable. Gacha
 * lists, results, history and played theme are delegated to one ArtifactGachaOverallData. Server
 * data arrives through the Set methods. Newly added owned artifacts get a "new" flag, and their
 * IDs are persisted as JSON through ElestPrefs so the flag can be restored on the next initial
 * load. Deck editing works on the editable copies: IsDirtyEditableDeck compares them with the
 * committed decks, SyncEditableUserArtifactDeckData commits the edits, and
 * ResyncArtifactDeckToEditable discards them. Unlock checks read levels, switches and constants
 * from masterDataManager.
 */
using UnityEngine;
using System;
using System.Text;
using System.Collections.Generic;

/// <summary>
/// 儀装データを管理するinstance
/// </summary>
public class ArtifactManager : Singleton<ArtifactManager>
{
	// ---------------------------------------
	// ■ Enum

	/// <summary>必要ならソートできる様にコードだけは実装しておく</summary>
	public enum AF_SORT
	{
		AFID,
	}

	public enum GACHABLE
	{
		DENY_FORCE,
		DENY_SHORTAGE_RANK,
		ALLOW,
	}

	// ウエブビューで使うキー。サーバの master_const_dataテーブルのb_flag に入っている値と同じです。
	public enum WebViewId
	{
		HINT = 1,
		HINT_ARENA = 2,
	};

    /// <summary>
    /// AddToNewList writes the persisted new-artifact IDs as an int array under this key, and
    /// LoadNewUserAfIds reads them back from the same key.
    /// </summary>
    private const string JSON_KEY_NEWLIST = "newusrafs";

	// ---------------------------------------
	// ■ Cache
	private static ArtifactMasterCache[] s_afMaster;
	/// <summary>
	/// Experience master rows grouped by ExpType, each list keeping the order of the array passed
	/// to SetArtifactExperienceMaster; GetArtifactExpMasterAndNext searches inside one group.
	/// </summary>
	private static Dictionary<int, List<ArtifactExperienceMasterCache>> s_afExpMaster;

	// UserArtifactData 所持儀装固有データ
	// - key = userArtifactId
	private Dictionary<int, UserArtifactData> m_userArtifactDataList = new Dictionary<int, UserArtifactData>();
	// UserArtifactDeckData 儀装デッキデータ
	// - key = DeckIdx
	private Dictionary<int, UserArtifactDeckData> m_userArtifactDeckDataList = new Dictionary<int, UserArtifactDeckData>();
	// EditableUserArtifactDeckData デッキ編集用データ
	// - key = DeckIdx
	private Dictionary<int, EditableUserArtifactDeckData> m_editUserArtifactDeckDataList = new Dictionary<int, EditableUserArtifactDeckData>();

    /// <summary>
    /// Holds the gacha lists, results, history, getable items and played theme that the gacha
    /// accessors below return.
    /// </summary>
    private ArtifactGachaOverallData m_afGachaOverallData = new ArtifactGachaOverallData();

	string m_webViewBaseURL = string.Empty;
	
	// ---------------------------------------
	#region Instance method

	/// <summary> 編集用儀装デッキの取得 </summary>
	public Dictionary<int, EditableUserArtifactDeckData> GetEditableUserArtifactDecks() { return m_editUserArtifactDeckDataList; }

    /// <summary>
    /// Read from the master gacha data on each access, so it reflects the latest master load.
    /// </summary>
    public string RecBannerName { 
        get {
            return masterDataManager.Instance.gachaData.AirtifactBanner; 
        } 
    }

    /// <summary>
    /// True only when CheckGachable returns ALLOW and the master free count is above 0; a locked
    /// gacha never reports a free draw.
    /// </summary>
    public bool FreeAvailable {
        get {
            if (this.CheckGachable() == GACHABLE.ALLOW) {
                return masterDataManager.Instance.gachaData.AirtifactFree > 0;
            }
            return false;
        }
    }


	public int GetSlotOpenUserRank(int _slotIdx)
	{
		// Converts the 0-based slot index to the 1-based key used by the constant table; for
		// example, _slotIdx 0 looks up key "1". An out-of-range number is logged but still looked
		// up.
		int num = _slotIdx + 1;
		if( (num > UserArtifactDeckData.MAX_SLOT) || (num<1) )
		{
			Debug.LogError( "GetSlotOpenUserRank irregular slotNum=" + num );
		}
		return masterDataManager.Instance.GetConstNumber(masterDataManager.CONST_ID.ARTIFACT_OPEN_LV_SLOT, num.ToString());
	}

	/// <summary> 編集用儀装デッキの取得 </summary>
	public EditableUserArtifactDeckData GetEditableUserArtifactDeck(int _deckIdx)
	{
		// Logs and returns null when no editable deck exists for the index; callers must handle
		// null.
		if( m_editUserArtifactDeckDataList == null || !m_editUserArtifactDeckDataList.ContainsKey( _deckIdx ) )
		{
			Debug.LogError( "GetEditableUserArtifactDeck not found " + _deckIdx );
			return null;
		}
		return m_editUserArtifactDeckDataList[_deckIdx];
	}

	/// <summary> 儀装デッキの取得 </summary>
	public UserArtifactDeckData GetUserArtifactDeck(int _deckIdx)
	{
		if( m_userArtifactDeckDataList == null || !m_userArtifactDeckDataList.ContainsKey(_deckIdx) )
			return null; //デッキ数が違ったりはあり得る(まだ追加されてないとか、サーバからはデッキ数来ないので・・・)
		return m_userArtifactDeckDataList[_deckIdx];
	}

	/// <summary>所持儀装一覧データList</summary>
	public List<UserArtifactData> GetUserArtifactDatas()
	{
		// Returns a new list over the current values, so callers can sort or filter it without
		// touching the dictionary; the UserArtifactData objects themselves are shared.
		var userAfList = new List<UserArtifactData>(m_userArtifactDataList.Values);
		return userAfList;
	}

	public UserArtifactData GetUserArtifactData(int _userAfId)
	{
		// IDs of 0 or below are treated as absent.
		if (m_userArtifactDataList == null || _userAfId <= 0)
            return null;
		
        if ( m_userArtifactDataList.ContainsKey(_userAfId) )
		    return m_userArtifactDataList[_userAfId];
		    
        return null;
	}

	/// <summary>
	/// Linear scan by master ArtifactId. If the user owns several copies of one master artifact,
	/// only the first one enumeration reaches is returned.
	/// </summary>
	public UserArtifactData GetUserArtifactDataByMasterId(int _artifactId)
	{
		if( m_userArtifactDataList == null || _artifactId <= 0 )
			return null;
		foreach( var data in m_userArtifactDataList )
		{
			if( data.Value.ArtifactId == _artifactId )
				return data.Value;
		}
		return null;
	}

	/// <summary>
	/// Clears the new flag on every owned artifact and deletes the persisted ID list, so a later
	/// initial load finds nothing to mark new again.
	/// </summary>
	public void SetUserArtifactsAlreadyRead()
	{
		foreach( var data in m_userArtifactDataList )
		{
			data.Value.SetNew( false );
		}
		

        // バックアップ削除
        ElestPrefs.DeleteJson(ElestPrefs.JsonId.ARTIFACT_NEW_LIST);
	}

	/// <summary>
	/// Copies every committed deck over its editable counterpart, discarding unsaved edits.
	/// </summary>
	public void ResyncArtifactDeckToEditable()
	{
		//EditablesのデータをUserDeckDataで書き換える。initialに使う。
		SyncUserArtifactDeckData();
	}

    /// <summary>
    /// Reports dirty when any editable deck has no committed counterpart, which is also logged, or
    /// differs from it by IsEqual. Only editable keys are walked, so a committed deck with no
    /// editable copy is not checked.
    /// </summary>
    public bool IsDirtyEditableDeck()
    {
        foreach (System.Collections.Generic.KeyValuePair<int, EditableUserArtifactDeckData> kvp in m_editUserArtifactDeckDataList) {
            if (!m_userArtifactDeckDataList.ContainsKey(kvp.Key)) {
                Debug.LogError("m_userArtifactDeckDataList NoKey=" + kvp.Key);
                return true;
            }

            if (!(kvp.Value.IsEqual(m_userArtifactDeckDataList[kvp.Key]))) {
                return true;
            }
        }
        return false;
    }

    public List<ArtifactGachaData> GetArtifactGachaDatas(){
        return this.m_afGachaOverallData.GetArtifactGachaDatas();
    }

    public ArtifactGachaData GetArtifactGachaDataByThemeId(int _afGachaThemeId){
        if (_afGachaThemeId <= 0)
            return null;

        return this.m_afGachaOverallData.GetArtifactGachaData(_afGachaThemeId);
    }
    public List<ArtifactGachaResultData> GetArtifactGachaResultDatas(){
        return this.m_afGachaOverallData.GetArtifactGachaResultDatas();
    }

    public List<ArtifactGachaHistoryData> GetArtifactGachaHistoryDatas()
    {
        return this.m_afGachaOverallData.GetArtifactGachaHistoryDatas();
    }

    public Dictionary<int, List<ArtifactGachaGetableData>> GetArtifactGachaGetableDatas()
    {
        return this.m_afGachaOverallData.GetArtifactGachaGetableDatas();
    }

    /// <summary>
    /// Returns the played data even when IsValid fails; the invalid case is only logged with its
    /// theme, effect and herald fields.
    /// </summary>
    public ArtifactGachaOverallData.PlayedData GetArtifactGachaPlayedData(){
        var __playedData = this.m_afGachaOverallData.m_playedData;
        if ( !__playedData.IsValid()) {
            UnityEngine.Debug.LogError(string.Concat(
                "invalid PlayedData themeId=", __playedData.gachaPlayedThemeId,
                " effect=", __playedData.effect,
                " heraldBf=", __playedData.heraldBf
                ));
        }
        return __playedData;
    }

	/// <summary>
	/// 儀装機能が解禁されているかどうか
	/// </summary>
	public GACHABLE CheckGachable()
	{
		// The master switch is checked before rank, so a disabled gacha reports DENY_FORCE
		// whatever the user level. For example, with an open level of 10, a level 8 user gets
		// DENY_SHORTAGE_RANK and a level 10 user gets ALLOW.
		if(!masterDataManager.Instance.isEnableArtifact(masterDataManager.CTRL_ARTIFACT.GACHA))
		{
			return GACHABLE.DENY_FORCE;
		}

		int nGachaEnableRank = masterDataManager.Instance.GetConstNumber(masterDataManager.CONST_ID.ARTIFACT_GACHA_OPEN_LV, string.Empty);
		if(masterDataManager.Instance.userDataInfo.Lv < nGachaEnableRank)
		{
			return GACHABLE.DENY_SHORTAGE_RANK;
		}

		return GACHABLE.ALLOW;
	}
	
	/// <summary>
	/// 儀装デッキが解禁されているかどうか
	/// </summary>
	public bool IsEnableDeck()
	{
		// Requires the master deck switch, then either at least 2 artifact slots or at least one
		// owned artifact, and tutorial progress above 10; all three must hold.
		if(!masterDataManager.Instance.isEnableArtifact(masterDataManager.CTRL_ARTIFACT.DECK))
		{
			return false;
		}

		//儀装装備できる状態であるか、儀装を所有している
		if(masterDataManager.Instance.userDataInfo.ArtifactSlotNum>=2 || m_userArtifactDataList.Count>0)
		{
			//チュートリアルが終了している
			if(WorldMapDataManager.Instance.GetProgress(WorldMapDataManager.PathType.TUTORIAL) > 10)
			{
				return true;
			}
		}


		return false;
	}

	/// <summary>UserArtifactDataの並び替え</summary>
	public static void SortUserArtifactList(List<UserArtifactData> data, AF_SORT type, bool isAsc)
	{
		if(data == null)
		{
			return;
		}

		// AFID is the only key: it compares master ArtifactId, and isAsc only swaps the comparer.
		// List.Sort is unstable, so entries with equal ArtifactId may change order.
		switch(type)
		{
		case AF_SORT.AFID: //現在は与えられた時のIDの昇順が基準
			if(isAsc) data.Sort(CompareAfId_Asc);
			else data.Sort(CompareAfId_Desc);
			break;
		}
	}

	public ArtifactMasterCache GetArtifactMaster(int _artifactId)
	{
		// Requires SetArtifactMaster to have been called first; returns null when no master row
		// has the ID.
		foreach( ArtifactMasterCache data in s_afMaster )
		{
			if( data.AfId == _artifactId )
			{
				return data;
			}
		}
		return null;
	}

	public void GetArtifactExpMasterAndNext(int _expType, int _level, out ArtifactExperienceMasterCache target, out ArtifactExperienceMasterCache next)
	{
		// The counter counts down one for the target level and one for the next, so the scan stops
		// as soon as both are found. For example, _level 5 yields the level 5 row and the level 6
		// row; at the top level, next stays null.
		int counter = 2;
		target = null;
		next = null;

		if( !s_afExpMaster.ContainsKey( _expType ) )
		{
			Debug.LogError( "ExpMaster not found expType=" + _expType );
			return;
		}
		foreach( ArtifactExperienceMasterCache data in s_afExpMaster[_expType] )
		{
			if( data.Level == _level )
			{
				target = data;
				counter--;
				if( counter<=0 )
					return;
			}
			else if ( data.Level == _level+1 )
			{
				next = data;
				counter--;
				if( counter<=0 )
					return;
			}
		}
		return;
	}

	public void SetArtifactMaster(ArtifactMasterCache[] afMaster)
	{
		s_afMaster = afMaster;
	}
	public void SetArtifactExperienceMaster(ArtifactExperienceMasterCache[] expMaster)
	{
		// Each call rebuilds the grouping from scratch, replacing any earlier experience master.
		s_afExpMaster = new Dictionary<int, List<ArtifactExperienceMasterCache>>();
		foreach(ArtifactExperienceMasterCache data in expMaster)
		{
			if(!s_afExpMaster.ContainsKey(data.ExpType))
			{
				s_afExpMaster.Add(data.ExpType, new List<ArtifactExperienceMasterCache>());
			}
			s_afExpMaster[data.ExpType].Add(data);
		}
	}

	#endregion

	#region System

	void Awake()
	{
		// Destroy(this) removes only this component, not its GameObject, when it is not the
		// singleton instance; the surviving instance is kept across scene loads.
		if(this != Singleton<ArtifactManager>.Instance)
		{
			Debug.LogError( "ArtifactManager Awake DoubleInstance" );
			Destroy( this );
			return;
		}

		DontDestroyOnLoad(gameObject);
	}

	public void Init()
	{
	}

	/// <summary> WEBViewで読み込むURL取得 適用儀装ナビ </summary>
	public string GetWebViewURL(WebViewId _wbId)
	{
		string strUrl;
		// The numeric WebViewId is appended to the help base URL; for example, HINT_ARENA appends
		// "2".
		strUrl = APIAgent.Instance.GetUrl( APIAgent.URL.URL_ARTIFACT_HELP );
		strUrl += ((int)_wbId).ToString();
		return strUrl;
	}

	public void SetUserArtifactDataList(List<UserArtifactData> _uadList, bool isInitialSet)
	{
		if( m_userArtifactDataList == null )
		{
			m_userArtifactDataList = new Dictionary<int, UserArtifactData>();
			Debug.LogError( "m_userArtifactDataList is null" );
		}

		List<UserArtifactData> addeds = new List<UserArtifactData>();
		// Merges rather than replaces: known userArtifactIds are updated in place, keeping their
		// existing objects and new flags, and unknown ones are added and collected.
		foreach( var uad in _uadList )
		{
			if( m_userArtifactDataList.ContainsKey( uad.UserArtifactId ) ) {
				m_userArtifactDataList[ uad.UserArtifactId ].UpdateData( uad );
			 } else {
				 m_userArtifactDataList.Add( uad.UserArtifactId, uad );
				 addeds.Add( uad );
			 }
		}

		// When nothing was added, the persisted new-list is left untouched.
		if (addeds.Count <= 0) {
			return;
		}

		// On the initial load, new flags are restored only for IDs already in the persisted list;
		// on later updates, every added artifact is marked new and appended to that list.
		if (isInitialSet) {
			this.CheckByNewList(addeds);
		} else {
			this.AddToNewList(addeds);
		}
	}

    private void AddToNewList(List<UserArtifactData> addedUserAfs) { 

        var __newItems = addedUserAfs;

        // Starts from the IDs already saved, so the persisted list grows across updates until
        // SetUserArtifactsAlreadyRead deletes it.
        var __pref = this.LoadNewUserAfIds();
        List<int> __sum = null;
        if (__pref == null) {
            __sum = new List<int>();
        } else {
            __sum = new List<int>(__pref);
        }

        foreach (UserArtifactData __userArtifact in __newItems) {
            // 落ちIcon表示対応
            __userArtifact.SetNew(true);

            __sum.Add(__userArtifact.UserArtifactId);

        }

        // Builds the JSON text by hand. For example, saved IDs 3 and 5 plus an added 7 give an
        // array of 3,5,7 under JSON_KEY_NEWLIST.
        StringBuilder __buider = new StringBuilder();
        __buider.Append("{ \"");
        __buider.Append(JSON_KEY_NEWLIST);
        __buider.Append("\" : [");
        // ------------------------------------
        int __num = __sum.Count;
        for (int __counter = 0; __counter < __num; __counter++) {
            if (__counter > 0) {
                __buider.Append(",");
            }
            __buider.Append(__sum[__counter]);
        }
        // ------------------------------------
        __buider.Append("] }");

        try {
            JSONObject __json = new JSONObject(__buider.ToString());
            ElestPrefs.SaveJson(ElestPrefs.JsonId.ARTIFACT_NEW_LIST, __json);

        } catch (System.Exception __error) {
            Debug.LogError(__error);
        }

        }
    private void CheckByNewList(List<UserArtifactData> addedUserAfs) {
        // Without a saved list, no added artifact is marked new.
        var __pref = this.LoadNewUserAfIds();
        if (__pref == null) {
            return;
        }

        foreach (int __id in __pref) {
            // Each saved ID marks at most one matching artifact, and the inner loop stops at the
            // first match.
            foreach (UserArtifactData __userArtifact in addedUserAfs) {
                if (__userArtifact.UserArtifactId != __id)
                    continue;

                __userArtifact.SetNew(true);
                break;
            }
        }
        }
    private int[] LoadNewUserAfIds() {
        var __savedJson = ElestPrefs.GetJson(ElestPrefs.JsonId.ARTIFACT_NEW_LIST);
        // Both a missing entry and an empty JSON object count as no saved list.
        if (( __savedJson == null ) || ( __savedJson.IsEmpty )) {
            return null;
        }

        return __savedJson.GetIntArray(JSON_KEY_NEWLIST);
        }

	public void SetUserArtifactDeckDataList(List<UserArtifactDeckData> _uaddList)
	{
		//たまにアリーナで儀装ステータスが装備を反映しないこと対策
		//デッキを置き換えて、初期化を強制して、描画タイミングを確実に
		m_userArtifactDeckDataList.Clear();
		m_editUserArtifactDeckDataList.Clear();

		foreach( var data in _uaddList )
		{
			// Dictionary.Add throws on a repeated key, so the incoming list must hold each DeckIdx
			// once.
			m_userArtifactDeckDataList.Add( data.DeckIdx, data );

			//編集可能帳簿データの生成
			var edit = new EditableUserArtifactDeckData();
			// The editable deck is a separate copy, so edits do not reach the committed deck until
			// SyncEditableUserArtifactDeckData runs.
			edit.Copy( data );
			m_editUserArtifactDeckDataList.Add( edit.DeckIdx, edit );
		}
		
		// Fills in any deck index below DeckNumMax that the server list did not include.
		InitEmptyDeck();
	}

	public void ExtendedDeckNum()
	{
		// Adds empty decks for the newly allowed indices; existing decks and their edits are kept.
		InitEmptyDeck();
	}

	private void InitEmptyDeck()
	{
		// For every index from 0 to DeckNumMax − 1, both maps get an empty deck where none exists.
		// For example, a max of 5 with decks 0 to 2 loaded creates decks 3 and 4. Indices at or
		// above the max are left in place.
		int targetCount = masterDataManager.Instance.userDataInfo.DeckNumMax;
		for(int i = 0; i < targetCount; i++)
		{
			if(!m_editUserArtifactDeckDataList.ContainsKey(i))
			{
				EditableUserArtifactDeckData data = new EditableUserArtifactDeckData();
				data.Init(i);
				m_editUserArtifactDeckDataList.Add(i, data);
			}
			if(!m_userArtifactDeckDataList.ContainsKey(i))
			{
				UserArtifactDeckData data = new UserArtifactDeckData( i );
				m_userArtifactDeckDataList.Add( i, data );
				//UserArtifactDeckDataへの反映は必要ない。こちらの方は、SetUserArtifactDeckDataによって全描き換えがされる。
			}
		}
	}

	public void SyncEditableUserArtifactDeckData()
	{
		//UserArtifactDeckData(PlayerSetting)をEditableUserArtifactDeckData(EditUI)で書き換える。外部に渡してマスターデータと同期するReqデータを作成する。
		foreach(KeyValuePair<int,EditableUserArtifactDeckData> kvp in m_editUserArtifactDeckDataList)
		{
			// Existing committed decks are overwritten in place, so references held elsewhere see
			// the commit; missing ones are built from the editable deck.
			int key = kvp.Key;

			if(m_userArtifactDeckDataList.ContainsKey(key))
			{
				m_userArtifactDeckDataList[key].OverWrite( kvp.Value );
			}
			else
			{
				UserArtifactDeckData newData = new UserArtifactDeckData( kvp.Value );
				m_userArtifactDeckDataList.Add(key, newData);
			}
		}
	}

	private void SyncUserArtifactDeckData()
	{
		//DeckをUserDeckDataで書き換える。
		foreach(KeyValuePair<int,UserArtifactDeckData> kvp in m_userArtifactDeckDataList)
		{
			// Reverse of the commit: committed decks are copied over their editable copies, and
			// editable decks are created where missing.
			int key = kvp.Key;

			if(m_editUserArtifactDeckDataList.ContainsKey(key))
			{
				m_editUserArtifactDeckDataList[key].Copy( kvp.Value );
			}
			else
			{
				EditableUserArtifactDeckData data = new EditableUserArtifactDeckData();
				data.Copy( kvp.Value );
				m_editUserArtifactDeckDataList.Add( key, data );
			}
		}
	}

	static int CompareAfId_Asc(UserArtifactData afd, UserArtifactData other)
	{
		return afd.ArtifactId.CompareTo(other.ArtifactId);
	}

	static int CompareAfId_Desc(UserArtifactData afd, UserArtifactData other)
	{
		// The operands are swapped relative to CompareAfId_Asc to give descending order.
		return other.ArtifactId.CompareTo(afd.ArtifactId);
	}

    public void SetAfGachaListByJson(JSONObject json) {
        // Each of these Set methods hands the JSON or theme ID to m_afGachaOverallData, which
        // builds and stores the data read by the gacha accessors above.
        this.m_afGachaOverallData.CreateArtifactGachaDatasByJson(json);
    }
    public void SetAfGachaResultByJson(JSONObject json) {
        this.m_afGachaOverallData.CreateArtifactGachaResultDatasByJson(json);
    }
    public void SetAfGachaPlayed(int _playThemeId) {
        this.m_afGachaOverallData.SetPlayedThemeId(_playThemeId);
    }
    public void SetAfGachaHistoryByJson(JSONObject json) {
        this.m_afGachaOverallData.CreateArtifactGachaHistoryDatasByJson(json);
    }
    public void SetAfGachaGetableByJson(JSONObject json) {
        this.m_afGachaOverallData.CreateArtifactGachaGetableDatasByJson(json);
    }

    #endregion

    #region debug
    /// <summary>
    /// Because of the Conditional attribute, calls are compiled out unless DEBUG_ARTIFACT_MANAGER
    /// is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG_ARTIFACT_MANAGER")]
    private void _DebugLog(object message)
    {
        Debug.Log("<color=lightblue>[ArtifactMng]" + message + "</color>");
    }
    #endregion

}
