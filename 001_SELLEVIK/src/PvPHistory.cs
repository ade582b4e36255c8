using System.Collections.Generic;

/// <summary>
/// One past arena battle against another user, as the battle history reply lists it: the
/// opponent (name, frame, title, class, leader monster), when it was fought, who won, and the
/// opponent's party (monsters, artifacts, weapons) as the party detail window takes them.
/// {userId, targetName, frameId, titleId, createUxTime, result (1: won), isNpc, targetMonsterId,
/// isArousal, targetArenaClassId, monsterList: [{monsterId, level, souls, isArousal, exUnlock}],
/// artifactList: [{artifactId, level}], weaponList: [{weaponId, soul}]}.
/// </summary>
public class PvPHistory
{
	public int m_userId { get; private set; }
	public string m_targetName { get; private set; }
	public int m_frameId { get; private set; }
	public int m_titleId { get; private set; }
	public long m_createUxTime { get; private set; }
	public int m_result { get; private set; }
	public bool m_IsNPC { get; private set; }
	public int m_targetMonsterId { get; private set; }
	public bool m_isArousal { get; private set; }
	public int m_targetArenaClassId { get; private set; }
	public List<Dictionary<string, object>> MonsterList { get; private set; }
	public List<Dictionary<string, object>> ArtifactList { get; private set; }
	public List<Dictionary<string, object>> WeaponList { get; private set; }

	public PvPHistory(JSONObject json)
	{
		MonsterList = new List<Dictionary<string, object>>();
		ArtifactList = new List<Dictionary<string, object>>();
		WeaponList = new List<Dictionary<string, object>>();
		if (json == null || json.IsNull)
		{
			m_targetName = string.Empty;
			return;
		}
		m_userId = json.GetInt("userId", 0);
		m_targetName = json.GetString("targetName", string.Empty);
		m_frameId = json.GetInt("frameId", 0);
		m_titleId = json.GetInt("titleId", 0);
		m_createUxTime = (long)json.GetDouble("createUxTime", 0.0);
		m_result = json.GetInt("result", 0);
		m_IsNPC = json.GetInt("isNpc", 0) == 1;
		m_targetMonsterId = json.GetInt("targetMonsterId", 0);
		m_isArousal = json.GetInt("isArousal", 0) == 1;
		m_targetArenaClassId = json.GetInt("targetArenaClassId", 0);
		JSONObject monsters = json.GetJSONObject("monsterList");
		for (int i = 0; monsters != null && i < monsters.Count; i++)
		{
			Dictionary<string, object> monster = new Dictionary<string, object>();
			monster.Add("MonsterId", monsters[i].GetInt("monsterId", 0));
			monster.Add("MonsterLv", monsters[i].GetInt("level", 0));
			monster.Add("Soul", monsters[i].GetInt("souls", 0));
			monster.Add("IsArousal", monsters[i].GetInt("isArousal", 0) == 1);
			monster.Add("exUnlock", monsters[i].GetInt("exUnlock", 0) == 1);
			MonsterList.Add(monster);
		}
		JSONObject artifacts = json.GetJSONObject("artifactList");
		for (int i = 0; artifacts != null && i < artifacts.Count; i++)
		{
			Dictionary<string, object> artifact = new Dictionary<string, object>();
			artifact.Add("index", i);
			artifact.Add("artifactId", artifacts[i].GetInt("artifactId", 0));
			artifact.Add("level", artifacts[i].GetInt("level", 0));
			ArtifactList.Add(artifact);
		}
		JSONObject weapons = json.GetJSONObject("weaponList");
		for (int i = 0; weapons != null && i < weapons.Count; i++)
		{
			Dictionary<string, object> weapon = new Dictionary<string, object>();
			weapon.Add("weaponId", weapons[i].GetInt("weaponId", 0));
			weapon.Add("soul", weapons[i].GetInt("soul", 0));
			WeaponList.Add(weapon);
		}
	}
}
