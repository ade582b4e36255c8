// One entry of a request's mission list: a mission the player has seen in the list window (MISSION_LIST_WINDOW_NEW_READ), written into the request as a JSON object.
public class APIRequestItem_MISSION_LIST_WINDOW_NEW_READ
{
	public int eventType;
	public int missionId;
}
