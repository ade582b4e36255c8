/// <summary>
/// Parses the start-dungeon response into a tree of response objects: deck monsters, floors, each
/// floor's enemies, their drops, and their AI patterns and skills. CreateDungeonStartData then
/// walks that tree top-down, each node calling its children's Create methods, to build
/// DungeonStartData, DungeonFloor, DungeonFloorMonster and DungeonFloorMonsterAI in the same index
/// order as the JSON. The constructors replace missing or wrongly shaped lists with zero-length
/// arrays, so the Create loops here run without null checks. Floor conversion also queries
/// masterDataManager for message ids. The multi-dungeon classes at the end repeat the monster, AI
/// and pattern parsing with escape_trun and enemyNum added.
/// </summary>
public class response_WORLD_START_ADVENT_DUNGEON : responseBase
{
    public int fluke;
    public int panelDiffic;
    public int lead1;
    public int lead2;
    public int lead3;
    public int leadDownRate;
    public int leadStopChain;
    public int bombRate;
    public int clearBorderTurn;
    public int continuous;
    public int addExp;
    public int addMoney;
    public int addFriendDeckCost;
    /// <summary>
    /// deck and dungeonFloor are always non-null after the constructor runs, and
    /// CreateDungeonStartData relies on this when it reads their Length.
    /// </summary>
    public response_WORLD_START_ADVENT_DUNGEON_DECK_MONSTER[] deck;
    public response_WORLD_START_ADVENT_DUNGEON_FLOOR[] dungeonFloor;

    /// <summary>
    /// Scalars are read by key first. deck and dungeonFloor are then built from the matching JSON
    /// arrays, with each child constructor parsing its own subtree down to the AI skills.
    /// </summary>
    public response_WORLD_START_ADVENT_DUNGEON(JSONObject json)
    {
        this.fluke = json.GetInt("fluke");
        this.panelDiffic = json.GetInt("panelDiffic");
        this.lead1 = json.GetInt("lead1");
        this.lead2 = json.GetInt("lead2");
        this.lead3 = json.GetInt("lead3");
        this.leadDownRate = json.GetInt("leadDownRate");
        this.leadStopChain = json.GetInt("leadStopChain");
        this.bombRate = json.GetInt("bombRate");
        this.clearBorderTurn = json.GetInt("clearBorderTurn");
        this.continuous = json.GetInt("continuous");
        this.addExp = json.GetInt("addExp");
        this.addMoney = json.GetInt("addMoney");
        this.addFriendDeckCost = json.GetInt("addFriendDeckCost");
        JSONObject jsonDeck = json.GetJSONObject("deck");
        // The deck is parsed only from an array with at least one entry; an object or an empty
        // array both give a zero-length deck and, later, an empty DeckMonsters.
        if (jsonDeck.IsArray && jsonDeck.Count > 0)
        {
            this.deck = new response_WORLD_START_ADVENT_DUNGEON_DECK_MONSTER[jsonDeck.Count];
            for (int j= 0; j < jsonDeck.Count; j++)
            {
                // Each entry's constructor reads its own keys, so the deck order matches the JSON
                // array order.
                this.deck[j] = new response_WORLD_START_ADVENT_DUNGEON_DECK_MONSTER(jsonDeck[j]);
            }
        }
        else
        {
            this.deck = new response_WORLD_START_ADVENT_DUNGEON_DECK_MONSTER[0];
        }
        JSONObject jsonDungeonFloor = json.GetJSONObject("dungeonFloor");
        // The shape check uses floorNum, one of the keys the floor constructor reads; if it fails,
        // the start data carries no floors at all.
        if (jsonDungeonFloor.IsProperArray("floorNum"))
        {
            this.dungeonFloor = new response_WORLD_START_ADVENT_DUNGEON_FLOOR[jsonDungeonFloor.Count];
            for (int i = 0; i < jsonDungeonFloor.Count; i++)
            {
                this.dungeonFloor[i] = new response_WORLD_START_ADVENT_DUNGEON_FLOOR(jsonDungeonFloor[i]);
            }
        }
        else
        {
            this.dungeonFloor = new response_WORLD_START_ADVENT_DUNGEON_FLOOR[0];
        }
    }
    /// <summary>
    /// Of the scalar fields, only ClearBorderTurn and Continuous are copied. The deck and floors
    /// are converted in index order, so DeckMonsters[i] and Floors[i] come from deck[i] and
    /// dungeonFloor[i].
    /// </summary>
    public DungeonStartData CreateDungeonStartData()
    {
        DungeonStartData result = new DungeonStartData();
        result.ClearBorderTurn = this.clearBorderTurn;
        result.Continuous = this.continuous;
        // The array is sized to deck.Length, so a zero-length deck gives an empty, non-null
        // DeckMonsters.
        DungeonDeckMonster[] deckMonsters = new DungeonDeckMonster[this.deck.Length];
        for (int i = 0; i < this.deck.Length; i++)
        {
            deckMonsters[i] = this.deck[i].CreateDungeonDeckMonster();
        }
        result.DeckMonsters = deckMonsters;
        DungeonFloor[] floors = new DungeonFloor[this.dungeonFloor.Length];
        for (int i = 0; i < this.dungeonFloor.Length; i++)
        {
            // Each floor conversion also queries masterDataManager for that floor's messages and
            // converts the floor's enemies.
            floors[i] = this.dungeonFloor[i].CreateDungeonFloor();
        }
        result.Floors = floors;
        return result;
    }
}

