/*
 * Stores one tower event's settings, filled in by callers through setters, and measures every time
 * value from the moment the object was constructed. The constructor records the current UTC Unix
 * second in creationTimeStamp. RemainingSecond, FeverStartTime and FeverEndTime are then read as
 * offsets in seconds from that stamp by IsValid, TimeTillClose, IsFever, FeverTimeLeft and
 * TimeTillFever. Information IDs are read by position from one array. The two banner methods pass
 * an image path, link and derived file name to DownloadManager and set a completion flag from its
 * callback.
 */
using System;

/// <summary>
/// ワールドタワーイベント用構造体
/// </summary>
public class WorldTowerEventInfo
{
	private int world_tower_event_id;
	private int world_tower_event_type;
	private string world_tower_event_title;
	/// <summary>
	/// Held as an int, while close_time below is a string; neither is used by the time calculations
	/// in this class.
	/// </summary>
	private int open_time;
	private string close_time;
	/// <summary>
	/// Seconds of validity counted from creationTimeStamp, not from any server clock; IsValid and
	/// TimeTillClose compare elapsed local seconds against it.
	/// </summary>
	private int remaining_second;
	/// <summary>
	/// Read by position: index 0 is the how-to notice, 1 the character notice, 2 the intro notice;
	/// a missing position yields -1 from its getter.
	/// </summary>
	private int[] information_ids;
	private int slot_index;
	private string banner_image_path;
	private string access_url;
	private int inner_slot_index;
	private string inner_banner_image_path;
	private string inner_access_url;
	private int pushId;
	private int pushBaseSecond;
	private string pushMessage;
	private int mapEffectColor_R;
	private int mapEffectColor_G;
	private int mapEffectColor_B;
	/// <summary>
	/// Both fever bounds are offsets in seconds from creationTimeStamp, compared inclusively by
	/// IsFever.
	/// </summary>
	private int feverStartTime;
	private int feverEndTime;
	private int specialItemId;
	private int specialItemUseCount;
	private bool useAvatarBonusFlag;
	private int feverCount;
	/// <summary>
	/// A non-zero effect type together with an unlock progress below 1000 turns IsFever off
	/// regardless of the time window.
	/// </summary>
	private int effectType;
	private int unlockProgress;
	private bool isRanking;
	private bool useEventBalloon;
	private int eventBalloonMonsterId;
	private int eventTribe;
	private int requiredRank;
	private string backgroundTheme;
	/// <summary>
	/// Date-format strings resolved once in the constructor and reused by FeverTimeLeft and
	/// TimeTillFever.
	/// </summary>
	private string m_timeLeftFormat;
	private string m_timeTillFormat;
	/// <summary>
	/// Whole UTC seconds since 1970-01-01 at construction; the base for every elapsed-time property
	/// in this class.
	/// </summary>
	private int creationTimeStamp;

	/// <summary>
	/// Fields not set here, such as the banner paths, slot indexes and fever values, keep their
	/// default of 0, null or false until set.
	/// </summary>
	public WorldTowerEventInfo()
	{
		this.world_tower_event_id = 0;
		this.open_time = 0;
		this.close_time = string.Empty;
		this.world_tower_event_title = string.Empty;
		this.remaining_second = 0;
		this.ActionFlag = false;
		this.PushRecivedFlg = false;
		this.information_ids = null;
		this.world_tower_event_type= 0;
		this.pushId = 0;
		this.pushBaseSecond = 0;
		this.pushMessage = string.Empty;

		// Subtracting the epoch from UtcNow gives a TimeSpan whose TotalSeconds, cast to int, is
		// the Unix time in seconds.
		var currentTime = DateTime.UtcNow - new DateTime(1970, 1, 1);
		this.creationTimeStamp = (int)currentTime.TotalSeconds;
		// The format strings are fetched with "HH:mm:ss" as the second argument and later passed
		// to DateTime.ToString, so they are read as date formats.
		this.m_timeLeftFormat = UIManager.LocalizeTitleKey("TOWER_BONUS_FEVER", "HH:mm:ss");
		this.m_timeTillFormat = UIManager.LocalizeTitleKey("TOWER_BONUS", "HH:mm:ss");
	}

