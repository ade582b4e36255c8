/// <summary>
/// Parses a monster evolution response from JSON into items and converts them to
/// monsterEvolutionInfo objects. When IsProperArray accepts the JSON for materialId, each element
/// becomes an item that reads materialId, materialCode and materialNum. Otherwise items is empty,
/// so CreateMonsterEvolutionInfos returns an empty array rather than failing.
/// </summary>
public class response_MONSTER_EVOLUTION_INFO : responseBase
{
	public response_MONSTER_EVOLUTION_INFO_ITEM[] items;

	public response_MONSTER_EVOLUTION_INFO( JSONObject json )
	{
		if( json.IsProperArray( "materialId" ) )
		{
			items = new response_MONSTER_EVOLUTION_INFO_ITEM[ json.Count ];
			for( int i=0; i<json.Count; i++ )
			{
				items[i] = new response_MONSTER_EVOLUTION_INFO_ITEM( json[i] );
			}
		}
		else
		{
			items = new response_MONSTER_EVOLUTION_INFO_ITEM[0];
		}
	}

	public monsterEvolutionInfo[] CreateMonsterEvolutionInfos()
	{
		monsterEvolutionInfo[] ret = new monsterEvolutionInfo[ items.Length ];
		for( int i=0; i<items.Length; i++ )
		{
			ret[i] = items[i].CreateMonsterEvolutionInfo();
		}
		return ret;
	}
}

public class response_MONSTER_EVOLUTION_INFO_ITEM : responseBase
{
	public int materialId;
	public int materialCode;
	public int materialNum;

	public response_MONSTER_EVOLUTION_INFO_ITEM( JSONObject json )
	{
		materialId		= json.GetInt( "materialId" );
		materialCode	= json.GetInt( "materialCode" );
		materialNum		= json.GetInt( "materialNum" );
	}

	/// <summary>
	/// Copies the three parsed integers into a new info object.
	/// </summary>
	public monsterEvolutionInfo CreateMonsterEvolutionInfo()
	{
		return new monsterEvolutionInfo()
		{
			MaterialId		= materialId,
			MaterialCode	= materialCode,
			MaterialNum		= materialNum,
		};
	}
}
