/*
 * Game-phase system that RumbleSystem.Game creates lazily; it holds no state.
 */
using UnityEngine;
using RumbleData.RumbleBattle;
using RumbleData;

public class RumbleGameSystem 
{
	
	public RumbleGameSystem ()
	{
		
	}
}
