/*
 * Game-scene info whose constructor ignores the battle data passed in and whose ResetData does
 * nothing.
 */
namespace RumbleData.RumbleBattle
{
	/// <summary>
	/// ゲームシーンに入ったとき、生成される、ゲーム情報格納クラス
	/// </summary>
	public class RumbleBattleGameInfo : RumbleDataCommon
	{
		public RumbleBattleGameInfo(RumbleBattleData _commonData)
		{
		}
		
		public void ResetData()
		{
		}

	}
}//RumbleData namespace
