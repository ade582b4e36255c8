using System.Collections.Generic;
using UnityEngine;

/*
 * ステージセーブ情報
 * A stage saved before its boss, as the server hands back the "stageSaveData" that the battle sent
 * (battleMain.getStageAgainInfo): the stage, the wave, the mana and exp dropped so far, the rock
 * pieces on the board and the live and defeated enemies.
 */
public class BattleStageSaveInfo
{
	public bool BattleStageSaveFlag { get; private set; }
	public int BattleStageSaveId { get; private set; }
	public int BattleStageSaveWave { get; private set; }
	public int BattleStageSaveMana { get; private set; }
	public int BattleStageSaveExp { get; private set; }
	public int BattleStageSaveArtifactRockReduceNum { get; private set; }
	public bool BattleStageSaveRockFlag { get; private set; }
	public List<Vector2> BattleStageSaveRockInfoList { get; private set; }
	public List<BattleStageSaveEnemyItem> BattleStageSaveEnemyInfoList { get; private set; }
	public List<BattleStageSaveDeadEnemyItem> BattleStageSaveDeadEnemyInfoList { get; private set; }

	/// <summary>
	/// No save: the flag is off and the wave is -1.
	/// </summary>
	public BattleStageSaveInfo()
	{
		BattleStageSaveWave = -1;
		BattleStageSaveRockInfoList = new List<Vector2>();
		BattleStageSaveEnemyInfoList = new List<BattleStageSaveEnemyItem>();
		BattleStageSaveDeadEnemyInfoList = new List<BattleStageSaveDeadEnemyItem>();
	}

	/// <summary>
	/// Reads the save; a missing or empty object is no save.
	/// </summary>
	public BattleStageSaveInfo(JSONObject json) : this()
	{
		if (json == null || json.IsEmpty || !json.HasField("stageId"))
		{
			return;
		}
		BattleStageSaveFlag = true;
		BattleStageSaveId = json.GetInt("stageId");
		BattleStageSaveWave = json.GetInt("wave", -1);
		BattleStageSaveMana = json.GetInt("mana");
		BattleStageSaveExp = json.GetInt("exp");
		BattleStageSaveArtifactRockReduceNum = json.GetInt("afRockNum");

		JSONObject rockData = json.GetJSONObject("rockData");
		if (rockData != null && rockData.list != null)
		{
			BattleStageSaveRockFlag = true;
			foreach (JSONObject rock in rockData.list)
			{
				BattleStageSaveRockInfoList.Add(new Vector2(rock.GetInt("x"), rock.GetInt("y")));
			}
		}

		JSONObject enemyData = json.GetJSONObject("enemyData");
		if (enemyData != null && enemyData.list != null)
		{
			foreach (JSONObject enemy in enemyData.list)
			{
				BattleStageSaveEnemyItem item = new BattleStageSaveEnemyItem();
				item.WorldEnemyId = enemy.GetInt("id");
				item.Hp = enemy.GetInt("hp");
				item.PositionId = enemy.GetInt("pos");
				item.Revive = enemy.GetInt("rev");
				item.Call = enemy.GetInt("call");
				BattleStageSaveEnemyInfoList.Add(item);
			}
		}

		JSONObject deadEnemyData = json.GetJSONObject("deadEnemyData");
		if (deadEnemyData != null && deadEnemyData.list != null)
		{
			foreach (JSONObject enemy in deadEnemyData.list)
			{
				BattleStageSaveDeadEnemyItem item = new BattleStageSaveDeadEnemyItem();
				item.WorldEnemyId = enemy.GetInt("id");
				item.PositionId = enemy.GetInt("pos");
				BattleStageSaveDeadEnemyInfoList.Add(item);
			}
		}
	}
}
