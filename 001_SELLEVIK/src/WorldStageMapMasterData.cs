/*
 * Holds one stage's battle map, sky and background IDs plus map, weather and cloud types, as plain
 * get/set ints with a public constructor. debugWorldStageMapMasterDataCreate fills
 * masterDataManager.Instance.worldStageMapMasterDataList with a fixed table of 62 entries for
 * stage IDs 0 to 61, setting four of the seven fields. makeInstance builds a single entry from a
 * JSONObject through an object initializer.
 */
using UnityEngine;

public class WorldStageMapMasterData
{
	/// <summary>
	/// All seven fields start at 0. The debug table never writes mapType, weatherType or cloudType,
	/// so every entry it adds keeps 0 in those three.
	/// </summary>
	private int stageId;
	private int battleMapId;
	private int skyId;
	private int backGroundId;
	private int mapType;
	private int weatherType;
	private int cloudType;
	
	/// <summary>
	/// Public, unlike the private constructors of the other master-data classes here, so the static
	/// builder and any caller can create an instance and fill it field by field.
	/// </summary>
	public WorldStageMapMasterData(){}
	
	/// <summary>
	/// Every property has a public setter, so anyone holding an entry taken from the shared list
	/// can change it in place, and the change shows through that list.
	/// </summary>
	public int StageId
	{
		get { return stageId; }
		set { stageId = value; }
	}
	
	public int BattleMapId
	{
		get { return battleMapId; }
		set { battleMapId = value; }
	}

	public int SkyId
	{
		get { return skyId; }
		set { skyId = value; }
	}
	
	public int BackGroundId
	{
		get { return backGroundId; }
		set { backGroundId = value; }
	}

	public int MapType
	{
		get { return mapType; }
		set { mapType = value; }
	}

	public int WeatherType
	{
		get { return weatherType; }
		set { weatherType = value; }
	}

	public int CloudType
	{
		get { return cloudType; }
		set { cloudType = value; }
	}

