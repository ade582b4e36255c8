using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One piece of the battle's puzzle board: its type (a colour, a core or a rock), its state (on
/// the board, moving, gone), its piece condition and core values, and the objects that show it.
/// battleMain builds the objects (initPuzzle), places the piece with setPuzzle/setPuzzleDrop and
/// steps it each frame with manager().
/// </summary>
public class gb2Puzzle
{
	public enum _PZL_TYPE
	{
		_PZL_TYPE_RED = 0,						// 火
		_PZL_TYPE_BLUE,							// 水
		_PZL_TYPE_GREEN,						// 風
		_PZL_TYPE_YELLOW,						// 光
		_PZL_TYPE_PURPLE,						// 闇
		_PZL_TYPE_DROP_MAX,						// 敵コア（攻撃）
		_PZL_TYPE_ENEMY_CORE_BARRIER,			// 敵コア（バリア）
		_PZL_TYPE_ENEMY_CORE_HEAL,				// 敵コア（回復）
		_PZL_TYPE_ENEMY_CORE_SILENCE,			// 敵コア（封印）
		_PZL_TYPE_ENEMY_CORE_COLOR_SEALED,		// 敵コア（色封印）
		_PZL_TYPE_ENEMY_CORE_COLOR_CHANGE,		// 敵コア（色変化）
		_PZL_TYPE_ENEMY_CORE_ROCK,				// 敵コア（岩）
		_PZL_TYPE_PLAYER_CORE_ATTACK,			// プレイヤーコア（攻撃）
		_PZL_TYPE_PLAYER_CORE_BARRIER,			// プレイヤーコア（バリア）
		_PZL_TYPE_PLAYER_CORE_HEAL,				// プレイヤーコア（回復）
		_PZL_TYPE_PLAYER_CORE_COLOR_SEALED,		// プレイヤーコア（色封印）
		_PZL_TYPE_SP_BROKEN,					// 岩
		_PZL_TYPE_NONE,
		PZL_TYPE_FREE,							// 指定なし
	};

	public enum _PZL_STATE
	{
		_PZL_STATE_NONE = 0,	// 盤面にない
		_PZL_STATE_LIVE,		// 盤面で止まっている
		_PZL_STATE_MOVE,		// 移動中
	};

	public enum _PIECE_CONDITION
	{
		_PIECE_CONDITION_NORMAL = 0,
		_PIECE_CONDITION_POISON,			// 毒
		_PIECE_CONDITION_BRAINWASHING,		// 混乱
		_PIECE_CONDITION_PARALYSIS,			// 麻痺
		_PIECE_CONDITION_FREEZE,			// 凍結
		_PIECE_CONDITION_WHIRLWIND,			// 旋風
	};

	public enum _CONDITION_TYPE
	{
		CONDITION_TYPE_NONE = 0,
	};

	private const int CORE_LEVEL_MAX = 5;			// コアレベルアイコンの数
	private const int APPEAR_DELAY_FRAME = 2;		// 出現の1つごとの遅れ
	private const int APPEAR_DROP_FRAME = 8;		// 出現の落下フレーム
	private const float APPEAR_DROP_HEIGHT = 120f;	// 出現の落下距離
	private const int CLEAR_MOVE_FRAME = 20;		// クリア時の退場フレーム
	private const float CLEAR_MOVE_HEIGHT = -400f;	// クリア時の退場距離
	private const float DRAG_SCALE = 1.2f;			// ドラッグ中の拡大率
	private const float TARGET_SCALE = 0.8f;		// 入れ替え先の縮小率
	private const int DRAG_DEPTH = 100;				// ドラッグ中の描画順の加算

