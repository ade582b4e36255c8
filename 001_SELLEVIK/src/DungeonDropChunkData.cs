/// <summary>
/// Groups the drops of one monster chunk: its id, count and sort key plus optional gacha results,
/// limit-break data and orb values, all fixed after construction.
/// </summary>
public class DungeonDropChunkData
{
	public DungeonDropChunkData()
	{
		monsterChunkId = 0;
		chunkNum = 0;
		sortId = 0;
		dropResults = null;
		dropLimitBreak = null;
		dropOrb = null;
	}

	/// <summary>
	/// Any omitted drop array stays null, as in the parameterless constructor.
	/// </summary>
	public DungeonDropChunkData(int _monsterChunkId, int _chunkNum, int _sortId, GachaResultData[] _dropResults = null, GachaLimiteBreakData[] _dropLimitBreak = null, int[] _dropOrb = null)
	{
		monsterChunkId = _monsterChunkId;
		chunkNum = _chunkNum;
		sortId = _sortId;
		dropResults = _dropResults;
		dropLimitBreak = _dropLimitBreak;
		dropOrb = _dropOrb;
	}

	public int monsterChunkId { get; private set; }
	public int chunkNum { get; private set; }
	public int sortId { get; private set; }
	public GachaResultData[] dropResults { get; private set; }
	public GachaLimiteBreakData[] dropLimitBreak { get; private set; }
	public int[] dropOrb { get; private set; }

}