public class response_WORLD_START_ADVENT_DUNGEON_DECK_MONSTER : responseBase
{
    public int monsterId;
    public int level;
    public int hp;
    public int attack;
    public int magic;
    public int autoSkillId;
    public int actionSkillId;
    public int fellowFlg;

    public response_WORLD_START_ADVENT_DUNGEON_DECK_MONSTER(JSONObject json)
    {
        this.monsterId = json.GetInt("monsterId");
        this.level = json.GetInt("level");
        this.hp = json.GetInt("hp");
        this.attack = json.GetInt("attack");
        this.magic = json.GetInt("magic");
        this.autoSkillId = json.GetInt("autoSkillId");
        this.actionSkillId = json.GetInt("actionSkillId");
        this.fellowFlg = json.GetInt("fellowFlg");
    }
    /// <summary>
    /// Copies id, level, hp and attack; Soul is fixed at 0 instead of coming from the response.
    /// </summary>
    public DungeonDeckMonster CreateDungeonDeckMonster()
    {
        return new DungeonDeckMonster()
        {
            MonsterId = this.monsterId,
            Level = this.level,
            Hp = this.hp,
            Attack = this.attack,
            Soul = 0
        };
    }
}

public class response_WORLD_START_ADVENT_DUNGEON_FLOOR : responseBase
{
    public int floorId;
    public int floorNum;
    public int floorType;
    public int exp;
    /// <summary>
    /// Set to an empty array when the enemy list fails its shape check, so CreateDungeonFloor
    /// always has an array to convert.
    /// </summary>
    public response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER[] enemy;

