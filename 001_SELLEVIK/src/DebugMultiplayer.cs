/*
 * Debug MonoBehaviour that draws one "get str" button, 100 by 30 pixels at (10, 10), whose click
 * does nothing. It also holds lobby create, list, join and quit result handlers that only write to
 * the Unity log.
 */
using UnityEngine;

public class DebugMultiplayer : MonoBehaviour {

	private bool	player1;
	private bool	player2;
	private bool	player3;
	private bool	player4;	

	public int playerID;

	// multi
	MultiplayerSocketMessage sm;

	void Start () {

	}

	void OnGUI () {

		if(GUI.Button(new Rect (10, 10, 100, 30), "get str"))
		{
		}
	}
	
	// マルチプレイを複数人数で行う予定ができた時用
	void sample_CreateLobbySuccess(string code)
	{
		Debug.Log ("create lobby success!!");
		// The only handler that reads state: it asks MultiplayerSystem.Lobby for the current lobby
		// ID.
		Debug.Log ("create lobby id is "+MultiplayerSystem.Lobby.GetLobbyID());
	}
	
	void sample_CreateLobbyfailure(string code)
	{
		Debug.Log ("create lobby failed...");
	}
	
	void sample_GetLobbyListSuccess(string code)
	{
		Debug.Log ("we can get lobby list!");
	}
	
	void sample_GetLobbyListFailure(string code)
	{
		Debug.Log ("we can not get lobby list...");
	}
	
	void sample_JoinLobbySuccess(string code)
	{
		Debug.Log ("join lobby success!");
	}
	
	void sample_JoinLobbyFailure(string code)
	{
		Debug.Log ("join lobby failed...");
	}
	
	void sample_QuitLobbySuccess(string code)
	{
		Debug.Log ("quit lobby success!");
	}
	
	void sample_QuitLobbyFailure(string code)
	{
		Debug.Log ("quit lobby falied...");
	}
}
