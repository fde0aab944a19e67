namespace SA.Shared.Logic.Modules.UserLogic.Stat
{
    /// <summary>
    /// Analytics funnel steps for the preloader and the hard tutorial. The numbers follow the flow
    /// and are the stored identity of each label, so they must stay fixed when steps are added.
    /// </summary>
    public enum FunnelDataType
    {
        none = 0,
        /// <summary>
        /// Steps 1 to 8 are preloader stages, in loading order.
        /// </summary>
        preloader_login_scene_loader = 1,
        preloader_master_connect = 2,
        preloader_game_connect = 3,
        preloader_version_verifierlogin_scene_loader = 4,
        preloader_params_loader = 5,
        preloader_user_map_init = 6,
        preloader_game_state_apply = 7,
        preloader_game_scene_loader = 8,
        /// <summary>
        /// Steps 9 to 98 are the hard tutorial. Each step_N_start/step_N_end pair frames the events
        /// of one step.
        /// </summary>
        hard_tutorial_start = 9,
        hard_tutorial_step_1_start = 10,
        hard_tutorial_robot_hello = 11,
        hard_tutorial_radar_quest_show_start = 12,
        hard_tutorial_radar_quest_show_end = 13,
        hard_tutorial_radar_click_scene = 14,
        hard_tutorial_radar_click_overlay = 15,
        hard_tutorial_radar_click_window = 16,
        hard_tutorial_radar_build_start = 17,
        hard_tutorial_radar_click_window_speedup = 18,
        hard_tutorial_radar_build_end = 19,
        hard_tutorial_radar_enter_base = 20,
        hard_tutorial_radar_robot = 21,
        hard_tutorial_radar_quest_claim = 22,
        hard_tutorial_step_1_end = 23,
        hard_tutorial_step_2_start = 24,
        hard_tutorial_spaceport_click_base = 25,
        hard_tutorial_spaceport_enter_base = 26,
        hard_tutorial_spaceport_robot = 27,
        hard_tutorial_spaceport_quest_show_start = 28,
        hard_tutorial_spaceport_quest_show_end = 29,
        hard_tutorial_spaceport_click_scene = 30,
        hard_tutorial_spaceport_click_overlay = 31,
        hard_tutorial_spaceport_click_window = 32,
        hard_tutorial_spaceport_build_start = 33,
        hard_tutorial_spaceport_click_window_speedup = 34,
        hard_tutorial_spaceport_build_end = 35,
        hard_tutorial_spaceport_quest_claim = 36,
        hard_tutorial_step_2_end = 37,
        hard_tutorial_step_3_start = 38,
        hard_tutorial_scienceblock_quest_show_start = 39,
        hard_tutorial_scienceblock_quest_show_end = 40,
        hard_tutorial_scienceblock_click_scene = 41,
        hard_tutorial_scienceblock_click_overlay = 42,
        hard_tutorial_scienceblock_click_window = 43,
        hard_tutorial_scienceblock_build_start = 44,
        hard_tutorial_scienceblock_click_window_speedup = 45,
        hard_tutorial_scienceblock_click_base = 46,
        hard_tutorial_scienceblock_enter_base = 47,
        /// <summary>
        /// This production label sits inside the scienceblock run with number 48. Numbering goes by
        /// position in the flow, not by the name prefix.
        /// </summary>
        hard_tutorial_production_enter_base = 48,
        hard_tutorial_scienceblock_build_end = 49,
        hard_tutorial_scienceblock_quest_claim = 50,
        hard_tutorial_step_3_end = 51,
        hard_tutorial_step_4_start = 52,
        hard_tutorial_production_quest_show_start = 53,
        hard_tutorial_production_quest_show_end = 54,
        hard_tutorial_production_click_scene = 55,
        hard_tutorial_production_click_overlay = 56,
        hard_tutorial_production_robot = 57,
        hard_tutorial_production_click_window = 58,
        hard_tutorial_production_start = 59,
        hard_tutorial_production_click_window_return = 60,
        hard_tutorial_production_quest_claim = 61,
        hard_tutorial_step_4_end = 62,
        hard_tutorial_step_5_start = 63,
        hard_tutorial_research_quest_show_start = 64,
        hard_tutorial_research_quest_show_end = 65,
        hard_tutorial_research_click_scene = 66,
        hard_tutorial_research_click_overlay = 67,
        hard_tutorial_research_enter_base = 68,
        hard_tutorial_research_robot = 69,
        hard_tutorial_research_click_tech = 70,
        hard_tutorial_research_click_window = 71,
        hard_tutorial_research_start = 72,
        hard_tutorial_research_click_window_speedup = 73,
        hard_tutorial_research_end = 74,
        hard_tutorial_research_click_return = 75,
        hard_tutorial_research_quest_claim = 76,
        hard_tutorial_step_5_end = 77,
        hard_tutorial_step_6_start = 78,
        hard_tutorial_pve_quest_show = 79,
        hard_tutorial_pve_click_map = 80,
        hard_tutorial_pve_enter_map = 81,
        hard_tutorial_pve_robot_map = 82,
        hard_tutorial_pve_click_npc = 83,
        hard_tutorial_pve_click_overlay = 84,
        hard_tutorial_pve_robot_spy = 85,
        hard_tutorial_pve_click_spy = 86,
        hard_tutorial_pve_robot_send = 87,
        hard_tutorial_pve_click_send = 88,
        hard_tutorial_pve_waiting_start = 89,
        hard_tutorial_pve_waiting_end = 90,
        hard_tutorial_pve_robot_report = 91,
        hard_tutorial_pve_click_return = 92,
        hard_tutorial_pve_click_base = 93,
        hard_tutorial_pve_enter_base = 94,
        hard_tutorial_pve_quest_claim = 95,
        hard_tutorial_step_6_end = 96,
        hard_tutorial_end_robot = 97,
        hard_tutorial_end = 98,
        /// <summary>
        /// Placed after the tutorial end at 99, so it must follow 98 when the list is extended.
        /// </summary>
        nickname_obtain = 99,
    }
}
