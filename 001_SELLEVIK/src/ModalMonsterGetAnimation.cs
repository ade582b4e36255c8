using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// モンスター取得アニメーションモーダル: the monster got (data["MonsterBaseId"]) with its image
/// and name, and the souls it brought (data["SoulNum"]). A tap closes it once the opening tap can
/// no longer reach it; the caller goes on from its close.
/// </summary>
public class ModalMonsterGetAnimation : UIWindow
{
	private const float WAIT_CANTAP_SEC = 0.3f;

	[SerializeField] private UITexture monsterImage;		/**< モンスター画像 */
	[SerializeField] private UILabel monsterNameText;		/**< モンスター名 */
	[SerializeField] private UILabel soulText;				/**< 魂の数 */

	private bool m_canTap;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_canTap = false;
		int monsterId = UIUtil.GetData<int>(data, "MonsterBaseId", 0);
		monsterMasterData master = masterDataManager.Instance.getMonsterMasterData(monsterId);
		if (master == null)
		{
			Debug.LogError("ModalMonsterGetAnimation: monster master not found " + monsterId);
			Hide();
			return;
		}

		if (monsterImage != null)
		{
			MonsterManager.SetMonsterTexture(monsterId, monsterImage);
		}
		if (monsterNameText != null)
		{
			monsterNameText.text = master.MonsterName;
		}
		if (soulText != null)
		{
			soulText.text = "+" + UIUtil.GetData<int>(data, "SoulNum", 0);
		}

		StartCoroutine(co_waitForTheTap());
	}

	private IEnumerator co_waitForTheTap()
	{
		// Short delay so that the tap which opened the modal does not also close it.
		yield return new WaitForSeconds(WAIT_CANTAP_SEC);
		m_canTap = true;
	}

	public void OnTap()
	{
		if (!m_canTap)
		{
			return;
		}
		m_canTap = false;
		Hide();
	}
}
