/// <summary>
/// A stage's life (stamina) sale: whether one holds now for the stage.
/// </summary>
public class WorldStageLifeInfo
{
	public class Stage
	{
		public class StageLifeInfo
		{
			public bool IsValid { get; set; }
		}
	}
}
