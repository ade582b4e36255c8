// Stands in for EasyTouch's Gesture: where a touch is and which way it swiped.
using UnityEngine;

public class Gesture
{
	public Vector2 position;
	public EasyTouch.SwipeType swipe;
}
