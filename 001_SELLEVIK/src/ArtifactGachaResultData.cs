/// <summary>
/// アーティファクトガチャ結果データ
/// </summary>
public class ArtifactGachaResultData : ExtraRewardArtifact
{
    /// <summary>
    /// Parsing is done entirely by the ExtraRewardArtifact base constructor.
    /// </summary>
    public ArtifactGachaResultData(JSONObject json) : base(json) { }
}