	// オブジェクト
	public GameObject puzzleObj;
	public GameObject animeObj;
	public PieceAnimationManager animationManager;
	public GameObject obj;
	public UISprite sprite;
	public GameObject pieceCoverObj;
	public UISprite pieceCoverSprite;
	public GameObject shadowObj;
	public GameObject silenceObj;
	public GameObject hpGaugeObj;
	public GameObject hpGaugeBarObj;
	public GameObject changeColorBaseObj;
	public UISprite changeColorBaseSprite;
	public GameObject changeColorObj;
	public UISprite changeColorSprite;
	public GameObject sealedColorObj;
	public UISprite sealedColorSprite;
	public GameObject coreLvParentObj;
	public GameObject[] coreLvObj = new GameObject[CORE_LEVEL_MAX];
	public GameObject coreLvAuraObj;
	public GameObject pieceMagicSquareObj;
	public GameObject skillMatchEffectObj;
	public GameObject conditionEffectObj;
	public float conditionBasePositionY;

	// 状態
	public _PZL_TYPE type = _PZL_TYPE._PZL_TYPE_NONE;
	public _PZL_STATE state = _PZL_STATE._PZL_STATE_NONE;
	public _PIECE_CONDITION conditionType = _PIECE_CONDITION._PIECE_CONDITION_NORMAL;
	public int conditionTurn;
	public int conditionPoint;
	public int m_freezeUserId;
	public int m_freezeAttribute;
	public bool stateDarkness;

	// コア
	public int coreEnemyId = -1;
	public int coreLife;
	public int coreLifeMax;
	public int corePoint;
	public int coreAttribute;
	public _PZL_TYPE coreSealedAttributeType = _PZL_TYPE._PZL_TYPE_NONE;
	public int coreChangeAttributeBaseType;
	public int coreChangeAttributeType;
	public bool coreFirstFlag;
	public bool corePlayerFlag;

	// 移動
	private Vector3 m_basePosition = Vector3.zero;		// 盤面上の位置（ローカル）
	private float m_baseScale = 1.0f;
	private Vector3 m_moveFrom = Vector3.zero;
	private Vector3 m_moveTo = Vector3.zero;
	private float m_moveFromScale = 1.0f;
	private float m_moveToScale = 1.0f;
	private int m_moveFrame;
	private int m_moveCount;
	private int m_waitFrame;
	private bool m_landFlag;
	private bool m_dragFlag;
	private bool m_clearMove;
	private int m_depth;
	private float m_coverAlphaSpeed;

	public gb2Puzzle()
	{
	}

	/*==============================================================================*/
	/*  position                                                                    */
	/*==============================================================================*/
	public Vector3 getWorldPos()
	{
		return puzzleObj != null ? puzzleObj.transform.position : Vector3.zero;
	}

	public Vector3 getLocalPos()
	{
		return puzzleObj != null ? puzzleObj.transform.localPosition : m_basePosition;
	}

	/// <summary>
	/// Pieces lower on the board are drawn over the ones above (_y is the row, 0 at the top).
	/// </summary>
	public void setDepth(int _y)
	{
		m_depth = _y * 10;
		applyDepth(m_dragFlag ? DRAG_DEPTH : 0);
	}

	private void applyDepth(int _add)
	{
		if (sprite != null)
		{
			sprite.depth = 10 + m_depth + _add;
		}
		if (pieceCoverSprite != null)
		{
			pieceCoverSprite.depth = 11 + m_depth + _add;
		}
	}

	private void setLocal(Vector3 _pos, float _scale)
	{
		if (puzzleObj == null)
		{
			return;
		}
		puzzleObj.transform.localPosition = _pos;
		puzzleObj.transform.localScale = new Vector3(_scale, _scale, 1.0f);
	}

	/*==============================================================================*/
	/*  set on the board                                                            */
	/*==============================================================================*/
	/// <summary>
	/// Puts a new piece of the type at once on the cell at (_x, _y).
	/// </summary>
	public void setPuzzle(_PZL_TYPE _type, float _x, float _y, float _scale)
	{
		resetPiece(_type);
		m_basePosition = new Vector3(_x, _y, 0.0f);
		m_baseScale = _scale;
		setLocal(m_basePosition, m_baseScale);
		showPiece();
		state = _PZL_STATE._PZL_STATE_LIVE;
		if (animationManager != null)
		{
			animationManager.Idle();
		}
	}

