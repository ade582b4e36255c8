/// <summary>
/// Holds a BGM id with start, end and loop positions; the parameterless constructor leaves all four
/// at zero.
/// </summary>
public class DungeonBgmData
{
	public DungeonBgmData() { }
	public DungeonBgmData(int _bgmId, float _start, float _end, float _loop)
	{
		bgmId = _bgmId;
		start = _start;
		end = _end;
		loop = _loop;
	}

	public int bgmId { get; private set; }
	public float start { get; private set; }
	public float end { get; private set; }
	public float loop { get; private set; }

}
