/*
 * Reads a final round's name, event count and per-user final results keyed by user ID. userInfo
 * keys that are not integers are skipped, and without userInfo FinalUserResults stays null.
 */
using System.Collections.Generic;

public class ChampionshipFinalWinnerInfo
{
	public ChampionshipFinalWinnerInfo(JSONObject json)
	{
		if(json == null) return;

		string key = "name";
		RoundName = json.GetString(key, string.Empty);
		key = "eventCnt";
		EventCount = json.GetInt(key, 0);
		key = "userInfo";
		JSONObject infoJson = json.GetJSONObject(key);
		if(infoJson != null)
		{
			FinalUserResults = new Dictionary<int, ChampionshpResultUserInfoForFinal>();
			var keyList = infoJson.keys;

			for(int i = 0; i < keyList.Count; ++i)
			{
				int userId = 0;
				if(int.TryParse(keyList[i], out userId))
				{
					// Each entry's value is parsed as one final result row.
					FinalUserResults.Add(userId, new ChampionshpResultUserInfoForFinal(infoJson[keyList[i]]));
				}
				else continue;
			}
		}
	}

	public string RoundName { get; private set; }
	public int EventCount { get; private set; }
	public Dictionary<int, ChampionshpResultUserInfoForFinal> FinalUserResults { get; private set; }
}
