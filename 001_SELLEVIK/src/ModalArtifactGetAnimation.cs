using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// アーティファクト取得アニメーションモーダル: the artifact got (data["extraRewardArtifact"],
/// data["getNum"] of it) with its icon and name, NEW for a first one, or its level before and
/// after when it levelled up; the get sound plays by where it came from (data["getType"]). A tap
/// closes it once the opening tap can no longer reach it.
/// </summary>
public class ModalArtifactGetAnimation : UIWindow
{
	/// <summary>
	/// Where the artifact came from; this picks the sound effect.
	/// </summary>
	public enum GET_TYPE
	{
		PRESENT,	/**< プレゼントで取得 */
	}

	private const float WAIT_CANTAP_SEC = 0.3f;

	[SerializeField] private UITexture artifactImage;		/**< アーティファクト画像 */
	[SerializeField] private UILabel artifactNameText;		/**< アーティファクト名 */
	[SerializeField] private UILabel getText;				/**< 獲得テキスト */
	[SerializeField] private GameObject newObj;				/**< NEW表示 */
	[SerializeField] private GameObject lvUpObj;			/**< レベルアップ表示 */
	[SerializeField] private UILabel lvText;				/**< レベル表示 */

	private GET_TYPE m_getType;
	private bool m_canTap;

	public override void Initialize(Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb)
	{
		base.Initialize(data, cb);
		m_canTap = false;
		m_getType = UIUtil.GetData<GET_TYPE>(data, "getType", GET_TYPE.PRESENT);
		int getNum = UIUtil.GetData<int>(data, "getNum", 1);
		ExtraRewardArtifact artifact = UIUtil.GetData<ExtraRewardArtifact>(data, "extraRewardArtifact");
		ArtifactMasterCache master = artifact != null ? Singleton<ArtifactManager>.Instance.GetArtifactMaster(artifact.afterArtifactId) : null;
		if (master == null)
		{
			Debug.LogError("ModalArtifactGetAnimation: artifact master not found");
			Hide();
			return;
		}

		if (artifactImage != null)
		{
			AssetManager.SetArtifactIconTexture(master.AfId, artifactImage);
		}
		if (artifactNameText != null)
		{
			artifactNameText.text = master.Name;
		}
		if (getText != null)
		{
			getText.text = getNum > 1 ? string.Format(UIManager.LocalizeKey("RESULT_GET_BODY", "{0}x{1}個"), master.Name, getNum) : master.Name;
		}
		bool isNew = artifact.actionType == (int)ExtraRewardArtifact.ActionType.NEW;
		bool isLvUp = !isNew && artifact.afterArtifactLv > artifact.beforeArtifactLv;
		if (newObj != null)
		{
			newObj.SetActive(isNew);
		}
		if (lvUpObj != null)
		{
			lvUpObj.SetActive(isLvUp);
		}
		if (lvText != null)
		{
			lvText.text = isLvUp ? "Lv" + artifact.beforeArtifactLv + " → Lv" + artifact.afterArtifactLv : "Lv" + artifact.afterArtifactLv;
		}

		PlaySeArtifactGet();
		StartCoroutine(co_waitForTheTap());
	}

	/// <summary>
	/// 取得種類によって獲得演出SEを再生
	/// </summary>
	private void PlaySeArtifactGet()
	{
		switch (m_getType)
		{
			case GET_TYPE.PRESENT:
				GameSoundManager.Instance.playSE(GameSoundManager._SOUND_SE._SOUND_SE_RESULT_TREASURE_LIST, false, false, 3);
				break;
		}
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
