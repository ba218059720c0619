/*
 * Collects the string keys under which values are saved locally: popup flags, language and music
 * choices, dungeon and player caches, unlock lists, new-item counts and infinity mode records.
 * Each field is static readonly, so callers read the key text from this class instead of typing it
 * themselves. Every key begins with "localsave_". Two fields holding the same string would write
 * to the same saved entry.
 */
namespace TALNENIX.Common
{
    public static class LocalSaveKey
    {
        /// <summary>
        /// Changing any string in this class changes the key that gets looked up, so values saved
        /// under the old text are no longer reached through the field.
        /// </summary>
        public static readonly string CHAPTER_UNLOCK_ALARM = "localsave_alarm_chapter_unlock_alarm";

        public static readonly string GALLERY_META = "localsave_meta_gallery_meta";

        /// <summary>
        /// The IS_OPEN_* keys each name a separate entry, so one popup's saved flag does not affect
        /// another's.
        /// </summary>
        public static readonly string IS_OPEN_NOTICE_POPUP = "localsave_is_open_notice_popup";

        public static readonly string READ_NOTICE_ID_LIST = "localsave_read_notice_id_list";

        public static readonly string IS_OPEN_FIRST_PURCHASE_POPUP = "localsave_is_open_first_purchase_popup";

        public static readonly string SHOULD_OPEN_HELP_POPUP = "localsave_should_open_help_popup";

        public static readonly string IS_OPEN_ATTENDANCE_POPUP = "localsave_is_open_attendance_popup";

        /// <summary>
        /// Added player experience (Unit : Minutes).
        /// </summary>
        /// <returns>The added player exp.</returns>
        public static readonly string ADDED_PLAYER_EXP = "localsave_added_player_exp";

        public static readonly string LAST_SELECTED_HERO_TYPE = "localsave_player_last_selected_hero_type";


        /// <summary>
        /// This key is separate from CURRENT_STAGE_ID further down, so the two entries are saved
        /// independently.
        /// </summary>
        public static readonly string LAST_PLAYED_CHAPTER = "localsave_last_played_chapter";

        public static readonly string SOUND_MANAGER_SETTINGS = "localsave_sound_manager_settings";

        public static readonly string SELECTED_LANG = "localsave_selected_lang";

        public static readonly string SELECTED_BGM = "localsave_selected_bgm";

        /// <summary>
        /// Normal, adventure and infinity dungeons each have their own cache key, so saving one
        /// cache does not overwrite another.
        /// </summary>
        public static readonly string DUNGEON_CACHE = "localsave_dungeon_dungeon_cache";

        public static readonly string ADVENTURE_DUNGEON_CACHE = "localsave_dungeon_adventure_dungeon_cache";

        public static readonly string PLAYER_CACHE = "localsave_player_player_cache";

        public static readonly string HERO_STAGE_CLEARS = "localsave_hero_stage_clears";

        /// <summary>
        /// unlocked stage id list for picker view
        /// </summary>
        public static readonly string STAGE_ID_UNLOCK_LIST = "localsave_stage_id_unlock_list";

        /// <summary>
        /// STAGE_CHAPTER_UNLOCK_LIST, UNLOCKED_CHAPTER_LIST and CHAPTER_UNLOCK_ALARM are different
        /// strings, so each addresses its own entry even though all three concern chapter unlocks.
        /// </summary>
        public static readonly string STAGE_CHAPTER_UNLOCK_LIST = "localsave_stage_chapter_unlock_list";

        public static readonly string CURRENT_STAGE_ID = "localsave_current_stage_id";

        /// <summary>
        /// The two adventure mode keys here store node positions and a list as separate entries.
        /// </summary>
        public static readonly string ADVENTURE_MODE_MAP_NODE_POSITIONS = "localsave_adventure_mode_map_node_positions";

        public static readonly string ADVENTURE_MODE_SHINE_CURSE_LIST = "localsave_adventure_mode_shine_curse_list";

        public static readonly string PS5_ACTIVITY_DATA = "localsave_ps5_activity_data";

        public static readonly string UNLOCKED_CHAPTER_LIST = "localsave_unlocked_chapter_list";