	/// <summary>
	/// A new piece of the type falls into the cell at (_x, _y) from above; the _delay-th piece of
	/// a refill starts a little after the one before it.
	/// </summary>
	public void setPuzzleDrop(_PZL_TYPE _type, float _x, float _y, float _scale, int _delay)
	{
		resetPiece(_type);
		m_basePosition = new Vector3(_x, _y, 0.0f);
		m_baseScale = _scale;
		Vector3 from = new Vector3(_x, _y + APPEAR_DROP_HEIGHT, 0.0f);
		setLocal(from, _scale);
		showPiece();
		startMove(from, m_basePosition, _scale, _scale, APPEAR_DROP_FRAME, true);
		m_waitFrame = _delay * APPEAR_DELAY_FRAME;
		state = _PZL_STATE._PZL_STATE_MOVE;
		if (animationManager != null)
		{
			animationManager.Appear();
		}
	}

	/// <summary>
	/// The piece slides to the cell at (_x, _y) over _frame frames in the given state, and is on
	/// the board again when it arrives; _landFlag plays its landing when it stops there.
	/// </summary>
	public void setDropMove(float _x, float _y, float _scale, int _frame, _PZL_STATE _state, bool _landFlag)
	{
		Vector3 from = getLocalPos();
		float fromScale = puzzleObj != null ? puzzleObj.transform.localScale.x : m_baseScale;
		m_basePosition = new Vector3(_x, _y, 0.0f);
		m_baseScale = _scale;
		startMove(from, m_basePosition, fromScale, _scale, _frame, _landFlag);
		m_waitFrame = 0;
		state = _state;
	}

	/// <summary>
	/// Puts the piece back on its cell at (_x, _y) at its board scale (after a drag or a swap).
	/// </summary>
	public void clearPieceScale(float _x, float _y)
	{
		m_basePosition = new Vector3(_x, _y, 0.0f);
		m_moveFrame = 0;
		setLocal(m_basePosition, m_baseScale);
		if (state == _PZL_STATE._PZL_STATE_MOVE)
		{
			state = _PZL_STATE._PZL_STATE_LIVE;
		}
	}

	/// <summary>
	/// Sets the saved position after a battle is restored; the saved state is put on the board.
	/// </summary>
	public void updatePuzzleAutoSaveData(float _x, float _y, float _scale)
	{
		m_basePosition = new Vector3(_x, _y, 0.0f);
		m_baseScale = _scale;
		m_moveFrame = 0;
		m_dragFlag = false;
		m_clearMove = false;
		setLocal(m_basePosition, m_baseScale);
		showPiece();
		state = _PZL_STATE._PZL_STATE_LIVE;
	}

	private void resetPiece(_PZL_TYPE _type)
	{
		type = _type;
		conditionType = _PIECE_CONDITION._PIECE_CONDITION_NORMAL;
		conditionTurn = 0;
		conditionPoint = 0;
		m_freezeUserId = 0;
		m_freezeAttribute = 0;
		stateDarkness = false;
		clearCore();
		m_moveFrame = 0;
		m_waitFrame = 0;
		m_dragFlag = false;
		m_clearMove = false;
	}

	private void clearCore()
	{
		coreEnemyId = -1;
		coreLife = 0;
		coreLifeMax = 0;
		corePoint = 0;
		coreAttribute = 0;
		coreSealedAttributeType = _PZL_TYPE._PZL_TYPE_NONE;
		coreChangeAttributeBaseType = 0;
		coreChangeAttributeType = 0;
		coreFirstFlag = false;
		corePlayerFlag = false;
		setActive(hpGaugeObj, false);
		setActive(changeColorBaseObj, false);
		setActive(changeColorObj, false);
		setActive(sealedColorObj, false);
		setCoreLevelIconClear();
	}

	private void showPiece()
	{
		setActive(puzzleObj, true);
		setActive(obj, true);
		setActive(shadowObj, true);
		setActive(silenceObj, false);
		setActive(pieceCoverObj, false);
		changeDefaultSprite();
		applyDepth(0);
	}

