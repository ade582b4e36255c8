/*
 * Confirms a call to the guild members whose user ids the GuildManager holds in its request list,
 * showing up to three of them and a count of the rest. OnTapSend sends the multi-call push
 * request. The "Response" return data starts as "cancel" and becomes "success" only when that
 * request succeeds. While the request is pending, isWaitAPI blocks both a second send and closing.
 */
using System.Collections.Generic;

using UnityEngine;

public class PopupGuildCallConfirm: UIWindow
{
	private const int DISP_BROTHER_MAX = 3;
	//-----------------------------
	// member variant
	//-----------------------------
	[SerializeField]
	[Header("DisplayParameter")]
	private GameObject[] m_listPartBrothers = null;

	[SerializeField]
	private UILabel m_dispMaxOverLabel;

	[SerializeField]
	private UILabel m_pushMessageLabel;

	private bool isWaitAPI;
	private GuildManager GM{ get { return GuildManager.Instance; }}

	public override void Initialize( Dictionary<string, object> data, System.Action<Dictionary<string, object>> cb )
	{
		base.Initialize( data, cb );
		AddToReturnData("Response", "cancel");

		List<GuildMemberData> sendMembers = new List<GuildMemberData>();

		//add Member
		List<GuildMemberData> myMembers = GM.GetMyGuildMembers(false);

		// Only members of the player's own guild whose user id is in the manager's request list
		// are shown and counted.
		foreach(GuildMemberData member in myMembers)
		{
			if( GM.IsContainsReqUserIdList(member.UserId) == true )
			{
				sendMembers.Add(member);
			}
		}

		int sendMembersCount = sendMembers.Count;

		Debug.Log("will send Brother Count:" + sendMembersCount);

		//コール数オーバーの文言設定
		if(m_dispMaxOverLabel != null)
		{
			// Five members give 2 others; with three or fewer members the label is hidden.
			int overCount = sendMembersCount - DISP_BROTHER_MAX;
			m_dispMaxOverLabel.text = string.Format(UIManager.LocalizeKey("BROTHER_CALL_CONFIRM_OTHERS"), overCount);
			m_dispMaxOverLabel.gameObject.SetActive(overCount > 0);
		}
		//プッシュ出るメッセージの設定
		if(m_pushMessageLabel != null)
		{
			m_pushMessageLabel.text = string.Format(UIManager.LocalizeKey("PUSH_NOTIFICATION_BROTHER_CALL_MULTI"), masterDataManager.Instance.userDataInfo.Name);
		}
		
		for(int i = 0; i < DISP_BROTHER_MAX; ++i){
			//object参照チェック
			if(m_listPartBrothers.Length <= i || m_listPartBrothers[i] == null) {
				continue;
			}
			//server送信対象者がobj表示数より同じいか小さい
			if(sendMembersCount <= i)
			{
				// Slots beyond the member count are hidden.
				m_listPartBrothers[i].SetActive(false);
			}
			else
			{
				Dictionary<string, object> widgetParam;
				widgetParam = new Dictionary<string, object>()
				{
					{"GuildMember",	sendMembers[i]}
				,	{"viewType", ListPartGuildMember.VIEW_TYPE.CALL_CONFIRM}
				};
				UIManager.LoadCommonWidget("ListPartGuildMember", widgetParam, m_listPartBrothers[i].transform, true);
			}
		}
	}

  	public override void OnFinal()
	{
		base.OnFinal();
	}

	public override void Hide()
	{
		if( isWaitAPI ) return; //通信待ち
		base.Hide();
	}

	//--------------

	public void OnTapSend()
	{
		if( isWaitAPI ) return; //通信待ち
		isWaitAPI = true;
		APIAgent.Instance.Access( APIAccessId.ID.BROTHER_PUSH_MULTI_CALL, this, "cbPushSuccess", "cbPushFail", null, false );
	}

	private void cbPushSuccess()
	{
		isWaitAPI = false;
		AddToReturnData("Response", "success");
		Hide();
	}

	private void cbPushFail()
	{
		// On failure only the wait flag is cleared, and the popup stays open with "cancel" as its
		// response.
		isWaitAPI = false;
	}   
}
