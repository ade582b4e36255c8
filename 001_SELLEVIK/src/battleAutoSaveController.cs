using System;
using System.Collections.Generic;

public class battleAutoSaveController
{
	public enum AUTO_SAVE_POINT
	{
		SELECT_END = 0,
	};

	public class STAGE_DATA
	{
	}

	public class UNIT_DATA
	{
	}

	public class ENEMY_DATA
	{
	}

	public class PUZZLE_DATA
	{
	}

	public class EVENT_DATA
	{
	}

	public bool interruptionLoad;
	public int loadCount;
	public bool multiGuestCostPayment;
	public bool replaceSeedFlag;
	public int replaceSeedValue;
	public int saveSeed;
	public STAGE_DATA stageData = new STAGE_DATA();
	public UNIT_DATA[] unitData = new UNIT_DATA[0];
	public ENEMY_DATA[] enemyData = new ENEMY_DATA[0];
	public PUZZLE_DATA[][] puzzleData = new PUZZLE_DATA[0][];
	public EVENT_DATA eventData = new EVENT_DATA();
}
