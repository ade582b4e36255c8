/*
 * Shows a quest tip whose title and message come from a localisation key; an optional game-over
 * hint replaces the message, and buttons offer a Lobi play share and a tips list. m_Lock is set
 * while the tips list modal is open and blocks every button and back press until that modal
 * returns.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;

public class WindowQuestTips : UIWindow {

	[SerializeField] private GameObject m_LobiBtnObject;
	[SerializeField] private GameObject m_TipsBtnObject;
	[SerializeField] private GameObject m_TitleLabel;
	[SerializeField] private GameObject m_MessageLabel;
	[SerializeField] private GameObject m_TipsBgObject;
	private bool m_Lock;

	// Use this for initialization
	public override void Initialize (Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb) {

		base.Initialize(data, cb);

		m_LobiBtnObject.SetActive(masterDataManager.Instance.lobiUseFlg);

		// "tipsKey" and "lobiOnly" are required keys; reading either one throws if it is missing
		// or has another type.
		string tipsKey = (string)data["tipsKey"];
		m_TitleLabel.GetComponent<UILabel>().text = UIManager.LocalizeTitleKey(tipsKey);
		if(data.ContainsKey("gameOverHint")) {
			m_MessageLabel.GetComponent<UILabel>().text = (string)data["gameOverHint"];
		} else {
			m_MessageLabel.GetComponent<UILabel>().text = UIManager.LocalizeKey(tipsKey);
		}

		bool lobiOnly = (bool)data["lobiOnly"];
		if(lobiOnly)
		{
			// A Lobi-only layout centres the Lobi button and hides the tips button.
			Util.SetX(m_LobiBtnObject.transform, 0);
			m_TipsBtnObject.SetActive(false);
		}

		// The presence of "blockade", whatever its value, hides both buttons and resizes the
		// background.
		if(data.ContainsKey("blockade"))
		{
			m_LobiBtnObject.SetActive(false);
			m_TipsBtnObject.SetActive(false);
			m_TipsBgObject.GetComponent<UIWidget>().height = 350;
		}

		m_Lock = false;
	}

	/// <summary>
	/// Builds {"stage":"&lt;area name&gt;&lt;stage name&gt;"} with spaces removed for
	/// GameManager.lobiStageId. Nothing happens when that stage is unknown.
	/// </summary>
	public void LobiButtonPressed()
	{
		if(m_Lock) {
			return;
		}

		WorldStageMasterData stage = masterDataManager.Instance.getWorldStageMasterData(GameManager.instance.lobiStageId);

		if(stage != null)
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("{");
			string stagename = string.Empty;

			var world = MasterDataAssets.GetWorldArea(stage.WorldAreaID);
			if(world != null)
			{
				stagename = world.Name + stage.Name;
			}
			else
			{
				stagename = stage.Name;
			}
			
			sb.Append("\"stage\":");
			sb.Append("\"");
			sb.Append(stagename.Replace(" ", string.Empty));
			sb.Append("\"");
			sb.Append("}");

			RecWrapper.Instance.PresentLobiPlay(sb.ToString());
		}
	}

	public void TipsButtonPressed()
	{
		if(m_Lock) {
			return;
		}
		m_Lock = true;

		UIManager.ShowModal("PopupTipsList", null, (Dictionary<string, object> result) => {
			m_Lock = false;
		});
	}

	public void CloseButtonPressed()
	{
		if(m_Lock) {
			return;
		}
		Hide ();
	}

	public override void OnBack() {
		if(m_Lock) {
			return;
		}
		base.OnBack();
	}
}
