/*
 * Places a background object under a root and drives it: scrolling and ground-color changes are
 * passed to its StageBg component, and a per-frame manager runs a horizontal shake while the state
 * is _MAP_STATE_DAMAGE. createMapObject must run before any other method, since every other method
 * reads obj. The shake and the state share defaultPosition, shakeCount and state; once the count
 * runs out, the shake returns the state to _MAP_STATE_NONE itself.
 */
using UnityEngine;

public class battleMapController {
	//==============================================================================
	//状態用変数
	//==============================================================================
	private GameObject obj;							//所有するオブジェクト
	public GameObject battleBgEffectMetalBorgIslandObject;
	public bool borgIslandEffectFlag;
	
	//==============================================================================
	//各状態用変数
	//==============================================================================
	public enum _MAP_STATE {
		_MAP_STATE_NONE = 0,
		_MAP_STATE_MOVE,
		_MAP_STATE_DAMAGE,
	}
	/// <summary>
	/// Read each frame by manager; only mapDamageShake sets it back to _MAP_STATE_NONE in the shown
	/// code.
	/// </summary>
	private _MAP_STATE state;						//状態
	
	//==============================================================================
	//初期化
	//==============================================================================
	public battleMapController() {
		obj = null;
		state = _MAP_STATE._MAP_STATE_NONE;
		battleBgEffectMetalBorgIslandObject = null;
		borgIslandEffectFlag = false;
	}
	//==============================================================================
	//マップオブジェクトの作成
	//==============================================================================
	public void createMapObject(GameObject _obj, GameObject _root) {
		obj = _obj;
		obj.transform.parent = _root.transform;
		// The z of 100 and the 2x scale are the fixed resting layout; defaultPosition takes its
		// value from here.
		obj.transform.localPosition = new Vector3(0.0f, 0.0f, 100.0f);
		obj.transform.localScale = new Vector3(2.0f, 2.0f, 1.0f);
		// Rest position the shake offsets from and snaps back to, so this must be set before any
		// shake starts.
		defaultPosition = obj.transform.localPosition;
	}
	//==============================================================================
	//アニメ開始
	//==============================================================================
	public void startAnime() {
		obj.GetComponent<StageBg>().StartScroll();
	}
	//==============================================================================
	//アニメ停止
	//==============================================================================
	public void stopAnime(bool _stop) {
		obj.GetComponent<StageBg>().StopScroll(_stop);
	}
	//==============================================================================
	//アニメ終了チェック
	//==============================================================================
	public bool checkEndMoveAnime() {
		// Returns true once StageBg reports it is no longer scrolling, so callers can poll this
		// after startAnime.
		if (obj.GetComponent<StageBg>().isScrolling == true) {
			return false;
		}
		return true;
	}
	//==============================================================================
	//ボスマップ演出開始
	//==============================================================================
	public void setBossMap()
	{
		obj.GetComponent<StageBg>().StartFadeColor(0.5f, new Color(0.3f, 0.3f, 0.3f, 1.0f));
	}
	public void clearBossMap()
	{
		obj.GetComponent<StageBg>().StartFadeColor(0.5f, new Color(1.0f, 1.0f, 1.0f, 1.0f));
	}
	public void resetBossMap()
	{
		// Sets the white colors through SetAllGroundColors instead of the StartFadeColor call that
		// clearBossMap uses.
		obj.GetComponent<StageBg>().SetAllGroundColors(new Color(1.0f, 1.0f, 1.0f, 1.0f));
	}
	//==============================================================================
	//攻撃時の揺らし演出
	//==============================================================================
	Vector3 defaultPosition;
	/// <summary>
	/// Frames of shake left; its value also scales the offset, so the swing shrinks as it counts
	/// down.
	/// </summary>
	int shakeCount;
	private void mapDamageShake() {
		Vector3 pos = obj.transform.localPosition;
		
		//座標の修正
		if (shakeCount <= 0) {
			pos.x = defaultPosition.x;
			obj.transform.localPosition = pos;
			state = _MAP_STATE._MAP_STATE_NONE;
			return;
		}
		
		// Sides alternate with a shrinking swing: a count of 4 gives x offsets of +2.8, -2.1, +1.4
		// and -0.7, then the reset.
		if (shakeCount % 2 == 0) {
			pos.x = defaultPosition.x + (0.7f * shakeCount);
		} else {
			pos.x = defaultPosition.x - (0.7f * shakeCount);
		}
		
		obj.transform.localPosition = pos;
		
		//カウントを減らす
		shakeCount--;
	}

	
	//==============================================================================
	//毎フレームの処理
	//==============================================================================
	public void manager() {
		//状態別の処理を行う
		switch(state) {
		// The move state does no per-frame work here.
		case _MAP_STATE._MAP_STATE_MOVE:
			break;
		case _MAP_STATE._MAP_STATE_DAMAGE:
			mapDamageShake();
			break;
		}		
	}
}
