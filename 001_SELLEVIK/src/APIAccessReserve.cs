using UnityEngine;

// An access queued by APIAgent.ReserveAccess: it rides on the next online access's request,
// and its client is called back with that access's result.
public class APIAccessReserve
{
	public APIAccessId.ID AccessId;
	public APIAccessParameter AccessParam;
	public Component client;
	public string successCB;
	public string errorCB;

	public APIAccessReserve( APIAccessId.ID id, APIAccessParameter param, Component client, string strSuccessCB, string strErrorCB )
	{
		AccessId = id;
		AccessParam = param;
		this.client = client;
		successCB = strSuccessCB;
		errorCB = strErrorCB;
	}
}
