using UnityEngine;

/// <summary>
/// The monster list's filter popup: a tap on an attribute keeps only the monsters of that
/// attribute in the monster lists and closes the popup with "GO", which rebuilds the list.
/// </summary>
public class PopupViewSettings : UIWindow
{
	public void OnClickAttribute(int attribute)
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
		MonsterManager.SetAttributeGrep(attribute);
		AddToReturnData("GO", true);
		Hide();
	}
}