	/*==============================================================================*/
	/*  drag                                                                        */
	/*==============================================================================*/
	/// <summary>
	/// The piece is picked up: shown larger and over the other pieces.
	/// </summary>
	public void dragPosition()
	{
		m_dragFlag = true;
		if (puzzleObj != null)
		{
			puzzleObj.transform.localScale = new Vector3(m_baseScale * DRAG_SCALE, m_baseScale * DRAG_SCALE, 1.0f);
		}
		applyDepth(DRAG_DEPTH);
	}

	/// <summary>
	/// The picked-up piece follows the finger (world position).
	/// </summary>
	public void dragMove(float _x, float _y)
	{
		if (puzzleObj == null)
		{
			return;
		}
		Vector3 pos = puzzleObj.transform.position;
		pos.x = _x;
		pos.y = _y;
		puzzleObj.transform.position = pos;
	}

	/// <summary>
	/// The piece is let go: back to its board size and depth (battleMain then puts it on a cell).
	/// </summary>
	public void dragRelease()
	{
		m_dragFlag = false;
		if (puzzleObj != null)
		{
			puzzleObj.transform.localScale = new Vector3(m_baseScale, m_baseScale, 1.0f);
		}
		applyDepth(0);
	}

	/// <summary>
	/// The piece is under the dragged one and would be swapped with it: shown smaller.
	/// </summary>
	public void setMoveTarget()
	{
		if (puzzleObj != null)
		{
			puzzleObj.transform.localScale = new Vector3(m_baseScale * TARGET_SCALE, m_baseScale * TARGET_SCALE, 1.0f);
		}
	}

	public void resetMoveTarget()
	{
		if (puzzleObj != null)
		{
			puzzleObj.transform.localScale = new Vector3(m_baseScale, m_baseScale, 1.0f);
		}
	}

	/*==============================================================================*/
	/*  delete, refresh                                                             */
	/*==============================================================================*/
	/// <summary>
	/// The piece leaves the board (_anime plays its disappearing); its values stay until it is
	/// placed again.
	/// </summary>
	public void setDelete(bool _anime)
	{
		state = _PZL_STATE._PZL_STATE_NONE;
		m_moveFrame = 0;
		m_dragFlag = false;
		setActive(hpGaugeObj, false);
		setActive(changeColorBaseObj, false);
		setActive(changeColorObj, false);
		setActive(sealedColorObj, false);
		setCoreLevelIconClear();
		if (_anime && animationManager != null)
		{
			animationManager.Disappear();
		}
		setActive(obj, false);
		setActive(shadowObj, false);
		setActive(silenceObj, false);
		setActive(pieceCoverObj, false);
		setActiveSkillMatchEffect(false);
		setActive(pieceMagicSquareObj, false);
	}

	/// <summary>
	/// The piece turns into another colour where it stands, its condition and core gone.
	/// </summary>
	public void setRefresh(_PZL_TYPE _type)
	{
		setRefreshNoEffect(_type);
		if (animationManager != null)
		{
			animationManager.Appear();
		}
	}

	public void setRefreshNoEffect(_PZL_TYPE _type)
	{
		type = _type;
		conditionType = _PIECE_CONDITION._PIECE_CONDITION_NORMAL;
		conditionTurn = 0;
		conditionPoint = 0;
		clearCore();
		changeDefaultSprite();
	}

	/// <summary>
	/// The piece's condition is cured (its colour and core stay).
	/// </summary>
	public void statusRefresh()
	{
		conditionType = _PIECE_CONDITION._PIECE_CONDITION_NORMAL;
		conditionTurn = 0;
		conditionPoint = 0;
		m_freezeUserId = 0;
		m_freezeAttribute = 0;
		if (conditionEffectObj != null)
		{
			Object.Destroy(conditionEffectObj);
			conditionEffectObj = null;
		}
		changeDefaultSprite();
	}

