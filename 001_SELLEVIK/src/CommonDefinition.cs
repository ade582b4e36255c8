/// <summary>
/// Definitions shared by the monster screens.
/// </summary>
public class CommonDefinition
{
	/// <summary>
	/// A monster's evolution step (the master record's EvolutionStep); step 1 is the original form.
	/// </summary>
	public enum Monster_Evolution
	{
		Step_1 = 1,
	}
}
