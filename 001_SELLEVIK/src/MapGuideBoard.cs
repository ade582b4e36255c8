/*
 * Drives a clickable guide board on the world map. Setup sets the frame colour, the label text and
 * two optional recommendation markers, and remembers the map object the board points at. A click
 * is accepted only while the map is FREE. It moves the camera to that object, waits for the map to
 * return to FREE, then forces a touch on the object.
 */
using UnityEngine;
using System.Collections;

public class MapGuideBoard : MonoBehaviour 
{
	[SerializeField]
	protected UISprite		m_frame;
	[SerializeField]
	protected UILabel		m_label;
	[SerializeField]
	protected GameObject	m_rebirthReccomend;
	[SerializeField]
	protected GameObject	m_killerRecommend;

	protected MapObject		m_mapObject;

	public void Setup(Color color, string text, MapObject mapObj, bool showRebirth = false, bool showKiller = false) {
		m_mapObject = mapObj;
		m_frame.color = color;
		m_label.text = text;
		UIUtil.SetActive(m_rebirthReccomend, showRebirth);
		UIUtil.SetActive(m_killerRecommend, showKiller);
	}

	public void OnClick_DoCallback() {
		// 少し待ってから処理を実行
		WorldMap map = m_mapObject.GetWorld();
		if(map != null && map.CurrentMapState == WorldMap.MapState.FREE) {
			map.MoveCameraToObject(m_mapObject, map.DefaultZoomToPercent(), () => {
				// The wait runs as a coroutine on the map rather than on this board, and starts
				// only after the camera move has finished.
				map.StartCoroutine( WaitForEventFinish() );
			}, 1f, 0f);
		}
	}

	private IEnumerator WaitForEventFinish() {
		WorldMap map = m_mapObject.GetWorld();
		if(map == null)
			yield break;
		while(map.CurrentMapState != WorldMap.MapState.FREE) {
			yield return null;
		}
		if(m_mapObject != null) {
			m_mapObject.ForceTouch();
		}
	}
}
