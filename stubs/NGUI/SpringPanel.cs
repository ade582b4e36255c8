// Stands in for NGUI's SpringPanel: pulls a scroll view's content to a target position over frames, slowing as it nears, then calls back.
using UnityEngine;

public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished ();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	UIScrollView mScroll;

	/// <summary>Starts (or retargets) the spring on the object, towards the given local position.</summary>
	public static SpringPanel Begin (GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}

	void Update ()
	{
		if (mScroll == null) mScroll = GetComponent<UIScrollView>();
		Vector3 before = transform.localPosition;
		Vector3 after = Vector3.Lerp(before, target, 1f - Mathf.Exp(-strength * Time.deltaTime));
		bool done = (after - target).sqrMagnitude < 0.01f;
		if (done) after = target;
		if (mScroll != null) mScroll.MoveRelative(after - before);
		else transform.localPosition = after;
		if (!done) return;
		enabled = false;
		if (onFinished != null) onFinished();
	}
}