	/// <summary>
	/// The piece becomes a rock.
	/// </summary>
	public void setSpBroken()
	{
		setRefreshNoEffect(_PZL_TYPE._PZL_TYPE_SP_BROKEN);
		if (animationManager != null)
		{
			animationManager.Damage();
		}
	}

	/// <summary>
	/// The colour change plays (the new colour fades in over the old one), then the piece is the new colour.
	/// </summary>
	public void setColorChangeAnime(_PZL_TYPE _type)
	{
		if (changeColorSprite != null)
		{
			changeColorSprite.color = GameBattle2Constant.instance.getAttributeColor(_type, 255f);
		}
		setActive(changeColorObj, true);
		setColorChange(_type);
	}

	public void setColorChange(_PZL_TYPE _type)
	{
		type = _type;
		changeDefaultSprite();
	}

	/// <summary>
	/// Shows the piece's own picture: its type, condition and darkness.
	/// </summary>
	public void changeDefaultSprite()
	{
		if (sprite != null)
		{
			sprite.spriteName = getSpriteName();
		}
	}

	private string getSpriteName()
	{
		if (stateDarkness)
		{
			return "puzzle_egg_darkness";
		}
		string name;
		switch (type)
		{
		case _PZL_TYPE._PZL_TYPE_RED:
		case _PZL_TYPE._PZL_TYPE_BLUE:
		case _PZL_TYPE._PZL_TYPE_GREEN:
		case _PZL_TYPE._PZL_TYPE_YELLOW:
		case _PZL_TYPE._PZL_TYPE_PURPLE:
			name = string.Format("puzzle_egg_{0:D2}", (int)type + 1);
			break;
		case _PZL_TYPE._PZL_TYPE_SP_BROKEN:
			return "puzzle_rock";
		case _PZL_TYPE._PZL_TYPE_NONE:
		case _PZL_TYPE.PZL_TYPE_FREE:
			return string.Empty;
		default:
			return string.Format("puzzle_core_{0:D2}", (int)type);
		}
		switch (conditionType)
		{
		case _PIECE_CONDITION._PIECE_CONDITION_POISON:
			return name + "_poison";
		case _PIECE_CONDITION._PIECE_CONDITION_BRAINWASHING:
			return name + "_brainwashing";
		case _PIECE_CONDITION._PIECE_CONDITION_PARALYSIS:
			return name + "_paralysis";
		case _PIECE_CONDITION._PIECE_CONDITION_FREEZE:
			return name + "_freeze";
		case _PIECE_CONDITION._PIECE_CONDITION_WHIRLWIND:
			return name + "_whirlwind";
		}
		return name;
	}

	/*==============================================================================*/
	/*  darkness                                                                    */
	/*==============================================================================*/
	/// <summary>
	/// The piece's colour is hidden (darkness) until refreshDarkness.
	/// </summary>
	public void setDarkness()
	{
		stateDarkness = true;
		changeDefaultSprite();
	}

	public void refreshDarkness()
	{
		if (!stateDarkness)
		{
			return;
		}
		stateDarkness = false;
		changeDefaultSprite();
	}

	/// <summary>
	/// A weapon's darkness covers the piece: the cover is put on, see-through.
	/// </summary>
	public void initPieceCoverDarkness()
	{
		if (pieceCoverSprite != null)
		{
			pieceCoverSprite.spriteName = "puzzle_cover_darkness";
			pieceCoverSprite.alpha = 0f;
		}
		m_coverAlphaSpeed = 0f;
		setActive(pieceCoverObj, true);
	}

	/// <summary>
	/// The darkness cover fades in over the piece.
	/// </summary>
	public void virticalFadePieceCoverDarkness()
	{
		m_coverAlphaSpeed = 1.0f / APPEAR_DROP_FRAME;
	}

	public void endPieceCoverDarkness()
	{
		m_coverAlphaSpeed = 0f;
		setActive(pieceCoverObj, false);
	}

	/*==============================================================================*/
	/*  cores                                                                       */
	/*==============================================================================*/
	public void setEnemyCoreAttack(int _hp, int _enemyId, int _point, int _levelMax)
	{
		setEnemyCore(_PZL_TYPE._PZL_TYPE_DROP_MAX, _hp, _enemyId, _point);
		setCoreLevelIcon(_levelMax);
	}

