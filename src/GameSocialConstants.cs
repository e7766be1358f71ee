/*
 * Identifiers for achievements and leaderboards, plus lookup tables built from them. Each
 * achievement ID keys one entry in a sprite-name map and one in a localization-key map. Level
 * numbers key a trophy map (1 to 8) and a leaderboard map (1 to 10). The maps are public static
 * and not readonly, so any caller can replace or edit them.
 */
using System.Collections.Generic;

class GameSocialConstants {
 
    public const int ACHIEVEMENT_TROPHY_COUNT_SHORT = 5;

    /// <summary>
    /// Matches the seven ACHIEVEMENT_TROPHY_ constants below.
    /// </summary>
    public const int ACHIEVEMENT_TROPHY_COUNT_FULL = 7;

    public const string ACHIEVEMENT_TIME_1 = "ACHIEVEMENT_ID_TIME_1";
    public const string ACHIEVEMENT_TIME_2 = "ACHIEVEMENT_ID_TIME_2";
    public const string ACHIEVEMENT_TIME_3 = "ACHIEVEMENT_ID_TIME_3";

    public const string ACHIEVEMENT_KILL_1 = "ACHIEVEMENT_ID_KILL_1";
    public const string ACHIEVEMENT_KILL_2 = "ACHIEVEMENT_ID_KILL_2";
    public const string ACHIEVEMENT_KILL_3 = "ACHIEVEMENT_ID_KILL_3";

    public const string ACHIEVEMENT_TROPHY_1 = "ACHIEVEMENT_ID_TROPHY_1";
    public const string ACHIEVEMENT_TROPHY_2 = "ACHIEVEMENT_ID_TROPHY_2";
    public const string ACHIEVEMENT_TROPHY_3 = "ACHIEVEMENT_ID_TROPHY_3";
    public const string ACHIEVEMENT_TROPHY_4 = "ACHIEVEMENT_ID_TROPHY_4";
    public const string ACHIEVEMENT_TROPHY_5 = "ACHIEVEMENT_ID_TROPHY_5";
    public const string ACHIEVEMENT_TROPHY_6 = "ACHIEVEMENT_ID_TROPHY_6";
    public const string ACHIEVEMENT_TROPHY_7 = "ACHIEVEMENT_ID_TROPHY_7";
    public const string ACHIEVEMENT_GAME_END = "ACHIEVEMENT_ID_GAME_END";

    public const string ACHIEVEMENT_TROPHY_ALL = "ACHIEVEMENT_ID_TROPHY_ALL";
    public const string ACHIEVEMENT_TROPHY_ALL_7 = "ACHIEVEMENT_ID_TROPHY_ALL_7";

    /// <summary>
    /// Built with a collection initializer, which calls Add, so a repeated key would throw when the
    /// class is first used.
    /// </summary>
    public static IDictionary<string, string> ACHIEVEMENTS_SPRITES_NAMES = new Dictionary<string, string>() {
        {ACHIEVEMENT_TIME_1, "3min"},
        {ACHIEVEMENT_TIME_2, "6min"},
        {ACHIEVEMENT_TIME_3, "10min"},
        {ACHIEVEMENT_KILL_1, "achiv_50_kills"},
        {ACHIEVEMENT_KILL_2, "achiv_100_kills"},
        {ACHIEVEMENT_KILL_3, "achiv_200_kills"},
        {ACHIEVEMENT_TROPHY_1, "achiv_bonus_vodka"},
        {ACHIEVEMENT_TROPHY_2, "achiv_crowbar"},
        {ACHIEVEMENT_TROPHY_3, "achiv_sat"},
        {ACHIEVEMENT_TROPHY_4, "achic_dave_cap"},
        {ACHIEVEMENT_TROPHY_5, "achiv_toy_bear"},
        {ACHIEVEMENT_TROPHY_6, string.Empty},
        {ACHIEVEMENT_TROPHY_7, string.Empty},
        {ACHIEVEMENT_GAME_END, string.Empty},
        {ACHIEVEMENT_TROPHY_ALL, "achiv_find_5"},
        {ACHIEVEMENT_TROPHY_ALL_7, string.Empty}
    };

