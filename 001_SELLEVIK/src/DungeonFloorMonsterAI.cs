/*
 * Holds one floor monster's AI setup as three arrays of patterns, skills and danger entries, and
 * converts it to and from a single delimited string through the LocalBaseData helpers.
 * LoadDataString pops three string arrays in order and hands each element to a new child object's
 * own LoadDataString. GetDataString asks each child for its string and pushes the three arrays
 * back in the same order, so the two methods must stay in step. The children split their own
 * strings on '/', while this level uses '|'.
 */
using UnityEngine;

public class DungeonFloorMonsterAI : LocalBaseData
{
	//////////////////////////////////////////////////////////////////////////////
	//
	//フィールドデータ部
	//
	//////////////////////////////////////////////////////////////////////////////

	DungeonFloorMonsterAIPattern[] patterns;
	DungeonFloorMonsterAISkill[]   skills;
	DungeonFloorMonsterAIDanger[]  dangers;

	//////////////////////////////////////////////////////////////////////////////
	//
	//メソッドデータ部
	//
	//////////////////////////////////////////////////////////////////////////////

	//
	//コンストラクタ
	//
	public DungeonFloorMonsterAI()
	{
		// Empty arrays rather than null let GetDataString run on a new object and write three
		// empty sections.
		patterns = new DungeonFloorMonsterAIPattern[0];
		skills = new DungeonFloorMonsterAISkill[0];
		dangers = new DungeonFloorMonsterAIDanger[0];
		SetSepVal("|");
	}

	//
	//プロパティ
	//
	public DungeonFloorMonsterAIPattern[] Patterns
	{
		// The setter stores the array as given; a null value would make GetDataString fail when it
		// reads Length.
		set { patterns = value; }
		get { return patterns; }
	}

	public DungeonFloorMonsterAISkill[] Skills
	{
		set { skills = value; }
		get { return skills; }
	}

	public DungeonFloorMonsterAIDanger[] Dangers
	{
		set { dangers = value; }
		get { return dangers; }
	}

	//
	//ログ出力
	//
	public void DumpLog()
	{
	}

	//
	//stringからロード
	//
	public override bool LoadDataString(string strData)
	{
		// Each call replaces all three arrays, and nothing from an earlier load is kept. The
		// method returns true whatever the input holds.
		SetStringData(strData);

		string[] data_patterns   = PopStringArray();
		patterns = new DungeonFloorMonsterAIPattern[data_patterns.Length];
		for(int i = 0 ; i < data_patterns.Length; i ++) {
			patterns[i] = new DungeonFloorMonsterAIPattern();
			patterns[i].LoadDataString(data_patterns[i]);
		}
		string[] data_skills  = PopStringArray();
		skills = new DungeonFloorMonsterAISkill[data_skills.Length];
		for(int i = 0 ; i < data_skills.Length; i ++) {
			skills[i] = new DungeonFloorMonsterAISkill();
			skills[i].LoadDataString(data_skills[i]);
		}
		string[] data_dangers = PopStringArray();
		dangers = new DungeonFloorMonsterAIDanger[data_dangers.Length];
		for(int i = 0 ; i < data_dangers.Length; i ++) {
			dangers[i] = new DungeonFloorMonsterAIDanger();
			dangers[i].LoadDataString(data_dangers[i]);
		}

		return true;
	}


	//
	//stringに変換
	//
	public override string GetDataString()
	{
		ResetWork();
		int count = 0;
		count = patterns.Length ;
		string[] data_patterns = new string[count];
		for(int i = 0 ; i < count; i ++) {
			data_patterns[i] = patterns[i].GetDataString();
		}
		PushData(data_patterns);
		count = skills.Length ;
		string[] data_skills = new string[count];
		for(int i = 0 ; i < count; i ++) {
			data_skills[i] = skills[i].GetDataString();
		}
		PushData(data_skills);
		count = dangers.Length ;
		string[] data_dangers = new string[count];
		for(int i = 0 ; i < count; i ++) {
			data_dangers[i] = dangers[i].GetDataString();
		}
		PushData(data_dangers);
		return m_oStrData;
	}
}