	public void setEnemyCoreBarrier(int _hp, int _enemyId, int _point, int _levelMax)
	{
		setEnemyCore(_PZL_TYPE._PZL_TYPE_ENEMY_CORE_BARRIER, _hp, _enemyId, _point);
		setCoreLevelIcon(_levelMax);
	}

	public void setEnemyCoreHeal(int _hp, int _enemyId, int _point, int _levelMax)
	{
		setEnemyCore(_PZL_TYPE._PZL_TYPE_ENEMY_CORE_HEAL, _hp, _enemyId, _point);
		setCoreLevelIcon(_levelMax);
	}

	public void setEnemyCoreSilence(int _hp, int _enemyId, int _attribute)
	{
		setEnemyCore(_PZL_TYPE._PZL_TYPE_ENEMY_CORE_SILENCE, _hp, _enemyId, 0);
		coreAttribute = _attribute;
	}

	public void setEnemyCoreColorSealed(int _hp, int _enemyId, _PZL_TYPE _sealedType, int _point)
	{
		setEnemyCore(_PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_SEALED, _hp, _enemyId, _point);
		setSealedColor(_sealedType);
	}

	/// <summary>
	/// A colour-change core: pieces of the base attribute turn to the change attribute; both
	/// colours show on the core.
	/// </summary>
	public void setEnemyCoreColorChange(int _hp, int _enemyId, int _baseAttribute, int _changeAttribute, Color _baseColor, Color _changeColor)
	{
		setEnemyCore(_PZL_TYPE._PZL_TYPE_ENEMY_CORE_COLOR_CHANGE, _hp, _enemyId, 0);
		coreChangeAttributeBaseType = _baseAttribute;
		coreChangeAttributeType = _changeAttribute;
		if (changeColorBaseSprite != null)
		{
			changeColorBaseSprite.color = _baseColor;
		}
		if (changeColorSprite != null)
		{
			changeColorSprite.color = _changeColor;
		}
		setActive(changeColorBaseObj, true);
		setActive(changeColorObj, true);
	}

	public void setEnemyCoreRock(int _hp, int _enemyId)
	{
		setEnemyCore(_PZL_TYPE._PZL_TYPE_ENEMY_CORE_ROCK, _hp, _enemyId, 0);
	}

	/// <summary>
	/// A core of the enemy with its HP (shown in its gauge), its owner and its power.
	/// </summary>
	private void setEnemyCore(_PZL_TYPE _type, int _hp, int _enemyId, int _point)
	{
		setRefreshNoEffect(_type);
		coreLife = _hp;
		coreLifeMax = _hp;
		coreEnemyId = _enemyId;
		corePoint = _point;
		coreFirstFlag = true;
		corePlayerFlag = false;
		showCoreGauge();
		if (animationManager != null)
		{
			animationManager.Appear();
		}
	}

	public void setPlayerCoreAttack(int _turn, int _point, bool _playerFlag)
	{
		setPlayerCore(_PZL_TYPE._PZL_TYPE_PLAYER_CORE_ATTACK, _turn, _point, _playerFlag);
	}

	public void setPlayerCoreBarrier(int _turn, int _point, bool _playerFlag)
	{
		setPlayerCore(_PZL_TYPE._PZL_TYPE_PLAYER_CORE_BARRIER, _turn, _point, _playerFlag);
	}

	public void setPlayerCoreHeal(int _turn, int _point, bool _playerFlag)
	{
		setPlayerCore(_PZL_TYPE._PZL_TYPE_PLAYER_CORE_HEAL, _turn, _point, _playerFlag);
	}

	public void setPlayerCoreColorSealed(int _turn, _PZL_TYPE _sealedType, int _point, bool _playerFlag)
	{
		setPlayerCore(_PZL_TYPE._PZL_TYPE_PLAYER_CORE_COLOR_SEALED, _turn, _point, _playerFlag);
		setSealedColor(_sealedType);
	}