	/// <summary>
	/// イベントID
	/// </summary>
	public int WorldTowerEventId { get { return world_tower_event_id; } set { world_tower_event_id = value; } }
	/// <summary>
	/// イベント種別
	/// </summary>
	public int WorldTowerEventType { get { return world_tower_event_type; } set { world_tower_event_type = value; } }
	/// <summary>
	/// イベントタイトル
	/// </summary>
	public string WorldTowerEventTitle { get { return world_tower_event_title; } set { if (!string.IsNullOrEmpty(value)) { world_tower_event_title = value; } } }
	/// <summary>
	/// イベントのWorldクエストの展示場所番号
	/// </summary>
	public int WorldPositionId { get; set; }
	/// <summary>
	/// イベント開始時刻
	/// </summary>
	public int OpenTime { get { return open_time; } set { open_time = value; } }
	/// <summary>
	/// イベント終了時刻
	/// </summary>
	public string CloseTime { get { return close_time; } set { close_time = value; } }
	/// <summary>
	/// 最新データ受信時のワールドイベント有効時間（秒）
	/// </summary>
	public int RemainingSecond { get { return remaining_second; } set { remaining_second = value; } }

	/// <summary>
	/// 開催中注意文のお知らせIDリスト（0:HowToプレイ,1:登場キャラクター,2:導入・あらすじ）
	/// </summary>
	public int[] InformationIds { get { return information_ids; } set { information_ids = value; } }
	/// <summary>
	/// HowToプレイのお知らせID
	/// </summary>
	public int InformationId { get { return this.GetHowToInformation; } }
	/// <summary>
	/// HowToプレイのお知らせID
	/// </summary>
	public int GetHowToInformation
	{
		get
		{
			// Checking both null and length keeps a short or unset array from throwing; for
			// example with ids {5, 7} this returns 5, the character getter 7 and the intro getter
			// -1.
			if (this.information_ids != null && this.information_ids.Length > 0)
			{
				return this.information_ids[0];
			}
			return -1;
		}
	}
	/// <summary>
	/// 登場キャラクターのお知らせID
	/// </summary>
	public int GetCharacterInformation
	{
		get
		{
			// Needs at least two entries, because index 1 is read.
			if (this.information_ids != null && this.information_ids.Length > 1)
			{
				return this.information_ids[1];
			}
			return -1;
		}
	}
	/// <summary>
	/// 導入・あらすじのお知らせID
	/// </summary>
	public int GetIntroInformation
	{
		get
		{
			// Needs at least three entries, because index 2 is read.
			if (this.information_ids != null && this.information_ids.Length > 2)
			{
				return this.information_ids[2];
			}
			return -1;
		}
	}
	
	/// <summary>
	/// バナー情報：外側用スロットインデックス
	/// </summary>
	/// <returns>外側用バナーインデックス</returns>
	public int SlotIndex { get { return this.slot_index; } set { this.slot_index = value; } }
	/// <summary>
	/// バナー情報：外側用画像URL
	/// </summary>
	/// <returns>外側用画像URL</returns>
	public string BannerImagePath { get { return this.banner_image_path; } set { this.banner_image_path = value; } }
	/// <summary>
	/// バナー情報：外側外部リンクURL
	/// </summary>
	/// <returns>外側外部リンクURL</returns>
	public string AccessURL { get { return this.access_url; } set { this.access_url = value; } }
	/// <summary>
	/// バナー情報：外側用ダウンロード完了フラグ
	/// </summary>
	/// <returns>true:ダウンロード完了 false:ダウンロード途中</returns>
	public bool BannerDownloadFinished { get; set; }

	/// <summary>
	/// バナー情報：内側用スロットインデックス
	/// </summary>
	/// <returns>内側用バナーインデックス</returns>
	public int InnerSlotIndex { get { return this.inner_slot_index; } set { this.inner_slot_index = value; } }
	/// <summary>
	/// バナー情報：内側用画像URL
	/// </summary>
	/// <returns>内側用画像URL</returns>
	public string InnerBannerImagePath { get { return this.inner_banner_image_path; } set { this.inner_banner_image_path = value; } }
	/// <summary>
	/// バナー情報：内側外部リンクURL
	/// </summary>
	/// <returns>内側外部リンクURL</returns>
	public string InnerAccessURL { get { return this.inner_access_url; } set { this.inner_access_url = value; } }
	/// <summary>
	/// バナー情報：内側用ダウンロード完了フラグ
	/// </summary>
	/// <returns>true:ダウンロード完了 false:ダウンロード途中</returns>
	public bool InnerBannerDownloadFinished { get; set; }

