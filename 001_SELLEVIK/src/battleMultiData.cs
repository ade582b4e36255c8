/*
 * Holds the shared state of one multiplayer battle: flags for host, guest payment, offline play
 * and disconnection, the user ids involved, a random seed, first-turn data, the member list, and a
 * history of piece-selection steps. The class has no behaviour beyond its constructor, which
 * resets the fields to zero, false or empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class battleMultiData
{
	public enum MULTI_ACTION_STATE
	{
		MULTI_ACTION_STATE_PIECE_SELECT = 0,	// ピース移動
		MULTI_ACTION_STATE_PIECE_CANCEL,	// ピース戻り
		MULTI_ACTION_STATE_PIECE_DROP,		// ピースドロップ
		MULTI_ACTION_STATE_ENEMY_TARGET,	// 敵ターゲット
		MULTI_ACTION_STATE_END				// 終了
	};
	
	public struct MULTI_MEMBER_INFO
	{
		public	int			id;				// ユーザーID
		public	bool		connect;		// 接続
		public	int			defaultTurn;	// ターン初期値
	}
	/// <summary>
	/// One recorded input step: state gives the kind of action, pieceX and pieceY the board cell,
	/// and the two floats the touch position.
	/// </summary>
	public struct MULTI_SELECT_HISTORY
	{
		public	MULTI_ACTION_STATE	state;			// データステート
		public	int					pieceX;			// ピース選択座標X
		public	int					pieceY;			// ピース選択座標Y
		public	float				piecePositionX;	// ピースタッチ座標X
		public	float				piecePositionY;	// ピースタッチ座標Y
	}

	public	bool						multiHost;				// ホストモード
	public	bool						multiGuestCostPayment;	// ゲスト支払い
	public	bool						multiOffLineMode;		// オフラインモード
	public	bool						disconnect;				// 切断状況
	public	int							multiUserId;			// 自分ユーザーID
	/// <summary>
	/// Unlike the other ids, this one is not assigned in the constructor, so it keeps the int
	/// default of 0.
	/// </summary>
	public	int							multiHostUserId;		// ホストユーザーID
	public	int							multiRandSeed;			// ランダムシード値
	public	int							multiTurnUserId;		// 先攻ユーザーID
	public	int							multiTurnOrder;			// 先攻・後攻選択
	public	int							multiSelectHistoryStep;	// ヒストリーステップ
	public	float						selectPiecePositionX;	// ピースタッチ座標X
	public	float						selectPiecePositionY;	// ピースタッチ座標Y
	public	List<MULTI_MEMBER_INFO>		multiMemberInfoList = new List<MULTI_MEMBER_INFO>();		// メンバーリスト
	public	List<MULTI_SELECT_HISTORY>	multiSelectHistoryList = new List<MULTI_SELECT_HISTORY>();	// ヒストリーリスト
	public UnityEngine.Vector2 piecePosition;		// ピース位置


		/// <summary>
		/// コンストラクタ
		/// </summary>
		public
	battleMultiData()
	{
		multiHost				= false;
		multiGuestCostPayment	= false;
		multiOffLineMode		= false;
		disconnect				= false;
		multiUserId				= 0;
		multiRandSeed			= 0;
		multiTurnUserId			= 0;
		multiTurnOrder			= 0;
		multiSelectHistoryStep	= 0;
		selectPiecePositionX	= 0.0f;		
		selectPiecePositionY	= 0.0f;		
		// Field initializers run before the constructor body, so both lists are already empty here
		// and Clear removes nothing.
		multiMemberInfoList.Clear();
		multiSelectHistoryList.Clear();
		// A default-constructed Vector2 is (0, 0).
		piecePosition			= new UnityEngine.Vector2();
	}
}
