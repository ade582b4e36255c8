using UnityEngine;

/// <summary>
/// The monster list's sort popup: a tap on an order makes it the order of the monster lists
/// (MonsterManager.CurrentBehaviour) and closes the popup with "GO", which rebuilds the list.
/// </summary>
public class PopupSortSettings : UIWindow
{
	public void OnClickSort(int behaviour)
	{
		GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_OK);
		MonsterManager.CurrentBehaviour = (MonsterManager.MONSTER_SORT_BEHAVIOUR)behaviour;
		AddToReturnData("GO", true);
		Hide();
	}
}
