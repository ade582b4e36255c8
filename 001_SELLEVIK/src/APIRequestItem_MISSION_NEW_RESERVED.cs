// One entry of a request's mission list: a mission whose completion notice was shown (MISSION_NEW_RESERVED), written into the request as a JSON object.
public class APIRequestItem_MISSION_NEW_RESERVED
{
	public int eventType;
	public int missionId;
}