	/// <summary>
	/// A core of a player (the side of _playerFlag) that lasts _turn turns (shown in its gauge).
	/// </summary>
	private void setPlayerCore(_PZL_TYPE _type, int _turn, int _point, bool _playerFlag)
	{
		setRefreshNoEffect(_type);
		coreLife = _turn;
		coreLifeMax = _turn;
		corePoint = _point;
		coreFirstFlag = true;
		corePlayerFlag = _playerFlag;
		showCoreGauge();
		if (animationManager != null)
		{
			animationManager.Appear();
		}
	}

	private void setSealedColor(_PZL_TYPE _sealedType)
	{
		coreSealedAttributeType = _sealedType;
		if (sealedColorSprite != null)
		{
			sealedColorSprite.spriteName = GameBattle2Constant.instance.getCoreSealedColorSpriteName((int)_sealedType);
		}
		setActive(sealedColorObj, true);
	}

	private void showCoreGauge()
	{
		setActive(hpGaugeObj, true);
		if (hpGaugeBarObj != null)
		{
			float rate = coreLifeMax > 0 ? (float)coreLife / (float)coreLifeMax : 1.0f;
			hpGaugeBarObj.transform.localScale = new Vector3(rate, 1.0f, 1.0f);
		}
	}

	/// <summary>
	/// Shows the core's level, one to five icons: its power against the level's maximum (the
	/// fifth icon also lights its aura).
	/// </summary>
	public void setCoreLevelIcon(int _max)
	{
		int level = 1;
		if (_max > 0)
		{
			level = Mathf.Clamp(Mathf.CeilToInt((float)corePoint * CORE_LEVEL_MAX / (float)_max), 1, CORE_LEVEL_MAX);
		}
		setActive(coreLvParentObj, true);
		for (int i = 0; i < coreLvObj.Length; i++)
		{
			setActive(coreLvObj[i], i < level);
		}
		setActive(coreLvAuraObj, level >= CORE_LEVEL_MAX);
	}

	public void setCoreLevelIconClear()
	{
		setActive(coreLvParentObj, false);
		for (int i = 0; i < coreLvObj.Length; i++)
		{
			setActive(coreLvObj[i], false);
		}
		setActive(coreLvAuraObj, false);
	}

	/*==============================================================================*/
	/*  effects                                                                     */
	/*==============================================================================*/
	public void setPieceMagicSquareEffect(GameObject _obj, GameObject _root)
	{
		pieceMagicSquareObj = attachEffect(_obj, _root);
	}

	public void setSkillMatchEffect(GameObject _obj, GameObject _root)
	{
		skillMatchEffectObj = attachEffect(_obj, _root);
	}

	private GameObject attachEffect(GameObject _obj, GameObject _root)
	{
		if (_obj == null)
		{
			return null;
		}
		if (_root != null)
		{
			_obj.transform.parent = _root.transform;
		}
		_obj.transform.localScale = Vector3.one;
		_obj.SetActive(false);
		return _obj;
	}

	public void setActiveSkillMatchEffect(bool _active)
	{
		setActive(skillMatchEffectObj, _active);
		if (_active)
		{
			followPiece(skillMatchEffectObj);
		}
	}

	/// <summary>
	/// The piece is part of a unit's skill shape: its skill-match marks show (or go).
	/// </summary>
	public void changeSkillMatch(bool _match)
	{
		setActiveSkillMatchEffect(_match);
		setActive(pieceMagicSquareObj, _match);
		if (_match)
		{
			followPiece(pieceMagicSquareObj);
		}
	}

	/// <summary>
	/// The skill shape is sealed: the silence mark shows over the piece.
	/// </summary>
	public void silenceEffect()
	{
		setActive(silenceObj, true);
	}

	/// <summary>
	/// The silence core works: it shakes.
	/// </summary>
	public void silenceCoreEffect()
	{
		if (animationManager != null)
		{
			animationManager.Damage();
		}
	}

