/*
 * Sends and fetches account transfer codes through APIAgent, keeping a static NONE/LOADING/END
 * state so that only one send is in flight. The callback names passed to Access are the names of
 * the SendOK/SendFail and GetOK/GetFail methods here.
 */
using UnityEngine;

public class GUITransfer : MonoBehaviour
{
	public static UserEtcData s_DataEtc;

	public static GUITransfer s_Instance = null;

	private static GUITransfer.STATE m_state;

	public void Awake()
	{
		GUITransfer.s_Instance = this;
		GUITransfer.m_state = GUITransfer.STATE.NONE;
	}

	public void OnDestroy()
	{
		GUITransfer.s_Instance = null;
	}

	public static void SendTransferCode(string pID, string pCode, Component client)
	{
		// While a send is LOADING, further sends are dropped; only SendOK or SendFail move the
		// state to END and allow another send.
		if (GUITransfer.m_state == GUITransfer.STATE.LOADING)
		{
			return;
		}
		// A missing instance is only logged, and the request is still sent.
		if (GUITransfer.s_Instance == null)
		{
			Debug.Log("GUITransfer is NULL!!");
		}
		APIAccessParameter apiaccessParameter = new APIAccessParameter();
		apiaccessParameter.m_oStrTransferUserCode = pID;
		apiaccessParameter.m_oStrTransferCode = pCode;
		APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_SEND_TRANSFER_CODE, client, "SendOK", "SendFail", apiaccessParameter, false);
		GUITransfer.m_state = GUITransfer.STATE.LOADING;
	}

	public static void SendFail()
	{
		GUITransfer.m_state = GUITransfer.STATE.END;
	}

	public static void SendOK()
	{
		GUITransfer.m_state = GUITransfer.STATE.END;
	}

	public static void GetTransferCode(Component client)
	{
		if (GUITransfer.s_Instance == null)
		{
			Debug.Log("GUITransfer is NULL!!");
		}
		APIAgent.Instance.Access(APIAccessId.ID.SYSTEM_GET_TRANSFER_CODE, client, "GetOK", "GetFail", null, false);
	}

	public void GetFail()
	{
		Debug.Log("GET TRANSFER CODE FAIL!!!");
	}

	public void GetOK()
	{
		Debug.Log("GET TRANSFER CODE SUCCESS!!!");
		// Copies the reference to masterDataManager's userEtcData into the shared static field.
		GUITransfer.s_DataEtc = masterDataManager.Instance.userEtcData;
	}

	private enum STATE
	{
		NONE,
		LOADING,
		END
	}
}
