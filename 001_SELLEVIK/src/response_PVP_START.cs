/*
 * The constructor parses the player's deck, the opponent's deck, the gimmick list and the bgm
 * block into reply objects and keeps the raw reply. CreateDungeonStartData then reads the stage
 * rules from that reply and converts the parsed parts into the DungeonStartData the arena battle
 * runs on. A missing or non-array deck or gimmick list becomes an empty array, and a missing bgm
 * keeps the default bgm object. A missing number becomes 0 and a missing string becomes empty.
 * Both sides go through the same helpers, with the opponent's data read from under "enemy".
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The start of an arena battle: the battle and its seed, the stage's rules (turns, damage
/// coefficients, board refresh, reversal, board form, gimmicks, attribute, background and bgm), the
/// player's party and artifacts (deck, artifactDeck) and the opponent's ("enemy": its deck and
/// artifactDeck). {battleId, seedId, stageName, turnLimit, pieceCoefficient, comboCoefficient,
/// attackCoefficientNormal, attackCoefficientBad, attackCoefficientGood, turnChangeType,
/// firstRefresh, firstRefreshBoarderNum, firstRefreshNum, battleLimitTurn, reversal,
/// reversalValue1, reversalValue2, puzzleBoardForm, abilityHpCoefficient, backgroundId,
/// background: {backgroundTexture}, bgm, weatherType, pieceCall, stageAttribute,
/// stageAttributeValue, gimmick: [{type, num, value, turn}], deck: [monster], artifactDeck,
/// enemy: {deck, artifactDeck}}; a monster as response_PVP_START_DECK_MONSTER reads it.
/// </summary>
public class response_PVP_START : responseBase
{
	private JSONObject m_json;
	/// <summary>
	/// Parsed once here; CreateDungeonStartData converts them again on every call.
	/// </summary>
	private response_PVP_START_DECK_MONSTER[] m_deck;
	private response_PVP_START_DECK_MONSTER[] m_enemyDeck;
	private response_WORLD_START_DUNGEON_STAGE_GIMMICK[] m_gimmick;
	/// <summary>
	/// Used as it is when the reply has no bgm block or the block is a JSON null.
	/// </summary>
	private response_WORLD_START_DUNGEON_BGM m_bgm = new response_WORLD_START_DUNGEON_BGM();

	public response_PVP_START(JSONObject json)
	{
		m_json = json;
		m_deck = CreateDeck(json.GetJSONObject("deck"));
		JSONObject enemy = json.GetJSONObject("enemy");
		// With no "enemy" block, CreateDeck gets null and returns an empty opponent deck.
		m_enemyDeck = CreateDeck((enemy != null) ? enemy.GetJSONObject("deck") : null);
		JSONObject gimmick = json.GetJSONObject("gimmick");
		// The IsArray check turns a null or an object under "gimmick" into zero gimmicks instead
		// of reading it as a list.
		int count = (gimmick != null && gimmick.IsArray) ? gimmick.Count : 0;
		m_gimmick = new response_WORLD_START_DUNGEON_STAGE_GIMMICK[count];
		for (int i = 0; i < count; i++)
		{
			m_gimmick[i] = new response_WORLD_START_DUNGEON_STAGE_GIMMICK(gimmick[i]);
		}
		JSONObject bgm = json.GetJSONObject("bgm");
		if (bgm != null && !bgm.IsNull)
		{
			m_bgm = new response_WORLD_START_DUNGEON_BGM(bgm);
		}
	}

	private static response_PVP_START_DECK_MONSTER[] CreateDeck(JSONObject deck)
	{
		// Null or non-array input gives a zero-length array, never null, so CreateDungeonDeck can
		// always read Length.
		int count = (deck != null && deck.IsArray) ? deck.Count : 0;
		response_PVP_START_DECK_MONSTER[] monsters = new response_PVP_START_DECK_MONSTER[count];
		for (int i = 0; i < count; i++)
		{
			monsters[i] = new response_PVP_START_DECK_MONSTER(deck[i]);
		}
		return monsters;
	}

	/// <summary>
	/// Makes one DungeonDeckMonster per parsed monster, in the same order and with the same length.
	/// </summary>
	private static DungeonDeckMonster[] CreateDungeonDeck(response_PVP_START_DECK_MONSTER[] deck)
	{
		DungeonDeckMonster[] monsters = new DungeonDeckMonster[deck.Length];
		for (int i = 0; i < deck.Length; i++)
		{
			monsters[i] = deck[i].CreateDungeonDeckMonster();
		}
		return monsters;
	}

	public DungeonStartData CreateDungeonStartData()
	{
		DungeonStartData data = new DungeonStartData();
		data.ArenaBattleId = m_json.GetInt("battleId", 0);
		data.RandomSeed = m_json.GetInt("seedId", 0);
		data.stageName = m_json.GetString("stageName", string.Empty);
		data.TurnLimit = m_json.GetInt("turnLimit", 0);
		data.PieceCoefficient = m_json.GetInt("pieceCoefficient", 0);
		data.ComboCoefficient = m_json.GetInt("comboCoefficient", 0);
		data.AttackCoefficientNormal = m_json.GetInt("attackCoefficientNormal", 0);
		data.AttackCoefficientBad = m_json.GetInt("attackCoefficientBad", 0);
		data.AttackCoefficientGood = m_json.GetInt("attackCoefficientGood", 0);
		data.TurnChangeType = m_json.GetInt("turnChangeType", 0);
		data.FirstRefresh = m_json.GetInt("firstRefresh", 0);
		data.FirstRefreshBoarderNum = m_json.GetInt("firstRefreshBoarderNum", 0);
		data.FirstRefreshNum = m_json.GetInt("firstRefreshNum", 0);
		data.BattleLimitTurn = m_json.GetInt("battleLimitTurn", 0);
		data.Reversal = m_json.GetInt("reversal", 0);
		data.ReversalValue1 = m_json.GetInt("reversalValue1", 0);
		data.ReversalValue2 = m_json.GetInt("reversalValue2", 0);
		data.puzzleBoardForm = m_json.GetString("puzzleBoardForm", string.Empty);
		data.AbilityHpCoefficient = m_json.GetInt("abilityHpCoefficient", 0);
		data.backgroundId = m_json.GetInt("backgroundId", 0);
		JSONObject background = m_json.GetJSONObject("background");
		// Without a "background" block the texture name is an empty string.
		data.backgroundTexture = (background != null) ? background.GetString("backgroundTexture", string.Empty) : string.Empty;
		data.bgm = m_bgm.CreateDungeonBgmData();
		data.WeatherType = m_json.GetInt("weatherType", 0);
		// pieceCall is read by position: fire, water, glass, light, dark. A shorter array leaves
		// the rest at 0. For example, [3, 1] gives CallFire 3, CallWater 1, and 0 for the other
		// three.
		int[] call = m_json.GetIntArray("pieceCall");
		data.CallFire = (call.Length > 0) ? call[0] : 0;
		data.CallWater = (call.Length > 1) ? call[1] : 0;
		data.CallGlass = (call.Length > 2) ? call[2] : 0;
		data.CallLight = (call.Length > 3) ? call[3] : 0;
		data.CallDark = (call.Length > 4) ? call[4] : 0;
		data.StageAttribute = m_json.GetInt("stageAttribute", 0);
		data.StageAttributeValue = m_json.GetInt("stageAttributeValue", 0);
		// A new array each call, converted in order from the gimmicks parsed in the constructor.
		DungeonGimmickData[] gimmick = new DungeonGimmickData[m_gimmick.Length];
		for (int i = 0; i < m_gimmick.Length; i++)
		{
			gimmick[i] = m_gimmick[i].CreateDungeonGimmickData();
		}
		data.GimmickData = gimmick;
		data.DeckMonsters = CreateDungeonDeck(m_deck);
		data.EnemyDeckMonsters = CreateDungeonDeck(m_enemyDeck);
		// The player's artifacts are read from the top level of the reply and the opponent's from
		// the "enemy" block with the same call; with no enemy block the opponent has an empty
		// artifact array.
		data.DeckArtifacts = BattleArtifactData.CreateListByJson(m_json, false).ToArray();
		JSONObject enemy = m_json.GetJSONObject("enemy");
		data.EnemyDeckArtifacts = (enemy != null) ? BattleArtifactData.CreateListByJson(enemy, false).ToArray() : new BattleArtifactData[0];
		// An arena battle always starts with an empty event skill pattern list.
		data.eventSkillPatternList = new List<EventSkillPatternData>();
		return data;
	}
}