	private void followPiece(GameObject _effect)
	{
		if (_effect == null || puzzleObj == null)
		{
			return;
		}
		Vector3 pos = _effect.transform.position;
		pos.x = puzzleObj.transform.position.x;
		pos.y = puzzleObj.transform.position.y;
		_effect.transform.position = pos;
	}

	/*==============================================================================*/
	/*  floor move                                                                  */
	/*==============================================================================*/
	/// <summary>
	/// The party walks to the next floor: the pieces walk with it.
	/// </summary>
	public void changeFloorMove()
	{
		if (animationManager != null)
		{
			animationManager.Advance();
		}
	}

	public void changeFloorMoveEnd()
	{
		if (animationManager != null)
		{
			animationManager.Idle();
		}
	}

	/// <summary>
	/// The walk is over: the piece stands still on its cell.
	/// </summary>
	public void floorMoveEnd()
	{
		if (animationManager != null)
		{
			animationManager.Stop();
		}
		if (animeObj != null)
		{
			animeObj.transform.localPosition = Vector3.zero;
		}
		if (state == _PZL_STATE._PZL_STATE_LIVE)
		{
			setLocal(m_basePosition, m_baseScale);
		}
	}

	/// <summary>
	/// The floor is cleared: the piece falls away off the board.
	/// </summary>
	public void setClearMove()
	{
		Vector3 from = getLocalPos();
		startMove(from, from + new Vector3(0.0f, CLEAR_MOVE_HEIGHT, 0.0f), m_baseScale, m_baseScale, CLEAR_MOVE_FRAME, false);
		m_waitFrame = 0;
		m_clearMove = true;
		state = _PZL_STATE._PZL_STATE_MOVE;
		if (animationManager != null)
		{
			animationManager.Collapse();
		}
	}

	/*==============================================================================*/
	/*  frame                                                                       */
	/*==============================================================================*/
	private void startMove(Vector3 _from, Vector3 _to, float _fromScale, float _toScale, int _frame, bool _landFlag)
	{
		m_moveFrom = _from;
		m_moveTo = _to;
		m_moveFromScale = _fromScale;
		m_moveToScale = _toScale;
		m_moveFrame = Mathf.Max(_frame, 1);
		m_moveCount = 0;
		m_landFlag = _landFlag;
	}

	/// <summary>
	/// One frame of the piece: its move, and the fading of its darkness cover.
	/// </summary>
	public void manager()
	{
		if (m_coverAlphaSpeed > 0f && pieceCoverSprite != null)
		{
			pieceCoverSprite.alpha = Mathf.Min(pieceCoverSprite.alpha + m_coverAlphaSpeed, 1.0f);
			if (pieceCoverSprite.alpha >= 1.0f)
			{
				m_coverAlphaSpeed = 0f;
			}
		}

		if (m_moveFrame <= 0)
		{
			return;
		}
		if (m_waitFrame > 0)
		{
			m_waitFrame--;
			return;
		}

		m_moveCount++;
		float rate = Mathf.Clamp01((float)m_moveCount / (float)m_moveFrame);
		setLocal(Vector3.Lerp(m_moveFrom, m_moveTo, rate), Mathf.Lerp(m_moveFromScale, m_moveToScale, rate));
		if (conditionEffectObj != null)
		{
			followPiece(conditionEffectObj);
			conditionBasePositionY = conditionEffectObj.transform.position.y;
		}

		if (m_moveCount < m_moveFrame)
		{
			return;
		}
		m_moveFrame = 0;
		if (m_clearMove)
		{
			// Fallen off the board, hidden, and at rest (the clear waits for every piece to stop).
			m_clearMove = false;
			state = _PZL_STATE._PZL_STATE_LIVE;
			setActive(puzzleObj, false);
			return;
		}
		state = _PZL_STATE._PZL_STATE_LIVE;
		if (m_landFlag && animationManager != null)
		{
			animationManager.Idle();
		}
	}

	private static void setActive(GameObject _obj, bool _active)
	{
		if (_obj != null)
		{
			_obj.SetActive(_active);
		}
	}
}
