/*
 * Stores player preferences as files under a save directory, with two kinds of storage. Key/value
 * settings live in one of three plain UTF-8 JSON files, picked by PrefsFileName. Those settings
 * are loaded lazily into an in-memory buffer, changed there by SetData/SetInt/DeleteKey, and
 * written out only when Save or SaveEx is called for that file. Getters read the file straight
 * from disk, so a value set but not yet saved is not returned. Whole JSON documents, picked by
 * JsonId, are stored one per file, encrypted with a shared AES object, and written or read
 * immediately. Struct values are turned into field dictionaries tagged with their type before
 * saving, and rebuilt by reflection when loaded.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using MiniJSON;


public static class ElestPrefs
{
	/// <summary>
	/// Each constant's string value, not its identifier, is the key written into the saved
	/// dictionary, so changing a value makes earlier saved entries unreachable under the new key.
	/// </summary>
	public const string GKEY_GUILD_HINT_DISP = "IS_GUILD_HINT_DISPLAY";	//■ギルドお知らせ
	public const string GKEY_SOULGATE_HINT_DISP = "IS_SOULGATE_HINT_DISPLAY";	//■ソウルゲートお知らせ
	public const string GKEY_GUILD_NEWCONTENT_DISP_VER = "GUILD_NEWCONTENT_DISP_VER";	//■ギルドコンテンツお知らせバージョン（外部から設定したもの）
	public const string GKEY_STAGE_FORCE_OPEN_FIRSTDISP = "STAGE_FORCE_OPEN_FIRSTDISP";	//■ステージ強制表示（初回）（クールタイムアイテム用）
	public const string GKEY_PRESENT_CAMPAIGN_FORCE_POP = "PRESENT_CAMPAIGN_FORCE_POP";	//■プレゼントキャンペーン強制（gsから取得したもの）
	public const string GKEY_KAKUSEI_CAMPAIGN_LAST_DAY = "KAKUSEI_CAMPAIGN_LAST_DAY";	//■覚醒キャンペーン最終開催日
	public const string GKEY_KAKUSEI_CAMPAIGN_LAST_CAMPAIGN = "KAKUSEI_CAMPAIGN_LAST_CAMPAIGN";	//■覚醒キャンペーン最終開催キャンペーンID
	public const string GKEY_MINIGACHA_TARGET_STAGES = "MINIGACHA_TARGET_STAGES";	//■ミニガチャ登録ステージ
	public const string GKEY_ARTIFACT_TUTORIAL_DISP = "ARTIFACT_TUTORIAL_DISP";	//■アーティファクトチュートリアル表示
	public const string GKEY_ARTIFACT_GACHA_DISP = "ARTIFACT_GACHA_DISP";	//■アーティファクト召喚ダイアログ表示
	public const string GKEY_ARTIFACT_NEW_1 = "GKEY_ARTIFACT_NEW_1";	//■アーティファクト新規NEW表示
	public const string GKEY_MINIGACHA_DISP = "MINIGACHA_DISP";	//■ミニガチャ説明表示
	public const string GKEY_AUTO_PARTY_EDIT_1 = "AUTO_PARTY_EDIT_1";	//■パーティ総力編成確認ダイアログ表示
	public const string GKEY_TUTORIAL_ARENA_FOCUS = "TUTORIAL_ARENA_FOCUS";	//■アリーナ講堂のランキングにフォーカスしたことがあるかどうか
	public const string GKEY_MINIGACHA_WEBVIEW_SHOW = "MINIGACHA_WEBVIEW_SHOW";	//■ミニガチャWebViewの!表示をしたかどうか
	public const string GKEY_FIRST_AUTO_SIGNIN_ANDROID = "FIRST_AUTOSIGN_A";	//■初回自動サインイン確認（Android用）
	public const string GKEY_MULTI_BOOSTER_TIPS = "MULTI_BOOSTER_TIPS";	//■連撃ブースター「休止せず」の効果の説明
	public const string GKEY_CHAMPIONSHIP_ANIMATION_DATE = "CHAMPIONSHIP_ANIMATION_DATE";	//■チャンピオンシッププレイヤーアニメーションの経過時間
	public const string GKEY_CHAMPIONSHIP_CONFIRM_TUTORIAL_FINISH = "CHAMPIONSHIP_CONFIRM_TUTORIAL_FINISH";	// チャンピオンシッププレイヤーチュートリアル確認
	public const string GKEY_CHAMPIONSHIP_ROOKIE_TUTORIAL = "CHAMPIONSHIP_ROOKIE_TUTORIAL";	//■チャンピオンシップルーキー
	public const string GKEY_CHAMPIONSHIP_VETERAN_TUTORIAL = "CHAMPIONSHIP_VETERAN_TUTORIAL";	//■チャンピオンシップべテラン

	public const string GKEY_PLAY_STAGE3_ANIGACHA_ANIM = "PLAY_STAGE3_ANIGACHA_ANIM";	//■ステージ３ガチャを再生したかどうか

	public const string GKEY_PLAY_CM_MISSION_ANIM = "PLAY_CM_MISSION_ANIM";	// チャレンジマッチミッション演出を再生したかどうか

	public const string GKEY_MONSTER_GREP_NEW_DISP = "MONSTER_GREP_NEW";	// モンスター重複袋を未解除なら NEW

	public const string GKEY_TOPAZ_TUTORIAL = "TOPAZ_TUTORIAL";	// トパーズ購入チュートリアルの表示状態

    public const string GKEY_PARTY_GROUP_SUBTUTO_SHOWED = "PTGRP_SUBTUTO_SHOWED"; //■パーティグループ補足チュートリアル

    public const string GKEY_PARTY_GROUP_NEW_SHOWED = "PTGRP_NEW_SHOWED"; //■パーティグループ新機能の啓発表示
	
	public const string GKEY_CHAMPIONSHIP_STAMP_HELP = "CHAMPIONSHIP_STAMP_HELP";	//■チャンピオンシップスタンプチュートリアル
	public const string GKEY_CHAMPIONSHIP_STAMP_ANIM = "CHAMPIONSHIP_STAMP_ANIM";	//■チャンピオンシップスタンプ演出情報
	public const string GKEY_CHAMPIONSHIP_WIN_DATE = "CHAMPIONSHIP_WIN_DATE";	//■チャンピオンシッププレイヤー演出情報
	public const string GKEY_WEAPON_EQUIP_NEWED = "WEAPON_EQUIP_NEWED";	//■重複覚醒NEWを未解除なら表示 true＝表示させた false＝表示してない

	public const string GKEY_WEAPON_SUBTUTO_SHOWED = "WEAPON_SUBTUTO_SHOWED";	//■重複覚醒補足説明を表示したかどうか（表示していたらtrue）

	public const string GKEY_SUBPOP_ADVENTBOSS_NEW_SHOWED = "SUBPOP_ADVBOSS_NEW_SHOWED";	//■小ポップアップ「アドベントボスNEW!!」表示済み

	public const string GKEY_ARCHIVE_GACHA_TUTORIAL = "ARCHIVE_GACHA_TUTORIAL";	//■最初の召喚チュートリアルの表示状態

	public const string GKEY_TRANS_TUTORIAL_PARTY_CHANGE = "TRANS_TUTORIAL_PARTY_CHANGE";	// パーティ編成説明をコネクト中に表示した

	public const string GKEY_FIRST_CLEAR_STAGE_ID = "FIRST_CLEAR_STAGE_ID";	//■初クリアしたステージID

	public const string GKEY_COLLABO_SUBTUTO_EVENT_ID = "COLLABO_SUBTUTO_EVENT_ID";	//■コラボ 補足チュートリアル

	public const string GKEY_COLLABO_HELP_EVENT_ID = "COLLABO_HELP_EVENT_ID";	//■コラボ ヘルプチュートリアル

	public const string GKEY_COLLABO_SUBTUTO_SECOND_EVENT_ID = "COLLABO_SUBTUTO_SECOND_EVENT_ID";	//■コラボ セカンド 補足チュートリアル

	public const string GKEY_GACHA_HISTORY_NEXT_INDEX = "GACHA_HISTORY_LAST_INDEX"; //■召喚履歴の最大インデックス

	public const string GKEY_CHAMPIONSHIP_STAMP_NORMAL_TUTORIAL = "CHAMPIONSHIP_STAMP_NORMAL_TUTORIAL";	//■チャンピオンシップスタンプの初回押下

	public const string GKEY_STAGE_FORCE_OPEN_REPAYMENT = "STAGE_FORCE_OPEN_REPAYMENT";	//■課金補填ポップアップ表示


	//■進化ナビ 新規到達に最上ページ＞クエスト＞シンギュラリティ進化ナビに地経歴「NEW!」
	public const string GKEY_EVO_NAVI_WORLD_TOP_NEW = "EVO_NAVI_WORLD_TOP_NEW";

	//■進化ナビ 新規到達に最上ページ＞クエスト＞シンギュラリティ進化ナビ＞詳細の同調進化パーティs編成ページに「NEW!」
	public const string GKEY_EVO_NAVI_ORDEAL_CONFIRM_NEW = "EVO_NAVI_ORDEAL_CONFIRM_NEW";

	//■進化ナビ 新規到達に最上ページ＞キャラクター＞リバース進化で「覚醒NEW」
	public const string GKEY_EVO_NAVI_REBIRTH_TAB_NEW = "EVO_NAVI_ORDEAL_CONFIRM_NEW";
	
	public const string GKEY_GUILD_NEED_JOINER_TUTO = "GUILD_NEED_JOINER_TUTO";
	public const string GKEY_GUILD_NEED_SEARCH_MEMBER_TUTO = "GUILD_NEED_SEARCH_MEMBER_TUTO";
	
	public const string GKEY_UPDATE_INFO_ID = "UPDATE_INFO_ID";							//お知らせを一意に決める値
	public const string GKEY_UPDATE_INFO_URL = "UPDATE_INFO_URL";							//お知らせに付与したURL
	public const string GKEY_UPDATE_INFO_OPEN_TIME = "UPDATE_INFO_OPEN_TIME";				//公開時間
	public const string GKEY_UPDATE_INFO_CLOSE_TIME = "UPDATE_INFO_CLOSE_TIME";			//終了時間
	public const string GKEY_UPDATE_INFO_IS_NEW = "UPDATE_INFO_IS_NEW";					//そのお知らせを見たか見てないか

	public const string GKEY_PVP_SEASONAL_ID = "PVP_SEASONAL_ID";
	public const string GKEY_CHAT_ID = "CHAT_ID";

	public const string GKEY_KILLER_BANNER_NEW = "KILLER_BANNER_NEW";		//■キラー討伐戦の本日開催中！表示スイッチ

	public const string GKEY_EPISODE_BANNER_NEW = "EPISODE_BANNER_NEW";
	public const string GKEY_EPISODE_EVOL_NAVI_NEW = "EPISODE_EVOL_NAVI_NEW";

	public const string GKEY_MOVIE_GACHA_DISP = "MOVIE_GACHA_DISP";	//■ムービーガチャ説明表示

	public const string GKEY_GUILD_UNLOCK_CREATE_TUTO = "GUILD_UNLOCK_CREATE_TUTO";
	public const string GKEY_SEASONAL_MONSTER_LIST_TUTO = "SEASONAL_MONSTER_LIST_TUTO";

	public const string GKEY_MOVIE_GACHA_ANIM = "GKEY_MOVIE_GACHA_ANIM";	//■ムービーガチャアニメ再生したフラグ

	//ステージ WebView ヒント表示 基底文字 ステージIDを充てて使用するように
	public const string GFKEY_STAGE_WEBVIEW_HINT_DISP = "IS_STAGE{0}_WEBVIEW_HINT_DISP";
	//キャンペーンの初回の起動状態
	public const string GFKEY_CAMPAIGN_TUTORIAL = "CAMPAIGN_TUTORIAL{0}_{1}";	//例 CPID_STATUS CAMPAIGN_TUTORIALCP1_804
	public const string GFKEY_CM_COMBACK_INFO = "CM_COMBACK_INFO_{0}";
	public const string GFKEY_CM_MOVIE_GACHA_INFO = "CM_MOVIE_GACHA_INFO_{0}";	//ムービーガチャ広告

	public const string GFKEY_MIRAGE_UNLOCK = "MIRAGE_UNLOCK_{0}";	//ミラージュ 解禁したら解禁したレイドモードIDで保存
	public const string GFKEY_GACHA_HISTORY = "GACHA_HISTORY_{0}";	// 召喚履歴
	/// <summary>
	/// The GFKEY_ constants are string.Format templates; for example, formatting
	/// GFKEY_GACHA_HISTORY with 5 gives "GACHA_HISTORY_5", so each argument yields a separate
	/// entry.
	/// </summary>
	public const string GFKEY_CHAMPIONSHIP_TOURNAMENT_ROUND_NEW = "CHAMPIONSHIP_TOURNAMENT_NEW_{0}";	// チャンピオンシップトーナメントNEWを未解除なら表示 "ラウンド名_0"=表示させた "ラウンド名_1"=表示してない

	/// <summary>
	/// Indexed by the integer value of PrefsFileName, so this array must keep the same order and
	/// length as that enum: GENERAL maps to index 0 and DL_MOVIE to index 2.
	/// </summary>
	private static readonly string[] PrefsFileNames = {
		"generalist",
		"dlimages",
		"dlmovies",
	};

	private static string _getPrefsFileName(PrefsFileName pfName)
	{
		return PrefsFileNames[(int)pfName];
	}

	/// <summary>
	/// Each value names a separate encrypted file through _getPrefsJsonFileName, so the numbers
	/// must stay stable across versions for saved files to be found again.
	/// </summary>
	public enum JsonId
	{
		GLOBAL_ANNOUNCE_HISTORY = 1,									//■運営からのお知らせ 表示を管理し、過去に返す
		GRADE_ANIMATION_HISTORY = 2,

		ARTIFACT_NEW_LIST = 3,		// アーティファクト NEW!リスト

		MINIGACHA_STAGE_ID = 4,	//■「次のミニガチャ」開催ステージID

		MONSTER_WATCH = 5,		// モンスターウォッチ済み

		WEAPON_NEW_LIST = 6,	//■重複覚醒 新規リスト

		GUILD_JOIN_REQ_ALREADY_LIST = 7,	// 加入申請済みギルドリスト
	}

	private const string PrefsJsonFileName = "friday{0}";

	/// <summary>
	/// Formats the numeric enum value into the template; ARTIFACT_NEW_LIST (3) becomes "friday3".
	/// </summary>
	private static string _getPrefsJsonFileName(JsonId jsonId)
	{
		return string.Format( PrefsJsonFileName, (int)jsonId );
	}

	// ---------------------------------------------------------------------

	private const string ROOT_DIR_NAME = "epzone";

	/// <summary>
	/// Cached on first access; an empty result from AssetManager.SavPath() is not cached, so it is
	/// asked for again on the next access.
	/// </summary>
	private static string m_rootPath = null;
	
	// 読み書きするプレイヤー設定のルートパス
	private static string RootPath
	{
		get
		{
			if(string.IsNullOrEmpty(m_rootPath))
			{
				m_rootPath = AssetManager.SavPath();
			}

			return m_rootPath;
		}
	}

	public static string RootDirName
	{
		get { return ROOT_DIR_NAME; }
	}

	/// <summary>
	/// Order matters because the value is used as an index into PrefsFileNames.
	/// </summary>
	public enum PrefsFileName
	{
		GENERAL,
		DL_IMAGE,
		DL_MOVIE,
	}

	public static void SetDataEx( PrefsFileName fileName, string key, object data)
	{
		_setData( fileName, key, data );
	}

	public static void SetData( string key, object data )
	{
		_setData( PrefsFileName.GENERAL, key, data );
	}

	/// <summary>
	/// The int is boxed and stored like any other object; it is written as a JSON number when the
	/// file is saved.
	/// </summary>
	public static void SetInt( string key, int data )
	{
		_setData( PrefsFileName.GENERAL, key, data );
	}

	/// <summary>
	/// _initLoad guarantees the buffer holds a dictionary for this file, pre-filled from disk, so
	/// setting one key keeps every other saved key when the whole dictionary is written back.
	/// </summary>
	private static void _setData( PrefsFileName pfName, string key, object data )
	{
		string fileName = _getPrefsFileName( pfName );
		_initLoad(fileName);
		Dictionary<string, object> dict = m_saveDataBuffer[fileName];
		_addSaveData(ref dict, key, data);
		m_saveDataBuffer[fileName] = dict;
	}

	public static void SaveEx( PrefsFileName fileName )
	{
		_save( fileName );
	}

	public static void Save()
	{
		_save( PrefsFileName.GENERAL );
	}

	/// <summary>
	/// Writes the whole buffered dictionary for the file, replacing the file on disk; nothing is
	/// written if the file was never touched by a set or delete since startup.
	/// </summary>
	private static void _save( PrefsFileName pfName )
	{
		string fileName = _getPrefsFileName( pfName );

		if( !m_saveDataBuffer.ContainsKey(fileName) )
		{
			// 変更がない
			Debug.LogError("EP: called save but No changed");
		}
		else
		{
			var dict = m_saveDataBuffer[fileName];
			_writeSaveData(ref dict, fileName, ROOT_DIR_NAME);
			m_saveDataBuffer[fileName] = dict;
		}
	}

	/// <summary>
	/// Unlike key/value settings, JSON documents bypass the buffer and are encrypted and written at
	/// once.
	/// </summary>
	public static void SaveJson( JsonId jid, JSONObject json )
	{
		string jsonStr = json.ToString();
		string fileName = _getPrefsJsonFileName( jid );
		_writeJsonData( jsonStr, fileName, ROOT_DIR_NAME );
	}

	/// <summary>
	/// Missing keys, missing files and null values all give string.Empty; a conversion failure is
	/// logged and also gives string.Empty.
	/// </summary>
	public static string GetStringEx( PrefsFileName fileName, string key)
	{
		object data = _getData( fileName, key );
		string retStr = string.Empty;
		
		try 
		{
			if (data != null)
			{
				retStr = System.Convert.ToString(data);
			}
		} 
		catch(Exception e)
		{
			Debug.LogError("GetStringEx ToString :" + e.Message );
		} 
		
		return retStr;
	}

	/// <summary>
	/// Missing keys give 0; a stored "12" gives 12 and a stored true gives 1, while a non-numeric
	/// string such as "abc" makes Convert throw, which is logged and gives 0.
	/// </summary>
	public static int GetIntEx( PrefsFileName fileName, string key)
	{
		object data = _getData( fileName, key );
		int retInt = 0;

		try 
		{
			if (data != null)
			{
				retInt = System.Convert.ToInt32(data);
			}
		} 
		catch(Exception e)
		{
			Debug.LogError("GetIntEx ToInt32 :" + e.Message );
		} 

		return retInt;
	}

	public static string GetString( string key )
	{
		return GetStringEx( PrefsFileName.GENERAL, key );
	}

	public static int GetInt( string key )
	{
		return GetIntEx( PrefsFileName.GENERAL, key );
	}

	public static object GetDataEx( PrefsFileName fileName, string key)
	{
		return _getData( fileName, key );
	}

	public static object GetData( string key )
	{
		return _getData( PrefsFileName.GENERAL, key );
	}

	/// <summary>
	/// Reads and parses the file on each call and ignores m_saveDataBuffer, so unsaved changes from
	/// SetData or DeleteKey are not visible here.
	/// </summary>
	private static object _getData( PrefsFileName pfName, string key )
	{
		string fileName = _getPrefsFileName( pfName );
		return _readSaveData( key, fileName , ROOT_DIR_NAME );
	}

	/// <summary>
	/// When the file is missing, empty or fails to decrypt, _readJsonData returns string.Empty and
	/// that empty text is passed to the JSONObject constructor.
	/// </summary>
	public static JSONObject GetJson( JsonId jid )
	{
		string fileName = _getPrefsJsonFileName( jid );
		string jsonStr = _readJsonData( fileName, ROOT_DIR_NAME );
		
		return new JSONObject(jsonStr);
	}

	public static void DeleteKeyEx( PrefsFileName fileName,string key)
	{
		_deleteKey( fileName, key );
	}

	public static void DeleteKey( string key )
	{
		_deleteKey( PrefsFileName.GENERAL, key );
	}

	/// <summary>
	/// Only changes the buffer; the key stays on disk until Save or SaveEx writes this file.
	/// </summary>
	private static void _deleteKey( PrefsFileName pfName, string key )
	{
		string fileName = _getPrefsFileName( pfName );
		_initLoad(fileName);
		if(m_saveDataBuffer.ContainsKey(fileName)
		   && m_saveDataBuffer[fileName].ContainsKey(key))
		{
			m_saveDataBuffer[fileName].Remove(key);
		}
	}

	public static void DeleteJson( JsonId jid )
	{
		string fileName = _getPrefsJsonFileName( jid );
		_DeleteFile( fileName, ROOT_DIR_NAME );
	}

	/// <summary>
	/// Removes every JsonId file by iterating the enum; the three key/value files and the in-memory
	/// buffer are left as they are.
	/// </summary>
	public static void DeleteAllForUserChange()
	{
		var enumValues = System.Enum.GetValues(typeof(JsonId));
		foreach(JsonId jsonId in enumValues)
		{
			DeleteJson( jsonId );
		}
	}

	// ---------------------------------------------------------------------

	private static void _initLoad( string fileName )
	{
		// Loads each file at most once per run; after that, the buffered dictionary is the working
		// copy that later sets, deletes and saves act on.
		if( !m_saveDataBuffer.ContainsKey( fileName ) )
		{
			Dictionary<string, object> dic = _readList( fileName, ROOT_DIR_NAME );
			if( dic == null )
			{
				dic = new Dictionary<string, object>();
			}
			
			m_saveDataBuffer.Add( fileName, dic );
		}
	}

	// メモリ上に保持しておくデータ (key=fileName value=saveData)
	private static Dictionary<string,Dictionary<string, object>> m_saveDataBuffer
		= new Dictionary<string,Dictionary<string, object>>();

	// 追加
	private static void _addSaveData( ref Dictionary<string,object> targetDic, string dictKeyName, object data)
	{
		// Adds or overwrites, so setting the same key twice keeps only the last value.
		if(targetDic == null)
		{
			targetDic = new Dictionary<string, object>();
		}

		if(!targetDic.ContainsKey(dictKeyName))
		{
			targetDic.Add(dictKeyName, data);
		}
		else
		{
			targetDic[dictKeyName] = data;
		}
	}

	private static void _writeSaveData( ref Dictionary<string,object> targetDic , string fileName ,string dirName)
	{
		if( targetDic != null )
		{
			// bePrimitive flattens structs, enums and arrays first so the serializer only sees
			// dictionaries, lists and plain values.
			string value = Json.Serialize(bePrimitive(targetDic));
			_Save( dirName, value, fileName, false );
		}
	}

	private static void _writeJsonData( string jsonStr , string fileName ,string dirName)
	{
		_Save( dirName, jsonStr, fileName, true );
	}

	/// <summary>
	/// Parses the whole file on every lookup and returns null both for a missing file and for a
	/// missing key.
	/// </summary>
	public static object _readSaveData(string loadKeyName,string fileName,string dirName)
	{
		Dictionary<string,object> dict = _readList( fileName , dirName );

		if( dict == null )
			return null;
		
		if (dict.ContainsKey(loadKeyName))
		{
			return dict[loadKeyName];
		}
		
		return null;
	}

	/// <summary>
	/// Used both for direct reads and to seed the buffer; an absent or empty file gives null, which
	/// _initLoad replaces with an empty dictionary.
	/// </summary>
	private static Dictionary<string,object> _readList(string fileName, string dirName)
	{
		string jsonText = _Load( dirName, fileName, false );
		
		if( string.IsNullOrEmpty(jsonText) )
			return null;
		
		JSONObject obj = new JSONObject (jsonText);
		
		if(obj != null)
		{
			Dictionary<string, object> dict = jsonToDict(obj);
			return dict;
		}
		return null;
	}

	private static string _readJsonData( string fileName, string dirName )
	{
		string jsonText = _Load( dirName, fileName, true );

		return jsonText;
	}

	/// <summary>
	/// Builds a new top-level dictionary for serialization and leaves the buffered one unchanged;
	/// nested dictionaries and lists inside plain values are passed through as they are.
	/// </summary>
	private static Dictionary<string,object> bePrimitive(Dictionary<string,object> data)
	{
		if(data == null)
			return null;
		
		Dictionary<string,object> genDic = new Dictionary<string, object>();
		
		foreach( string str in data.Keys)
		{
			// A struct becomes a field dictionary carrying an "object_type" entry, which
			// jsonToDict later uses to recreate the instance.
			if(data[str].GetType().IsStruct())
			{
				genDic.Add(str, structToDictionary(data[str], data[str].GetType()));
			}
			else if(data[str] is Enum)
			{
				// Enums are stored as their integer value, so they come back as plain ints and not
				// as enum values.
				genDic.Add(str, (int)data[str]);
			}
			else if(data[str].GetType().IsArray)
			{
				genDic.Add(str, structArrayToDictObj(data[str]));
			}
			else
			{
				genDic.Add(str, data[str]);
			}
		}
		return genDic;
	}

	#region//////////////////////////////////// SAVE / DELETE / LOAD ////////////////////////////////////////////

	//指定したディレクトリに指定したファイル名でデータ保存
	private static bool _Save( string saveDirName , string saveString , string saveFileName , bool isCrypt = false){
		
		byte[] encryptByte;

		// Only JsonId documents pass isCrypt=true; key/value files are stored as plain UTF-8 text.
		if( isCrypt )
		{
			// The AES object is created once, on the first save or load that needs it, and then
			// shared by _Save and _Load.
			if(AesCryptoObj == null)
			{
				AesCryptoObj = new CpAesCrypto(NpLocalDbController.createKey(), NpAddrController.AES_IV, 1000, 128);
			}

			encryptByte = AesCryptoObj.EncryptText( saveString );
		}
		else
		{
			encryptByte = Encoding.UTF8.GetBytes( saveString );
		}

		//保存形式 binary(byte[])
		string rootDirPath = RootPath + "/" + saveDirName;
		
		// Creates RootPath/epzone on first write, since File.WriteAllBytes does not create
		// directories.
		if (!Directory.Exists(rootDirPath)) {
			Directory.CreateDirectory(rootDirPath);	
		}
		
		bool isSuccess = false;
		
		// Any write exception is swallowed and reported only through the return value, which both
		// callers in this class discard.
		try {	
			File.WriteAllBytes(rootDirPath + "/" + saveFileName, encryptByte);
			isSuccess = true;
		}catch {
			isSuccess = false;
		}
		
		return isSuccess;
	}
	
	//ロード
	private static string _Load( string loadDirName , string loadFileName, bool isCrypt = false){

		// Created here as well so that a load can decrypt even when nothing has been saved yet in
		// this run.
		if( isCrypt && AesCryptoObj == null)
		{
			AesCryptoObj = new CpAesCrypto(NpLocalDbController.createKey(), NpAddrController.AES_IV, 1000, 128);
		}

		//ロードするディレクトリ指定
		string rootDirPath = RootPath + "/" + loadDirName;

		byte[] loadByte = new byte[0];
		
		//指定したディレクトリが存在しロードするファイルが存在するか
		if ( Directory.Exists(rootDirPath) && File.Exists(rootDirPath + "/" + loadFileName) ) 
		{
			//ファイルの読み込み
			try
			{	
				loadByte = File.ReadAllBytes(rootDirPath + "/" + loadFileName);
			}
			catch
			{				
				return string.Empty;
			}
		}
		else 
		{
			return string.Empty;
		}

		// A zero-length file is treated the same as a missing one and gives string.Empty.
		if( loadByte != null && loadByte.Length > 0 )
		{
			if( isCrypt )
			{
				//復号化
				string savedData;
				bool isException = false;

				try
				{
					// A file that fails to decrypt is logged, deleted just below, and read as
					// string.Empty, so the next load sees no file at all.
					savedData = AesCryptoObj.DecryptText( loadByte );
				}
				catch(System.Exception ex)
				{
					Debug.LogError( "ElestPrefs _Load[" + loadFileName + "] crypt: " + ex.GetType().FullName + ":" + ex.Message );
					savedData = string.Empty;
					isException = true;
				}
				
				// 復号化に失敗したファイルは削除する
				if(isException)
				{
					_DeleteFile( loadFileName, loadDirName );
				}

				//復号化出来なかったら空文字を返す
				return savedData;
			}
			else
			{
				return Encoding.UTF8.GetString(loadByte);
			}
		}
		else
		{
			return string.Empty;
		}
	}

	// 削除
	private static void _DeleteFile( string fileName, string dirName )
	{
		//ロードするディレクトリ指定
		string rootDirPath = RootPath + "/" + dirName;
		
		//指定したディレクトリが存在しファイルが存在するか
		if ( Directory.Exists(rootDirPath) && File.Exists(rootDirPath + "/" + fileName) )
		{	
			//ファイルの削除
			try 
			{
				File.Delete(rootDirPath + "/" + fileName);
			}
			catch(Exception ex)
			{
				Debug.LogError( "ElestPrefs _DeleteFile[" + fileName + "]:" + ex.GetType().FullName + ":" + ex.Message );
			}
		}
	}
	#endregion

	#region //////////////////////////////////// JSON変換　////////////////////////////////////////////

	/// <summary>
	/// Handles any IEnumerable, recursing into nested arrays and converting struct elements, so an
	/// int[] or string[] becomes a list of the same values.
	/// </summary>
	private static List<object> structArrayToDictObj(object data)
	{
		List<object> datas = new List<object>();
		System.Collections.IEnumerable list = data as System.Collections.IEnumerable;
		if( list != null )//intとか文字列の配列もあるから
		{
			foreach(var d in list)
			{
				if(d.GetType().IsStruct())
				{
					datas.Add(structToDictionary(d, d.GetType()));
				}
				else if(d.GetType().IsArray)
				{
					datas.Add(structArrayToDictObj(d));
				}
				else
				{
					datas.Add(d);
				}
			}
		}
		return datas;
	}

	// Dictionary型に変換して返す クラス名も保持するためにオブジェクトを保持する
	private static Dictionary<string,object> structToDictionary(object data, Type t)
	{
		// Only public instance fields are copied, because GetMembers with no flags lists public
		// members only and the loop keeps fields alone; properties are skipped.
		Dictionary<string, object> dataBlock = new Dictionary<string,object>();

		MemberInfo[] member = t.GetMembers();
		for(int i = 0;i < member.Length; i++)
		{
			if(member[i].MemberType == MemberTypes.Field)
			{
				FieldInfo field = t.GetField(member[i].Name);
				object memberObj = field.GetValue(data);
				dataBlock.Add(member[i].Name,memberObj);
			}
		}
		// The key "object_type" is reserved: jsonToDict and jsonToArrayObj check it to decide
		// whether an object is rebuilt as a typed instance.
		dataBlock.Add("object_type", t);
		return dataBlock;
	}
	
	//jsonからdict型に変換して返す 構造を保持していない！ただ引数として提供したJSONの復元できる表現の型として返すもの
	private static Dictionary<string,object> jsonToDict(JSONObject obj)
	{
		//jsonがnullならreturn
		if(obj == null) 
		{
			Debug.Log("json object is null!");
			return null;
		}
		
		//jsonにキーがなければreturn
		if ( obj.keys == null) 
		{
			Debug.Log("json object has no keys!");
			return null;
		}
		
		// Rebuilds the values with the types this class writes: numbers as int, strings, bools,
		// typed structs, string dictionaries and arrays; JSON nulls and other kinds are left out
		// of the result.
		Dictionary<string,object> dict = new Dictionary<string,object>();
		for(int i = 0 ; i < obj.keys.Count ; i++){

			// A repeated key is logged and its first value is kept.
			if(dict.ContainsKey(obj.keys[i]))
			{
				Debug.LogError("ElestPrefs jsonToDict dupkey=" + obj.keys[i]);
			}
			//json要素にNumber型があればObjectに変換
			else if ( obj[ obj.keys[i] ].type == JSONObject.Type.NUMBER ) 
			{	
				// Numbers are read with GetInt, so they come back as int even if a float was
				// saved.
				dict.Add(obj.keys[i], obj.GetInt(obj.keys[i], 0));
				
			}
			
			else if ( obj[ obj.keys[i] ].type == JSONObject.Type.STRING )
			{	
				dict.Add(obj.keys[i], obj.GetString(obj.keys[i], string.Empty));
				
			}
			
			else if ( obj[ obj.keys[i] ].type == JSONObject.Type.BOOL )
			{	
				// Reads the bool as text and parses it, so "true" and "false" become the matching
				// bool.
				dict.Add(obj.keys[i], bool.Parse(obj.GetString(obj.keys[i], string.Empty)));
				
			}
			
			else if ( obj[ obj.keys[i] ].type == JSONObject.Type.OBJECT ) 
			{
				JSONObject subObj = obj.GetJSONObject(obj.keys[i]);
				// Without an "object_type" tag, the object is read as a dictionary whose values
				// are all strings.
				string objType = subObj.GetString("object_type", string.Empty);
				if(string.IsNullOrEmpty(objType)) {
					dict.Add(obj.keys[i], toDict(subObj));
				}
				else
				{
					// The tag must resolve through Type.GetType to a type that Activator can
					// create with no arguments; GetStructObj then fills in its public fields.
					Type type = Type.GetType(objType);
					object instance = Activator.CreateInstance(type);
					GetStructObj(ref instance, type, subObj);
					dict.Add(obj.keys[i], instance);
				}

			}
			
			// 配列は配列に入れて返す
			else if ( obj[ obj.keys[i] ].type == JSONObject.Type.ARRAY )
			{	
				// Arrays come back as object[], or as null when they are empty.
				dict.Add( obj.keys[i] , jsonToArrayObj( obj[obj.keys[i]] ) );
			}
		}
		
		return dict;
	}
	
	// 指定したキーでパース, dictに放り込む
	private static object toDict( JSONObject json )
	{
		// Keys are kept but every value is read as a string, so nested numbers or objects are not
		// rebuilt to their own types.
		Dictionary<object,object> dict = new Dictionary<object,object>();
		
		if(json.keys == null)
		{
			return dict;
		}

		for(int i = 0 ; i < json.keys.Count ; i++){
			dict.Add( json.keys[i], json.GetString( json.keys[i],string.Empty ));
		}
		
		return dict;	
	}
	
	private static object jsonToArrayObj( JSONObject json )
	{
		if( json == null )
			return null;
		
		if( json.type == JSONObject.Type.ARRAY )
		{
			// An empty array gives null, not a zero-length array.
			if( json.Count <= 0 )
				return null;
			
			object[] arrayObj = new object[json.Count];
			
			for( int i = 0; i < json.Count; ++i )
			{
				arrayObj[i] = jsonToArrayObj( json[i] );
			}
			
			return arrayObj;
		} 
		else if ( json.type == JSONObject.Type.OBJECT )
		{
			string objType = json.GetString("object_type", string.Empty);
			object obj = null;
			
			if (string.IsNullOrEmpty(objType)) {
				Debug.Log("load type is empty");
				obj = toDict(json);
			}
			else
			{
				Type type = System.Type.GetType(objType);
				obj = Activator.CreateInstance(type);
				GetStructObj(ref obj, type, json);
			}
			return obj;
		}
		else if( json.type == JSONObject.Type.NUMBER )
		{
			int intValue;
			// Tries int first, then float, then falls back to the raw text; "3" gives 3 and "1.5"
			// gives 1.5f.
			if ( int.TryParse(json.ToString(),out intValue))
			{
				return intValue;
			}	
			else
			{
				float floatValue;
				if(float.TryParse(json.ToString(),out floatValue)){
					return floatValue;
				}
				return json.ToString();
			}
		}
		else if( json.type == JSONObject.Type.STRING )
		{
			string strValue = json.ToString();
			return strValue;
		}
		else if( json.type == JSONObject.Type.BOOL )
		{
			bool boolValue;
			if(bool.TryParse(json.ToString(),out boolValue))
			{
				return boolValue;
			}
		}
		
		// Reached for JSON null, for unrecognized types, and for a bool whose text does not parse.
		return null;
	}

	private static void GetStructObj(ref object obj,Type t, JSONObject json)
	{
		// Fills the public fields of obj from matching JSON keys; obj is boxed, so for a struct
		// the changes are made to the box the caller holds.
		MemberInfo[] member = t.GetMembers();
		for(int i = 0;i < member.Length; i++)
		{
			if(member[i].MemberType == MemberTypes.Field)
			{
				FieldInfo field = t.GetField(member[i].Name);
				
				// A field whose JSON value is null keeps the default value that
				// Activator.CreateInstance gave it.
				if(json[member[i].Name].ToString() == "null"){	//jsonでnullが入っていたものはstructのデフォルト値を入れる
					continue;
				}
				
				// Only int, float, bool, string and arrays of those four are restored; fields of
				// any other type keep their defaults.
				if(field.FieldType == typeof(int))
				{
					field.SetValue(obj, json.GetInt(member[i].Name, 0));
				}
				else if(field.FieldType == typeof(float))
				{
					field.SetValue(obj, json.GetFloat(member[i].Name,0));
				}
				else if(field.FieldType == typeof(bool))
				{
					field.SetValue(obj, bool.Parse(json.GetString(member[i].Name,string.Empty)));
				}
				else if(field.FieldType == typeof(string))
				{
					field.SetValue(obj, json.GetString(member[i].Name,string.Empty));
				}
				else if (field.FieldType.IsArray)
				{
					Type elementType = field.FieldType.GetElementType();
					if (elementType == typeof(int)){
						
						// An empty array, or one whose first element is null, is restored as a
						// zero-length array.
						if(json[member[i].Name].Count == 0 || json[member[i].Name][0].ToString() == "null"){
							field.SetValue(obj, new int[0]);
						}else
						{
							field.SetValue(obj, json.GetIntArray(member[i].Name));
						}
						
					}else if(elementType == typeof(float)){
						if(json[member[i].Name].Count == 0 || json[member[i].Name][0].ToString() == "null"){
							field.SetValue(obj, new float[0]);
						}else
						{
							float[] floats = new float[json[member[i].Name].Count];
							for(int idx = 0; idx < json[member[i].Name].Count; ++idx)
							{
								// Each element is parsed from its text form, for example "2.5" to
								// 2.5f.
								floats[idx] = float.Parse(json[member[i].Name][idx].ToString());
							}
							
							field.SetValue(obj, floats);
						}
						
					}else if(elementType == typeof(bool)){
						if(json[member[i].Name].Count == 0 || json[member[i].Name][0].ToString() == "null"){
							field.SetValue(obj, new bool[0]);
						}else{
							bool[] bools = new bool[json[member[i].Name].Count];
							for(int idx = 0; idx < json[member[i].Name].Count; ++idx)
							{
								bools[idx] = bool.Parse(json[member[i].Name][idx].ToString());
							}
							
							field.SetValue(obj, bools);
						}
					}else if(elementType == typeof(string))
					{
						// String arrays take no empty or null check; the result comes from
						// GetStringArray as it is.
						field.SetValue(obj, json.GetStringArray( member[i].Name ) );
					}
				}
			}
		}
	}

	#endregion

	#region //////////////////////////////////// ユーティリティ　////////////////////////////////////////////

	/// <summary>
	/// Extension method used by bePrimitive and structArrayToDictObj. It is true for user-defined
	/// value types such as a struct with fields, and false for int, bool, enums and decimal, which
	/// are stored as plain values instead.
	/// </summary>
	public static bool IsStruct(this Type type)
	{
		return type.IsValueType && !type.IsPrimitive && !type.IsEnum && type != typeof(decimal);
	}

	#endregion

	// Crypt Client
	private static CpAesCrypto AesCryptoObj = null;
}
