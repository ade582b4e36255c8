/*
 * Shows one tutorial trailer panel. LoadTrailer stores the requested state, calls the matching
 * virtual loader and then passes the object to UIUtil.LocalizeObject. Every loader here only
 * deactivates the object, so a subclass overrides the trailers it shows and stays hidden for the
 * rest, just as it does for NONE or any unlisted state.
 */
using UnityEngine;

public class FadeTrailerObject : MonoBehaviour 
{
	protected TrailerManager.TRAILER_STATE m_trailer = TrailerManager.TRAILER_STATE.NONE;
	public virtual void LoadTrailer( TrailerManager.TRAILER_STATE trailer )
	{
		m_trailer = trailer;
		switch( m_trailer )
		{
		case TrailerManager.TRAILER_STATE.FIRST_TRAILER :
			LoadFirstTrailer();
			break;
		case TrailerManager.TRAILER_STATE.SECOND_TRAILER :
			LoadSecondTrailer();
			break;
		case TrailerManager.TRAILER_STATE.THIRD_TRAILER :
			LoadThirdTrailer();
			break;
		case TrailerManager.TRAILER_STATE.FOURTH_TRAILER :
			LoadFourthTrailer();
			break;
		case TrailerManager.TRAILER_STATE.FIFTH_TRAILER :
			LoadFifthTrailer();
			break;
		case TrailerManager.TRAILER_STATE.SIXTH_TRAILER :
			LoadSixthTrailer();
			break;
		case TrailerManager.TRAILER_STATE.SEVENTH_TRAILER :
			LoadSeventhTrailer();
			break;
		case TrailerManager.TRAILER_STATE.EIGHTH_TRAILER:
			LoadEighthTrailer();
			break;
        case TrailerManager.TRAILER_STATE.NINTH_TRAILER:
            LoadNinthTrailer();
			break;  
        case TrailerManager.TRAILER_STATE.TENTH_TRAILER:
            LoadTenthTrailer();
			break;
		default : 
			gameObject.SetActive(false);
			break;
		}
		// Runs after every branch, including those that deactivated the object.
		UIUtil.LocalizeObject(gameObject, false);
	}
	
	/// <summary>
	/// Default for each trailer is to hide the object; overriding methods decide what is shown.
	/// </summary>
	protected virtual void LoadFirstTrailer(){ gameObject.SetActive(false); }
	protected virtual void LoadSecondTrailer(){ gameObject.SetActive(false); }
	protected virtual void LoadThirdTrailer(){ gameObject.SetActive(false); }
	protected virtual void LoadFourthTrailer(){ gameObject.SetActive(false); }
	protected virtual void LoadFifthTrailer(){ gameObject.SetActive(false); }
	protected virtual void LoadSixthTrailer(){ gameObject.SetActive(false); }
	protected virtual void LoadSeventhTrailer(){ gameObject.SetActive(false); }
	protected virtual void LoadEighthTrailer(){ gameObject.SetActive(false); }
    protected virtual void LoadNinthTrailer(){ gameObject.SetActive(false); }
    protected virtual void LoadTenthTrailer(){ gameObject.SetActive(false); }

    /// <summary>
    /// Puts the named texture from AssetManager.Tutorial onto Tex.
    /// </summary>
    protected void SetImageTexture(string File, UITexture Tex)
    {
        Tex.mainTexture = AssetManager.Tutorial.GetTexture(File);
    }
}