	/// <summary>
	/// Appends entries straight to the shared master list without clearing it or checking for stage
	/// IDs already present. Entries go in ascending stageId order, 0 to 61.
	/// </summary>
	public static void debugWorldStageMapMasterDataCreate()
	{

		// tmp is only a reused variable; each block assigns a fresh object with new before filling
		// it, so every list slot gets its own instance. Dropping a new would make the next Add put
		// the same object in again, and later assignments would overwrite the earlier stage's
		// values.
		WorldStageMapMasterData tmp;

		tmp = new WorldStageMapMasterData ();
		// Stage 0 sets every ID to 0, the same values the fields already default to, so this row
		// matches a freshly constructed instance.
		tmp.stageId = 0;
		tmp.battleMapId = 0;
		tmp.backGroundId = 0;
		tmp.skyId = 0;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		// Stages 1 to 6 use a single ID per row for map, background and sky, counting from 1001 to
		// 1006 in step with the stage: stage 3 gets 1003 for all three.
		tmp.stageId = 1;
		tmp.battleMapId = 1001;
		tmp.backGroundId = 1001;
		tmp.skyId = 1001;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 2;
		tmp.battleMapId = 1002;
		tmp.backGroundId = 1002;
		tmp.skyId = 1002;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 3;
		tmp.battleMapId = 1003;
		tmp.backGroundId = 1003;
		tmp.skyId = 1003;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 4;
		tmp.battleMapId = 1004;
		tmp.backGroundId = 1004;
		tmp.skyId = 1004;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 5;
		tmp.battleMapId = 1005;
		tmp.backGroundId = 1005;
		tmp.skyId = 1005;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 6;
		tmp.battleMapId = 1006;
		tmp.backGroundId = 1006;
		tmp.skyId = 1006;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		// Stage 7 does not continue to 1007; it repeats stage 6's 1006 for all three IDs.
		tmp.stageId = 7;
		tmp.battleMapId = 1006;
		tmp.backGroundId = 1006;
		tmp.skyId = 1006;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		// From stage 8 the IDs drop to small numbers, and map, background and sky are no longer
		// kept equal. Stage 8 is 1 for all three, but stage 9 pairs map 1 with background 2 and
		// sky 2.
		tmp.stageId = 8;
		tmp.battleMapId = 1;
		tmp.backGroundId = 1;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 9;
		tmp.battleMapId = 1;
		tmp.backGroundId = 2;
		tmp.skyId = 2;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		// Stage 10 moves map to 2 and background to 3 while sky stays at 2, so a background ID can
		// run ahead of the map ID.
		tmp.stageId = 10;
		tmp.battleMapId = 2;
		tmp.backGroundId = 3;
		tmp.skyId = 2;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 11;
		tmp.battleMapId = 3;
		tmp.backGroundId = 4;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		// Stages 12 to 14 again give map and background the same value (4, 5, 6) with sky 1. Stage
		// 15 keeps the pair equal at 7 but switches sky to 2.
		tmp.stageId = 12;
		tmp.battleMapId = 4;
		tmp.backGroundId = 4;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 13;
		tmp.battleMapId = 5;
		tmp.backGroundId = 5;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 14;
		tmp.battleMapId = 6;
		tmp.backGroundId = 6;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 15;
		tmp.battleMapId = 7;
		tmp.backGroundId = 7;
		tmp.skyId = 2;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 16;
		tmp.battleMapId = 8;
		tmp.backGroundId = 8;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		// Map IDs can be shared by stages far apart: stage 17 uses map 9 with background 4, and
		// stages 26 and 37 pick map 9 again with backgrounds 15 and 24.
		tmp.stageId = 17;
		tmp.battleMapId = 9;
		tmp.backGroundId = 4;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		// Stage 18 goes back to map 1 while keeping background 4 from the stages around it. Stage
		// 19 then uses map 11 with the same background and sky.
		tmp.stageId = 18;
		tmp.battleMapId = 1;
		tmp.backGroundId = 4;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 19;
		tmp.battleMapId = 11;
		tmp.backGroundId = 4;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 20;
		tmp.battleMapId = 12;
		tmp.backGroundId = 9;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 21;
		tmp.battleMapId = 13;
		tmp.backGroundId = 1;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 22;
		tmp.battleMapId = 14;
		tmp.backGroundId = 11;
		tmp.skyId = 2;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 23;
		tmp.battleMapId = 5;
		tmp.backGroundId = 12;
		tmp.skyId = 2;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		// Stage 24 introduces sky 3. Across the table sky stays within 0 to 6, with 6 used only at
		// stage 46.
		tmp.stageId = 24;
		tmp.battleMapId = 16;
		tmp.backGroundId = 13;
		tmp.skyId = 3;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		// Stage 25 is the first after stage 0 to set sky to 0. That value recurs at stages 34 to
		// 36, 43, 57 and 58.
		tmp.stageId = 25;
		tmp.battleMapId = 17;
		tmp.backGroundId = 14;
		tmp.skyId = 0;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 26;
		tmp.battleMapId = 9;
		tmp.backGroundId = 15;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 27;
		tmp.battleMapId = 19;
		tmp.backGroundId = 16;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 28;
		tmp.battleMapId = 20;
		tmp.backGroundId = 16;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 29;
		tmp.battleMapId = 21;
		tmp.backGroundId = 17;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		// Stage 30 copies stage 16 exactly: map 8, background 8, sky 1.
		tmp.stageId = 30;
		tmp.battleMapId = 8;
		tmp.backGroundId = 8;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 31;
		tmp.battleMapId = 22;
		tmp.backGroundId = 18;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 32;
		tmp.battleMapId = 23;
		tmp.backGroundId = 19;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 33;
		tmp.battleMapId = 24;
		tmp.backGroundId = 20;
		tmp.skyId = 4;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		// Stage 34 sets background 22 right after stage 33's 20. Stage 36 jumps to background 31
		// while keeping stage 35's map 26 and sky 0.
		tmp.stageId = 34;
		tmp.battleMapId = 25;
		tmp.backGroundId = 22;
		tmp.skyId = 0;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 35;
		tmp.battleMapId = 26;
		tmp.backGroundId = 23;
		tmp.skyId = 0;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 36;
		tmp.battleMapId = 26;
		tmp.backGroundId = 31;
		tmp.skyId = 0;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 37;
		tmp.battleMapId = 9;
		tmp.backGroundId = 24;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		// Stages 38 and 39 share map 27 but differ in background (25, 26) and sky (5, 3). Map 27
		// recurs at stages 44, 53 and 54.
		tmp.stageId = 38;
		tmp.battleMapId = 27;
		tmp.backGroundId = 25;
		tmp.skyId = 5;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 39;
		tmp.battleMapId = 27;
		tmp.backGroundId = 26;
		tmp.skyId = 3;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 40;
		tmp.battleMapId = 28;
		tmp.backGroundId = 27;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		// Stage 41 returns to map 5, which stages 13 and 23 also use, pairing it here with
		// background 28 and sky 2.
		tmp.stageId = 41;
		tmp.battleMapId = 5;
		tmp.backGroundId = 28;
		tmp.skyId = 2;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 42;
		tmp.battleMapId = 28;
		tmp.backGroundId = 29;
		tmp.skyId = 2;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 43;
		tmp.battleMapId = 29;
		tmp.backGroundId = 30;
		tmp.skyId = 0;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		// Stage 44 uses background 32 after stage 43's 30, since background 31 already went to
		// stage 36.
		tmp.stageId = 44;
		tmp.battleMapId = 27;
		tmp.backGroundId = 32;
		tmp.skyId = 2;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 45;
		tmp.battleMapId = 32;
		tmp.backGroundId = 33;
		tmp.skyId = 2;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 46;
		tmp.battleMapId = 33;
		tmp.backGroundId = 34;
		tmp.skyId = 6;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 47;
		tmp.battleMapId = 34;
		tmp.backGroundId = 35;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		// Stages 48 and 49 differ only in sky, 1 then 2; both use map 35 and background 36.
		tmp.stageId = 48;
		tmp.battleMapId = 35;
		tmp.backGroundId = 36;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 49;
		tmp.battleMapId = 35;
		tmp.backGroundId = 36;
		tmp.skyId = 2;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		// Stages 50 and 51 are identical, with map 33, background 37 and sky 2. Map 33 also
		// appears at stage 46 with background 34 and sky 6.
		tmp.stageId = 50;
		tmp.battleMapId = 33;
		tmp.backGroundId = 37;
		tmp.skyId = 2;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 51;
		tmp.battleMapId = 33;
		tmp.backGroundId = 37;
		tmp.skyId = 2;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 52;
		tmp.battleMapId = 36;
		tmp.backGroundId = 38;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 53;
		tmp.battleMapId = 27;
		tmp.backGroundId = 39;
		tmp.skyId = 2;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 54;
		tmp.battleMapId = 27;
		tmp.backGroundId = 40;
		tmp.skyId = 5;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		// Stages 55 and 56 share map 37 with consecutive backgrounds 41 and 42. Stages 57 and 58
		// repeat that pattern with map 38, and stages 59 and 60 with map 39.
		tmp.stageId = 55;
		tmp.battleMapId = 37;
		tmp.backGroundId = 41;
		tmp.skyId = 5;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 56;
		tmp.battleMapId = 37;
		tmp.backGroundId = 42;
		tmp.skyId = 2;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 57;
		tmp.battleMapId = 38;
		tmp.backGroundId = 43;
		tmp.skyId = 0;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 58;
		tmp.battleMapId = 38;
		tmp.backGroundId = 44;
		tmp.skyId = 0;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 59;
		tmp.battleMapId = 39;
		tmp.backGroundId = 45;
		tmp.skyId = 5;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);

		tmp = new WorldStageMapMasterData ();
		tmp.stageId = 60;
		tmp.battleMapId = 39;
		tmp.backGroundId = 46;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
		
		tmp = new WorldStageMapMasterData ();
		// Stage 61 is the last row: map 40, background 47, sky 1. A further stage needs another
		// new, the assignments and an Add in the same shape, and any field left out stays 0.
		tmp.stageId = 61;
		tmp.battleMapId = 40;
		tmp.backGroundId = 47;
		tmp.skyId = 1;
		masterDataManager.Instance.worldStageMapMasterDataList.Add (tmp);
	}

	public static WorldStageMapMasterData makeInstance(JSONObject json, bool isFromServer, int i)
	{
		// The object-initializer form sets all seven fields, whereas the debug table sets four.
		return new WorldStageMapMasterData
		{
			stageId = json.GetInt(""),
			battleMapId = json.GetInt(""),
			skyId = json.GetInt(""),
			backGroundId = json.GetInt(""),
			mapType = json.GetInt(""),
			weatherType = json.GetInt(""),
			cloudType = json.GetInt(""),

		};
	}
	
	public void DumpLog(int i)
	{
	}


}
