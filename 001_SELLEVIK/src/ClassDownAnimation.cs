/*
 * Shows a PvP class drop. Initialize reads the old and new class numbers from the "Before" and
 * "After" entries of data and calls Play. Play sets both icons, plays the rank-down sound and
 * clip, and hides the window once the Animation component stops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ClassDownAnimation : UIWindow
{
	private int BeforeClass;
	private int AfterClass;
	
	public UISprite BeforeIcon;
	public UISprite AfterIcon;
	
	
	public AnimationClip PlayClip;
	
	public Animation AnimationController;
	
	public override void Initialize(Dictionary<string,object> data, System.Action<Dictionary<string,object>> cb)
	{
		base.Initialize (data, cb);
		
		// With null data the window opens but plays nothing. Both entries must hold boxed ints, or
		// the cast throws.
		if(data != null)
		{
			BeforeClass = (int)data["Before"];
			AfterClass = (int)data["After"];
			
			Play ();
		}
	}
	
	public void Play()
	{
		PvPUserClassInfo.SetupClassIcon(BeforeIcon,BeforeClass);
		PvPUserClassInfo.SetupClassIcon(AfterIcon,AfterClass);
		
		GameSoundManager.Instance.playSE( GameSoundManager._SOUND_SE._SOUND_SE_PVPRANKDOWN, false , false, 3);
		
		AnimationController.Play(PlayClip.name);
		
		StartCoroutine(WaitAndCloseAnimation());
	}
	
	IEnumerator WaitAndCloseAnimation()
	{
		// Checks once per frame until no clip on the controller is playing, then hides.
		while(AnimationController.isPlaying)
		{
			yield return new WaitForEndOfFrame();
		}
		
		Hide ();
	}
}
