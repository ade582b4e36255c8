// Stands in for NGUI's UIButtonColor: colours a target widget by the button state (normal, hover, pressed, disabled).
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	/// <summary>The object whose widget is coloured; this object when not set or when it has no widget.</summary>
	public GameObject tweenTarget;
	public Color hover = new Color(225f / 255f, 200f / 255f, 150f / 255f, 1f);
	public Color pressed = new Color(183f / 255f, 163f / 255f, 123f / 255f, 1f);
	public Color disabledColor = Color.grey;

	protected State mState = State.Normal;
	bool mHasDefault;
	Color mDefaultColor;

	protected UIWidget targetWidget
	{
		get
		{
			UIWidget w = (tweenTarget != null) ? tweenTarget.GetComponent<UIWidget>() : null;
			return (w != null) ? w : GetComponent<UIWidget>();
		}
	}

	/// <summary>The colour of the target in the normal state: what it had when the button first saw it.</summary>
	public Color defaultColor
	{
		get
		{
			if (!mHasDefault)
			{
				UIWidget w = targetWidget;
				mDefaultColor = (w != null) ? w.color : Color.white;
				mHasDefault = true;
			}
			return mDefaultColor;
		}
		set { mDefaultColor = value; mHasDefault = true; }
	}

	/// <summary>Puts the button in the given state and gives the target that state's colour.</summary>
	public virtual void SetState (State state, bool instant)
	{
		Color normal = defaultColor;
		mState = state;
		UIWidget w = targetWidget;
		if (w == null) return;
		switch (state)
		{
			case State.Hover: w.color = hover; break;
			case State.Pressed: w.color = pressed; break;
			case State.Disabled: w.color = disabledColor; break;
			default: w.color = normal; break;
		}
	}
}