    /// <summary>
    /// Reads the floor's scalars, then its enemy list. The enemy constructors in turn parse drops
    /// and AI, so one floor entry carries its whole enemy subtree.
    /// </summary>
    public response_WORLD_START_ADVENT_DUNGEON_FLOOR(JSONObject json)
    {
        this.floorId = json.GetInt("floorId");
        this.floorNum = json.GetInt("floorNum");
        this.floorType = json.GetInt("floorType");
        this.exp = json.GetInt("exp");
        JSONObject jsonEnemy = json.GetJSONObject("enemy");
        // The shape check is keyed on monsterId, which each enemy constructor reads.
        if (jsonEnemy.IsProperArray("monsterId"))
        {
            this.enemy = new response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER[jsonEnemy.Count];
            for (int i = 0; i < jsonEnemy.Count; i++)
            {
                this.enemy[i] = new response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER(jsonEnemy[i]);
            }
        }
        else
        {
            this.enemy = new response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER[0];
        }
    }
    /// <summary>
    /// Fills the floor's own fields and splits its master-data message ids into start and end
    /// lists. It then converts the enemies and stamps each one with this floor's number.
    /// </summary>
    public DungeonFloor CreateDungeonFloor()
    {
        DungeonFloor result = new DungeonFloor();
        result.FloorId = floorId;
        result.FloorNo = floorNum;
        // This is a plain cast: C# accepts int values with no matching TYPE member, so an unknown
        // floorType passes through as that raw value.
        result.FloorType = (DungeonFloor.TYPE)floorType;
        result.Exp = exp;

        // The message ids come from locally loaded master data keyed by floorId, not from the
        // response.
        int[] messageIds = masterDataManager.Instance.getWorldDungeonFloorMessageIdsByWorldDungeonFloorId(floorId);

        // ダンジョンテンポラリからスタート・エンドメッセージの個数取得
        int startMessageCount = 0;
        int endMessageCount = 0;
        // The first pass only counts Type 1 and Type 2 entries so that both arrays can be sized
        // exactly; ids with no master data or with any other Type are left out of both.
        for (int i = 0; i < messageIds.Length; ++i)
        {
            WorldDungeonFloorMessageMasterData masterData = masterDataManager.Instance.getWorldDungeonFloorMessageMasterData(messageIds[i]);

            if (masterData != null)
            {
                if (masterData.Type == 1) // 始まり
                {
                    ++startMessageCount;
                }
                else if (masterData.Type == 2) // 終わり
                {
                    ++endMessageCount;
                }
            }
        }

        int startMessageNumber = 0;
        int endMessageNumber = 0;
        // Sized from the first-pass counts; with no matching messages, both arrays are zero-length
        // rather than null.
        int[] startMessageIds = new int[startMessageCount];
        int[] endMessageIds = new int[endMessageCount];

        // The second pass repeats the lookups with the same Type tests and fills the arrays in the
        // original id order. If the two passes tested differently, an index would run past an
        // array or leave zero entries. Example: ids 10, 11, 12 with Types 1, 2, 1 give start {10,
        // 12} and end {11}.
        for (int i = 0; i < messageIds.Length; ++i)
        {
            WorldDungeonFloorMessageMasterData masterData = masterDataManager.Instance.getWorldDungeonFloorMessageMasterData(messageIds[i]);

            if (masterData != null)
            {
                if (masterData.Type == 1)
                {
                    startMessageIds[startMessageNumber++] = messageIds[i];
                }
                else if (masterData.Type == 2)
                {
                    endMessageIds[endMessageNumber++] = messageIds[i];
                }
            }
        }

        result.StartMessageIds = startMessageIds;
        result.EndMessageIds = endMessageIds;

        DungeonFloorMonster[] enemies = new DungeonFloorMonster[this.enemy.Length];
        for (int i = 0; i < this.enemy.Length; i++)
        {
            enemies[i] = this.enemy[i].CreateDungeonFloorMonster();
            // The monster conversion never sets FloorNo, so each enemy takes it from this floor
            // here, keeping the enemy order from the response.
            enemies[i].FloorNo = this.floorNum;
        }
        result.Monsters = enemies;
        return result;
    }
}

public class response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER : responseBase
{
    public int worldEnemyId;
    public int monsterId;
    public int type;
    public int level;
    public int hp;
    public int attack;
    public int defense;
    public int attackTargetType;
    public int initAttackInterval;
    public int attackInterval;
    public int size;
    /// <summary>
    /// Always non-null: a drops list of an unexpected shape leaves a zero-length array.
    /// </summary>
    public response_ASSET_DATA[] drops;
    public response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI ai;

