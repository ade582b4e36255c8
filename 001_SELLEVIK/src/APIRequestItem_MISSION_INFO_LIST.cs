// One entry of a request's mission list: a cleared mission whose prize is claimed (MISSION_PRIZE_RECEIVE), written into the request as a JSON object.
public class APIRequestItem_MISSION_INFO_LIST
{
	public int eventType;
	public int missionId;
}
