/// <summary>
/// The user's bonus data that UserEtcData keeps (UserEtcData.bonusData); no file reads a part of
/// it, so it holds nothing yet.
/// </summary>
public class BonusData
{
}