    /// <summary>
    /// Reads the enemy's scalars, then its drops, then its AI. The drops fall back to an empty
    /// array and the AI to empty lists when their JSON is missing or misshaped.
    /// </summary>
    public response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER(JSONObject json)
    {
        this.worldEnemyId = json.GetInt("worldEnemyId");
        this.monsterId = json.GetInt("monsterId");
        this.type = json.GetInt("type");
        this.level = json.GetInt("level");
        this.hp = json.GetInt("hp");
        this.attack = json.GetInt("attack");
        this.defense = json.GetInt("defense");
        this.attackTargetType = json.GetInt("attackTargetType");
        this.initAttackInterval = json.GetInt("initAttackInterval");
        this.attackInterval = json.GetInt("attackInterval");
        this.size = json.GetInt("size");
        JSONObject jsonDrops = json.GetJSONObject("drops");
        // The shape check is keyed on assetCategoryId before each entry is handed to
        // response_ASSET_DATA.
        if (jsonDrops.IsProperArray("assetCategoryId"))
        {
            this.drops = new response_ASSET_DATA[jsonDrops.Count];
            for (int i = 0; i < jsonDrops.Count; ++i)
            {
                this.drops[i] = new response_ASSET_DATA(jsonDrops[i]);
            }
        }
        else
        {
            this.drops = new response_ASSET_DATA[0];
        }
        // If GetJSONObject yields null for ai, the AI constructor falls back to empty pattern and
        // skill arrays. ai itself is therefore always set, and CreateDungeonFloorMonster can call
        // into it.
        this.ai = new response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI(json.GetJSONObject("ai"));
    }
    /// <summary>
    /// Drops are converted one to one in response order; the returned monster's FloorNo is left for
    /// CreateDungeonFloor to set.
    /// </summary>
    public DungeonFloorMonster CreateDungeonFloorMonster()
    {
        AssetData[] drops = new AssetData[this.drops.Length];
        for (int i = 0; i < drops.Length; i++)
        {
            drops[i] = this.drops[i].CreateAssetData();
        }
        return new DungeonFloorMonster()
        {
            WorldEnemyId = this.worldEnemyId,
            MonsterId = this.monsterId,
            Hp = this.hp,
            Attack = this.attack,
            Defense = this.defense,
            AttackTargetType = this.attackTargetType,
            InitAttackInterval = this.initAttackInterval,
            AttackInterval = this.attackInterval,
            Size = this.size,
            Drops = drops,
            AI = this.ai.CreateDungeonFloorMonsterAI()
        };
    }
}


public class response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI : responseBase
{
    public response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI_PATTERN[] pattern;
    public response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI_SKILL[] skill;

    /// <summary>
    /// A null json returns early with empty pattern and skill arrays, so
    /// CreateDungeonFloorMonsterAI can read both lengths without checks.
    /// </summary>
    public response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI(JSONObject json)
    {
        if (json == null)
        {
            this.pattern = new response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI_PATTERN[0];
            this.skill = new response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI_SKILL[0];
            return;
        }
        JSONObject jsonPattern = json.GetJSONObject("pattern");
        // Both lists are shape-checked on worldEnemyAiSkillId, a field that pattern and skill
        // entries both read; a missing or failing list becomes empty without affecting the other.
        if (jsonPattern != null && jsonPattern.IsProperArray("worldEnemyAiSkillId"))
        {
            // Sized to jsonPattern.Count, one pattern per JSON entry, in the same order.
            this.pattern = new response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI_PATTERN[jsonPattern.Count];
            for (int i = 0; i < jsonPattern.Count; ++i)
            {
                this.pattern[i] = new response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI_PATTERN(jsonPattern[i]);
            }
        }
        else
        {
            this.pattern = new response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI_PATTERN[0];
        }
        JSONObject jsonSkill = json.GetJSONObject("skill");
        if (jsonSkill != null && jsonSkill.IsProperArray("worldEnemyAiSkillId"))
        {
            this.skill = new response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI_SKILL[jsonSkill.Count];
            for (int i = 0; i < jsonSkill.Count; ++i)
            {
                this.skill[i] = new response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI_SKILL(jsonSkill[i]);
            }
        }
        else
        {
            this.skill = new response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI_SKILL[0];
        }
    }
    /// <summary>
    /// Patterns and skills are converted independently, in index order; no lookup between a
    /// pattern's WorldEnemyAiSkillId and the skills list happens here.
    /// </summary>
    public DungeonFloorMonsterAI CreateDungeonFloorMonsterAI()
    {
        DungeonFloorMonsterAIPattern[] patterns = new DungeonFloorMonsterAIPattern[this.pattern.Length];
        for (int i = 0; i < this.pattern.Length; i++)
        {
            patterns[i] = this.pattern[i].CreateDungeonFloorMonsterAIPattern();
        }
        DungeonFloorMonsterAISkill[] skills = new DungeonFloorMonsterAISkill[this.skill.Length];
        for (int i = 0; i < this.skill.Length; i++)
        {
            skills[i] = this.skill[i].CreateDungeonFloorMonsterAISkill();
        }
        return new DungeonFloorMonsterAI()
        {
            Patterns = patterns,
            Skills = skills
        };
    }
}

