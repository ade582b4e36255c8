/// <summary>
/// An artifact's effect at a level: its effect value grows evenly from the master record's
/// EffectValueMin at level 1 to EffectValueMax at its highest level; the descriptions are the
/// master texts with that value (and the option value) filled in.
/// </summary>
public class CalcArtifact
{
	public static int LevelEffectValue(ArtifactMasterCache master, int level)
	{
		if (master == null)
		{
			return 0;
		}
		if (master.MaxLevel <= 1 || level >= master.MaxLevel)
		{
			return master.EffectValueMax;
		}
		if (level <= 1)
		{
			return master.EffectValueMin;
		}
		return master.EffectValueMin + (master.EffectValueMax - master.EffectValueMin) * (level - 1) / (master.MaxLevel - 1);
	}

	public static string LevelEffectValueDescription(int artifactId, int level)
	{
		ArtifactMasterCache master = Singleton<ArtifactManager>.Instance.GetArtifactMaster(artifactId);
		if (master == null)
		{
			return string.Empty;
		}
		return UIUtil.Format(master.Description, LevelEffectValue(master, level), master.OptionValue);
	}

	public static string LevelEffectValueSimpleDescription(ArtifactMasterCache master, int level)
	{
		if (master == null)
		{
			return string.Empty;
		}
		return UIUtil.Format(master.SimpleDescription, LevelEffectValue(master, level), master.OptionValue);
	}
}
