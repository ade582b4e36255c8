/*
 * Parses one event record from JSON into ids, titles, times, fever and push settings, per-dungeon
 * and per-area item id tables, and a list of term records, and starts the banner downloads. Timing
 * is measured against creationTimeStamp, the local seconds since 1970 recorded by the constructor.
 * IsValid, RemainingTime, IsFeverValid and FeverRemainingAmount subtract that stamp from the
 * current time and compare the result with the server's RemainingSecond or feverRemainingSecond.
 * Banner textures are loaded from the paths held by the two DownloadImageData properties, and the
 * static helpers load icon textures by id from the event resource folder.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.IO;

// コラボガチャ/宝集めイベント情報
public class TreasureEventInfo
{
    public enum IMAGE_CATEGORY
    {
        NONE = 0,
        EVENT_TOP,
        QUEST_CONFIRM,
        WORLD_TOP
    }

    /// <summary>
    /// Resource folder prefix for the static icon loaders; the texture name is appended to it
    /// directly.
    /// </summary>
    private const string EVENT_ASSET_PATH = "Images/EventResources/";

    //計算用
    int creationTimeStamp;   //情報作成時のタイムスタンプ

    //--------------------------------------------------------------------------
    //イベント情報取得API
    //--------------------------------------------------------------------------
    public int eventId              { get; private set; }       //イベントID
    public int eventType            { get; private set; }       // 生存判定1：生存 0：無効
    public int totalScore           { get; private set; }       //コラボガチャ(0) フィーバー(1) 配分(2)
    public int rank                 { get; private set; }
    public string eventTitle        { get; private set; }
    public string description       { get; private set; }
    public string eventStartTime    { get; private set; }       //イベント開始日 string but no Timestamp
    public string eventEndTime      { get; private set; }       //イベント終了時間 string but no Timestamp
    /// <summary>
    /// Server value at parse time. IsFeverValid and FeverRemainingAmount count down from it using
    /// the time elapsed since creationTimeStamp.
    /// </summary>
    public int feverRemainingSecond { get; private set; }       //フィーバー終了残秒
    /// <summary>
    /// Seconds left in the event at parse time. IsValid and RemainingTime subtract the local
    /// elapsed time from it rather than fetching a fresh value.
    /// </summary>
    public int RemainingSecond      { get; private set; }
    public int informationId        { get; private set; }       //ログインボーナスのID
    public int eventAreaId          { get; private set; }       //ワールドマップに出現するエリアID
    public int monsterId            { get; private set; }       //表示用のモンスターのID
    public string dropItemName      { get; private set; }       // 表示用の宝の名称

    // フィーバー状況
    public bool IsFever { get; private set; }
    // プッシュ通知時間取得用
    public int PushId { get; private set; }
    /// <summary>
    /// Read from the "basePushSecond" key.
    /// </summary>
    public int PushBaseSecond { get; private set; }
    public string PushMessage { get; private set; }
    // プッシュ通知許可状態
    public bool PushRecivedFlg { get; private set; }
    //ダンジョン情報一覧
    public Dictionary<int, int[]> EventDungeonIds { get; private set; }  // keyがダンジョンID, valueが配布アイテムのID
    //ワールドマップ情報一覧
    public Dictionary<int, int[]> EventAreaIds { get; private set; }     // keyがエリアID, valueが配布アイテムのID
    //期間限定情報一覧
    public List<TreasureEventTermInfo> EventTermInfoList { get; private set; }

    //--------------------------------------------------------------------------
    //アセットバンドルプロパティ
    //--------------------------------------------------------------------------
    public DownloadImageData EventListBannerData {
        // Returns a new empty DownloadImageData when no banner was parsed, so callers never
        // receive null. Changes made to that placeholder are not kept between calls.
        get {
            if ( m_EventListBannerData == null ) {
                return new DownloadImageData();
            }
            return m_EventListBannerData;
        }
    }
    private DownloadImageData m_EventListBannerData;

    public DownloadImageData WorldTopBannerData {
        // Uses the same placeholder fallback as EventListBannerData; its backing field comes from
        // the "Inner" path keys.
        get {
            if ( m_WorldTopBannerData == null ) {
                return new DownloadImageData();
            }
            return m_WorldTopBannerData;
        }
    }
    private DownloadImageData m_WorldTopBannerData;

    // コンストラクタ
    public TreasureEventInfo() {
        this.eventId = 0;
        this.eventType = 0;
        this.totalScore = 0;
        this.rank = 0;
        this.eventTitle = String.Empty;
        this.description = String.Empty;
        this.eventStartTime = String.Empty;
        this.eventEndTime = String.Empty;
        this.feverRemainingSecond = 0;
        this.RemainingSecond = 0;
        this.informationId = 0;
        this.eventAreaId = 0;
        this.monsterId = 0;
        this.dropItemName = String.Empty;
        this.IsFever = false;
        this.PushId = 0;
        this.PushMessage = String.Empty;
        this.PushBaseSecond = 0;
        this.PushRecivedFlg = false;
        this.EventDungeonIds = new Dictionary<int, int[]>();
        this.EventAreaIds = new Dictionary<int, int[]>();
        this.EventTermInfoList = new List<TreasureEventTermInfo>();

        // Takes local time minus the 1970 epoch as a plain DateTime difference. Every later check
        // uses the same formula, so only the elapsed difference matters.
        TimeSpan t = DateTime.Now - new DateTime(1970, 1, 1);
        creationTimeStamp = (int)t.TotalSeconds;
    }

    public TreasureEventInfo(JSONObject json)
    {
        this.eventId = 0;
        this.eventType = 0;
        this.totalScore = 0;
        this.rank = 0;
        this.eventTitle = String.Empty;
        this.description = String.Empty;
        this.eventStartTime = String.Empty;
        this.eventEndTime = String.Empty;
        this.feverRemainingSecond = 0;
        this.RemainingSecond = 0;
        this.informationId = 0;
        this.eventAreaId = 0;
        this.monsterId = 0;
        this.dropItemName = String.Empty;
        this.IsFever = false;
        this.PushId = 0;
        this.PushMessage = String.Empty;
        this.PushBaseSecond = 0;
        this.PushRecivedFlg = false;
        this.EventDungeonIds = new Dictionary<int, int[]>();
        this.EventAreaIds = new Dictionary<int, int[]>();
        this.EventTermInfoList = new List<TreasureEventTermInfo>();

        // Nothing is parsed unless informationId is present. Otherwise the defaults above stay and
        // creationTimeStamp keeps its initial 0.
        if (json != null && json.HasField("informationId")) {
            this.eventId = json.GetInt("eventId", 0);
            this.eventType = json.GetInt("eventType", 0);
            this.totalScore = json.GetInt("totalScore", 0);
            this.rank = json.GetInt("rank", 0);
            this.eventTitle = json.GetString("eventTitle", String.Empty);
            this.description = json.GetString("description", String.Empty);
            this.eventStartTime = json.GetString("eventStartTime", String.Empty);
            this.eventEndTime = json.GetString("eventEndTime", String.Empty);
            this.feverRemainingSecond = json.GetInt("feverRemainingSecond", 0);
            // フィーバー状態
            if ( feverRemainingSecond == 0 ) {
                this.IsFever = false;
            } else {
                this.IsFever = true;
            }
            //残り時間
            this.RemainingSecond = json.GetInt("remainingSecond", 0);
            this.informationId = json.GetInt("informationId", 0);
            this.eventAreaId = json.GetInt("areaId", 0);
            this.monsterId = json.GetInt("monsterId", 0);
            this.dropItemName = json.GetString("itemName", String.Empty);

            this.PushId = json.GetInt("pushId", 0);
            this.PushBaseSecond = json.GetInt("basePushSecond", 0);
            this.PushMessage = json.GetString("pushMessage", String.Empty);
            // True only for values above 0.
            this.PushRecivedFlg = (json.GetInt("pushRecivedFlg", 0) > 0);

            JSONObject assetbundle = json.GetJSONObject("assetbundle");
            // Banners are read only when IsProperArray reports the assetbundlePath key. Each array
            // entry carries an outer and an inner path pair that share one slotIndex.
            if ( assetbundle != null && assetbundle.IsProperArray("assetbundlePath") ) {
                for ( int i = 0; i < assetbundle.Count; i++ ) {
                    string imagePath = assetbundle[i].GetString("assetbundlePath", String.Empty);
                    string accessURL = assetbundle[i].GetString("accessPath", String.Empty);
                    int slotIndex = assetbundle[i].GetInt("slotIndex", 0);
                    // Each iteration replaces both banner fields. After the loop the properties
                    // hold the last entry's data, while a download has been started for every
                    // entry.
                    m_EventListBannerData = new DownloadImageData(imagePath, accessURL, slotIndex);
                    DownLoadBannerImage(imagePath, accessURL, slotIndex, m_EventListBannerData);

                    // The inner pair feeds WorldTopBannerData, and the outer pair above feeds
                    // EventListBannerData.
                    imagePath = assetbundle[i].GetString("assetbundlePathInner", String.Empty);
                    accessURL = assetbundle[i].GetString("accessPathInner", String.Empty);
                    m_WorldTopBannerData = new DownloadImageData(imagePath, accessURL, slotIndex);
                    DownLoadBannerImage(imagePath, accessURL, slotIndex, m_WorldTopBannerData);
                }
            }
            int[] eventItemIds = json.GetIntArray("eventItemIds");
            // ダンジョン
            int[] eventDungeonIds = json.GetIntArray("eventDungeonIds");
            // エリア
            int[] eventAreaIds = json.GetIntArray("eventAreaIds");

            // Every dungeon id and area id maps to the same eventItemIds array instance, so all
            // entries share it. Dictionary.Add throws ArgumentException if an id repeats.
            foreach ( int id in eventDungeonIds ) {
                this.EventDungeonIds.Add(id, eventItemIds);
            }
            foreach ( int id in eventAreaIds ) {
                this.EventAreaIds.Add(id, eventItemIds);
            }

            JSONObject eventTerms = json.GetJSONObject("eventTermInfo");
            // Term records keep their JSON order, and GetCurrentEventTermInfo depends on that
            // order for its first-match search.
            if ( eventTerms != null && eventTerms.IsProperArray("description") ) {
                for ( int i = 0; i < eventTerms.Count; i++ ) {
                    this.EventTermInfoList.Add(new TreasureEventTermInfo(eventTerms[i]));
                }
            }

            //情報作成時刻を取得
            TimeSpan t = DateTime.Now - new DateTime(1970, 1, 1);
            // Stamped after all parsing, so elapsed-time checks count from the end of
            // construction.
            creationTimeStamp = (int)t.TotalSeconds;
        } else {
            Debug.LogError("invalid error");
        }
    }

    /// <summary>
    /// 現在の期間限定情報取得
    /// 期間限定情報は同時に複数発生する可能性があるのでリストの上の方から検索して一つだけ返す
    /// </summary>
    public TreasureEventTermInfo GetCurrentEventTermInfo()
    {
        // Validity is rechecked against the clock on every call. The method returns null for an
        // empty list or when no term is valid right now.
        for ( int i = 0; i < EventTermInfoList.Count; i++ ) {
            if ( EventTermInfoList[i].IsValid ) {
                return EventTermInfoList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Loads through EventListBannerData's file path via the EVENT_TOP case.
    /// </summary>
    public void SetMainBannerTexture(UITexture tex)
    {
        _SetBannerTexture( tex, IMAGE_CATEGORY.EVENT_TOP );
    }

    public bool IsBannerTextureExists()
    {
        // Checks EventListBannerData's path, which is the empty placeholder's path when no banner
        // was parsed.
        return AssetManager.IsImageExists( EventListBannerData.filePath );
    }

	private void _SetBannerTexture( UITexture tex, IMAGE_CATEGORY category )
	{
		// A null target is mapped to NONE, which matches no case, so nothing is loaded or
		// assigned.
		if ( tex == null )
		{
			category = IMAGE_CATEGORY.NONE;
		}
		
		switch ( category )
		{
		case IMAGE_CATEGORY.EVENT_TOP:
			// With no file path, loading is skipped and the texture keeps its current mainTexture.
			if( !string.IsNullOrEmpty( EventListBannerData.filePath ) )
			{
				tex.mainTexture = AssetManager.LoadTexture( EventListBannerData.filePath, 1, 1, TextureFormat.RGBA4444, false, false );
			}
			break;
		case IMAGE_CATEGORY.QUEST_CONFIRM:
			// Nothing is loaded for this category.
			break;
		case IMAGE_CATEGORY.WORLD_TOP:
			if( !string.IsNullOrEmpty( WorldTopBannerData.filePath ) )
			{
				tex.mainTexture = AssetManager.LoadTexture( WorldTopBannerData.filePath, 1, 1, TextureFormat.RGBA4444, false, false );
			}
			break;
		}
	}
	
	//----------------------------------
	//アイコンに使う画像をセットする
	//----------------------------------
	public static void SetEventMissionItemTexture(int eventItemId,UITexture ut)
	{
		Texture tex = null;

		// D4 pads the id to at least four digits: id 7 gives "EventMissionIcon_0007", and id 12345
		// gives "EventMissionIcon_12345". The same name is used for both the path and the asset
		// name.
		string texname = "EventMissionIcon_" + eventItemId.ToString("D4");
		tex = AssetManager.LoadGameObject( EVENT_ASSET_PATH + texname, texname, typeof( Texture ), false, false, true, false, null ) as Texture;
		
		// On a failed load the target keeps its texture, and only a warning is logged.
		if ( tex != null )
		{
			ut.mainTexture = tex;
		}
		else
		{
			Debug.LogWarning("No Event Mission Texture");
		}
	}
	
	public static void SetEventItemTexture(int eventItemId, UITexture ut)
	{
		Texture tex = null;
		
		// Uses the same naming and loading as the mission icon with the EventItem_ prefix; for
		// example, id 42 gives "Images/EventResources/EventItem_0042".
		string texname = "EventItem_" + eventItemId.ToString("D4");
		tex = AssetManager.LoadGameObject( EVENT_ASSET_PATH + texname, texname, typeof( Texture ), false, false, true, false, null ) as Texture;
		
		if ( tex != null )
		{
			ut.mainTexture = tex;
		}
		else
		{
			Debug.LogWarning("No Event Icon Texture");
		}
	}

    private void DownLoadBannerImage(string imagePath, string accessURL, int slotIndex, DownloadImageData imageData)
    {
        // Cleared before starting, so the flag reads false until the download manager runs the
        // callback. Each callback captures its own imageData, so the two banners track completion
        // separately.
        imageData.DownloadFinished = false;
        // The name is the file name without its extension plus the slot index; for example,
        // "ev/banner.png" with slot 1 gives "banner1".
        string name = Path.GetFileNameWithoutExtension(imagePath) + slotIndex;
        DownloadManager.Instance.StartDownloadRawImage(imagePath, accessURL, name, () => {
            imageData.DownloadFinished = true;
			}
        );
    }

    public bool IsFeverValid
    {
        get{
			// A record without fever returns here without reading the clock.
			if( !IsFever )
			{
				return false;
			}
			
            TimeSpan t = DateTime.Now - new DateTime(1970, 1, 1);
            int currentTimeStamp = (int)t.TotalSeconds;
            // Example: a record created at 1000 with feverRemainingSecond 600 is checked at 1200.
            // Elapsed time is 200, which is below 600, so fever is still valid.
            int currentTimeSpan = currentTimeStamp - creationTimeStamp;
            if (currentTimeSpan < feverRemainingSecond)
            {
                return true;
            }
            return false;
        }
    }

    public bool IsFeverTimeFinish
    {
        // Looks only at the parsed value, not at elapsed time; IsFeverValid is the time-aware
        // check.
        get { return feverRemainingSecond <= 0; }
    }
    
    public int FeverRemainingAmount
    {
        get{
            if (IsFeverValid)
            {
                TimeSpan t = DateTime.Now - new DateTime(1970, 1, 1);
                int currentTimeStamp = (int)t.TotalSeconds;
                int currentTimeSpan = currentTimeStamp - creationTimeStamp;
                // Continuing the example, at 1200 this returns 600 - 200 = 400. The method returns
                // 0 whenever fever is not valid.
                int diff = feverRemainingSecond-currentTimeSpan;
                diff = Mathf.Max(diff,0);
                return diff;
            }
            return 0;
        }
    }

    public bool IsValid
    {
        get{
            TimeSpan t = DateTime.Now - new DateTime(1970, 1, 1);
            int currentTimeStamp = (int)t.TotalSeconds;
            int currentTimeSpan = currentTimeStamp - creationTimeStamp;
            // Example: RemainingSecond 3600 with 100 seconds elapsed gives true. A record with
            // RemainingSecond 0 is already false at elapsed 0.
            if (currentTimeSpan < RemainingSecond)
            {
                return true;
            }
            return false;
        }
    }

    /***
     * 現在の作成時刻から現在のタイムスタンプを引いた値が
     * このイベントの最終開催時刻を超えていたら無効
     * であることを検出する
     */
    public int RemainingTime
    {
        get{
            TimeSpan t = DateTime.Now - new DateTime(1970, 1, 1);
            int currentTimeStamp = (int)t.TotalSeconds;
            int currentTimeSpan = currentTimeStamp - creationTimeStamp;
            // Uses the same elapsed value as IsValid. With 3600 seconds and 100 elapsed it returns
            // 3500, and it is clamped to 0 once the time has run out.
            int diff = RemainingSecond-currentTimeSpan;
            diff = Mathf.Max(diff,0);
            return diff;
        }
    }
}
