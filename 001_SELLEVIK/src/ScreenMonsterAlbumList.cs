using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The monster album: the monsters the player has got (their album flags, AlbumDataMgr), in
/// album order, as icons (UserMonster.monsterAlbumDataList); a tap on one shows it in the album's
/// information (ModalMonsterAlbumInformation).
/// </summary>
public class ScreenMonsterAlbumList : UIScreen
{
	[SerializeField]
	private DrumRollViewEventMonster m_monsterList;

	public override void Initialize(Dictionary<string, object> data, Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		foreach (userMonsterData monster in masterDataManager.Instance.userMonster.GetUserMonsterDataList().Values)
		{
			AlbumDataMgr.SetMonsterFlag(monster.MonsterId, AlbumDataMgr.MONSTER_FLAG.GET);
		}
		List<monsterAlbumData> album = AlbumDataMgr.CreateMonsterAlbumDataList();
		album.Sort();
		masterDataManager.Instance.userMonster.monsterAlbumDataList = album;

		MonsterManager.monsterIconOnTouch = (UIMonsterData monster) =>
		{
			Dictionary<string, object> param = new Dictionary<string, object>();
			param.Add("UIMonsterData", monster);
			UIManager.ShowModal("ModalMonsterAlbumInformation", param);
		};
		m_monsterList.LoadMonsterData(album.ConvertAll(entry => entry.MonsterId));
	}
}