    /// <summary>
    /// Holds the same 16 keys as the sprite map, so both can be looked up with any of the
    /// achievement constants.
    /// </summary>
    public static IDictionary<string, string> ACHIEVEMENTS_LOCALIZATION_KEYS = new Dictionary<string, string>() {
        {ACHIEVEMENT_TIME_1, "ach_alive_3"},
        {ACHIEVEMENT_TIME_2, "ach_alive_6"},
        {ACHIEVEMENT_TIME_3, "ach_alive_10"},
        {ACHIEVEMENT_KILL_1, "ach_kills_50"},
        {ACHIEVEMENT_KILL_2, "ach_kills_100"},
        {ACHIEVEMENT_KILL_3, "ach_kills_200"},
        {ACHIEVEMENT_TROPHY_1, "ach_lvl_1"},
        {ACHIEVEMENT_TROPHY_2, "ach_lvl_2"},
        {ACHIEVEMENT_TROPHY_3, "ach_lvl_3"},
        {ACHIEVEMENT_TROPHY_4, "ach_lvl_4"},
        {ACHIEVEMENT_TROPHY_5, "ach_lvl_5"},
        {ACHIEVEMENT_TROPHY_6, "ach_lvl_6"},
        {ACHIEVEMENT_TROPHY_7, "ach_lvl_7"},
        {ACHIEVEMENT_GAME_END, "ach_game_end"},
        {ACHIEVEMENT_TROPHY_ALL, "ach_spotter"},
        {ACHIEVEMENT_TROPHY_ALL_7, "ach_sherlock"}
    };

    /// <summary>
    /// Keys are level numbers starting at 1; the indexer throws KeyNotFoundException for any number
    /// outside 1 to 8, so use TryGetValue where a level may be unmapped.
    /// </summary>
    public static IDictionary<int, string> LEVEL_TROPHIES = new Dictionary<int, string>() {
        {1, ACHIEVEMENT_TROPHY_1},
        {2, ACHIEVEMENT_TROPHY_2},
        {3, ACHIEVEMENT_TROPHY_3},
        {4, ACHIEVEMENT_TROPHY_4},
        {5, ACHIEVEMENT_TROPHY_5},
        {6, ACHIEVEMENT_TROPHY_6},
        {7, ACHIEVEMENT_TROPHY_7},
        {8, FINAL_LEVEL_TROPHY},
    };

    public const string LEADERBOARD_LEVEL1 = "LEADERBOARD_ID_LEVEL_1";
    public const string LEADERBOARD_LEVEL2 = "LEADERBOARD_ID_LEVEL_2";
    public const string LEADERBOARD_LEVEL3 = "LEADERBOARD_ID_LEVEL_3";
    public const string LEADERBOARD_LEVEL4 = "LEADERBOARD_ID_LEVEL_4";
    public const string LEADERBOARD_LEVEL5 = "LEADERBOARD_ID_LEVEL_5";
    public const string LEADERBOARD_LEVEL6 = "LEADERBOARD_ID_LEVEL_6";
    public const string LEADERBOARD_LEVEL7 = "LEADERBOARD_ID_LEVEL_7";
    public const string LEADERBOARD_LEVEL8 = "LEADERBOARD_ID_LEVEL_8";
    public const string LEADERBOARD_SURVIVAL1 = "LEADERBOARD_ID_SURVIVAL_1";
    public const string LEADERBOARD_SURVIVAL2 = "LEADERBOARD_ID_SURVIVAL_2";

    /// <summary>
    /// Keys 1 to 8 map to per-level boards, and 9 and 10 map to the survival boards.
    /// </summary>
    public static IDictionary<int, string> LEVEL_LEADERBOARDS = new Dictionary<int, string>() {
        {1, LEADERBOARD_LEVEL1},
        {2, LEADERBOARD_LEVEL2},
        {3, LEADERBOARD_LEVEL3},
        {4, LEADERBOARD_LEVEL4},
        {5, LEADERBOARD_LEVEL5},
        {6, LEADERBOARD_LEVEL6},
        {7, LEADERBOARD_LEVEL7},
        {8, LEADERBOARD_LEVEL8},
        {9, LEADERBOARD_SURVIVAL1},
        {10, LEADERBOARD_SURVIVAL2},
    };

    /// <summary>
    /// A const, so LEVEL_TROPHIES can read it even though it is declared after that initializer.
    /// </summary>
    public const string FINAL_LEVEL_TROPHY = "trophy8";

}
