// Stands in for NGUI's UIRect: the base of widgets and panels, with its parent rect, alpha and anchor points.
using UnityEngine;

public abstract class UIRect : MonoBehaviour
{
	public class AnchorPoint
	{
		public Transform target;
		public float relative;
		public int absolute;

		public AnchorPoint () { }
		public AnchorPoint (float relative) { this.relative = relative; }

		public void Set (Transform target, float relative, float absolute)
		{
			this.target = target;
			this.relative = relative;
			this.absolute = Mathf.FloorToInt(absolute + 0.5f);
		}
	}

	public AnchorPoint leftAnchor = new AnchorPoint(0f);
	public AnchorPoint rightAnchor = new AnchorPoint(1f);
	public AnchorPoint bottomAnchor = new AnchorPoint(0f);
	public AnchorPoint topAnchor = new AnchorPoint(1f);

	public abstract float alpha { get; set; }

	/// <summary>The nearest rect above this one in the hierarchy, or null.</summary>
	public UIRect parent
	{
		get
		{
			Transform t = transform.parent;
			while (t != null)
			{
				UIRect r = t.GetComponent<UIRect>();
				if (r != null) return r;
				t = t.parent;
			}
			return null;
		}
	}

	/// <summary>Anchors all four sides to the given object, each side at its edge plus the given pixel offset.</summary>
	public void SetAnchor (GameObject go, int left, int bottom, int right, int top)
	{
		Transform t = (go != null) ? go.transform : null;
		leftAnchor.Set(t, 0f, left);
		rightAnchor.Set(t, 1f, right);
		bottomAnchor.Set(t, 0f, bottom);
		topAnchor.Set(t, 1f, top);
	}

	/// <summary>Places the rect again by its anchor points, after their values changed.</summary>
	public void ResetAnchors ()
	{
		OnAnchor();
	}

	protected virtual void OnAnchor () { }

	/// <summary>Copies this rect's anchor points to another rect.</summary>
	public void CopyAnchorTo (UIRect other)
	{
		if (other == null) return;
		other.leftAnchor.Set(leftAnchor.target, leftAnchor.relative, leftAnchor.absolute);
		other.rightAnchor.Set(rightAnchor.target, rightAnchor.relative, rightAnchor.absolute);
		other.bottomAnchor.Set(bottomAnchor.target, bottomAnchor.relative, bottomAnchor.absolute);
		other.topAnchor.Set(topAnchor.target, topAnchor.relative, topAnchor.absolute);
	}
}
