/// <summary>
/// An arena free pass of the pass catalogue: its id, name, description, how long it lasts and the
/// colour of its ribbon (0, none, unless the catalogue gives one).
/// </summary>
public class ArenaFreePass
{
	public int ArenaFreePassId { get; set; }
	public string Name { get; set; }
	public int Expire { get; set; }
	public string Description { get; set; }
	public int RibbonColor { get; set; }

	public ArenaFreePass()
	{
		Name = string.Empty;
		Description = string.Empty;
		RibbonColor = 0;
	}
}