	#region PUSH通知用
	/// <summary>
	/// プッシュ通知ID
	/// </summary>
	public int PushId { get { return this.pushId; } set { this.pushId = value; } }
	/// <summary>
	/// プッシュ通知基準秒数
	/// </summary>
	public int PushBaseSecond { get { return this.pushBaseSecond; } set { this.pushBaseSecond = value; } }
	/// <summary>
	/// プッシュ通知メッセージ
	/// </summary>
	public string PushMessage { get { return this.pushMessage; } set { this.pushMessage = value; } }
	#endregion
	#region フィーバー用
	/// <summary>
	/// マップエフェクト（色）：赤
	/// </summary>
	public int MapEffectColorR { get { return mapEffectColor_R; } set { mapEffectColor_R = value; } }
	/// <summary>
	/// マップエフェクト（色）：緑
	/// </summary>
	public int MapEffectColorG { get { return mapEffectColor_G; } set { mapEffectColor_G = value; } }
	/// <summary>
	/// マップエフェクト（色）：青
	/// </summary>
	public int MapEffectColorB { get { return mapEffectColor_B; } set { mapEffectColor_B = value; } }
	/// <summary>
	/// フィーバー開始時間
	/// </summary>
	public int FeverStartTime { get { return feverStartTime; } set { feverStartTime = value; } }
	/// <summary>
	/// フィーバー終了時間
	/// </summary>
	public int FeverEndTime { get { return feverEndTime; } set { feverEndTime = value; } }
	/// <summary>
	/// 指定アイテム(イベント専用検知キャラ)
	/// </summary>
	public int SpecialItemId { get { return specialItemId; } set { specialItemId = value; } }
	/// <summary>
	/// 指定アイテム消費数
	/// </summary>
	public int SpecialItemUseCount { get { return specialItemUseCount; } set { specialItemUseCount = value; } }
	/// <summary>
	/// アバターボーナスを使用するか
	/// </summary>
	public bool UseAvatarBonusFlag { get { return useAvatarBonusFlag; } set { useAvatarBonusFlag = value; } }
	/// <summary>
	/// フィーバー回数
	/// </summary>
	public int FeverCount { get { return feverCount; } set { feverCount = value; } }
	/// <summary>
	/// 演出タイプ
	/// </summary>
	public int EffectType { get { return effectType; } set { effectType = value; } }
	/// <summary>
	/// 永続解放進行度
	/// </summary>
	public int UnlockProgress { get { return unlockProgress; } set { unlockProgress = value; } }

	/// <summary>
	/// ランキングを利用するかのフラグ
	/// </summary>
	public bool IsRanking { get { return isRanking; } set { isRanking = value; } }

	/// <summary>
	/// イベントクエスト入口バルーンを使用するか
	/// </summary>
	public bool UseEventBalloon { get { return useEventBalloon; } set { useEventBalloon = value; } }

	/// <summary>
	/// イベントクエスト入口バルーンモンスターのID
	/// </summary>
	public int EventBalloonMonsterId { get { return eventBalloonMonsterId; } set { eventBalloonMonsterId = value; } }

	/// <summary>
	/// イベント連動ミッションの部族
	/// </summary>
	public int EventTribe { get { return eventTribe; } set { eventTribe = value; } }

	/// <summary>
	/// イベント連動ミッションの必要報酬ランク
	/// </summary>
	public int RequiredRank { get { return requiredRank; } set { requiredRank = value; } }

	/// <summary>
	/// フィーバー中背景画像テーマカラー
	/// </summary>
	public string BackgroundTheme { get { return backgroundTheme; } set { backgroundTheme = value; } }

	/// <summary>
	/// フィーバー状態
	/// </summary>
	public bool IsFever
	{
		get
		{
			// The current Unix second minus creationTimeStamp gives the seconds elapsed since this
			// object was built.
			var currentTime = DateTime.UtcNow - new DateTime(1970, 1, 1);
			var now = (int)currentTime.TotalSeconds;
			now -= creationTimeStamp;
			// Inclusive window: with FeverStartTime 60 and FeverEndTime 120, fever holds from 60
			// through 120 elapsed seconds.
			bool fever = now >= FeverStartTime && now <= FeverEndTime;
			// Even inside the window, fever is cleared when EffectType is non-zero and
			// UnlockProgress is under 1000; with EffectType 0 the progress value is ignored.
			if (EffectType != 0 && UnlockProgress < 1000)
			{
				fever = false;
			}
			return fever;
		}
	}

	/// <summary>
	/// フィーバー期間中の終了までの文字列
	/// </summary>
	public string FeverTimeLeft
	{
		get
		{
			var currentTime = DateTime.UtcNow - new DateTime(1970, 1, 1);
			var now = (int)currentTime.TotalSeconds;
			now -= creationTimeStamp;
			// The remaining seconds are added to the epoch so a DateTime format can show them as
			// clock time; for example FeverEndTime 3700 at 100 elapsed seconds gives 3600 seconds,
			// shown as 01:00:00.
			DateTime timeLeft = new DateTime(1970, 1, 1, 0, 0, 0, 0);
			timeLeft = timeLeft.AddSeconds(FeverEndTime - now);
			// The formatted time is placed into the localized template through UIUtil.Format.
			return UIUtil.Format(UIManager.LocalizeKey("TOWER_BONUS_FEVER"), timeLeft.ToString(m_timeLeftFormat));
		}
	}

