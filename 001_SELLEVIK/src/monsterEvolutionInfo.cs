/// <summary>
/// One evolution material: its id, code and the number needed.
/// </summary>
public class monsterEvolutionInfo
{
	public int MaterialId { get; set; }
	public int MaterialCode { get; set; }
	public int MaterialNum { get; set; }

	public monsterEvolutionInfo()
	{
	}

	public monsterEvolutionInfo( int materialId, int materialCode, int materialNum )
	{
		MaterialId		= materialId;
		MaterialCode	= materialCode;
		MaterialNum		= materialNum;
	}
}