public class response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI_PATTERN : responseBase
{
    public int firstFlg;
    public int type;
    public int minHpRange;
    public int maxHpRange;
    public int priority;
    public int rate;
    public int worldEnemyAiSkillId;

    /// <summary>
    /// Every key is read with GetInt, and the Create method copies the values unchanged.
    /// </summary>
    public response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI_PATTERN(JSONObject json)
    {
        this.firstFlg = json.GetInt("firstFlg");
        this.type = json.GetInt("type");
        this.minHpRange = json.GetInt("minHpRange");
        this.maxHpRange = json.GetInt("maxHpRange");
        this.priority = json.GetInt("priority");
        this.rate = json.GetInt("rate");
        this.worldEnemyAiSkillId = json.GetInt("worldEnemyAiSkillId");
    }
    public DungeonFloorMonsterAIPattern CreateDungeonFloorMonsterAIPattern()
    {
        return new DungeonFloorMonsterAIPattern()
        {
            FirstFlg = this.firstFlg,
            Type = this.type,
            MinHpRange = this.minHpRange,
            MaxHpRange = this.maxHpRange,
            Priority = this.priority,
            Rate = this.rate,
            WorldEnemyAiSkillId = this.worldEnemyAiSkillId
        };
    }
}
public class response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI_SKILL : responseBase
{
    public int worldEnemyAiSkillId;
    public string name;
    public string description;
    public int type;
    public int attribute;
    public int tribe;
    public int target;
    public int targetNumMin;
    public int targetNumMax;
    public int motionCountMin;
    public int motionCountMax;
    public int effectiveTimeMin;
    public int effectiveTimeMax;
    public int pointMin;
    public int pointMax;
    public int puzzlePieceBefore;
    public int puzzlePieceAfter;
    public int viewFlg;
    public int detailViewFlg;

    /// <summary>
    /// The Min and Max pairs are stored as received, with no ordering applied between them.
    /// </summary>
    public response_WORLD_START_ADVENT_DUNGEON_FLOOR_MONSTER_AI_SKILL(JSONObject json)
    {
        this.worldEnemyAiSkillId = json.GetInt("worldEnemyAiSkillId");
        this.name = json.GetString("name");
        this.description = json.GetString("description");
        this.type = json.GetInt("type");
        this.attribute = json.GetInt("attribute");
        this.tribe = json.GetInt("tribe");
        this.target = json.GetInt("target");
        this.targetNumMin = json.GetInt("targetNumMin");
        this.targetNumMax = json.GetInt("targetNumMax");
        this.motionCountMin = json.GetInt("motionCountMin");
        this.motionCountMax = json.GetInt("motionCountMax");
        this.effectiveTimeMin = json.GetInt("effectiveTimeMin");
        this.effectiveTimeMax = json.GetInt("effectiveTimeMax");
        this.pointMin = json.GetInt("pointMin");
        this.pointMax = json.GetInt("pointMax");
        this.puzzlePieceBefore = json.GetInt("puzzlePieceBefore");
        this.puzzlePieceAfter = json.GetInt("puzzlePieceAfter");
        this.viewFlg = json.GetInt("viewFlg");
        this.detailViewFlg = json.GetInt("detailViewFlg");
        
    }
    /// <summary>
    /// Copies the skill id and the numeric type, target, count, time and point ranges; the name,
    /// description, puzzle piece and view fields stay only on this response object.
    /// </summary>
    public DungeonFloorMonsterAISkill CreateDungeonFloorMonsterAISkill()
    {
        return new DungeonFloorMonsterAISkill()
        {
            WorldEnemyAiSkillId = this.worldEnemyAiSkillId,
            Type = this.type,
            Attribute = this.attribute,
            Tribe = this.tribe,
            Target = this.target,
            TargetNumMin = this.targetNumMin,
            TargetNumMax = this.targetNumMax,
            MotionCountMin = this.motionCountMin,
            MotionCountMax = this.motionCountMax,
            EffectiveTimeMin = this.effectiveTimeMin,
            EffectiveTimeMax = this.effectiveTimeMax,
            PointMin = this.pointMin,
            PointMax = this.pointMax
        };
    }
}
#region マルチダンジョン用
/// <summary>
/// Mirrors the advent floor monster and adds escape_trun, which CreateDungeonFloorMonster forwards
/// as Escape_trun.
/// </summary>
public class response_WORLD_START_MULTI_DUNGEON_FLOOR_MONSTER : responseBase
{
    public int worldEnemyId;
    public int monsterId;
    public int type;
    public int level;
    public int hp;
    public int attack;
    public int defense;
    public int attackTargetType;
    public int initAttackInterval;
    public int attackInterval;
    public int size;
    public int escape_trun;
    public response_ASSET_DATA[] drops;
    /// <summary>
    /// Typed as response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI, not as either AI class declared in
    /// this file.
    /// </summary>
    public response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI ai;

