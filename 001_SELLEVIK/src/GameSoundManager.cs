/*
 * Plays background music and sound effects from one component that survives scene loads. BGM runs
 * on two AudioSources: playBGM has loadBGM resolve a song and load its clip from a bundle or from
 * Resources, and playEND starts it, swapping the sources for a cross-fade when the old song still
 * plays. Update steps both gains toward their targets at 1.5 per second, emulates loop points and
 * starts fade-queued or end-queued songs. Effects are routed by type to three dedicated channels
 * or a pool, loaded on demand from bundles of 300 enum values, and both paths go quiet for two
 * seconds after a native stop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

[SELLEVIK.Chopin.Script.CpLuaClass]
public class GameSoundManager : MonoBehaviour {
    /// <summary>
    /// NONE (-1) means no song, and in fadeQueuedClip it means nothing is queued; SILENCE (-2) is
    /// queued by FadeOutToPlay so that Update stops the music instead, since Update only plays
    /// values above NONE. Playable songs start at 0.
    /// </summary>
    public enum _SOUND_BGM
    {
        _SOUND_BGM_SILENCE = -2,
        _SOUND_BGM_NONE = -1,
        _SOUND_BGM_BATTLE = 0,
        _SOUND_BGM_STAGE_CLEAR,
        _SOUND_BGM_STAGE_CLEAR_NO_FANFARE,
        _SOUND_BGM_BOSS,
        _SOUND_BGM_BOSS_ALERT,
        _SOUND_BGM_GACHA,
        _SOUND_BGM_MYPAGE,
        _SOUND_BGM_MAP,
        _SOUND_BGM_TITLE,
        _SOUND_BGM_GAMEOVER,
        _SOUND_BGM_START_QUEST,
        _SOUND_BGM_ARENA_LOBBY,
        _SOUND_BGM_PVP_STAGE_RESULT,
        _SOUND_BGM_PVP_START_QUEST,
        _SOUND_BGM_PVP_STAGE_WIN,
        _SOUND_BGM_PVP_STAGE_LOSE,
        _SOUND_BGM_TOWER_MAP,
        _SOUND_BGM_BOSS_LAST,
        _SOUND_BGM_SOLO_TOWER,
        _SOUND_BGM_REBIRTH_TOP,
        _SOUND_BGM_DIVINE_PALACE,
        _SOUND_BGM_CHAMPIONSHIP_JINGLE_QUALIFYING,
        _SOUND_BGM_CHAMPIONSHIP_JINGLE_SEMIFINAL,
        _SOUND_BGM_CHAMPIONSHIP_JINGLE_FINAL,
        _SOUND_BGM_CHAMPIONSHIP_LOBBY,
        _SOUND_BGM_CHAMPIONSHIP_LOBBY_SEMIFINAL,
        _SOUND_BGM_CHAMPIONSHIP_LOBBY_FINAL,
        _SOUND_BGM_ARTIFACT_GACHA,
        _SOUND_BGM_MIRAGE_RELEASE,
        _SOUND_BGM_UNDERGROUND,
        _SOUND_BGM_UNDERGROUND_EVENT
    }

    /// <summary>
    /// The numeric value is both the dictionary key and the bundle selector (value / 300), so
    /// inserting a member in the middle renumbers every later effect and can move some into a
    /// different bundle block. _SOUND_SE_MAX must stay last: loadAllSEofType and unloadAllSEofType
    /// scan from 0 up to it.
    /// </summary>
    public enum _SOUND_SE
    {
        _SOUND_SE_NONE = -1,

        _SOUND_SE_OK = 0,
        _SOUND_SE_CANCEL,
        _SOUND_SE_DIALOG_OPEN,
        _SOUND_SE_DIALOG_CLOSE,
        _SOUND_SE_SWIPE,
        _SOUND_SE_LIFE_RECOVER,
        _SOUND_SE_LIFE_DOWN,
        _SOUND_SE_CRYSTAL_GET,
        _SOUND_SE_TROPHY,
        _SOUND_SE_EXP_GAUGE_UP,
        _SOUND_SE_MANA_DROP,

        _SOUND_SE_MEMBER_IN,
        _SOUND_SE_MEMBER_OUT,

        _SOUND_SE_GACHA_ROCK_HIT,
        _SOUND_SE_GACHA_STAR_FLY,
        _SOUND_SE_GACHA_CRANK,
        _SOUND_SE_GACHA_MONSTER_GET,
        _SOUND_SE_GACHA_MONSTER_GET_SHORT,
        _SOUND_SE_GACHA_LIGHT_MOVE,
        _SOUND_SE_GACHA_BALL_FALL,
        _SOUND_SE_GACHA_BALL_BOUNCE,
        _SOUND_SE_GACHA_BALL_OPEN,
        _SOUND_SE_GACHA_MANA_INFUSE_RISE,
        _SOUND_SE_GACHA_SKILL_FEATURE,
        _SOUND_SE_GACHA_THUNDER,
        _SOUND_SE_GACHA_MONSTER_MOVE_RARE_RAINBOW,
        _SOUND_SE_GACHA_MONSTER_ARRIVAL_RARE_RAINBOW,

        _SOUND_SE_REVEAL_SPECIAL,
        _SOUND_SE_MANA_INFUSE,

        _SOUND_SE_MONSTER_LV_UP,
        _SOUND_SE_MONSTER_LV_MAX,

        _SOUND_SE_EVO_MOVE,
        _SOUND_SE_EVO_STOP,
        _SOUND_SE_EVO_FIT,
        _SOUND_SE_EVO_AURA,
        _SOUND_SE_EVO_FLASH,
        _SOUND_SE_EVO_GLOW,
        _SOUND_SE_EVO_NEW_ABILITY_UNLOCK,
        _SOUND_SE_EVO_NEW_SKILL_UNLOCK,
        _SOUND_SE_EVO_STATUS_UP,
        _SOUND_SE_EVO_OVER,

        _SOUND_SE_SOUL_CHANGE,
        _SOUND_SE_SOUL_UP,
        _SOUND_SE_SOUL_FALL,
        _SOUND_SE_SOUL_IN,
        _SOUND_SE_SOUL_GROW_1,
        _SOUND_SE_SOUL_GROW_2,
        _SOUND_SE_SOUL_GROW_3,
        _SOUND_SE_SOUL_GROW_4,
        _SOUND_SE_SOUL_UP_TEXT,
        _SOUND_SE_SOUL_JIGGLE,
        _SOUND_SE_SOUL_MAX,

        _SOUND_SE_PVP_ROULETTE_START,
        _SOUND_SE_PVP_ROULETTE_STOP,

        _SOUND_SE_RANKING_ANIMATION_OVERTAKE,

        _SOUND_SE_BATTLE_AREANA_BOX_OUT,
        _SOUND_SE_BATTLE_AREANA_BOX_IN,
        _SOUND_SE_BATTLE_AREANA_RESULT_KILL,
        _SOUND_SE_BATTLE_AREANA_COIN,

        _SOUND_SE_ABILITY_LOCK,
        _SOUND_SE_ABILITY_LOCK_BREAK,
        _SOUND_SE_ABILITY_START,
        _SOUND_SE_ABILITY_FLASH,
        _SOUND_SE_ABILITY_SIGN_BEAT,
        _SOUND_SE_ABILITY_SIGN_KIN,
        _SOUND_SE_ABILITY_SIGN_RIPPLE,

        _SOUND_SE_PIECE_FIT,
        _SOUND_SE_PIECE_FIT_FLASH,
        _SOUND_SE_PIECE_BREAK,
        _SOUND_SE_PIECE_FADEIN,
        _SOUND_SE_PIECE_FADEOUT,

        _SOUND_SE_AROUSAL_TREMBLE,

        _SOUND_SE_MAP_FLASH,
        _SOUND_SE_MAP_CLOUD,
        _SOUND_SE_MAP_MANA_MOVE,
        _SOUND_SE_MAP_MANA_HIT,
        _SOUND_SE_MAP_EVENT_BOSS_UNLOCK,
        _SOUND_SE_MAP_CHIKA_UNLOCK,
        _SOUND_SE_MAP_CLOUD_CLEAR,
        _SOUND_SE_MAP_MISSION_CLEAR,
        _SOUND_SE_MAP_MISSION_START,
        _SOUND_SE_MAP_SMOKE,
        _SOUND_SE_STORY_SHOW_START,
        _SOUND_SE_STORY_MESSAGE,

        _SOUND_SE_RANK_UP_CRACKER,
        _SOUND_SE_RANK_UP,

        _SOUND_SE_RESULT_MANA_COUNT,
        _SOUND_SE_RESULT_TREASURE_LIST,
        _SOUND_SE_RESULT_TREASURE_DROP,

        _SOUND_SE_REBIRTH_BOOK_DROP,
        _SOUND_SE_REBIRTH_HERO_FLASH,
        _SOUND_SE_REBIRTH_PAGE_FLIP,
        _SOUND_SE_REBIRTH_BATTLE_UNLOCK,
        _SOUND_SE_REBIRTH_BATTLE_CLEAR,

        _SOUND_SE_REBIRTH_HERO_EVOLVE,
        _SOUND_SE_REBIRTH_HERO_EVOLVE_JINGLE,

        _SOUND_SE_STAGE_FORCE_OPEN,

        _SOUND_SE_DIVINE_OPEN,
        _SOUND_SE_DIVINE_MOVE,
        _SOUND_SE_DIVINE_IN,
        _SOUND_SE_DIVINE_MONSTER_LIGHT,

        _SOUND_SE_MISSION_PANEL_MOVE,

        _SOUND_SE_PUZZLE_MOVE,
        _SOUND_SE_PUZZLE_CHANGE,

        _SOUND_SE_PUZZLE_SUMMON,
        _SOUND_SE_PUZZLE_DELETE1,
        _SOUND_SE_PUZZLE_MATCH_NOPARTY,
        _SOUND_SE_PUZZLE_ATTACK,
        _SOUND_SE_PUZZLE_ATTACK_GOOD,
        _SOUND_SE_PUZZLE_ATTACK_BAD,
        _SOUND_SE_PUZZLE_HIT_CRITICAL,
        _SOUND_SE_PUZZLE_HIT_SKILL,
        _SOUND_SE_PUZZLE_HIT_KILLER,
        _SOUND_SE_PUZZLE_SKILLATTACK,
        _SOUND_SE_PUZZLE_SKILL_CUTIN,
        _SOUND_SE_PUZZLE_SKILL_CUTIN_COLLABO,
        _SOUND_SE_PUZZLE_EMOTION,
        _SOUND_SE_PUZZLE_MANA_DROP,
        _SOUND_SE_PUZZLE_ENERGY_IN,
        _SOUND_SE_PUZZLE_SKILL_AURA,
        _SOUND_SE_PUZZLE_SKILL_STANDBY_ENERGY,

        _SOUND_SE_PUZZLE_SKILL_ARROW,
        _SOUND_SE_PUZZLE_SKILL_COLOR_CHANGE,
        _SOUND_SE_PUZZLE_SKILL_GUARD,
        _SOUND_SE_PUZZLE_SKILL_ROMAN,
        _SOUND_SE_PUZZLE_SKILL_SLOW,
        _SOUND_SE_PUZZLE_SKILL_STATUSUP,
        _SOUND_SE_PUZZLE_SKILL_REVIVE,
        _SOUND_SE_PUZZLE_SKILL_CHARGE,
        _SOUND_SE_PUZZLE_SKILL_HADES,
        _SOUND_SE_PUZZLE_SKILL_AQUACYCLONE,
        _SOUND_SE_PUZZLE_SKILL_BITE_LARGE,
        _SOUND_SE_PUZZLE_SKILL_BITE_MEDIUM,
        _SOUND_SE_PUZZLE_SKILL_BITE_SMALL,
        _SOUND_SE_PUZZLE_SKILL_CLAW_LARGE,
        _SOUND_SE_PUZZLE_SKILL_CLAW_MEDIUM,
        _SOUND_SE_PUZZLE_SKILL_CLAW_SMALL,
        _SOUND_SE_PUZZLE_SKILL_DOUBLESEVEN,
        _SOUND_SE_PUZZLE_SKILL_DRAGONSTAMP,
        _SOUND_SE_PUZZLE_SKILL_ENERGYSHOCK,
        _SOUND_SE_PUZZLE_SKILL_JUDGEMENT_MEGA,
        _SOUND_SE_PUZZLE_SKILL_JUDGEMENT_GIGA,
        _SOUND_SE_PUZZLE_SKILL_JUDGEMENT_NOMAL,
        _SOUND_SE_PUZZLE_SKILL_LANCE_SMALL,
        _SOUND_SE_PUZZLE_SKILL_LANCE_MEDIUM,
        _SOUND_SE_PUZZLE_SKILL_LANCE_LARGE,
        _SOUND_SE_PUZZLE_SKILL_LUCKYSEVEN,
        _SOUND_SE_PUZZLE_SKILL_RUSH_SMALL,
        _SOUND_SE_PUZZLE_SKILL_RUSH_MEDIUM,
        _SOUND_SE_PUZZLE_SKILL_RUSH_LARGE,
        _SOUND_SE_PUZZLE_SKILL_SACREDFIRE,
        _SOUND_SE_PUZZLE_SKILL_SLASH,
        _SOUND_SE_PUZZLE_SKILL_SPIRALARROW,
        _SOUND_SE_PUZZLE_SKILL_VALKYRIECROSS,
        _SOUND_SE_PUZZLE_SKILL_SLASH_MEDIUM,
        _SOUND_SE_PUZZLE_SKILL_SLASH_LARGE,
        _SOUND_SE_PUZZLE_SKILL_SAKURA_SMALL,
        _SOUND_SE_PUZZLE_SKILL_SAKURA_MEDIUM,
        _SOUND_SE_PUZZLE_SKILL_SAKURA_LARGE,
        _SOUND_SE_PUZZLE_SKILL_TOTSUKA,
        _SOUND_SE_PUZZLE_SKILL_MOON_SMALL,
        _SOUND_SE_PUZZLE_SKILL_MOON_MEDIUM,
        _SOUND_SE_PUZZLE_SKILL_MOON_LARGE,
        _SOUND_SE_PUZZLE_SKILL_ISSEN,
        _SOUND_SE_PUZZLE_SKILL_CORPSEDANCE,
        _SOUND_SE_PUZZLE_SKILL_LAEVATEINN,

        _SOUND_SE_PUZZLE_SKILL_MARIONETTELOCK,
        _SOUND_SE_PUZZLE_SKILL_MJOLLNIR,
        _SOUND_SE_PUZZLE_SKILL_GAEBOLG,
        _SOUND_SE_PUZZLE_SKILL_DISKATTACK,
        _SOUND_SE_PUZZLE_SKILL_SIDESLASH,
        _SOUND_SE_PUZZLE_SKILL_EFFECTRESET,
        _SOUND_SE_PUZZLE_SKILL_BREATH,
        _SOUND_SE_PUZZLE_SKILL_HADOU,
        _SOUND_SE_PUZZLE_SKILL_PARADE,
        _SOUND_SE_PUZZLE_SKILL_SOULEATER,
        _SOUND_SE_PUZZLE_SKILL_GENOCIDECHAOS,
        _SOUND_SE_PUZZLE_SKILL_GRANDINFERNO,
        _SOUND_SE_PUZZLE_SKILL_CARD_THROW,
        _SOUND_SE_PUZZLE_SKILL_CARD_THROW_HIT,
        _SOUND_SE_PUZZLE_SKILL_HOLY_BRIGHT_SMALL,
        _SOUND_SE_PUZZLE_SKILL_HOLY_BRIGHT_LARGE,
        _SOUND_SE_PUZZLE_SKILL_BLANK_1,
        _SOUND_SE_PUZZLE_SKILL_BLANK_2,
        _SOUND_SE_PUZZLE_SKILL_BLANK_3,
        _SOUND_SE_PUZZLE_SKILL_GAS_EXPLOSION,
        _SOUND_SE_PUZZLE_SKILL_FALCON,
        _SOUND_SE_PUZZLE_SKILL_TOMURAINOARC,
        _SOUND_SE_PUZZLE_SKILL_SEISAINOECCLESIA,
        _SOUND_SE_PUZZLE_SKILL_PARTHENOSSTRIKE,
        _SOUND_SE_PUZZLE_SKILL_TRUMPET,
        _SOUND_SE_PUZZLE_SKILL_GENSHIRAITOU,
        _SOUND_SE_PUZZLE_SKILL_ZINRAI,
        _SOUND_SE_PUZZLE_SKILL_DEATHMUSIC,
        _SOUND_SE_PUZZLE_SKILL_NOTHUNG,
        _SOUND_SE_PUZZLE_SKILL_POISONMIST_SMALL,
        _SOUND_SE_PUZZLE_SKILL_POISONMIST_MEDIUM,
        _SOUND_SE_PUZZLE_SKILL_POISONMIST_LARGE,
        _SOUND_SE_PUZZLE_SKILL_FLORALPAIN_SMALL,
        _SOUND_SE_PUZZLE_SKILL_FLORALPAIN_MEDIUM,
        _SOUND_SE_PUZZLE_SKILL_FLORALPAIN_LARGE,
        _SOUND_SE_PUZZLE_SKILL_BLANK_4,
        _SOUND_SE_PUZZLE_SKILL_BULLET_SMALL,
        _SOUND_SE_PUZZLE_SKILL_BULLET_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_BULLET_LARGE,
        _SOUND_SE_PUZZLE_SKILL_DOLPHINEMISSILE,
        _SOUND_SE_PUZZLE_SKILL_DOUBLE_SLASH,
        _SOUND_SE_PUZZLE_SKILL_BLAZE_RUSH,
        _SOUND_SE_PUZZLE_SKILL_BLAZE_ARROW,
        _SOUND_SE_PUZZLE_SKILL_HELLGATE,
        _SOUND_SE_PUZZLE_SKILL_PUMPKIN_BOM,
        _SOUND_SE_PUZZLE_SKILL_TRICK_OR_TREAT,
        _SOUND_SE_PUZZLE_SKILL_HALLOWEEN_CANDYS,
        _SOUND_SE_PUZZLE_SKILL_DAIGOUREI,
        _SOUND_SE_PUZZLE_SKILL_BRAHMAASTRA,
        _SOUND_SE_PUZZLE_SKILL_TWINMOUNTAINSLICER,
        _SOUND_SE_PUZZLE_SKILL_GENOCIDE_LARGE,
        _SOUND_SE_PUZZLE_SKILL_GENOCIDE_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_GENOCIDE_SMALL,
        _SOUND_SE_PUZZLE_SKILL_KALIDANCE,
        _SOUND_SE_PUZZLE_SKILL_ROLINGSLASH,
        _SOUND_SE_PUZZLE_SKILL_KOUSHITUBLADE,

        _SOUND_SE_PUZZLE_SKILL_DOUBLEBLADE,
        _SOUND_SE_PUZZLE_SKILL_ANCHOR,
        _SOUND_SE_PUZZLE_SKILL_KYOJIN_NO_CHIKARA,
        _SOUND_SE_PUZZLE_SKILL_DREAMMAGIC,
        _SOUND_SE_PUZZLE_SKILL_WHIP_LARGE,
        _SOUND_SE_PUZZLE_SKILL_WHIP_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_WHIP_SMALL,
        _SOUND_SE_PUZZLE_SKILL_CHARMINGWHIP_LARGE,
        _SOUND_SE_PUZZLE_SKILL_CHARMINGWHIP_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_CHARMINGWHIP_SMALL,
        _SOUND_SE_PUZZLE_SKILL_DIAMONDDUST_LARGE,
        _SOUND_SE_PUZZLE_SKILL_DIAMONDDUST_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_DIAMONDDUST_SMALL,
        _SOUND_SE_PUZZLE_SKILL_MUSH_PANIC,
        _SOUND_SE_PUZZLE_SKILL_GARASUNOSHOUHEKI,
        _SOUND_SE_PUZZLE_SKILL_KUSANAGINOTSURUGI_LARGE,
        _SOUND_SE_PUZZLE_SKILL_KUSANAGINOTSURUGI_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_KUSANAGINOTSURUGI_SMALL,
        _SOUND_SE_PUZZLE_SKILL_MISSILE_LARGE,
        _SOUND_SE_PUZZLE_SKILL_MISSILE_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_MISSILE_SMALL,
        _SOUND_SE_PUZZLE_SKILL_LASER_LARGE,
        _SOUND_SE_PUZZLE_SKILL_LASER_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_LASER_SMALL,
        _SOUND_SE_PUZZLE_SKILL_BLACKGIFT_LARGE,
        _SOUND_SE_PUZZLE_SKILL_BLACKGIFT_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_BLACKGIFT_SMALL,
        _SOUND_SE_PUZZLE_SKILL_TENJUNOKEN_LARGE,
        _SOUND_SE_PUZZLE_SKILL_TENJUNOKEN_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_TENJUNOKEN_SMALL,
        _SOUND_SE_PUZZLE_SKILL_CYANCOMBINATION,
        _SOUND_SE_PUZZLE_SKILL_COOKIE_PUNCH,
        _SOUND_SE_PUZZLE_SKILL_STAG_HORN,
        _SOUND_SE_PUZZLE_SKILL_GALATYN,
        _SOUND_SE_PUZZLE_SKILL_AROUNDIGHT,
        _SOUND_SE_PUZZLE_SKILL_GRAVITON_LASER,
        _SOUND_SE_PUZZLE_SKILL_METEOR_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_METEOR_SMALL,
        _SOUND_SE_PUZZLE_SKILL_ROCK_SHOT,
        _SOUND_SE_PUZZLE_SKILL_POWER_PIERCE,
        _SOUND_SE_PUZZLE_SKILL_MEGA_PIERCE,
        _SOUND_SE_PUZZLE_SKILL_PIERCE,
        _SOUND_SE_PUZZLE_SKILL_BREAK_SHOT,
        _SOUND_SE_PUZZLE_SKILL_EARTH_SHAKER,
        _SOUND_SE_PUZZLE_SKILL_METEOR_DISASTER,
        _SOUND_SE_PUZZLE_SKILL_ARMAGEDDON,
        _SOUND_SE_PUZZLE_SKILL_CROSSIMPALE,
        _SOUND_SE_PUZZLE_SKILL_GRAND_CHARIOT,
        _SOUND_SE_PUZZLE_SKILL_LILY_RAID,
        _SOUND_SE_PUZZLE_SKILL_LILY_BLOSSOM,
        _SOUND_SE_PUZZLE_SKILL_BLOODY_LILY,
        _SOUND_SE_PUZZLE_SKILL_DANCINGBROOM_SMALL,
        _SOUND_SE_PUZZLE_SKILL_DANCINGBROOM_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_DANCINGBROOM_LARGE,
        _SOUND_SE_PUZZLE_SKILL_REFLECT_MIRROR,
        _SOUND_SE_PUZZLE_SKILL_BLANK_5,
        _SOUND_SE_PUZZLE_SKILL_BLANK_6,
        _SOUND_SE_PUZZLE_SKILL_MAGAN_SMALL,
        _SOUND_SE_PUZZLE_SKILL_MAGAN_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_MAGAN_LARGE,
        _SOUND_SE_PUZZLE_SKILL_WATER_STORM,
        _SOUND_SE_PUZZLE_SKILL_DOUBLE_WATER_STORM,
        _SOUND_SE_PUZZLE_SKILL_SHOOTING_STAR_ARROW,
        _SOUND_SE_PUZZLE_SKILL_SHIN_LEAVATEINN,
        _SOUND_SE_PUZZLE_SKILL_KENKONKEN,
        _SOUND_SE_PUZZLE_SKILL_WHIP2_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_HOUSHINNOGI,
        _SOUND_SE_PUZZLE_SKILL_SHIN_GAEBOLG,
        _SOUND_SE_PUZZLE_SKILL_TENKU_NO_SABAKI,
        _SOUND_SE_PUZZLE_SKILL_SINGLE_WHIP2_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_HYOUTAN_SMALL,
        _SOUND_SE_PUZZLE_SKILL_HYOUTAN_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_HYOUTAN_LARGE,
        _SOUND_SE_PUZZLE_SKILL_LOST_HORIZON,
        _SOUND_SE_PUZZLE_SKILL_HEAVEN_SONG,
        _SOUND_SE_PUZZLE_SKILL_ANGEL_HALO_SMALL,
        _SOUND_SE_PUZZLE_SKILL_ANGEL_HALO_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_ANGEL_HALO_LARGE,
        _SOUND_SE_PUZZLE_SKILL_CRIME_SEAL,
        _SOUND_SE_PUZZLE_SKILL_IRON_MAIDEN_SMALL,
        _SOUND_SE_PUZZLE_SKILL_IRON_MAIDEN_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_IRON_MAIDEN_LARGE,
        _SOUND_SE_PUZZLE_SKILL_SPELING_CHAIN_SMALL,
        _SOUND_SE_PUZZLE_SKILL_SPELING_CHAIN_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_SPELING_CHAIN_LARGE,
        _SOUND_SE_PUZZLE_SKILL_HOLD_WHISPER_SMALL,
        _SOUND_SE_PUZZLE_SKILL_HOLD_WHISPER_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_HOLD_WHISPER_LARGE,
        _SOUND_SE_PUZZLE_SKILL_KAISER_ASSAULT,
        _SOUND_SE_PUZZLE_SKILL_CARNAGE_EMPERROR,
        _SOUND_SE_PUZZLE_SKILL_CYCLONE_WAVE,
        _SOUND_SE_PUZZLE_SKILL_RAIHOU_SMALL,
        _SOUND_SE_PUZZLE_SKILL_RAIHOU_LARGE,
        _SOUND_SE_PUZZLE_SKILL_BUSTER,
        _SOUND_SE_PUZZLE_SKILL_SPIRAL_WAVE,
        _SOUND_SE_PUZZLE_SKILL_SHIN_GUNGNIR,
        _SOUND_SE_PUZZLE_SKILL_PARALYSIS_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_PARALYSIS_LARGE,
        _SOUND_SE_PUZZLE_SKILL_SUIKA_PUNISH,
        _SOUND_SE_PUZZLE_SKILL_FLOWER_STORM_SMALL,
        _SOUND_SE_PUZZLE_SKILL_FLOWER_STORM_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_FLOWER_STORM_LARGE,
        _SOUND_SE_PUZZLE_SKILL_GOLD_REBELLION,
        _SOUND_SE_PUZZLE_SKILL_ROYAL_FORCE_LARGE,
        _SOUND_SE_PUZZLE_SKILL_BLANCHE_FLEUR,
        _SOUND_SE_PUZZLE_SKILL_SCREW_DRIVER,
        _SOUND_SE_PUZZLE_SKILL_ARIAL_SLASH,
        _SOUND_SE_PUZZLE_SKILL_VALKYRIE_AIRRAID,
        _SOUND_SE_PUZZLE_SKILL_DEAD_FOREST,
        _SOUND_SE_PUZZLE_SKILL_FEARFUL_GODDESS_SMALL,
        _SOUND_SE_PUZZLE_SKILL_FEARFUL_GODDESS_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_FEARFUL_GODDESS_LARGE,
        _SOUND_SE_PUZZLE_SKILL_JUMPING_PRESS,
        _SOUND_SE_PUZZLE_SKILL_ACIDBLESS_SMALL,
        _SOUND_SE_PUZZLE_SKILL_ACIDBLESS_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_ACIDBLESS_LARGE,
        _SOUND_SE_PUZZLE_SKILL_DAINSLEIF,
        _SOUND_SE_PUZZLE_SKILL_BLASTER_SMALL,
        _SOUND_SE_PUZZLE_SKILL_BLASTER_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_BLASTER_LARGE,
        _SOUND_SE_PUZZLE_SKILL_CORRUPT_SMALL,
        _SOUND_SE_PUZZLE_SKILL_CORRUPT_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_CORRUPT_LARGE,
        _SOUND_SE_PUZZLE_SKILL_CONTINUOUS_BALL,

        _SOUND_SE_PUZZLE_SKILL_GLUTTONY_WORLD,
        _SOUND_SE_PUZZLE_SKILL_SUMMON_FIRE,
        _SOUND_SE_PUZZLE_SKILL_SUMMON_WATER,
        _SOUND_SE_PUZZLE_SKILL_SUMMON_WOOD,
        _SOUND_SE_PUZZLE_SKILL_SUMMON_LIGHT,
        _SOUND_SE_PUZZLE_SKILL_SUMMON_DARK,
        _SOUND_SE_PUZZLE_SKILL_BLAZING_FLARE,
        _SOUND_SE_PUZZLE_SKILL_REX_TREMENDAE,
        _SOUND_SE_PUZZLE_SKILL_BAD_ELIXIR,
        _SOUND_SE_PUZZLE_SKILL_SAPPHIRUS_REGINA,
        _SOUND_SE_PUZZLE_SKILL_GALE_STORM,
        _SOUND_SE_PUZZLE_SKILL_TERRA_MERITA,
        _SOUND_SE_PUZZLE_SKILL_RISING_IMPULSE,
        _SOUND_SE_PUZZLE_SKILL_ALEA_IACTA_EST,
        _SOUND_SE_PUZZLE_SKILL_ANCIENT_MAGIC,
        _SOUND_SE_PUZZLE_SKILL_AEON_IMPERIUM,
        _SOUND_SE_PUZZLE_SKILL_FORCE_OF_FIRE,
        _SOUND_SE_PUZZLE_SKILL_FORCE_OF_WATER,
        _SOUND_SE_PUZZLE_SKILL_FORCE_OF_EARTH,
        _SOUND_SE_PUZZLE_SKILL_FORCE_OF_LIGHT,
        _SOUND_SE_PUZZLE_SKILL_FORCE_OF_DARK,
        _SOUND_SE_PUZZLE_SKILL_MIRACLE_NINE,
        _SOUND_SE_PUZZLE_SKILL_DRAGON_COMBINATION,
        _SOUND_SE_PUZZLE_SKILL_ASCALON,
        _SOUND_SE_PUZZLE_SKILL_SPELL_OF_KINKOJU,
        _SOUND_SE_PUZZLE_SKILL_KARYU_NO_HOUKOU,
        _SOUND_SE_PUZZLE_SKILL_KARYU_NO_KOUEN,
        _SOUND_SE_PUZZLE_SKILL_GUREN_BAKUENZIN,
        _SOUND_SE_PUZZLE_SKILL_ICE_MAKE_LANCE,
        _SOUND_SE_PUZZLE_SKILL_FREEZE_LANCER,
        _SOUND_SE_PUZZLE_SKILL_ICE_BRINGER,
        _SOUND_SE_PUZZLE_SKILL_TENRYU_NO_HOUKOU,
        _SOUND_SE_PUZZLE_SKILL_TENRYU_NO_YOKUGEKI,
        _SOUND_SE_PUZZLE_SKILL_SHOUHA_TENKUSEN,
        _SOUND_SE_PUZZLE_SKILL_AQUARIUS,
        _SOUND_SE_PUZZLE_SKILL_KUREHA_GESSEN,
        _SOUND_SE_PUZZLE_SKILL_PENTAGRAM_SWORD,
        _SOUND_SE_PUZZLE_SKILL_YOUTOU_BENIZAKURA,
        _SOUND_SE_PUZZLE_SKILL_RAIRYU_NO_HOUKOU,
        _SOUND_SE_PUZZLE_SKILL_NARUMIKAZUCHI,
        _SOUND_SE_PUZZLE_SKILL_TETSURYU_NO_HOUKOU,
        _SOUND_SE_PUZZLE_SKILL_GOUMA_TESSINKEN,
        _SOUND_SE_PUZZLE_SKILL_BEAST_ARM_BLACK,
        _SOUND_SE_PUZZLE_SKILL_BEAST_ARM_METAL,
        _SOUND_SE_PUZZLE_SKILL_WATER_NEBULA,
        _SOUND_SE_PUZZLE_SKILL_GOUMA_TETSURASEN,
        _SOUND_SE_PUZZLE_SKILL_DEVIL_SUMMON,
        _SOUND_SE_PUZZLE_SKILL_ENVY_CLOUD,
        _SOUND_SE_PUZZLE_SKILL_ENVY_DEATH_CLOUD,
        _SOUND_SE_PUZZLE_SKILL_MIRAGE_DEATH,
        _SOUND_SE_PUZZLE_SKILL_SENKOUKEN_DOUBLE,
        _SOUND_SE_PUZZLE_SKILL_ANKOKU_SENKOUKEN,
        _SOUND_SE_PUZZLE_SKILL_TWIN_FORCE,
        _SOUND_SE_PUZZLE_SKILL_TRIPLET_FORCE,
        _SOUND_SE_PUZZLE_SKILL_CIVIL_WAR,
        _SOUND_SE_PUZZLE_SKILL_OHABARE,
        _SOUND_SE_PUZZLE_SKILL_DREAM_STAR_PARTY,
        _SOUND_SE_PUZZLE_SKILL_DEUS_INFERNO,
        _SOUND_SE_PUZZLE_SKILL_CAPULET_ROSE,
        _SOUND_SE_PUZZLE_SKILL_MONTAGUE_IMPULSE,
        _SOUND_SE_PUZZLE_SKILL_INVASION,
        _SOUND_SE_PUZZLE_SKILL_IMPACT_OF_WHITE,
        _SOUND_SE_PUZZLE_SKILL_IMPACT_OF_BLACK,
        _SOUND_SE_PUZZLE_SKILL_IMPACT_OF_WHITE_BLACK,
        _SOUND_SE_PUZZLE_SKILL_BLAST_DOUBLE_SMALL,
        _SOUND_SE_PUZZLE_SKILL_BLAST_DOUBLE_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_BLAST_DOUBLE_LARGE,
        _SOUND_SE_PUZZLE_SKILL_SACRED_FLASH,
        _SOUND_SE_PUZZLE_SKILL_SAMIDARE_MAGIC_ARROW,
        _SOUND_SE_PUZZLE_SKILL_SHINBATSU_NO_KOUSOU,
        _SOUND_SE_PUZZLE_SKILL_BLOODY_WALTZ,
        _SOUND_SE_PUZZLE_SKILL_ARC_LIGHT_RING,
        _SOUND_SE_PUZZLE_SKILL_DARKNESS_FIRE_SMALL,
        _SOUND_SE_PUZZLE_SKILL_DARKNESS_FIRE_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_DARKNESS_FIRE_LARGE,
        _SOUND_SE_PUZZLE_SKILL_KAKUSEI_LAST_ECLIPSE,
        _SOUND_SE_PUZZLE_SKILL_CRACKER_BOM,
        _SOUND_SE_PUZZLE_SKILL_DOUBLE_CRACKER_BOM,
        _SOUND_SE_PUZZLE_SKILL_SURPRISE_MAGIC,
        _SOUND_SE_PUZZLE_SKILL_ILLUMINATION_NET,
        _SOUND_SE_PUZZLE_SKILL_RAINBOW_LIGHT,
        _SOUND_SE_PUZZLE_SKILL_RAINBOW_XMAS_BELL,
        _SOUND_SE_PUZZLE_SKILL_MERRY_CHRISTMAS,
        _SOUND_SE_PUZZLE_SKILL_KYUKYOKU_ARC,
        _SOUND_SE_PUZZLE_SKILL_KYUKYOKU_ECCLESIA,
        _SOUND_SE_PUZZLE_SKILL_ALCHEMY_LANCE,
        _SOUND_SE_PUZZLE_SKILL_ALCHEMY_CANNON,
        _SOUND_SE_PUZZLE_SKILL_ALCHEMY_GOD_HAMMER,
        _SOUND_SE_PUZZLE_SKILL_STEEL_PUNCH,
        _SOUND_SE_PUZZLE_SKILL_ALPHONSE_MARTIAL_ART,
        _SOUND_SE_PUZZLE_SKILL_ALCHEMY_MARTIAL_ART,
        _SOUND_SE_PUZZLE_SKILL_ROY_FIRE_SMALL,
        _SOUND_SE_PUZZLE_SKILL_ROY_FIRE_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_ROY_FIRE_LARGE,
        _SOUND_SE_PUZZLE_SKILL_SNIPE,
        _SOUND_SE_PUZZLE_SKILL_COVERING_FIRE,
        _SOUND_SE_PUZZLE_SKILL_SNIPE_OF_HAWK_EYE,
        _SOUND_SE_PUZZLE_SKILL_ITTOU_RYOUDAN,
        _SOUND_SE_PUZZLE_SKILL_GRENADE,
        _SOUND_SE_PUZZLE_SKILL_KUNAI_RENGEKI,
        _SOUND_SE_PUZZLE_SKILL_KUNAI_RENBU,
        _SOUND_SE_PUZZLE_SKILL_SCAR_ATTACK,
        _SOUND_SE_PUZZLE_SKILL_ALCHEMY_DECOMPOSITION,
        _SOUND_SE_PUZZLE_SKILL_RIGHT_HAND_DESTRUCTION,
        _SOUND_SE_PUZZLE_SKILL_ARTISTIC_ALCHEMY,
        _SOUND_SE_PUZZLE_SKILL_EXCELLENT_ELEGANT,
        _SOUND_SE_PUZZLE_SKILL_HIDDEN_WEAPON,
        _SOUND_SE_PUZZLE_SKILL_RENTANJUTSU,
        _SOUND_SE_PUZZLE_SKILL_REMOTE_RENTANJUTSU,
        _SOUND_SE_PUZZLE_SKILL_STRONGEST_PIKE,
        _SOUND_SE_PUZZLE_SKILL_GLUTTONY_PUNCH,
        _SOUND_SE_PUZZLE_SKILL_GLUTTONY_EAT,
        _SOUND_SE_PUZZLE_SKILL_PSEUDO_DOOR_TRUTH,
        _SOUND_SE_PUZZLE_SKILL_FAKE_SMILE,
        _SOUND_SE_PUZZLE_SKILL_PRIDE_SHADOW,
        _SOUND_SE_PUZZLE_SKILL_BEGINNING_HOMUCLULUS,
        _SOUND_SE_PUZZLE_SKILL_QUICK_SWORDSMANSHIP,
        _SOUND_SE_PUZZLE_SKILL_DICTATOR,
        _SOUND_SE_PUZZLE_SKILL_PSEUDO_ALCHEMY_SUN,
        _SOUND_SE_PUZZLE_SKILL_PHILOSOPHER_STONE,
        _SOUND_SE_PUZZLE_SKILL_HALFMOON_MAGIC,
        _SOUND_SE_PUZZLE_SKILL_FULLMOON_RAY,
        _SOUND_SE_PUZZLE_SKILL_BROKEN_CLOCK_RESTORE,
        _SOUND_SE_PUZZLE_SKILL_BROKEN_CLOCK_AWAKE,
        _SOUND_SE_PUZZLE_SKILL_MEMORY_ONSLAUGHT,
        _SOUND_SE_PUZZLE_SKILL_MACHINE_HEATRAY_SMALL,
        _SOUND_SE_PUZZLE_SKILL_MACHINE_HEATRAY_MIDDLE,
        _SOUND_SE_PUZZLE_SKILL_MACHINE_HEATRAY_LARGE,
        _SOUND_SE_PUZZLE_SKILL_ALMAGEST,
        _SOUND_SE_PUZZLE_SKILL_GALAXY_METEOR,
        _SOUND_SE_PUZZLE_SKILL_PHANTASOS,
        _SOUND_SE_PUZZLE_SKILL_MORPHEUS,
        _SOUND_SE_PUZZLE_SKILL_GRACEFULL_SLEEP,
        _SOUND_SE_PUZZLE_SKILL_ETERNAL_REST,
        _SOUND_SE_PUZZLE_SKILL_SOUL_ENERGY,
        _SOUND_SE_PUZZLE_SKILL_INEVITABLE_DEATH,
        _SOUND_SE_PUZZLE_SKILL_SEIJO_NO_SAIRIN,
        _SOUND_SE_PUZZLE_SKILL_ARC_LIGHT_RING_DARK,
        _SOUND_SE_PUZZLE_SKILL_BLACK_SICKLE,

        _SOUND_SE_PUZZLE_COIL_SPEAR_MACHINE_GUN,
        _SOUND_SE_PUZZLE_CUBE,
        _SOUND_SE_PUZZLE_SOLID_GEAR,
        _SOUND_SE_PUZZLE_RESONANCE_CANON,
        _SOUND_SE_PUZZLE_MUTE_SCREAM,
        _SOUND_SE_PUZZLE_SPACE_DISTORTION,
        _SOUND_SE_PUZZLE_RESONANCE_CANON_RUNAWAY,

        _SOUND_SE_PUZZLE_SKILL_BLANK_7,
        _SOUND_SE_PUZZLE_SKILL_BLANK_8,
        _SOUND_SE_PUZZLE_SKILL_BLANK_9,
        _SOUND_SE_PUZZLE_SKILL_BLANK_10,
        _SOUND_SE_PUZZLE_SKILL_BLANK_11,

        _SOUND_SE_PUZZLE_SKILL_ARIAL_SLASH_ATK,
        _SOUND_SE_PUZZLE_SKILL_ARIAL_SLASH_LASTATK,

        _SOUND_SE_PUZZLE_SKILL_VALKYRIE_AIRRAID_ATK,
        _SOUND_SE_PUZZLE_SKILL_VALKYRIE_AIRRAID_LASTATK,

        _SOUND_SE_PUZZLE_WEATHER_FIRE,
        _SOUND_SE_PUZZLE_WEATHER_WATER,
        _SOUND_SE_PUZZLE_WEATHER_TREE,
        _SOUND_SE_PUZZLE_WEATHER_LIGHT,
        _SOUND_SE_PUZZLE_WEATHER_DARKNESS,
        _SOUND_SE_PUZZLE_WEATHER_POISON,


        _SOUND_SE_PUZZLE_INSTANT_DEATH,
        _SOUND_SE_PUZZLE_LOCKON,
        _SOUND_SE_PUZZLE_ENCOUNT,
        _SOUND_SE_PUZZLE_ENCOUNT_BOSS,
        _SOUND_SE_PUZZLE_ENCOUNT_BOSS_RUST,
        _SOUND_SE_PUZZLE_ENCOUNT_FLASH,
        _SOUND_SE_PUZZLE_MY_TURN,
        _SOUND_SE_PUZZLE_ENEMY_ATTACK,
        _SOUND_SE_PUZZLE_ENEMY_DEAD,
        _SOUND_SE_PUZZLE_MONSTER_DEAD_ZAKO,
        _SOUND_SE_PUZZLE_MONSTER_DEAD_BOSS,
        _SOUND_SE_PUZZLE_ENEMY_ESCAPE,
        _SOUND_SE_PUZZLE_ENEMY_SKILL,
        _SOUND_SE_PUZZLE_MIKATA_DEAD,
        _SOUND_SE_PUZZLE_HIT_ENEMY_NOMAL,
        _SOUND_SE_PUZZLE_HIT_ENEMY_CRITICAL,
        _SOUND_SE_PUZZLE_ENEMY_BUFF_ATTACK,
        _SOUND_SE_PUZZLE_ENEMY_BUFF_DEFENCE,
        _SOUND_SE_PUZZLE_ENEMY_BUFF_HEAL,
        _SOUND_SE_PUZZLE_ENEMY_SELFDESTRUCT,
        _SOUND_SE_PUZZLE_ENEMY_BIND,
        _SOUND_SE_PUZZLE_ENEMY_DANGEER_LOCKON,
        _SOUND_SE_PUZZLE_ENEMY_ANGER_GAUGE,
        _SOUND_SE_PUZZLE_BROTHER_ABILITY_CUTIN,
        _SOUND_SE_PUZZLE_CHANGE_TRIBE,
        _SOUND_SE_PUZZLE_FIRE_SMALL,
        _SOUND_SE_PUZZLE_FIRE_LARGE,
        _SOUND_SE_PUZZLE_FIRE_ALL_SMALL,
        _SOUND_SE_PUZZLE_FIRE_ALL_LARGE,
        _SOUND_SE_PUZZLE_WATER_SMALL,
        _SOUND_SE_PUZZLE_WATER_LARGE,
        _SOUND_SE_PUZZLE_WATER_ALL_SMALL,
        _SOUND_SE_PUZZLE_WATER_ALL_LARGE,
        _SOUND_SE_PUZZLE_EARTH_SMALL,
        _SOUND_SE_PUZZLE_EARTH_LARGE,
        _SOUND_SE_PUZZLE_EARTH_ALL_SMALL,
        _SOUND_SE_PUZZLE_EARTH_ALL_LARGE,
        _SOUND_SE_PUZZLE_LIGHT_SMALL,
        _SOUND_SE_PUZZLE_LIGHT_LARGE,
        _SOUND_SE_PUZZLE_LIGHT_ALL_SMALL,
        _SOUND_SE_PUZZLE_LIGHT_ALL_LARGE,
        _SOUND_SE_PUZZLE_DARK_SMALL,
        _SOUND_SE_PUZZLE_DARK_LARGE,
        _SOUND_SE_PUZZLE_DARK_ALL_SMALL,
        _SOUND_SE_PUZZLE_DARK_ALL_LARGE,
        _SOUND_SE_PUZZLE_HEAL_ALL_SMALL,
        _SOUND_SE_PUZZLE_HEAL_ALL_LARGE,

        _SOUND_SE_PUZZLE_WEAPON_FIRE_01,
        _SOUND_SE_PUZZLE_WEAPON_WATER_01,
        _SOUND_SE_PUZZLE_WEAPON_WIND_01,
        _SOUND_SE_PUZZLE_WEAPON_LIGHT_01,
        _SOUND_SE_PUZZLE_WEAPON_DARK_01,
        _SOUND_SE_PUZZLE_WEAPON_DARK_02,
        _SOUND_SE_PUZZLE_WEAPON_FIRE_002,
        _SOUND_SE_PUZZLE_WEAPON_WATER_002,
        _SOUND_SE_PUZZLE_WEAPON_WIND_002,
        _SOUND_SE_PUZZLE_WEAPON_LIGHT_002,
        _SOUND_SE_PUZZLE_WEAPON_DARK_003,
        _SOUND_SE_PUZZLE_WEAPON_FIRE_003,
        _SOUND_SE_PUZZLE_WEAPON_WATER_003,
        _SOUND_SE_PUZZLE_WEAPON_WIND_003,
        _SOUND_SE_PUZZLE_WEAPON_LIGHT_003,
        _SOUND_SE_PUZZLE_WEAPON_DARK_004,

        _SOUND_SE_PUZZLE_WEAPON_PIECE_FIRE_EFFECT,
        _SOUND_SE_PUZZLE_WEAPON_PIECE_FREEZE_EFFECT,
        _SOUND_SE_PUZZLE_WEAPON_UNIT_QUICK_BUFF_EFFECT,
        _SOUND_SE_PUZZLE_WEAPON_PIECE_FLOOR_HEAL_ACTIVE_EFFECT,
        _SOUND_SE_PUZZLE_WEAPON_PIECE_BLINDNESS_EFFECT,
        _SOUND_SE_PUZZLE_WEAPON_PIECE_WIND_EFFECT,

        _SOUND_SE_PUZZLE_OJAMA_BREAK,
        _SOUND_SE_PUZZLE_OJAMA_DAMAGE,
        _SOUND_SE_PUZZLE_OJAMA_PUT,
        _SOUND_SE_PUZZLE_OJAMA_SHOT,

        _SOUND_SE_PUZZLE_BAD_POISON,
        _SOUND_SE_PUZZLE_BAD_PARALYZE,
        _SOUND_SE_PUZZLE_BAD_CONFUSE,

        _SOUND_SE_PVP_COINTOSS,
        _SOUND_SE_PVP_COINTOSS_DROP,
        _SOUND_SE_PVP_ITEM_EXCHANGE,
        _SOUND_SE_PVPRANKUP,
        _SOUND_SE_PVPRANKDOWN,

        _SOUND_SE_EVENT_MONSTER_TITLE,
        _SOUND_SE_EVENT_MONSTER_APPER,
        _SOUND_SE_EVENT_MONSTER_MOVE,

        _SOUND_SE_CHAMPIONSHIP_WIN_TITLE,
        _SOUND_SE_CHAMPIONSHIP_WIN_SHINE,
        _SOUND_SE_CHAMPIONSHIP_FIREWORKS,
        _SOUND_SE_CHAMPIONSHIP_RESULT_ROLL,

        _SOUND_SE_MIRAGE_DOOR_APPEAR,
        _SOUND_SE_MIRAGE_DOOR_SWAY,
        _SOUND_SE_MIRAGE_DOOR_OPEN,
        _SOUND_SE_MIRAGE_DIMENSION_ENTER,
        _SOUND_SE_MIRAGE_MONTER_APPERAR,
        _SOUND_SE_MIRAGE_SHOCK,

        _SOUND_SE_RESULT_CAMPAIGN_GET,
        _SOUND_SE_ABILITY_SPARK,
        _SOUND_SE_ABILITY_FINISH,
        _SOUND_SE_ABILITY_BREAK,

        _SOUND_SE_MAX
    }

    /// <summary>
    /// Decides routing and loading: playSE sends FANFARE and FANFARE_BGM_DOWN to the fanfare
    /// channel, RECOVER and NATURE to their own channels and everything else to the pool; FANFARE,
    /// FANFARE_BGM_DOWN, NATURE and UNLOAD clips are loaded per play and dropped later (see
    /// checkUnloadSe), and LOCAL clips are preloaded by Awake.
    /// </summary>
    public enum _SOUND_SE_TYPE
    {
        _SE_NORMAL,
        _SE_FANFARE,
        _SE_BATTLE,
        _SE_RECOVER,
        _SE_FANFARE_BGM_DOWN,
        _SE_NATURE,
        _SE_LOCAL,   //　ローカルファイル呼び出し
        _SE_UNLOAD,  //　再生時読み込みしてそれ以外はアンロード
        _SE_REBIRTH_TOP,
        CHAT,
    }

    /// <summary>
    /// How much a sound matters when it is asked for (playSE takes it as its last value).
    /// </summary>
    public enum _SOUND_PRIORITY
    {
        _LEVEL_3 = 3,
    }

    /// <summary>
    /// The first three values index dedicated entries of m_Channels; _SE_CHANNEL_NORMAL (3) is
    /// where the pool starts, and pool scans run from it to the end of the array.
    /// </summary>
    public enum _SOUND_SE_CHANNEL
    {
        _SE_CHANNEL_FANFARE,  //　ファンファーレ用
        _SE_CHANNEL_RECOVER,
        _SE_CHANNEL_NATURE,
        _SE_CHANNEL_NORMAL,   //　その他呼ばれたSEを
        _SE_CHANNEL_COUNT,
    }

    /// <summary>
    /// Total SE channels: indices 0 to 2 are dedicated and 3 to 15 form a pool of 13.
    /// </summary>
    private const int NUM_OF_CHANNELS = 16;

    // ロード分割
    private const int ASSET_BUNDLE_SPLIT = 300;

    /// <summary>
    /// Cached by Instance; Awake does not set it, so the first Instance call finds the component
    /// with FindObjectOfType.
    /// </summary>
    protected static GameSoundManager instance;

    /// <summary>
    /// Bundles opened so far, keyed by block index (enum value / 300); each stays open until
    /// ReleaseSoundBundle, and a failed open is not stored, so it is tried again on the next load.
    /// </summary>
    Dictionary<int, AssetBundle> m_soundBundle = new Dictionary<int, AssetBundle>();

    /// <summary>
    /// Created in Awake; every BGM method and Update dereference it, so they rely on Awake having
    /// finished its setup.
    /// </summary>
    BGMSettings m_bgmSettings;

    /// <summary>
    /// Every known effect with its type, file name and clip; filled once in Awake, with each clip
    /// null until loaded.
    /// </summary>
    Dictionary<_SOUND_SE, SoundInfo> m_Sounds = new Dictionary<_SOUND_SE, SoundInfo>();   // 全リスト

    SoundChannel[] m_Channels = new SoundChannel[NUM_OF_CHANNELS];

    /// <summary>
    /// Main source playback time, refreshed each Update while it plays and by playEND;
    /// Native_StopAudio saves it as the resume point.
    /// </summary>
    float m_currentTime;

    /// <summary>
    /// Resume time and loop point saved by Native_StopAudio for the replay in Update.
    /// </summary>
    float m_stopSeconds = 0.0f;
    float m_stopLoopPoint = 0.0f;

	/// <summary>
	/// Song whose load is in progress: set by playBGM and cleared by playEND, so while an async
	/// load is pending Update won't start the end-queued song.
	/// </summary>
	_SOUND_BGM _workbgm = _SOUND_BGM._SOUND_BGM_NONE;

	/// <summary>
	/// While false, playBGM and playSE return at once; this covers the native stop and restart
	/// window.
	/// </summary>
	bool m_allowNewPlayCommands = true;

    // サウンド再起動用
    float m_restartTimer = 0.0f;                // サウンド再起動用タイマー
    /// <summary>
    /// While true, Update only runs the restart countdown: channel waits, fades and loop points are
    /// all paused.
    /// </summary>
    bool m_restartSound = false;                // サウンド再起動処理中フラグ

    // サウンド一時停止用
    _SOUND_BGM m_stopBGM = _SOUND_BGM._SOUND_BGM_NONE;             // サウンド一時停止用BGM保存

    /// <summary>
    /// Kept for playEND, which for async loads runs later from the load callback rather than inside
    /// playBGM.
    /// </summary>
    bool m_useCrossFade = true;

    [SELLEVIK.Chopin.Script.CpLuaIgnoreBind]
    public static GameSoundManager Instance
    {
        get
        {
            // Returns null and logs an error when no GameSoundManager exists in the loaded scenes;
            // callers receive that null.
            if (instance == null)
            {
                instance = (GameSoundManager)FindObjectOfType(typeof(GameSoundManager));
                if (instance == null)
                {
                    Debug.LogError("GameSoundManager Instance Error");
                }
            }

            return instance;
        }
    }

	public static GameSoundManager GetInstance() {return Instance;}

    /// <summary>
    /// Unload(false) releases the bundles but keeps clips already loaded from them, so entries in
    /// m_Sounds stay playable, and loadSe and loadAllSEofType reopen bundles as needed. If an
    /// unload throws, the error is logged and the dictionary is not cleared.
    /// </summary>
    public void ReleaseSoundBundle()
    {
        try
        {
            foreach(KeyValuePair<int, AssetBundle> entry in m_soundBundle)
            {
                if (entry.Value != null)
                {
                    entry.Value.Unload(false);
                }
            }
            m_soundBundle.Clear();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError("Error releasing sound assetbundle : " + e.Message);
        }
    }

    /// <summary>
    /// iOSネイティブからの一時停止の処理
    /// </summary>
    public void Native_StopAudio(string m)
	{
		// The song, loop point and time are saved before stopBGM, which resets playingBgm and
		// m_currentTime; reversing the order would save NONE and 0.
		m_stopBGM = GetPlayingBGM();

		m_stopLoopPoint = m_bgmSettings.loopPoint;
        m_stopSeconds = m_currentTime;

        stopBGM();
		stopAllSE();

		// 現在の再生情報はリセットしておき、ロードしておいた曲が鳴ったりするのを防ぐ
		m_bgmSettings.loadBgmClip = _SOUND_BGM._SOUND_BGM_NONE;

        // From here playBGM and playSE are ignored until Update's restart countdown ends.
        SetAllowNewPlayCommands(false);

        // The restart is scheduled at once, so after two seconds of Time.deltaTime Update
        // re-enables commands and replays the saved song from the saved time; a later
        // Native_ResumeAudio only restarts the two-second countdown.
        Native_ResumeAudio(null);
    }

    /// <summary>
    /// iOSネイティブからの再開の処理
    /// </summary>
    public void Native_ResumeAudio(string m)
    {
        // Update sees the flag and counts the timer down by Time.deltaTime, so a timeScale of 0
        // holds the restart for as long as it stays 0.
        m_restartSound = true;
        m_restartTimer = 2f;
    }

    void Awake()
    {
        // Singleton by tag: when more than one object tagged SoundManager exists, this copy
        // destroys its GameObject and skips all setup, leaving the earlier one, which
        // DontDestroyOnLoad keeps across scenes.
        GameObject[] objs = GameObject.FindGameObjectsWithTag("SoundManager");

        if (objs.Length > 1)
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);


        m_bgmSettings = new BGMSettings();
		m_bgmSettings.playingBgm = _SOUND_BGM._SOUND_BGM_NONE;
		m_bgmSettings.pauseBgm = _SOUND_BGM._SOUND_BGM_NONE;
		m_bgmSettings.loadBgmClip = _SOUND_BGM._SOUND_BGM_NONE;
		m_bgmSettings.loadReservationBgmClip = _SOUND_BGM._SOUND_BGM_NONE;

        // Both BGM sources live on this object; playEND swaps the two references, so main and sub
        // do not stay tied to one component.
        m_bgmSettings.channelBgmMain = gameObject.AddComponent<AudioSource>();
        m_bgmSettings.channelBgmSub = gameObject.AddComponent<AudioSource>();


        m_bgmSettings.bgmMainClip = null;
        m_bgmSettings.bgmOldClip = null;

        // Each SoundChannel adds its own AudioSource, so with the two BGM sources the object
        // carries 18.
        for (int i = 0; i < NUM_OF_CHANNELS; ++i)
        {
            m_Channels[i] = new SoundChannel(gameObject);
        }

        // Sets the main gain to 1 scaled by the BGM option; subVolume is still 0, so the sub
        // source is silent.
        changeBGMVolume(1);

        // Fills m_Sounds only if SoundManagerInterface.SelectTable was called before this Awake;
        // otherwise the dictionary stays empty and playSE returns -1 for every effect.
        SoundManagerInterface.BuildSoundDictionary(m_Sounds);

        // 起動時読み込み内容
        loadAllSEofType(false, _SOUND_SE_TYPE._SE_LOCAL);
    }

    void Update()
    {
        // Restart mode: count down, then re-enable play commands, replay the song saved by
        // Native_StopAudio without cross-fade from its saved time and loop point, and unload
        // unused assets. The early return skips all other per-frame work while waiting.
        if (m_restartSound)
        {
            m_restartTimer -= Time.deltaTime;
            if (m_restartTimer < 0)
            {
                m_restartSound = false;
                SetAllowNewPlayCommands(true);
                if (m_stopBGM != _SOUND_BGM._SOUND_BGM_NONE)
                {
                    float loop = m_stopLoopPoint;
                    // Track -1 keeps the song's own track; the saved time becomes startPoint,
                    // which loadBGM only applies when it is above 0.
                    playBGM(m_stopBGM, -1, loop, m_stopSeconds, false);
                }

                Resources.UnloadUnusedAssets();
            }
            return;
        }

        int i;
        // Counts down each channel's wait and restores its pitch on the last frame.
        for (i = 0; i < m_Channels.Length; ++i)
        {
            if (m_Channels[i] != null)
            {
                m_Channels[i].ReduceWait();
            }
        }

        // End-queued song: it starts only when the main source has stopped, no load is pending and
        // a song is queued. queueBGM turned looping off so the current song can end, and playBGM
        // then clears the queue.
        if (!m_bgmSettings.channelBgmMain.isPlaying &&
			_workbgm == _SOUND_BGM._SOUND_BGM_NONE &&
            m_bgmSettings.nextQueuedClip != _SOUND_BGM._SOUND_BGM_NONE)
        {
            playBGM(m_bgmSettings.nextQueuedClip, m_bgmSettings.nextQueuedClipTrack, m_bgmSettings.nextQueuedClipLoopPoint,
                m_bgmSettings.nextQueuedClipStartPoint, true, m_bgmSettings.nextQueuedClipAsyncFlag);
        }

        // Intro-skipping loop: a loopPoint above 0 makes a looping clip restart at loopPoint
        // instead of 0. With loopPoint 12, hasLooped turns true once time reaches 12; when the
        // source wraps from the clip's end back to 0, time is below 12 with hasLooped set, so it
        // jumps to 12. Without AudioSource.loop the clip simply ends.
        if (m_bgmSettings.loopPoint > 0 && m_bgmSettings.channelBgmMain.isPlaying)
        {
			if (m_bgmSettings.channelBgmMain.time < m_bgmSettings.loopPoint && m_bgmSettings.hasLooped)
            {
                m_bgmSettings.channelBgmMain.time = m_bgmSettings.loopPoint;
            }
            else
            {
				if (!m_bgmSettings.hasLooped && m_bgmSettings.channelBgmMain.time >= m_bgmSettings.loopPoint)
				{
					m_bgmSettings.hasLooped = true;
				}
			}
		}

        // Only refreshed while playing, so after a natural end it keeps the last position.
        if (m_bgmSettings.channelBgmMain.isPlaying)
        {
            m_currentTime = m_bgmSettings.channelBgmMain.time;
        }

        // Fade down at 1.5 gain per second, so going from 1 to 0 takes about 0.67 s. On reaching
        // the target, a fade-queued song is started, fading in from 0 or at full gain; for SILENCE
        // the music stops instead.
        if (m_bgmSettings.volume > m_bgmSettings.desiredVolume)
        {
            m_bgmSettings.volume -= 1.5f * Time.deltaTime;
            if (m_bgmSettings.volume < m_bgmSettings.desiredVolume)
            {
                m_bgmSettings.volume = m_bgmSettings.desiredVolume;

                if (m_bgmSettings.fadeQueuedClip != _SOUND_BGM._SOUND_BGM_NONE)
                {
                    if (m_bgmSettings.queuedClipShouldFadeIn)
                    {
                        m_bgmSettings.volume = 0;
                        m_bgmSettings.desiredVolume = 1.0f;
                    }
                    else
                    {
                        m_bgmSettings.volume = 1.0f;
                        m_bgmSettings.desiredVolume = 1.0f;
                    }

                    // Only real songs are above NONE; SILENCE (-2) falls through to stopBGM.
                    if (m_bgmSettings.fadeQueuedClip > _SOUND_BGM._SOUND_BGM_NONE)
                    {
                        playBGM(m_bgmSettings.fadeQueuedClip, -1, 0, 0, true);
                    }
                    else
                    {
                        stopBGM();
                    }

                    // Cleared after the call as well, because stopBGM leaves it set and the
                    // SILENCE would otherwise be acted on again at the end of the next fade.
                    m_bgmSettings.fadeQueuedClip = _SOUND_BGM._SOUND_BGM_NONE;
                }
            }
            // Writes the stepped gain to the sources on each frame of the fade.
            changeBGMVolume(m_bgmSettings.volume);
        }
        else if (m_bgmSettings.volume < m_bgmSettings.desiredVolume)
        {
            // Fade up at the same rate, clamped to the target; going from 0 to 1 after a
            // cross-fade start takes about 0.67 s.
            m_bgmSettings.volume += 1.5f * Time.deltaTime;
            if (m_bgmSettings.volume > m_bgmSettings.desiredVolume)
            {
                m_bgmSettings.volume = m_bgmSettings.desiredVolume;
            }

            changeBGMVolume(m_bgmSettings.volume);
        }

        // SubBGMの処理
        if (m_bgmSettings.subVolume > m_bgmSettings.desiredSubVolume)
        {
            // The sub source fades out after a cross-fade; when it reaches the target it is
            // stopped and its clip references are dropped so the old song can be freed.
            m_bgmSettings.subVolume -= 1.5f * Time.deltaTime;
            if (m_bgmSettings.subVolume < m_bgmSettings.desiredSubVolume)
            {
                m_bgmSettings.subVolume = m_bgmSettings.desiredSubVolume;
                m_bgmSettings.channelBgmSub.Stop();
                if (m_bgmSettings.bgmOldClip != null)
                {
                    m_bgmSettings.bgmOldClip = null;
                }
                m_bgmSettings.channelBgmSub.clip = null;
                m_bgmSettings.isOldLocal = false;
            }
            // changeBGMVolume writes both sources, so it is passed the unchanged main gain just to
            // apply the new sub gain.
            changeBGMVolume(m_bgmSettings.volume);
        }
        else if (m_bgmSettings.subVolume < m_bgmSettings.desiredSubVolume)
        {
            // With the start values (subVolume 0, desiredSubVolume 1) this raises the sub gain to
            // 1 until the first cross-fade sets its target to 0.
            m_bgmSettings.subVolume += 1.5f * Time.deltaTime;
            if (m_bgmSettings.subVolume > m_bgmSettings.desiredSubVolume)
            {
                m_bgmSettings.subVolume = m_bgmSettings.desiredSubVolume;
            }

            changeBGMVolume(m_bgmSettings.volume);
        }
    }

	public void SetAllowNewPlayCommands(bool canplay)
	{
		m_allowNewPlayCommands = canplay;
	}

    /// <summary>
    /// BGMフェードアウトして更新
    /// </summary>
    public void FadeOutToPlay(_SOUND_BGM _bgm, bool ShouldFadeIn = false)
    {
        // Target 0 makes Update fade down and then act on fadeQueuedClip. NONE becomes SILENCE
        // because NONE in fadeQueuedClip means nothing is queued, so passing NONE would only fade
        // the song to silence and leave it running.
        m_bgmSettings.desiredVolume = 0.0f;
		if (_bgm == _SOUND_BGM._SOUND_BGM_NONE)
		{
			_bgm = _SOUND_BGM._SOUND_BGM_SILENCE;
		}
        m_bgmSettings.fadeQueuedClip = _bgm;
        m_bgmSettings.queuedClipShouldFadeIn = ShouldFadeIn;
    }

    
    public void queueBGM(_SOUND_BGM _bgm, int track = -1,  float loopPoint = 0.0f, float startPoint = 0.0f, bool asyncFlag = true)
    {
        Debug.Log(">>>queueBGM: " + _bgm + "  track: " + track + "  loopPoint: " + loopPoint + "  startPoint: " + startPoint);
        // If a song is playing, the request goes into the single end-queue slot, replacing any
        // earlier one, and Update starts it once the current song ends; otherwise it plays now
        // with cross-fade.
        if (m_bgmSettings.channelBgmMain.isPlaying)
        {
            m_bgmSettings.nextQueuedClip = _bgm;
            m_bgmSettings.channelBgmMain.loop = false; // We don't want to loop the current song at all

            m_bgmSettings.nextQueuedClipTrack = track;
            m_bgmSettings.nextQueuedClipLoopPoint = loopPoint;
            m_bgmSettings.nextQueuedClipStartPoint = startPoint;
            m_bgmSettings.nextQueuedClipAsyncFlag = asyncFlag;
        }else{
            playBGM(_bgm, track, loopPoint, startPoint, true, asyncFlag);
        }
    }
    
    public void playBGMDelay(float time, _SOUND_BGM _bgm)
    {
        // Clears a pending fade-queued song so Update won't start it at the end of an ongoing
        // fade; the delayed song is played after time seconds of scaled game time, and each call
        // starts its own coroutine.
        m_bgmSettings.fadeQueuedClip = _SOUND_BGM._SOUND_BGM_NONE;
        StartCoroutine(delayBgm(time, _bgm));

    }

    private IEnumerator delayBgm(float time, _SOUND_BGM _bgm)
    {
        yield return new WaitForSeconds(time);
        // Plays with cross-fade and with the song's default track and points; the request is
        // dropped if play commands are blocked at that moment.
        playBGM(_bgm, -1, 0, 0, true);
    }

    public void playBGM(_SOUND_BGM _bgm, int track = -1, float loopPoint = 0.0f, float startPoint = 0.0f, bool useCrossFade = true,  bool asyncFlag = true)
    {
		Debug.Log(">>>Play BGM: " + _bgm + "  current bgm: " + m_bgmSettings.playingBgm + "  track: " + track + "  loopPoint: " + loopPoint + "  startPoint: " + startPoint);

		// サウンド調整中は処理弾く
		if (!m_allowNewPlayCommands)
		{
			return;
		}

		// Both queues are cleared before the NONE check, so playBGM(NONE), as from playPauseBgm
		// with nothing paused, cancels pending songs without touching what is playing.
		m_bgmSettings.fadeQueuedClip = _SOUND_BGM._SOUND_BGM_NONE;
        m_bgmSettings.nextQueuedClip = _SOUND_BGM._SOUND_BGM_NONE;

        if (_bgm == _SOUND_BGM._SOUND_BGM_NONE)
        {
            return;
        }

        // A request that CompareBGMS matches with playingBgm is ignored; since playingBgm is set
        // below before loading, repeats during an async load are ignored too.
        if (SoundManagerInterface.CompareBGMS(m_bgmSettings.playingBgm, _bgm))
        {
            return;
        }

        m_bgmSettings.playingBgm = _bgm;

        StopCoroutine("BGMFadeOutToChange");

        // Both values are kept in fields because playEND may run later from the async load
        // callback.
        m_useCrossFade = useCrossFade;
		_workbgm = _bgm;
        // loadBGM returns true when it has started an asset load that calls playEND itself, now or
        // later; it returns false when the song is already loaded or came from Resources, and
        // playEND(null) then plays whatever is in bgmMainClip.
        bool bLoad = loadBGM(_bgm, track, loopPoint, startPoint, asyncFlag);

		if (!bLoad)
		{
			playEND(null);
		}

    }

    void playEND(UnityEngine.Object obj)
    {
        // Copies loadReservationBgmClip, the load most recently recorded by loadBGM, into
        // loadBgmClip, which loadBGM checks to skip reloading.
        m_bgmSettings.loadBgmClip = m_bgmSettings.loadReservationBgmClip;

        // Cross-fade only when it is enabled and the old song still sounds: the sources swap, the
        // old one becomes sub and fades from its current gain to 0, and the new main starts at
        // gain 0 and is raised to 1 by Update.
        if (m_useCrossFade && m_bgmSettings.channelBgmMain.isPlaying)
        {
            AudioSource temp = m_bgmSettings.channelBgmSub;

            m_bgmSettings.channelBgmSub = m_bgmSettings.channelBgmMain;
            m_bgmSettings.channelBgmMain = temp;

            m_bgmSettings.desiredSubVolume = 0.0f;
            m_bgmSettings.subVolume = m_bgmSettings.channelBgmSub.volume;
            m_bgmSettings.volume = 0.0f;
            changeBGMVolume(m_bgmSettings.volume);
        }
        else
        {
            // No fade: the previous clip references are dropped now and the main source is reused,
            // receiving the new clip below.
            if (m_bgmSettings.bgmOldClip != null)
            {
                m_bgmSettings.bgmOldClip = null;
            }
            m_bgmSettings.channelBgmSub.clip = null;
            m_bgmSettings.isOldLocal = false;
        }

        // obj is the asset loaded for the new song; it is null from playBGM, and then the clip
        // already in bgmMainClip is used. An object that isn't an AudioClip becomes null through
        // the cast.
        if (null != obj)
        {
            m_bgmSettings.bgmMainClip = obj as AudioClip;
        }

        // Nothing to play: the markers are reset so a later request for the same song loads again
        // and Update may start queued songs.
        if (null == m_bgmSettings.bgmMainClip)
        {
            Debug.LogWarning("bgmMainClip non error");
            m_bgmSettings.loadBgmClip = _SOUND_BGM._SOUND_BGM_NONE;
            m_bgmSettings.playingBgm = _SOUND_BGM._SOUND_BGM_NONE;
            _workbgm = _SOUND_BGM._SOUND_BGM_NONE;
            return;
        }

        // Looping comes from the song's settings, and it must be on for Update's loopPoint jump to
        // take effect.
        m_bgmSettings.channelBgmMain.loop = false;
        if (m_bgmSettings.loop)
        {
            m_bgmSettings.channelBgmMain.loop = true;
        }
        m_bgmSettings.channelBgmMain.clip = m_bgmSettings.bgmMainClip;
        // Starts and then seeks to startPoint (0 for the beginning); desiredVolume 1 brings back a
        // gain lowered by a fade.
        m_bgmSettings.channelBgmMain.Play();
        m_bgmSettings.channelBgmMain.time = m_bgmSettings.startPoint;
        m_bgmSettings.desiredVolume = 1.0f;
        m_currentTime = m_bgmSettings.channelBgmMain.time;
        
		// _workbgm is cleared here, which lets Update start end-queued songs again.
		m_bgmSettings.playingBgm = _workbgm;
		_workbgm = _SOUND_BGM._SOUND_BGM_NONE;
        // Frees assets that nothing references any more, such as a previous clip dropped above.
        Resources.UnloadUnusedAssets();
    }

    bool loadBGM(_SOUND_BGM _bgm, int track, float loopPoint, float startPoint, bool asyncFlag)
    {
		// falseのとき,Resourcesから読込
		bool bRet = true;

		// すでに読み込んでる場合は読み込みしない
		if (SoundManagerInterface.CompareBGMS(m_bgmSettings.loadBgmClip, _bgm))
		{
			return false;
		}


		//　古い曲を覚えておく		
        if (m_bgmSettings.bgmMainClip != null)
        {
            // The outgoing clip and whether it came from Resources are kept until the sub fade or
            // playEND drops them.
            m_bgmSettings.bgmOldClip = m_bgmSettings.bgmMainClip;
            m_bgmSettings.isOldLocal = m_bgmSettings.isLocal;
        }

        // Per-song fields are reset, then SoundManagerInterface.GetBGMSettings receives the
        // settings object for this song. The arguments override only when meaningful (track >= 0,
        // loopPoint > 0, startPoint > 0), so passing -1 or 0 keeps the song's own values.
        m_bgmSettings.ResetForNextSong();
        SoundManagerInterface.GetBGMSettings(_bgm, m_bgmSettings);


        if (track >= 0)
        {
            m_bgmSettings.track = track;
        }

        if (loopPoint > 0)
        {
            m_bgmSettings.loopPoint = loopPoint;
        }

        if (startPoint > 0)
        {
            m_bgmSettings.startPoint = startPoint;
        }

        // The track is appended as at least three digits to both path and name: path P, name N and
        // track 7 give P + N + "_007" and name N + "_007", while track 1234 gives "_1234".
        var bgmPath = m_bgmSettings.path + m_bgmSettings.name;
        if (m_bgmSettings.track >= 0)
        {
            bgmPath  += string.Format("_{0:000}", m_bgmSettings.track);
            m_bgmSettings.name += string.Format("_{0:000}", m_bgmSettings.track);
        }

        // There are three routes: bundle async, with playEND as the callback; bundle sync, calling
        // playEND now; and Resources (isLocal), which only stores the clip and returns false so
        // that playBGM calls playEND. The first two return true.
        if (!m_bgmSettings.isLocal)
        {            
            if (asyncFlag)             {
                AssetManager.LoadGameObjectAsync(bgmPath, m_bgmSettings.name, typeof(AudioClip), playEND, false, null, null, true, false, null);
            }
            else
            {
                playEND(AssetManager.LoadGameObject(bgmPath, m_bgmSettings.name, typeof(AudioClip), true, false, true, false, null));
            }
        }
        else
        {
            m_bgmSettings.bgmMainClip = (UnityEngine.Resources.Load(bgmPath) as AudioClip);
			bRet = false;
        }

        // For the async and Resources routes, playEND runs after this line and copies this value
        // into loadBgmClip.
        m_bgmSettings.loadReservationBgmClip = _bgm;
		return bRet;
    }

    public void stopBGM()
    {
        Debug.LogWarning("<color=red>stopBGM()</color>");
		// Only the main source stops; a sub source still fading out goes on until its fade ends.
		// bgmMainClip and loadBgmClip are kept, so a request for the same song that CompareBGMS
		// matches with loadBgmClip replays it without a reload.
		if (null != m_bgmSettings.channelBgmMain)
		{
	        m_bgmSettings.channelBgmMain.Stop();
	        m_bgmSettings.channelBgmMain.clip = null;
		}

        m_currentTime = 0.0f;
        m_bgmSettings.playingBgm = _SOUND_BGM._SOUND_BGM_NONE;
    }

    public float getNowVolume()
    {
        // The fade gain before the option scaling in changeBGMVolume.
        return m_bgmSettings.volume;
    }

    public void setBgmNextVol(float _vol)
    {
        // Update fades toward this at 1.5 per second; a fade down that reaches it also starts any
        // fade-queued song.
        m_bgmSettings.desiredVolume = _vol;
    }

    public void updateBGMSetting()
    {
        // Re-applies the current gain, for example after the BGM option changed.
        changeBGMVolume(m_bgmSettings.volume);
    }

    public void changeBGMVolume(float _vol)
    {
        // While the mute flag is set nothing is written, so fades keep changing the gain fields
        // but the sources keep their last volume.
        if (m_bgmSettings.mute)
        {
            return;
        }

        // A negative gain is treated as 0.
        if (_vol < 0){
            _vol = 0;
            m_bgmSettings.mute = false;
            m_bgmSettings.channelBgmMain.mute = false;
            
        }
       
        m_bgmSettings.volume = _vol;
        // The BGM option is a percentage with 100 as the default: gain 0.5 with option 80 gives
        // the main source 0.4, and the sub source uses subVolume with the same factor.
        float option_vol = ClientDataMgr.GetClientData(ClientDataMgr.DATA_ID.OPTION_BGM, 100);

        m_bgmSettings.channelBgmMain.volume = m_bgmSettings.volume  * (option_vol / 100);
        m_bgmSettings.channelBgmSub.volume = m_bgmSettings.subVolume * (option_vol / 100);
    }

    public void pausePlayingBgm()
    {
        // Only the song id is kept, not its position; playPauseBgm starts it again from its
        // configured start point with cross-fade, and with nothing paused it only clears the
        // queues.
        m_bgmSettings.pauseBgm = m_bgmSettings.playingBgm;
    }

    public void clearPauseBgm()
    {
        m_bgmSettings.pauseBgm = _SOUND_BGM._SOUND_BGM_NONE;
    }

    public void playPauseBgm()
    {
        playBGM(m_bgmSettings.pauseBgm, -1, 0, 0, true);
        m_bgmSettings.pauseBgm = _SOUND_BGM._SOUND_BGM_NONE;

    }

    public _SOUND_BGM GetPlayingBGM()
    {
        // During an async load this already names the song being loaded.
        return m_bgmSettings.playingBgm;
    }

    #region SE

    /// <summary>
    /// Plays _se on the given channel once loadSe has the clip ready, which may happen within this
    /// call or later from an async load. _wait is stored as the channel's frame countdown for
    /// checkPlayingSe and the pitch reset.
    /// </summary>
    void playLoadSe(_SOUND_SE_CHANNEL _channcel, _SOUND_SE _se, bool _loop, int _wait = 3)
    {
        if (!m_Sounds.ContainsKey(_se))
        {
            return;
        }

        SoundChannel sc = m_Channels[(int)_channcel];

        // ピッチリセット
        sc.ResetPitch();

        loadSe(_se, _channcel, () =>
        {
            // Clears the flag that playSE set when it reserved this pool channel.
            m_Channels[(int)_channcel].loadingSe = false;

            // With no clip, for example a type that was never preloaded, the channel stays idle.
            if (m_Sounds[_se].seClip != null)
            {
                sc.channelSe.loop = false;
                if (_loop)
                {
                    // playSeLoop lets stopLoopSe and stopLoopSeChannel find looping channels.
                    sc.playSeLoop = true;
                    sc.channelSe.loop = true;
                }

                sc.channelSe.clip = m_Sounds[_se].seClip;
                sc.channelSe.Play();
                sc.playSeId = _se;
                sc.playSetWait = _wait;
            }
			return;
        });
    }

    /// <summary>
    /// Returns the pool channel index used, or -1. Effects on the three dedicated channels also
    /// return -1, as do blocked, unknown or NONE requests.
    /// </summary>
    public int playSE(_SOUND_SE _se, bool _loop = false, bool _overlap = false, int _delayFrame = 3)
	{
        if (APIAgent.Instance.IsSeLog)
        {
            DebugEx.LogLime(System.Reflection.MethodBase.GetCurrentMethod().Name + ":" + _se.ToString());
        }

		// サウンド調整中SEは鳴らさない
		if (!m_allowNewPlayCommands)
		{
			return -1;
		}

		int iRet = -1;

        if (_se == _SOUND_SE._SOUND_SE_NONE)
        {
            return iRet;
        }

        if (!m_Sounds.ContainsKey(_se))
        {
            Debug.Log("no key for : " + _se);
            return iRet;
        }

        // Dedicated channels take every request of their type, cutting off whatever played there.
        if (m_Sounds[_se].seType == _SOUND_SE_TYPE._SE_FANFARE || m_Sounds[_se].seType == _SOUND_SE_TYPE._SE_FANFARE_BGM_DOWN)
        {
            playLoadSe(_SOUND_SE_CHANNEL._SE_CHANNEL_FANFARE, _se, _loop);
        }
        else if (m_Sounds[_se].seType == _SOUND_SE_TYPE._SE_RECOVER)
        {
            playLoadSe(_SOUND_SE_CHANNEL._SE_CHANNEL_RECOVER, _se, _loop);
        }
        else if (m_Sounds[_se].seType == _SOUND_SE_TYPE._SE_NATURE)
        {
            playLoadSe(_SOUND_SE_CHANNEL._SE_CHANNEL_NATURE, _se, _loop);
        }
        else
        {
			// For pool types, an effect already playing is restarted on its own channel, with the
			// default wait of 3, unless _overlap asks for another channel.
			iRet = getPlayingSeChannel(_se);
			if( iRet != -1)
			{
				if(!_overlap)
				{
					//すでに再生しているので止める
					stopSeChannel(((_SOUND_SE_CHANNEL)iRet));
					playLoadSe(((_SOUND_SE_CHANNEL)iRet), _se, _loop);
					return iRet;
				}
			}

			// Takes the first pool channel that is neither playing nor loading. loadingSe is set
			// before the load so a second request in the same frame skips a channel whose async
			// load is still pending. If every channel is busy nothing plays and iRet is returned,
			// for example 5 when _overlap is true and the effect already plays on channel 5.
			for (int i = (int)_SOUND_SE_CHANNEL._SE_CHANNEL_NORMAL; i < m_Channels.Length; ++i)
			{
				if (!m_Channels[i].channelSe.isPlaying && !m_Channels[i].loadingSe )
				{
					m_Channels[i].loadingSe = true;
					playLoadSe((_SOUND_SE_CHANNEL)i, _se, _loop, _delayFrame);
					return i;
				}
			}
        }
		return iRet;
	}

    public bool checkPlayingSe(_SOUND_SE _se)
    {
        // True only within the first frames after a start: the wait counts down once per Update,
        // so with the default 3 this reports false after three frames even if the sound is still
        // audible. Only pool channels are checked.
        for (int i = (int)_SOUND_SE_CHANNEL._SE_CHANNEL_NORMAL; i < m_Channels.Length; ++i)
        {
            if (m_Channels[i].playSeId == _se && m_Channels[i].playSetWait > 0 )
            {
                if (m_Channels[i].channelSe.isPlaying)
                {
                    return true;
                }
            }
        }

        return false;
    }

	int getPlayingSeChannel(_SOUND_SE _se)
	{
        // Pool channels only, first match; an effect on a dedicated channel is never found.
        for (int i = (int)_SOUND_SE_CHANNEL._SE_CHANNEL_NORMAL; i < m_Channels.Length; ++i)
        {
            if (m_Channels[i].playSeId == _se)
            {
                if (m_Channels[i].channelSe.isPlaying)
                {
                    return i;
                }
            }
        }
        return -1;
    }

    bool checkUnloadSe(_SOUND_SE _se)
    {
        //　_NONEの場合 指定KEYがない場合 SE_FANFARE SE_FANFARE_BGM_DOWN SE_NATURE _SE_UNLOAD 以外
        if (_se == _SOUND_SE._SOUND_SE_NONE)
        {
            return false;
        }

        if (!m_Sounds.ContainsKey(_se))
        {
            return false;
        }


        // These are the per-play types: loadSe fetches them asynchronously when needed, and the
        // channel unloads them when it moves on or stops. Other types play only if their clip is
        // already loaded, such as by loadAllSEofType.
        if (m_Sounds[_se].seType != _SOUND_SE_TYPE._SE_FANFARE && 
            m_Sounds[_se].seType != _SOUND_SE_TYPE._SE_FANFARE_BGM_DOWN && 
            m_Sounds[_se].seType != _SOUND_SE_TYPE._SE_NATURE && 
            m_Sounds[_se].seType != _SOUND_SE_TYPE._SE_UNLOAD)
        {
            return false;
        }

        return true;
    }

    // Read SE
    void loadSe(_SOUND_SE _se, _SOUND_SE_CHANNEL _channel, Action loadEnd)
    {
        // Fast path: the channel already holds this effect's clip, so the callback runs at once.
        if (m_Channels[(int)_channel].loadSeId == _se && m_Sounds[_se].seClip != null)
        {
            loadEnd();
            return;
        }

        if (!m_Sounds.ContainsKey(_se))
        {
            return;
        }

        // Effects live in bundles of 300 enum values: value 650 gives index 2 and file
        // Sound/SoundBundle_0600. An opened bundle is cached; a failed open yields null and is
        // tried again next time.
        int BundleIndex = (int)_se / ASSET_BUNDLE_SPLIT;
        AssetBundle bundle = null;
        if ( m_soundBundle.ContainsKey(BundleIndex) )
        {
            bundle = m_soundBundle[BundleIndex];
        }
        else
        {
            string FilePass = "Sound/SoundBundle_";
            bundle = AssetManager.OpenAssetBundle(FilePass + (BundleIndex * ASSET_BUNDLE_SPLIT).ToString("D4"), false, false);
            if (bundle != null)
            {
                m_soundBundle[BundleIndex] = bundle;
            }
        }

        // Before the channel switches effect, its previous per-play clip is unloaded unless that
        // effect is still playing on a pool channel.
        if (m_Channels[(int)_channel].loadSeId != _SOUND_SE._SOUND_SE_NONE)
        {
            // 後処理
            if(checkUnloadSe(m_Channels[(int)_channel].loadSeId) && getPlayingSeChannel(m_Channels[(int)_channel].loadSeId) == -1)
            {
                unloadSe(m_Channels[(int)_channel].loadSeId);
            }
            m_Channels[(int)_channel].loadSeId = _SOUND_SE._SOUND_SE_NONE;
        }

        // A per-play type without a clip is loaded asynchronously from the block's bundle, and the
        // channel records the effect only when the clip arrives. Otherwise the effect is recorded
        // now and the callback runs, even if its clip is null.
        if ( checkUnloadSe(_se) && m_Sounds[_se].seClip == null )
        {
            AssetBundle parent = bundle;
            AssetManager.LoadGameObjectAsync(
                    "Sound/" + m_Sounds[_se].seFileName,
                    m_Sounds[_se].seFileName,
                    typeof(AudioClip),
                    (x) =>
                    {
                        m_Sounds[_se].seClip = x as AudioClip;
                        m_Channels[(int)_channel].loadSeId = _se;
                        loadEnd();
						return ;
                    },
                    false,
                    null,
                    null,
                    false,
                    false,
                    parent);
        }
        else
        {
            // ロード処理
            m_Channels[(int)_channel].loadSeId = _se;
            loadEnd();
        }
    }

    public void stopLoopSe()
    {
        // Stops only looping pool channels; a loop on a dedicated channel keeps playing. Reset
        // leaves loadSeId, which loadSe checks together with the clip before taking its fast path.
        for (int i = (int)_SOUND_SE_CHANNEL._SE_CHANNEL_NORMAL; i < m_Channels.Length; ++i)
        {
            if (m_Channels[i].playSeLoop)
            {
                m_Channels[i].channelSe.Stop();
                m_Channels[i].channelSe.clip = null;

                if (checkUnloadSe(m_Channels[i].loadSeId))
                {
                    unloadSe(m_Channels[i].loadSeId);
                }
                m_Channels[i].Reset();
            }
        }
    }

    public void stopLoopSeChannel(int channel)
    {
        Debug.Log("stopLoopSeChannel " + channel);
        // Takes the index that playSE returned; -1 (no pool channel) is ignored, and the channel
        // is touched only if it is looping.
        if ( channel >= 0 && m_Channels[channel].playSeLoop )
        {
            m_Channels[channel].channelSe.Stop();
            m_Channels[channel].channelSe.clip = null;

            if (checkUnloadSe(m_Channels[channel].loadSeId))
            {
                unloadSe(m_Channels[channel].loadSeId);
            }
            m_Channels[channel].Reset();
        }
    }

    public void stopAllSE()
    {
        // Covers all channels, dedicated ones included; per-play clips are unloaded without
        // checking other channels, since every channel is stopped anyway.
        for (int i = 0; i < m_Channels.Length; ++i)
        {
            m_Channels[i].channelSe.Stop();
            m_Channels[i].channelSe.clip = null;

            if (checkUnloadSe(m_Channels[i].loadSeId))
            {
                unloadSe(m_Channels[i].loadSeId);
            }
            m_Channels[i].Reset();
        }
    }

    public void stopSeChannel(_SOUND_SE_CHANNEL _channel)
    {
        // The channel is stopped first, so getPlayingSeChannel only finds the effect on other
        // channels; its clip is unloaded only when none of them still plays it.
        m_Channels[(int)_channel].channelSe.Stop();
        m_Channels[(int)_channel].channelSe.clip = null;
        if (checkUnloadSe(m_Channels[(int)_channel].loadSeId) && getPlayingSeChannel(m_Channels[(int)_channel].loadSeId) == -1)
        {
            unloadSe(m_Channels[(int)_channel].loadSeId);
        }
        m_Channels[(int)_channel].Reset();
    }

    public void loadAllSEofType(bool _async, params _SOUND_SE_TYPE[] Types)
    {

        // Scans every enum value up to _SOUND_SE_MAX and loads those whose type is listed and
        // whose clip is still null. LOCAL clips always load synchronously from LocalRes/Sound
        // whatever _async says; others load from Sound/ using the block's bundle, async or sync.
        for (int i = 0; i < (int)_SOUND_SE._SOUND_SE_MAX; ++i)
        {
            //使う予定のSEだけロード
            var load = false;
            foreach (var type in Types)
            {
                if (m_Sounds.ContainsKey((_SOUND_SE)i) && type == m_Sounds[(_SOUND_SE)i].seType)
                {
                    load = true;
                }
            }
            //　ロードしないものはロードしない
            if (load == false)
            {
                continue;
            }

            if (m_Sounds.ContainsKey((_SOUND_SE)i))
            {

                if (m_Sounds[(_SOUND_SE)i].seClip == null)
                {
                    int BundleIndex = i / ASSET_BUNDLE_SPLIT;
                    AssetBundle bundle = null;
                    if (m_soundBundle.ContainsKey(BundleIndex))
                    {
                        bundle = m_soundBundle[BundleIndex];
                    }
                    else
                    {
                        string FilePass = "Sound/SoundBundle_";
                        bundle = AssetManager.OpenAssetBundle(FilePass + (BundleIndex * ASSET_BUNDLE_SPLIT).ToString("D4"), false, false);
						if (bundle != null)
						{
							m_soundBundle[BundleIndex] = bundle;
						}
                    }

                    if (m_Sounds[(_SOUND_SE)i].seType == _SOUND_SE_TYPE._SE_LOCAL)
                    {
                        m_Sounds[(_SOUND_SE)i].seClip = AssetManager.LoadGameObject(
                            "LocalRes/Sound/" + m_Sounds[(_SOUND_SE)i].seFileName,
                            m_Sounds[(_SOUND_SE)i].seFileName,
                            typeof(AudioClip),
                            true,
                            true,
                            false,
                            false,
                            null) as AudioClip;
                    }
                    else
                    {
                        // Copy of i for the callback: a C# for loop has one variable shared by
                        // every closure, so without it every callback would see the final value of
                        // i.
                        int loadse = i;
                        if (_async)
                        {
                            AssetBundle parent = bundle;
                            AssetManager.LoadGameObjectAsync(
                                    "Sound/" + m_Sounds[(_SOUND_SE)i].seFileName,
                                    m_Sounds[(_SOUND_SE)i].seFileName,
                                    typeof(AudioClip),
                                    (x) => {
                                        m_Sounds[(_SOUND_SE)loadse].seClip = x as AudioClip;
									    return ;
                                    },
                                    false,
                                    null,
                                    null,
                                    false,
                                    false,
                                    parent
                            );
                        }
                        else
                        {
                            m_Sounds[(_SOUND_SE)i].seClip = AssetManager.LoadGameObject(
                                "Sound/" + m_Sounds[(_SOUND_SE)i].seFileName,
                                m_Sounds[(_SOUND_SE)i].seFileName,
                                typeof(AudioClip),
                                true,
                                false,
								false,
								false,
								bundle) as AudioClip;
                        }
                    }
                }
            }
        }
    }

    public void unloadAllSEofType(params _SOUND_SE_TYPE[] Types)
    {
        // All channels are stopped first so none keeps playing a clip that is about to be dropped.
        stopAllSE();

        for (int i = 0; i < (int)_SOUND_SE._SOUND_SE_MAX; ++i)
        {
            foreach (var type in Types)
            {
                if (m_Sounds.ContainsKey((_SOUND_SE)i))
                {
                    if (m_Sounds[(_SOUND_SE)i].seType == type)
                    {
                        unloadSe((_SOUND_SE)i);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Applies the player's SE option (0 to 100). The default is 100, so an unset option means full
    /// volume, as for the BGM. A negative value mutes every channel.
    /// </summary>
    public void updateSESetting()
    {
        // An option of 60 gives 0.6 on every channel, dedicated ones included.
        float changeVolume = ClientDataMgr.GetClientData(ClientDataMgr.DATA_ID.OPTION_SE, 100) / 100f;

        bool mute = changeVolume < 0f;
        for (int i = 0; i < m_Channels.Length; ++i)
        {
            m_Channels[i].channelSe.mute = mute;
        }

        for (int i = 0; i < m_Channels.Length; ++i)
        {
            m_Channels[i].channelSe.volume = changeVolume;
        }
    }

    // SEの消し込み
    private void unloadSe(_SOUND_SE _se)
    {
        // NONEの場合は処理しない
        if (_se == _SOUND_SE._SOUND_SE_NONE)
        {
            return;
        }

        if (!m_Sounds.ContainsKey(_se))
        {
            return;
        }

        // LOCALファイルの場合はアンロードする
        if (m_Sounds[_se].seClip != null)
        {
            // Only LOCAL clips are explicitly unloaded through AssetManager; for other types just
            // the reference kept here is dropped.
            if (m_Sounds[_se].seType == _SOUND_SE_TYPE._SE_LOCAL)
            {
                AssetManager.UnLoad(m_Sounds[_se].seClip, true);
            }
            m_Sounds[_se].seClip = null;
        }

    }
    #endregion // SE

    //チャンネルのピッチを変更する
    public void SetChannelPitch(int channel, float pitch)
    {
        // Takes a raw channel index, such as playSE's result. The pitch lasts until that channel's
        // wait runs out: with a wait of 3, ReduceWait restores 1.0 on the third Update, and the
        // next playLoadSe on that channel also resets it.
        if (channel >= 0)
        {
            m_Channels[channel].SetPitch(pitch);
        }
    }
}