        public static readonly string NEW_CHARACTER_LIST = "localsave_new_character_list";

        public static readonly string CUTSCENE_WATCHED_STAGE_LIST = "localsave_cutscene_watched_stage_list";

        /// <summary>
        /// When is_cutscene_skip_enabled is true[always skip], when false[auto skip]
        /// </summary>
        public static readonly string IS_CUTSCENE_SKIP_ENABLED = "localsave_is_cutscene_skip_enabled";

        // new count properties
        public static readonly string ARTIFACT_NEW_COUNT = "localsave_artifact_new_count";

        /// <summary>
        /// Each new-item count has its own key. The equipment total is a separate entry from the
        /// per-slot equipment counts, and nothing in this class keeps it equal to their sum.
        /// </summary>
        public static readonly string SKILL_NEW_COUNT = "localsave_skill_new_count";

        /// <summary>
        /// equipment_new_count_total
        /// </summary>
        public static readonly string EQUIPMENT_NEW_COUNT_TOTAL = "localsave_equipment_new_count_total";

        /// <summary>
        /// equipment_new_count_helmet
        /// </summary>
        public static readonly string EQUIPMENT_NEW_COUNT_HELMET = "localsave_equipment_new_count_helmet";

        /// <summary>
        /// equipment_new_count_body
        /// </summary>
        public static readonly string EQUIPMENT_NEW_COUNT_BODY = "localsave_equipment_new_count_body";

        /// <summary>
        /// equipment_new_count_boots
        /// </summary>
        public static readonly string EQUIPMENT_NEW_COUNT_BOOTS = "localsave_equipment_new_count_boots";

        /// <summary>
        /// equipment_new_count_gloves
        /// </summary>
        public static readonly string EQUIPMENT_NEW_COUNT_GLOVES = "localsave_equipment_new_count_gloves";

        /// <summary>
        /// equipment_new_count_amulet
        /// </summary>
        public static readonly string EQUIPMENT_NEW_COUNT_AMULET = "localsave_equipment_new_count_amulet";

        /// <summary>
        /// equipment_new_count_ring
        /// </summary>
        public static readonly string EQUIPMENT_NEW_COUNT_RING = "localsave_equipment_new_count_ring";

        /// <summary>
        /// equipment_new_count_weapon
        /// </summary>
        public static readonly string EQUIPMENT_NEW_COUNT_WEAPON = "localsave_equipment_new_count_weapon";

        /// <summary>
        /// equipment_new_count_shield
        /// </summary>
        public static readonly string EQUIPMENT_NEW_COUNT_SHIELD = "localsave_equipment_new_count_shield";

        // skill chart popup cache
        /// <summary>
        /// Cached list of unlocked skill UIDs for skill chart popup
        /// </summary>
        public static readonly string SKILL_CHART_POPUP_UNLOCKED_SKILL_LIST = "localsave_skill_chart_popup_unlocked_skill_list";

        // Infinity mode related save data
        public static readonly string INFINITY_MODE_BEST_TIME = "localsave_infinity_mode_best_time";
        /// <summary>
        /// Best time, best difficulty, the new-record flag, claimed rewards and slot machine buffs
        /// for infinity mode are stored under separate keys, so any one of them can be cleared
        /// without touching the rest.
        /// </summary>
        public static readonly string INFINITY_MODE_IS_NEW_RECORD = "localsave_infinity_mode_is_new_record";
        public static readonly string INFINITY_MODE_BEST_DIFFICULTY = "localsave_infinity_mode_best_difficulty";
        public static readonly string INFINITY_MODE_REWARD_CLAIMED_LIST = "localsave_infinity_mode_reward_claimed_list";
        public static readonly string INFINITY_MODE_SLOT_MACHINE_BUFF_LIST = "localsave_infinity_mode_slot_machine_buff_list";
        public static readonly string INFINITY_DUNGEON_CACHE = "localsave_infinity_dungeon_cache";
        /// <summary>
        /// Unlike every other key it ends with an underscore, so text appended to it stays apart
        /// from the prefix word.
        /// </summary>
        public static readonly string LEADERBOARD_DATA_PREFIX = "localsave_leaderboard_data_";
    }
}