    public response_WORLD_START_MULTI_DUNGEON_FLOOR_MONSTER(JSONObject json)
    {
        this.worldEnemyId = json.GetInt("worldEnemyId");
        this.monsterId = json.GetInt("monsterId");
        this.type = json.GetInt("type");
        this.level = json.GetInt("level");
        this.hp = json.GetInt("hp");
        this.attack = json.GetInt("attack");
        this.defense = json.GetInt("defence");
        this.attackTargetType = json.GetInt("attackTargetType");
        this.initAttackInterval = json.GetInt("initAttackInterval");
        this.attackInterval = json.GetInt("attackInterval");
        this.size = json.GetInt("size");
        this.escape_trun = json.GetInt("escape_trun");
        JSONObject jsonDrops = json.GetJSONObject("drops");
        // As in the advent monster, a drops list that fails its assetCategoryId check leaves a
        // zero-length array, so the conversion loop can still run.
        if (jsonDrops.IsProperArray("assetCategoryId"))
        {
            this.drops = new response_ASSET_DATA[jsonDrops.Count];
            for (int i = 0; i < jsonDrops.Count; ++i)
            {
                this.drops[i] = new response_ASSET_DATA(jsonDrops[i]);
            }
        }
        else
        {
            this.drops = new response_ASSET_DATA[0];
        }
        this.ai = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI(json.GetJSONObject("ai"));
    }
    /// <summary>
    /// Same conversion as the advent monster, plus Escape_trun; FloorNo is again left unset for the
    /// caller.
    /// </summary>
    public DungeonFloorMonster CreateDungeonFloorMonster()
    {
        AssetData[] drops = new AssetData[this.drops.Length];
        for (int i = 0; i < drops.Length; i++)
        {
            drops[i] = this.drops[i].CreateAssetData();
        }
        return new DungeonFloorMonster()
        {
            WorldEnemyId = this.worldEnemyId,
            MonsterId = this.monsterId,
            Hp = this.hp,
            Attack = this.attack,
            Defense = this.defense,
            AttackTargetType = this.attackTargetType,
            InitAttackInterval = this.initAttackInterval,
            AttackInterval = this.attackInterval,
            Size = this.size,
            Escape_trun = this.escape_trun,
            Drops = drops,
            AI = this.ai.CreateDungeonFloorMonsterAI()
        };
    }
}


public class response_WORLD_START_MULTI_DUNGEON_FLOOR_MONSTER_AI : responseBase
{
    public response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_PATTERN[] pattern;
    public response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_SKILL[] skill;

