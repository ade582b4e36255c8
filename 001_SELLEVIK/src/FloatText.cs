/*
 * Shows a floating text label with a rising animation, a star particle effect and colour fades.
 * ShowText sets the text, fires the Animator's "Rise" trigger and plays the stars. Rise clears
 * that trigger and starts an iTween fade from alphaZero to labelColor. Each fade is driven by a
 * parameter table that SetHashTables builds in Start, and again whenever SetColor changes
 * labelColor.
 */
using UnityEngine;
using System.Collections;

public class FloatText : MonoBehaviour {


	public enum RISE_TYPE {
		TYPE1 = 1,
		TYPE2,
		TYPE3,
		TYPE4
	};

	private const float FADE_DURATION = 0.3f;

	[SerializeField]
	private UILabel label;

	[SerializeField]
	private Animator anim;

	[SerializeField]
	private Color alphaZero;

	[SerializeField]
	private Color labelColor;

	/// <summary>
	/// Each table copies the colour values in when it is built. Changing labelColor has no effect
	/// on a fade until SetHashTables runs again.
	/// </summary>
	private Hashtable fadeOutTween;
	private Hashtable fadeInTween;
	private Hashtable flashTween;

	[SerializeField]
	private ParticleSystem stars;

	// Use this for initialization
	void Start ( ) {
		SetHashTables ();

	}

	private void SetHashTables ( ) {

		// The label starts fully transparent, so it stays invisible until a fade-in runs.
		SetLabelColor ( alphaZero );

		this.fadeInTween = new Hashtable ( ) {
			{ "time", FADE_DURATION },
			{ "from", alphaZero },
			{ "to", labelColor },
			{ "onupdate", "SetLabelColor" }
		};

		this.fadeOutTween = new Hashtable ( ) {
			{ "time", FADE_DURATION },
			{ "from", labelColor },
			{ "to", alphaZero },
			{ "onupdate", "SetLabelColor" }
		};

		this.flashTween = new Hashtable ( ) {
			{ "time", 0.15f },
			{ "from", Color.white },
			{ "to", labelColor },
			{ "onupdate", "SetLabelColor" }
		};
	}

	public void Erase ( ) {
		this.label.text = "";
		StopStars();
	}

    /// <summary>
    /// エフェクトの再生開始
    /// </summary>
    /// <param name="text">Text.</param>
	public void ShowText ( string text ) {
        Debug.Log("ShowText " + text );
        if (text == null) {
            return;
        }
		this.label.text = text;
		this.anim.SetTrigger ( "Rise" );
		stars.Play ();
	}

	public void SkipToEnd ( ) {
		// Forces the final colour, because a skip can interrupt a fade-in before it finishes.
		this.SetLabelColor ( this.labelColor );

		// A pending "Rise" trigger would otherwise restart the animation after the skip.
		this.anim.ResetTrigger ( "Rise" );
		this.anim.SetTrigger ( "SkipToEnd" );
		stars.Stop ();
		stars.Clear();
	}

	public void StopStars ( ) {
		this.stars.Stop ( );
	}

	public void SetColor ( Color color ) {
		this.labelColor = color;
		this.SetHashTables ( );
	}

	public void SetScale ( float scale ) {
		this.gameObject.transform.localScale = Vector3.one * scale;
	}

	public void SetAlignment ( NGUIText.Alignment alignment ) {
		this.label.alignment = alignment;
	}

	public void SetStartPosition ( Vector3 pos ) {
		this.transform.position = pos;
	}

	void Rise ( ) {
		this.anim.ResetTrigger ( "Rise" );
		fadeIn ( );
	}

	public void ResetRise ( ) {
		this.anim.ResetTrigger ( "Rise" );
	}

	private void fadeIn ( ) {
		iTween.ValueTo ( this.gameObject, fadeInTween );
	}

	private void fadeOut ( ) {
		iTween.ValueTo ( this.gameObject, fadeOutTween );
	}

	private void flash ( ) {
		iTween.ValueTo ( this.gameObject, flashTween );
	}

	private void SetLabelColor ( Color newColor ) {
		this.label.color = newColor;
	}

}
