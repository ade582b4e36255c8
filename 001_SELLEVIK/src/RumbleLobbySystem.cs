/*
 * Lobby-phase system that RumbleSystem.Lobby creates lazily; it holds no state.
 */
using UnityEngine;
using RumbleData;
using RumbleData.RumbleBattle;

public class RumbleLobbySystem
{
	public RumbleLobbySystem ()
	{
		
	}
}
