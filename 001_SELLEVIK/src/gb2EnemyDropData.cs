/*
 * Holds one enemy drop's kind, amount, spawn point and animation progress. setManaDrop or
 * setExpDrop fills in the amount and position, then resets the state to its initial value; the
 * constructor starts every drop with no type.
 */
using UnityEngine;

//-----------------------------------------------------------------------------
/*!
 * @brief   ドロップデータクラス定義
 */

//---------------------------------------------------
public class gb2EnemyDropData
{
// =============== _DROP_ITEM_TYPE
public enum _DROP_ITEM_TYPE
{
  /// <summary>
  /// The constructor sets this default, so a drop has no kind until a setter runs.
  /// </summary>
  _DROP_ITEM_TYPE_NONE = 0,
  _DROP_ITEM_TYPE_MANA,
  _DROP_ITEM_TYPE_EXP,
};

// =============== _DROP_STATE
public enum _DROP_STATE
{
  _DROP_STATE_INIT = 0,
  _DROP_STATE_ANIME1,
  _DROP_STATE_ANIME2,
  _DROP_STATE_DESTROY,
};

// =============== member
public _DROP_ITEM_TYPE itemType;    //! アイテムのタイプ
public _DROP_STATE state;           //! 状態
public int animeStep;               //! アニメーション
public int manaNum;                 //! マナの数
/// <summary>
/// Only setExpDrop writes this; it stays 0 otherwise, as C# zero-initialises int fields.
/// </summary>
public int expNum;

public GameObject obj;              //! obj実体
public GameObject subObj1;          //! subObj1実体
public GameObject subObj2;          //! subObj2実体
public Vector3 position;            //! ドロップした座標
public float wait;                  //! 待機時間

// =============== function
/*!
 * @brief マナドロップ
 */
public void setManaDrop(int _mana, float _x, float _y)
{
  // This setter leaves expNum as it was, so itemType, not the counts, tells which amount applies.
  manaNum = _mana;

  // z is fixed at 0, so the drop lies on the 2D plane.
  position = new Vector3(_x, _y, 0.0f); //! ドロップした座標
  state    = _DROP_STATE._DROP_STATE_INIT;
  itemType = _DROP_ITEM_TYPE._DROP_ITEM_TYPE_MANA;
}

/*!
 * @brief 経験値ドロップ
 */
public void setExpDrop(int _exp, float _x, float _y)
{
  expNum = _exp;

  position = new Vector3(_x, _y, 0.0f); //! ドロップした座標
  state    = _DROP_STATE._DROP_STATE_INIT;
  itemType = _DROP_ITEM_TYPE._DROP_ITEM_TYPE_EXP;
}

// =============== function
public gb2EnemyDropData()
{
  obj        = null;
  animeStep  = 0;
  manaNum    = 0;
  wait       = 0.0f;
  itemType   = _DROP_ITEM_TYPE._DROP_ITEM_TYPE_NONE;
  state      = _DROP_STATE._DROP_STATE_INIT;
}
};
