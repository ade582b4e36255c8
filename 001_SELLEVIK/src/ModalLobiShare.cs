/*
 * Opens the Lobi video post view with a title and a JSON-style metadata string, both built from
 * the last game stored on GameManager: mode, stage, result, no-continue, unhurt and deck.
 * OnLobiShare subscribes VideoViewCallback to the post view's dismissal. The callback unsubscribes
 * itself, and if the returned JSON reports a post attempt, it sends the share to the server with
 * play type and stage, then hides the window. All visible text comes from localized keys with
 * fallback strings.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

public class ModalLobiShare : UIWindow {

	public void OnLobiShare()
	{
		RecWrapper.Instance.PresentLobiPost(
			CreateTitle() , 
			string.Empty , 
			0 ,
			string.Empty ,
			CreateMetaData() );

		// Subscribed after the view is presented. The handler removes itself on the first
		// dismissal, so each OnLobiShare call is paired with one callback.
		RecWrapper.Instance.DismissingPostVideoViewCallbackEvent += VideoViewCallback;
	}

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
	}

	// DismissingPostVideoView時呼び出しデリゲート
	private void VideoViewCallback( string _message )
	{
		// Unsubscribing first means a later OnLobiShare does not deliver this callback twice.
		RecWrapper.Instance.DismissingPostVideoViewCallbackEvent -= VideoViewCallback;

		var obj = new JSONObject( _message );

		if( obj != null )
		{
			// try_post defaults to 0 when missing, so nothing is sent and the window stays open
			// unless the post view reports a positive value.
			int tryPost = obj.GetInt( "try_post" , 0 );
			if( tryPost > 0 )
			{
				APIAccessParameter param = new APIAccessParameter();
				param.m_nWorldDungeonIdForStart = GameManager.instance.lobiStageId;
				// GAMEMODEを判別してPLAYTYPEを設定
				if (GameManager.instance.lobiGameMode == GameManager.GAME_MODE.GAME_MODE_PVP){
					param.m_nPlayType = 9;
					param.m_nWorldDungeonIdForStart = 0;
				} else if (GameManager.instance.lobiGameMode == GameManager.GAME_MODE.GAME_MODE_MULTI) {
                    param.m_nPlayType = 1;
				} else {
					param.m_nPlayType = 0;
				}

				param.m_nLobiRecStatus = RecWrapper.Instance.RecStatus;
				param.m_oStrLobiMessage = _message;

				// The request names the empty success and error methods on this object as its
				// result handlers.
				APIAgent.Instance.Access( APIAccessId.ID.SOCIAL_LOBI_SET_SHARE , this , "success" , "error" , param , false );

				Hide();
			}
		}
	}

	/// <summary>
	/// Outside PvP, the localized pattern is filled with area name, stage name and a third word.
	/// That word is empty on a clear and the play-video word on game over, and on an ordeal stage
	/// played without continue it becomes the no-continue word in both cases. Missing master data
	/// leaves the names empty. PvP uses the arena title and the play-video word instead.
	/// </summary>
	private string CreateTitle()
	{
		string message = string.Empty;
		string title = string.Empty;

		if (GameManager.instance.lobiGameMode != GameManager.GAME_MODE.GAME_MODE_PVP){
			string worldAreaName = string.Empty;
			string stageName = string.Empty;
			string key = string.Empty;

			if (GameManager.instance.lobiGameResult == GameManager.GameResult.RESULT_CLEAR)
			{
				title = UIManager.LocalizeKey( "LOBI_PLAY_TITLE_CLEAR_NOCONTINUE" , "{0}・{1}を{2}クリアしました！" );
			}
			// ゲームオーバーの場合
			else
			{
				title = UIManager.LocalizeKey( "LOBI_PLAY_TITLE_NOTCLEAR" , "{0}・{1} {2}" );
				key = UIManager.LocalizeKey( "LOBI_PLAY_TITLE" , "プレイ動画" );
			}
			
			WorldStageMasterData _getWoldStageMasterData = masterDataManager.Instance.getWorldStageMasterData( GameManager.instance.lobiStageId );
			if (_getWoldStageMasterData != null)
			{
				stageName = _getWoldStageMasterData.Name;
			
				WorldAreaTable.WorldAreaData _worldAreaData = MasterDataAssets.GetWorldArea( _getWoldStageMasterData.WorldAreaID );
				if ( _worldAreaData != null )
				{
					worldAreaName = _worldAreaData.Name;
				}
				
				// ノーコンクリアの場合
				if ((_getWoldStageMasterData.Type == (int)WorldStageMasterData.STAGE_TYPE.ORDEAL) && GameManager.instance.lobiNoContinue)
				{
					key = UIManager.LocalizeKey( "LOBI_META_NOCONTINUE" , "ノーコン" );
				}
			}
			
			message = UIUtil.Format( title , new object[]{ worldAreaName , stageName , key } );
		} else {
			title = UIManager.LocalizeKey( "LOBI_PLAY_TITLE_PVP" , "{0}・{1}" );
			message = UIUtil.Format( title , new object[]{
				UIManager.LocalizeKey( "PVP_JOIN_TITLE" , "バトルアリーナ" ),
				UIManager.LocalizeKey( "LOBI_PLAY_TITLE" , "プレイ動画" ) } );
		}
		
		return message;
	}

	/// <summary>
	/// Builds the metadata as JSON text by hand. Each optional field ends with a trailing comma,
	/// and result is written last without one, which keeps the object well formed. For example, PvP
	/// with a class gives {"stage":"…","pvpclass":"…"}.
	/// </summary>
	private string CreateMetaData()
	{
		// 本文を作成
		StringBuilder sb = new StringBuilder();

		sb.Append( "{");

		if (GameManager.instance.lobiGameMode != GameManager.GAME_MODE.GAME_MODE_PVP){
			WorldStageMasterData _getWoldStageMasterData = masterDataManager.Instance.getWorldStageMasterData( GameManager.instance.lobiStageId );
			if ( _getWoldStageMasterData != null )
			{
				string stageName = string.Empty;

				// Non-event stages use area name followed directly by stage name. Single event
				// stages use the arena title. A missing area leaves the name empty.
				if( _getWoldStageMasterData.Type != (int)WorldStageMasterData.STAGE_TYPE.SINGLE_EVENT )
				{
					WorldAreaTable.WorldAreaData _worldAreaData = MasterDataAssets.GetWorldArea( _getWoldStageMasterData.WorldAreaID );
					if ( _worldAreaData != null )
					{
						stageName = _worldAreaData.Name + _getWoldStageMasterData.Name;
					}
				}
				else
				{
					// 戦闘エリア名
					stageName = UIManager.LocalizeKey( "PVP_JOIN_TITLE" , "バトルアリーナ" );
				}
				
				// Full-width spaces become underscores, and half-width spaces are removed when the
				// name is appended.
				stageName = stageName.Replace( "　" , "_" );
				
				sb.Append( "\"stage\":" );
				sb.Append( "\"" );
				sb.Append( stageName.Replace( " " , string.Empty ) );
				sb.Append( "\"" );
				sb.Append( "," );
				
				// Challenge stages add a party array of monster names looked up from the deck ids.
				// Ids without master data are skipped, and _idx places commas only between names
				// actually written.
				if (_getWoldStageMasterData.Type == (int)WorldStageMasterData.STAGE_TYPE.CHALLENGE) {
					sb.Append("\"party\":");
					sb.Append("[");
					int _idx = 0;
					foreach (int _userMonsterId in GameManager.instance.lobiDeckMonsterId) {
						monsterMasterData _monsterMasterData = masterDataManager.Instance.getMonsterMasterData( _userMonsterId );
						if ( _monsterMasterData == null ) continue;
						if ( _idx > 0 ) sb.Append( "," );
						sb.Append( "\"" );
						sb.Append( _monsterMasterData.MonsterName );
						sb.Append( "\"" );
						_idx++;
					}
					sb.Append("]");
					sb.Append(",");
				}
				
				// The key suffix is the difficulty padded to two digits, so difficulty 3 reads
				// LOBI_META_DIFF_03.
				if (_getWoldStageMasterData.difficulty > 0 && _getWoldStageMasterData.Type == (int)WorldStageMasterData.STAGE_TYPE.ORDEAL)
				{
					sb.Append("\"difficulty\":");
					sb.Append("\"");
					sb.Append( UIManager.LocalizeKey( "LOBI_META_DIFF_" + _getWoldStageMasterData.difficulty.ToString( "D2" ) , null ) );
					sb.Append("\"");
					sb.Append(",");
				}
			}
			
			// Result, unhurt and the tower flag are written even when the stage master data is
			// missing.
			string _result = string.Empty;
			// クリアの場合
			if (GameManager.instance.lobiGameResult == GameManager.GameResult.RESULT_CLEAR)
			{
				// ノーコンティニューの場合
				if (GameManager.instance.lobiNoContinue)
				{
					_result = UIManager.LocalizeKey( "LOBI_META_NOCONTINUE" , "ノーコン" );
				}
				else
				{
					_result = UIManager.LocalizeKey( "LOBI_META_WIN" , "クリア" );
				}
				
				// 全員生還の場合
				if (GameManager.instance.lobiUnhurt)
				{
					sb.Append("\"unhurt\":");
					sb.Append("\"");
					sb.Append( UIManager.LocalizeKey( "LOBI_META_ALLALIVE" , "全員生還" ) );
					sb.Append("\"");
					sb.Append(",");
				}
				
				// 試練の塔
				if (_getWoldStageMasterData != null && _getWoldStageMasterData.Type == (int)WorldStageMasterData.STAGE_TYPE.SOUL_TOWER_STAGE) {
					// On a tower stage, allOneKill is added only when the score data reports that
					// every kill took one turn.
					if( masterDataManager.Instance.worldQuestData.soloTowerScoreData.IsAllOneTurnKill())
					{
						// オール1キル
						sb.Append("\"allOneKill\":");
						sb.Append("\"");
						sb.Append( UIManager.LocalizeKey( "LOBI_META_ALL_ONE_TURN_KILL" , "オール1キル" ) );
						sb.Append("\"");
						sb.Append(",");
					}
				}
			}
			else
			{
				_result = UIManager.LocalizeKey( "LOBI_META_LOSE" , "ゲームオーバー" );
			}
			
			// Result is always the last field outside PvP, so it takes no trailing comma.
			sb.Append("\"result\":");
			sb.Append("\"");
			sb.Append( _result );
			sb.Append("\"");
		} else {
			sb.Append("\"stage\":");
			sb.Append("\"");
			sb.Append( UIManager.LocalizeKey( "PVP_JOIN_TITLE" , "バトルアリーナ" ) );
			sb.Append("\"");
			PvPUserClassInfo _classInfo = PvPSystem.Instance.PvPPlayerData.ClassInfo;
			if( _classInfo != null ) {
				// The class name is the enum member name of the stored class value, placed into
				// the localized postfix pattern.
				string _classString = ((PvPUserData.PvPClass)_classInfo.PvpClass).ToString();
				sb.Append(",");
				sb.Append("\"pvpclass\":");
				sb.Append("\"");
				sb.Append( UIUtil.Format( UIManager.LocalizeKey( "PVP_USER_CLASS_POSTFIX" , null ) , new object[]{_classString} ) );
				sb.Append("\"");
			}
		}
		
		sb.Append("}");
		return sb.ToString();
	}

	//CALLED BY APIAGENT
	private void success() {
		
	}

	/// <summary>
	/// Failure callback for the share request. It does nothing, like success above.
	/// </summary>
	private void error() {
		
	}


}
