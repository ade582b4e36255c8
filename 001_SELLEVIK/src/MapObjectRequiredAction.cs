/// <summary>
/// A facility the path waits on (the mana well and its upgrade): the path stops at it, and the
/// facility itself moves the path on (AdvancePathProgress) once it has been used.
/// </summary>
public class MapObjectRequiredAction : MapObjectAction
{
	public MapObjectRequiredAction()
		: base()
	{
		m_Type = MapObjectType.REQUIRED_ACTION;
	}

	public MapObjectRequiredAction(string[] data, WorldMap world)
		: base(data, world)
	{
	}
}
