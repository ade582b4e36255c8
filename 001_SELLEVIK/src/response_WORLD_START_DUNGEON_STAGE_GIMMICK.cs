/// <summary>
/// Reads a stage gimmick's type, num, value and turn from JSON, storing value as point, and copies
/// all four into a DungeonGimmickData.
/// </summary>
public class response_WORLD_START_DUNGEON_STAGE_GIMMICK : responseBase
{
		public int				type;
		public int				num;
		public int				point;
		public int				turn;


		public response_WORLD_START_DUNGEON_STAGE_GIMMICK(JSONObject json)
		{
			type = json.GetInt("type");	
			num = json.GetInt("num");	
			point = json.GetInt("value");	
			turn = json.GetInt("turn");
		}


		public DungeonGimmickData	CreateDungeonGimmickData()
		{
			return new DungeonGimmickData () {
				Type		= type,
				Num			= num,
				Point		= point,
				Turn		= turn,
			};
		}
}