	/// <summary>
	/// フィーバー開始までの文字列
	/// </summary>
	public string TimeTillFever
	{
		get
		{
			var currentTime = DateTime.UtcNow - new DateTime(1970, 1, 1);
			var now = (int)currentTime.TotalSeconds;
			now -= creationTimeStamp;
			// While the start offset is still ahead, or exactly now, the countdown is shown; once
			// it has passed, the "over" text is returned, including during the fever itself.
			if (FeverStartTime >= now)
			{
				DateTime timeLeft = new DateTime(1970, 1, 1, 0, 0, 0, 0);
				// With FeverStartTime 600 at 540 elapsed seconds, 60 seconds are added, which
				// formats as 00:01:00.
				timeLeft = timeLeft.AddSeconds(FeverStartTime - now);
				return UIUtil.Format(UIManager.LocalizeKey("TOWER_BONUS"), timeLeft.ToString(m_timeTillFormat));
			}
			return UIManager.LocalizeKey("TOWER_BONUS_OVER");
		}
	}

	#endregion
	/// <summary>
	/// バナー情報：ネットワーク動作中フラグ 1.最新開催情報の実行開始、2.開始ダイアログ実行開始、3.逆引きダイアログ実行開始で設定 4.反映させて終了で降ろす
	/// フラグ操作は非同期通信と同期のLoadを頼りに反映させている為、操作位置柔軟に対応する必要あり
	/// </summary>
	/// <returns>true:ネットワーク通信中 false:通信していない</returns>
	public bool ActionFlag { get; set; }
	/// <summary>
	/// ワールド情報：受信済みフラグ
	/// </summary>
	/// <returns>true:受信された false:受信していない</returns>
	public bool PushRecivedFlg { get; set; }
	
	/// <summary>
	/// 開催情報が有効かどうかのフラグ
	/// </summary>
	public bool IsValid
	{
		get
		{
			var currentTime = DateTime.UtcNow - new DateTime(1970, 1, 1);
			var now = (int)currentTime.TotalSeconds;

			// Elapsed seconds since construction; the data counts as valid while this stays
			// strictly below RemainingSecond.
			int diff = now - creationTimeStamp;
			// With RemainingSecond 300, validity holds at 299 elapsed seconds and ends at 300.
			if (diff < RemainingSecond)
			{
				return true;
			}
			return false;
		}
	}
	/// <summary>
	/// 閉じれる時間
	/// </summary>
	/// <returns>残り表示秒数</returns>
	public int TimeTillClose
	{
		get
		{
			var currentTime = DateTime.UtcNow - new DateTime(1970, 1, 1);
			var now = (int)currentTime.TotalSeconds;

			int diff = now - creationTimeStamp;
			// Can drop below zero once the window has passed; with RemainingSecond 300 at 310
			// elapsed seconds it returns -10.
			return RemainingSecond - diff;
		}
	}

	public string ImageWorldTopSaveId { get; set; }
	public string ImageEventListSaveId { get; set; }
	
	public void DownLoadBannerImage()
	{
		// The flag is cleared before the request starts, so a flag left over from an earlier
		// download does not report the new image as finished.
		BannerDownloadFinished = false;
		// The file name is the image path's name without extension followed by the slot index; for
		// example "img/banner_a.png" in slot 2 becomes "banner_a2".
		string saveFileName = System.IO.Path.GetFileNameWithoutExtension(BannerImagePath) + SlotIndex.ToString();
		// The lambda sets the flag only when DownloadManager invokes the callback.
		DownloadManager.Instance.StartDownloadRawImage(BannerImagePath, AccessURL, saveFileName,
													  () => BannerDownloadFinished = true);
	}

	public void DownLoadBannerInnerImage()
	{
		// Same sequence as the outer banner, using the inner path, link and slot index and the
		// inner completion flag.
		InnerBannerDownloadFinished = false;
		string saveFileName = System.IO.Path.GetFileNameWithoutExtension(InnerBannerImagePath) + InnerSlotIndex.ToString();
		DownloadManager.Instance.StartDownloadRawImage(InnerBannerImagePath, InnerAccessURL, saveFileName,
													  () => InnerBannerDownloadFinished = true);
	}
}
