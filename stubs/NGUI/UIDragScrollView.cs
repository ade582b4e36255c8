// Stands in for NGUI's UIDragScrollView: hands the presses and drags its object gets on to a scroll view.
using UnityEngine;

public class UIDragScrollView : MonoBehaviour
{
	public UIScrollView scrollView;

	UIScrollView target
	{
		get
		{
			if (scrollView != null) return scrollView;
			for (Transform t = transform; t != null; t = t.parent)
			{
				UIScrollView sv = t.GetComponent<UIScrollView>();
				if (sv != null) return sv;
			}
			return null;
		}
	}

	public void OnPress (bool pressed)
	{
		UIScrollView sv = target;
		if (enabled && sv != null) sv.Press(pressed);
	}

	public void OnDrag (Vector2 delta)
	{
		UIScrollView sv = target;
		if (enabled && sv != null) sv.Drag(delta);
	}
}
