/*
 * Plain value struct holding one lobby's IDs, user count, names and message.
 */
using UnityEngine; 
public struct LobbyInfo {
	public int	LobbyID;
	public int	HostID;
	public int	StageID;
	public int	wsNo;
	public int	LobbyUserNum;
	public string StageName;
	public string HostName;
	public string Message;
}
