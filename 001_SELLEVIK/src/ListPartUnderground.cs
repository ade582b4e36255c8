using System;
using System.Collections.Generic;

/// <summary>
/// A stage row of the underground's window (ModalUnderground): the base row with the stage's
/// number as its name and the boss's strip of the attribute's boss atlas.
/// </summary>
public class ListPartUnderground : ListPartAdditionalWorldBase<UndergroundGateInfo, UndergroundLayerInfo, UndergroundStageInfo>
{
	protected override string StageName
	{
		get { return StageInfo.StageNumber.ToString(); }
	}

	protected override string BeforeStageName
	{
		get { return BeforeStageInfo.StageNumber.ToString(); }
	}

	protected override string BossTextureName
	{
		get { return "Underground_boss_" + AttributeId; }
	}

	protected override int BossTextureIndex
	{
		get { return (StageInfo.StageNumber - 1) % TextureCount; }
	}

	protected override AdditionalWorldUtil.EventType EventType
	{
		get { return AdditionalWorldUtil.EventType.Underground; }
	}
}
