// Stands in for NGUI's UIWidget: a drawable rect with colour, alpha, depth, size and pivot, drawn by its panel.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight,
	}

	[SerializeField] protected Color mColor = Color.white;
	[SerializeField] protected Pivot mPivot = Pivot.Center;
	[SerializeField] protected int mWidth = 100;
	[SerializeField] protected int mHeight = 100;
	[SerializeField] protected int mDepth = 0;

	public virtual Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { Color c = mColor; c.a = value; color = c; }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	public virtual int width
	{
		get { return mWidth; }
		set { mWidth = Mathf.Max(2, value); }
	}

	public virtual int height
	{
		get { return mHeight; }
		set { mHeight = Mathf.Max(2, value); }
	}

	public Vector2 localSize
	{
		get { return new Vector2(width, height); }
	}

	/// <summary>The panel that draws this widget: the nearest one on this object or above it.</summary>
	public UIPanel panel
	{
		get
		{
			Transform t = transform;
			while (t != null)
			{
				UIPanel p = t.GetComponent<UIPanel>();
				if (p != null) return p;
				t = t.parent;
			}
			return null;
		}
	}

	/// <summary>Moves each anchored side to its anchor point on the target's rect, which sets the widget's size and centre.</summary>
	protected override void OnAnchor ()
	{
		Vector3 p = transform.localPosition;
		float left = p.x - width * 0.5f;
		float right = p.x + width * 0.5f;
		float bottom = p.y - height * 0.5f;
		float top = p.y + height * 0.5f;
		AnchorEdge(leftAnchor, true, ref left);
		AnchorEdge(rightAnchor, true, ref right);
		AnchorEdge(bottomAnchor, false, ref bottom);
		AnchorEdge(topAnchor, false, ref top);
		width = Mathf.RoundToInt(right - left);
		height = Mathf.RoundToInt(top - bottom);
		transform.localPosition = new Vector3((left + right) * 0.5f, (bottom + top) * 0.5f, p.z);
	}

	// The anchor point's place along one axis, in this widget's parent space: the target is the parent or a sibling.
	void AnchorEdge (AnchorPoint a, bool horizontal, ref float edge)
	{
		if (a.target == null || a.target == transform) return;
		Vector2 size;
		UIWidget w = a.target.GetComponent<UIWidget>();
		UIPanel pn = a.target.GetComponent<UIPanel>();
		if (w != null) size = w.localSize;
		else if (pn != null) size = pn.GetViewSize();
		else return;
		float extent = horizontal ? size.x : size.y;
		float origin = 0f;
		if (a.target != transform.parent) origin = horizontal ? a.target.localPosition.x : a.target.localPosition.y;
		edge = origin - extent * 0.5f + a.relative * extent + a.absolute;
	}

	/// <summary>The draw call that holds this widget, or null while it is not drawn.</summary>
	public UIDrawCall drawCall
	{
		get
		{
			UIPanel p = panel;
			return (p != null && enabled && gameObject.activeInHierarchy) ? p.GetDrawCall(this) : null;
		}
	}
}