    /// <summary>
    /// Mirrors the advent AI parser but stores
    /// response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_PATTERN and _SKILL elements; a null json again
    /// gives empty arrays and returns early.
    /// </summary>
    public response_WORLD_START_MULTI_DUNGEON_FLOOR_MONSTER_AI(JSONObject json)
    {
        if (json == null)
        {
            this.pattern = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_PATTERN[0];
            this.skill = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_SKILL[0];
            return;
        }
        // As in the advent parser, each list is shape-checked on worldEnemyAiSkillId and falls
        // back to empty on failure.
        JSONObject jsonPattern = json.GetJSONObject("pattern");
        if (jsonPattern != null && jsonPattern.IsProperArray("worldEnemyAiSkillId"))
        {
            this.pattern = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_PATTERN[jsonPattern.Count];
            for (int i = 0; i < jsonPattern.Count; ++i)
            {
                this.pattern[i] = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_PATTERN(jsonPattern[i]);
            }
        }
        else
        {
            this.pattern = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_PATTERN[0];
        }
        JSONObject jsonSkill = json.GetJSONObject("skill");
        if (jsonSkill != null && jsonSkill.IsProperArray("worldEnemyAiSkillId"))
        {
            this.skill = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_SKILL[jsonSkill.Count];
            for (int i = 0; i < jsonSkill.Count; ++i)
            {
                this.skill[i] = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_SKILL(jsonSkill[i]);
            }
        }
        else
        {
            this.skill = new response_WORLD_START_DUNGEON_FLOOR_MONSTER_AI_SKILL[0];
        }
    }
    /// <summary>
    /// Builds the patterns and skills through those element types' own Create methods, in index
    /// order.
    /// </summary>
    public DungeonFloorMonsterAI CreateDungeonFloorMonsterAI()
    {
        DungeonFloorMonsterAIPattern[] patterns = new DungeonFloorMonsterAIPattern[this.pattern.Length];
        for (int i = 0; i < this.pattern.Length; i++)
        {
            patterns[i] = this.pattern[i].CreateDungeonFloorMonsterAIPattern();
        }
        DungeonFloorMonsterAISkill[] skills = new DungeonFloorMonsterAISkill[this.skill.Length];
        for (int i = 0; i < this.skill.Length; i++)
        {
            skills[i] = this.skill[i].CreateDungeonFloorMonsterAISkill();
        }
        return new DungeonFloorMonsterAI()
        {
            Patterns = patterns,
            Skills = skills
        };
    }
}

public class response_WORLD_START_MULTI_DUNGEON_FLOOR_MONSTER_AI_PATTERN : responseBase
{
    public int firstFlg;
    public int type;
    public int minHpRange;
    public int maxHpRange;
    public int priority;
    public int rate;
    public int enemyNum;
    public int worldEnemyAiSkillId;

    /// <summary>
    /// Reads the same keys as the advent pattern plus enemyNum, which the Create method forwards as
    /// EnemyNum.
    /// </summary>
    public response_WORLD_START_MULTI_DUNGEON_FLOOR_MONSTER_AI_PATTERN(JSONObject json)
    {
        this.firstFlg = json.GetInt("firstFlg");
        this.type = json.GetInt("type");
        this.minHpRange = json.GetInt("minHpRange");
        this.maxHpRange = json.GetInt("maxHpRange");
        this.priority = json.GetInt("priority");
        this.rate = json.GetInt("rate");
        this.enemyNum = json.GetInt("enemyNum");
        this.worldEnemyAiSkillId = json.GetInt("worldEnemyAiSkillId");
    }
    public DungeonFloorMonsterAIPattern CreateDungeonFloorMonsterAIPattern()
    {
        return new DungeonFloorMonsterAIPattern()
        {
            FirstFlg = this.firstFlg,
            Type = this.type,
            MinHpRange = this.minHpRange,
            MaxHpRange = this.maxHpRange,
            Priority = this.priority,
            Rate = this.rate,
            EnemyNum = this.enemyNum,
            WorldEnemyAiSkillId = this.worldEnemyAiSkillId
        };
    }
}
#endregion
