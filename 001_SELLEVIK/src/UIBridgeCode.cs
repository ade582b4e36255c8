/*
 * Static helpers that UI code calls for game services. They cover message text and titles from
 * master data, fonts loaded from Resources and cached by name, analytics events written to a
 * queue, cache release across several managers, and the shared modal open and close sounds.
 * GetLocalFont and GetFont share one font cache, and whichever runs first creates it.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIBridgeCode
{
	/// <summary>
	/// Keys are resource names; the dictionary is created on the first font request.
	/// </summary>
	private static Dictionary<string, Font> m_fonts = null;

	public static string GetLocalString(string key)
	{
		// Returns null, not the key, when no message record matches.
		MessageTable.MessageData messageData = MasterDataAssets.GetMessageRecord(key);
		if(messageData != null)
			return messageData.MessageText;

		return null;
	}

	public static string GetLocalTitleString(string key)
	{
        MessageTable.MessageData messageData = MasterDataAssets.GetMessageRecord(key);
        if(messageData != null)
            return messageData.MessageTitle;

        return null;
	}

	public static UnityEngine.Font GetLocalFont(Font font)
	{
		if (font == null)
		{
			return font;
		}
		if (m_fonts == null)
		{
			m_fonts = new Dictionary<string, Font>();
		}
		// Only this one font name is swapped. The replacement is loaded from Resources once and
		// then served from the cache, and any other font is returned as given.
		if (font.name == "optima-extra-black")
		{
			if (m_fonts.ContainsKey("RoGSanSrfStd-Bd"))
			{
				return m_fonts["RoGSanSrfStd-Bd"];
			}
			else
			{
				Font font2 = Resources.Load("RoGSanSrfStd-Bd") as Font;
				m_fonts.Add("RoGSanSrfStd-Bd", font2);
				return font2;
			}
		}
		return font;
	}

	/// <summary>
	/// ゲーム固定のフォント設定
	/// </summary>
	/// <param name="fontName"></param>
	/// <returns></returns>
	public static Font GetFont(string fontName)
	{
		if (string.IsNullOrEmpty(fontName))
		{
			return null;
		}
		if (m_fonts == null)
		{
			m_fonts = new Dictionary<string, Font>();
		}

		// A hit returns the cached font. A miss loads from Resources and caches only a non-null
		// result, so a missing font is retried on every call.
		if (m_fonts.ContainsKey(fontName))
		{
			return m_fonts[fontName];
		}
		else
		{
			Font font =  Resources.Load(fontName) as Font;
			if (font != null)
			{
				m_fonts[fontName] = font;
				return font;
			}
			return null;
		}
	}

	/// <summary>
	/// アナリティクス用データ記録
	/// </summary>
    public static void RecordAnalyzeData(string key, string value, Dictionary<string, object> parameters = null)
    {
		string eventData = string.Empty;
		if (masterDataManager.Instance != null)
		{
	        // プレイヤー情報
			if (masterDataManager.Instance.userDataInfo != null)
			{
	            userData userInfo = masterDataManager.Instance.userDataInfo;
	            // With stamina 5 and star pieces 20 this gives "life=5-money=20"; without user
	            // data the string stays empty.
	            eventData = "life=" + userInfo.Stamina + "-money=" + userInfo.StarPiece;
			}
			// ダンジョン名クリック時とダンジョン入場ボタン押下時はステージIDが拡張データ
			if (key == "ScreenWorldMap")
			{
				if (value != null && !value.Equals(string.Empty))
				{
					// The stage ID in value is appended, so value "12" gives "life=5-money=20-12".
					eventData += "-" + value;
				}
			}
			else if (key == masterDataManager.Instance.confirmWindowName)
			{
				int stageId = 0;
				if (parameters != null && parameters.ContainsKey("DungeonID"))
				{
					// The entry must be a boxed int or the cast throws. Without the entry the ID
					// stays 0, appending "-stageId=0".
					stageId = (int)parameters["DungeonID"];
				}
				string stageIdString = "stageId=" + stageId.ToString();
				eventData += "-" + stageIdString;
			}

			// データ記録をキューに対して行う
			if (!key.Equals(string.Empty) && !key.Equals("ScreenSplash") && !key.Equals("ScreenDownloadTitle") && !key.Equals("PopupInvite"))
			{
				AnalyzeQueue.GetInstance().Write(key, eventData);
			}
		}
    }

	/// <summary>
	/// キャッシュ系の解放
	/// </summary>
	/// <param name="releaseNGUIInactive">NGUI系の破棄</param>
	/// <param name="fullRelease">完全に破棄する場合はこちらをtruだ</param>
    public static void ClearCachedLists(bool releaseNGUIInactive, bool fullRelease)
	{
		// Queued asset loads are dropped before the caches are released. fullRelease is passed to
		// both the monster and the weapon cache release.
		AssetManager.RemoveAllQueuedLoads();

		if( GestureManager.Exists )
		{
			GestureManager.Instance.Reset();
		}

		if( Singleton<MonsterManager>.Exists )
		{
			Singleton<MonsterManager>.Instance.ReleaseAllMonsterCaches(fullRelease);
		}

		if( AssetManager.Instance != null )
		{
			AssetManager.Instance.ReleaseAllWeaponCaches(fullRelease);
		}

		if( releaseNGUIInactive )
		{
			UIDrawCall.ReleaseInactive();
		}
	}
	
	/// <summary>
	/// アセット取得機能
	/// </summary>
	/// <param name="filename">ファイル名</param>
	/// <returns>アセット情報</returns>
	public static object LoadAsset(string filename)
	{
		return null;
	}

	/// <summary>
	/// モーダルが開いた時の共通サウンドの再生
	/// </summary>
	public static void PlayDefaultOpenModalSound()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_DIALOG_OPEN, false, false, 3);
	}

	/// <summary>
	/// モーダルが閉じる時の共通サウンドの再生
	/// </summary>
	public static void PlayDefaultCloseModalSound()
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_DIALOG_CLOSE, false, false, 3);
	}
}
