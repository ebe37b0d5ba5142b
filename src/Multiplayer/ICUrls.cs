/*
 * Holds the relative server paths the client requests, as compile-time string constants grouped by
 * their leading path segment. None has a scheme, host or leading slash, so each one only becomes a
 * full address when caller code joins it to a base address. The tournament paths are built from
 * two private constants, so their version segment is set in one place. Other versioned paths write
 * their segment into the string itself. Because the members are public consts, C# copies their
 * values into each compiled caller, so an edited value reaches a caller only when that caller is
 * rebuilt.
 */
namespace Multiplayer
{
    /// <summary>
    /// Has no access modifier, so as a top-level class it is internal to its assembly. It holds
    /// only constants and no instance state, so code reads it as ICUrls.NAME and never needs an
    /// object. It shares nothing between calls and needs no call order.
    /// </summary>
    class ICUrls
    {
        // SERVER
        private const string SERVER_API_VERSION = "r6";
        /// <summary>
        /// Folded at compile time from "wp_tournament/" + "r6" + "/" into "wp_tournament/r6/".
        /// Every tournament constant below concatenates onto it, so editing SERVER_API_VERSION
        /// re-versions all of them at once. It does not touch the gacha, billing or syndicate
        /// paths, which spell their own version segments inline.
        /// </summary>
        private const string SERVER_ENDPOINT_TOURNAMENT = "wp_tournament/"+SERVER_API_VERSION+"/";

        // IC_MULTIPLAYER
        // URL for posting client current status
        public const string POST_CLIENT_DATA = "ic_multiplayer/set_client_data/";

        // TOURNAMENT
        public const string SET_PVP = SERVER_ENDPOINT_TOURNAMENT + "set_pvp/";
        /// <summary>
        /// Worked example: "wp_tournament/r6/" + "get_pvp/" gives "wp_tournament/r6/get_pvp/".
        /// Every entry in this group follows the same prefix-plus-suffix pattern.
        /// </summary>
        public const string GET_PVP = SERVER_ENDPOINT_TOURNAMENT + "get_pvp/";
        /// <summary>
        /// The constant's name says PVP cooldown, but the value it sends ends in
        /// "clear_match_cooldown/". Callers get the string as written, whatever the name suggests.
        /// </summary>
        public const string CLEAR_PVP_COOLDOWN = SERVER_ENDPOINT_TOURNAMENT + "clear_match_cooldown/";

        public const string GET_TOURNAMENTS = SERVER_ENDPOINT_TOURNAMENT + "get_tournaments/";
        public const string JOIN_TOURNAMENT = SERVER_ENDPOINT_TOURNAMENT + "join_tournament/";
        public const string REQUEST_OPPONENTS = SERVER_ENDPOINT_TOURNAMENT + "request_opponents/";
        public const string MATCH_RESULT = SERVER_ENDPOINT_TOURNAMENT + "match_result/";
        public const string MATCH_COMMIT = SERVER_ENDPOINT_TOURNAMENT + "match_commit/";
        public const string MATCH_START = SERVER_ENDPOINT_TOURNAMENT + "match_start/";
        public const string MATCH_CANCEL = SERVER_ENDPOINT_TOURNAMENT + "match_cancel/";
        public const string MATCH_REVENGE = SERVER_ENDPOINT_TOURNAMENT + "match_revenge/";
        public const string TOURNY_LEADERBOARD = SERVER_ENDPOINT_TOURNAMENT + "tourny_lb/";
        public const string USER_LEADERBOARD = SERVER_ENDPOINT_TOURNAMENT + "user_lb/";
        public const string GLOBAL_LEADERBOARD = SERVER_ENDPOINT_TOURNAMENT + "global_lb/";
        /// <summary>
        /// Named for factions, but the value ends in "syndicate_lb/". The server paths use
        /// "syndicate" where the client names use faction or alliance.
        /// </summary>
        public const string FACTION_LEADERBOARD = SERVER_ENDPOINT_TOURNAMENT + "syndicate_lb/";
        public const string GET_BATTLE_LOG = SERVER_ENDPOINT_TOURNAMENT + "get_battle_log/";
        /// <summary>
        /// Nests two levels under the tournament prefix, giving "wp_tournament/r6/notify/get/".
        /// ACK_NOTIFICATIONS differs from it only in the final segment.
        /// </summary>
        public const string GET_NOTIFICATIONS = SERVER_ENDPOINT_TOURNAMENT + "notify/get/";
        public const string ACK_NOTIFICATIONS = SERVER_ENDPOINT_TOURNAMENT + "notify/ack/";

        // USER RESOURCES
        public const string GET_USER_RESOURCES = "wp_userdata/get_user_resources/";
        /// <summary>
        /// The user-data paths from here on carry no version segment and no shared prefix constant.
        /// Each string stands alone and is unaffected by SERVER_API_VERSION.
        /// </summary>
        public const string CREATE_USER_RESOURCES = "wp_userdata/create_user_resources/";

        public const string GET_ALL_CURRENCY = "wp_userdata/get_all_user_currency/";
        /// <summary>
        /// Grouped with the currency entries, but the two regeneration-timer paths and the purchase
        /// path start with "wp_inventory/", not "wp_userdata/".
        /// </summary>
        public const string GET_ALL_CURRENCY_REGENERATION_TIMERS = "wp_inventory/get_all_currency_regen_timers/";
        public const string GET_CURRENCY_REGENERATION_TIMERS = "wp_inventory/get_currency_regen_timers/";
        public const string PURCHASE_ITEM = "wp_inventory/purchase_item/";
        public const string GET_CURRENCY = "wp_userdata/get_user_currency/";
        public const string SET_CURRENCY = "wp_userdata/set_user_currency/";
        public const string ADD_CURRENCY = "wp_userdata/add_user_currency/";
        public const string CONVERT_CURRENCY = "wp_userdata/convert_user_currency/";

        public const string GET_XP = "wp_userdata/get_user_xp/";
        public const string ADD_USER_XP_RANK_EVENT = "wp_userdata/add_user_xp_rank_event/";
        public const string SET_XP = "wp_userdata/set_user_xp/";

        /// <summary>
        /// Shares the "pve/" root with GET_PVE_PROGRESS and the league entries further down. It
        /// does not use the "wp_userdata/" root of its neighbours.
        /// </summary>
        public const string DEBUG_UNLOCK_ALL_QUESTS = "pve/debug_unlock";

        public const string ADD_TOKENS = "wp_userdata/add_user_tokens/";
        public const string GET_ALL_TOKENS = "wp_userdata/get_all_user_tokens/";

        public const string ADD_POSTERS = "wp_userdata/add_user_posters/";
        public const string GET_POSTERS = "wp_userdata/get_user_posters/";
        public const string GET_ALL_POSTERS = "wp_userdata/get_all_user_posters/";

        public const string GET_ALL_COLOR_TP = "wp_userdata/get_all_user_color_tp/";

        public const string GET_DAILY_REWARDS = "wp_userdata/get_daily_rewards/";
        public const string DEBUG_RESET_DAILY_REWARD_TIME  = "wp_userdata/debug_reset_daily_reward_time/";
        public const string GET_DAILY_GACHA_TOKEN = "wp_userdata/get_daily_gacha_token/";

        public const string RESET_USER_FROM_TUTORIAL = "wp_userdata/reset_user_from_tutorial/";
        /// <summary>
        /// This is the only path under the "wp_consumables/" root.
        /// </summary>
        public const string USE_CONSUMABLE = "wp_consumables/use_consumable/";

        // GACHA API
        public const string OPEN_GACHA = "wp_gacha/r7/open_gacha/";
        /// <summary>
        /// The "r7" version is written into both gacha strings directly. A version change here
        /// means editing each string, since no shared constant feeds them.
        /// </summary>
        public const string GET_GACHA_DETAILS = "wp_gacha/r7/get_gacha_details/";

        // OFFERS
        public const string GET_OFFERS_URL = "offers/get_offers/";
        /// <summary>
        /// The offer paths start with a bare "offers/" root with no "wp_" or "ic_" prefix. The
        /// constant names in this group end in _URL, unlike the tournament group.
        /// </summary>
        public const string STORE_OFFER_STATE_URL = "offers/store_offer_state/";
        public const string RESET_OFFER_STATE_URL = "offers/reset_offer_state/";

        // PLAYER INFO
        public const string POST_CHANGE_PLAYER_NAME = "ic_multiplayer/change_player_name/";
        /// <summary>
        /// Player-info paths share the "ic_multiplayer/" root with POST_CLIENT_DATA, the superstar
        /// list entries and the session-token entry. The two name checks differ only in the
        /// "check_" versus "check_and_set_" segment.
        /// </summary>
        public const string CHECK_UNIQUE_PLAYER_NAME = "ic_multiplayer/check_player_name/";
        public const string CHECK_AND_SET_UNIQUE_PLAYER_NAME = "ic_multiplayer/check_and_set_player_name/";
        public const string GET_PLAYER_PROFILE = "ic_multiplayer/get_player_profile/";


        // ALLIANCES
        public const string CREATE_ALLIANCE_URL = "ic_syndicate/create_syndicate/";
        /// <summary>
        /// Every alliance constant maps to an "ic_syndicate/" path. The client-side name says
        /// alliance while the server segment says syndicate, so search by path segment when
        /// matching client and server code.
        /// </summary>
        public const string GET_PLAYER_ALLIANCE_URL = "ic_syndicate/get_player_syndicate/";
        public const string GET_OPEN_ALLIANCES_URL = "ic_syndicate/get_open_syndicates/";
        public const string GET_OPEN_ALLIANCES_BY_NAME_URL = "ic_syndicate/get_open_syndicates_by_name/";
        public const string GET_ALL_ALLIANCES_BY_NAME_URL = "ic_syndicate/get_all_syndicates_by_name/";
        public const string GET_CLOSED_ALLIANCES_BY_NAME_URL = "ic_syndicate/get_closed_syndicates_by_name/";
        public const string PROMOTE_ALLIANCE_MEMBER_URL = "ic_syndicate/promote_syndicate_member/";
        public const string DEMOTE_ALLIANCE_MEMBER_URL = "ic_syndicate/demote_syndicate_member/";
		/// <summary>
		/// The "r12" promote and demote paths sit beside the unversioned ones above. Both pairs
		/// stay defined, and the request sent depends only on which constant a caller passes.
		/// </summary>
		public const string PROMOTE_ALLIANCE_MEMBER_R12_URL = "ic_syndicate/r12/promote_syndicate_member/";
		public const string DEMOTE_ALLIANCE_MEMBER_R12_URL = "ic_syndicate/r12/demote_syndicate_member/";
		public const string JOIN_ALLIANCE_URL = "ic_syndicate/join_syndicate/";
        public const string LEAVE_ALLIANCE_URL = "ic_syndicate/leave_syndicate/";
        public const string DISBAND_ALLIANCE_URL = "ic_syndicate/disband_syndicate/";
        public const string BLOCK_ALLIANCE_URL = "ic_syndicate/block_syndicate/";
        public const string UNBLOCK_ALLIANCE_URL = "ic_syndicate/unblock_syndicate/";
        /// <summary>
        /// The SYN_ prefix marks user block and unblock under the syndicate root, as distinct from
        /// BLOCK_ALLIANCE_URL, which blocks a syndicate.
        /// </summary>
        public const string SYN_BLOCK_USER_URL = "ic_syndicate/block_user/";
        public const string SYN_UNBLOCK_USER_URL = "ic_syndicate/unblock_user/";
        public const string KICK_MEMBER_URL = "ic_syndicate/kick_member/";
        public const string INVITE_TO_ALLIANCE_URL = "ic_syndicate/invite_to_syndicate/";
        public const string ACCEPT_INVITE_ALLIANCE_URL = "ic_syndicate/accept_invite/";
        public const string DECLINE_INVITE_ALLIANCE_URL = "ic_syndicate/decline_invite/";
        public const string REVOKE_INVITE_ALLIANCE_URL = "ic_syndicate/revoke_invite/";
        public const string APPLY_TO_ALLIANCE_URL = "ic_syndicate/apply_to_syndicate/";
        public const string REVOKE_APPLY_ALLIANCE_URL = "ic_syndicate/revoke_application/";
        public const string APPROVE_APPLY_ALLIANCE_URL = "ic_syndicate/approve_application/";
        public const string REJECT_APPLY_ALLIANCE_URL = "ic_syndicate/reject_application/";
        /// <summary>
        /// The name says "by list", but the value ends in "get_other_syndicates/".
        /// </summary>
        public const string GET_ALLIANCES_BY_LIST_URL = "ic_syndicate/get_other_syndicates/";
        public const string SET_ALLIANCE_DESCRIPTION_URL = "ic_syndicate/set_syndicate_description/";
        public const string SET_ALLIANCE_HEADLINE_URL = "ic_syndicate/set_syndicate_headline/";
        public const string SET_ALLIANCE_SYMBOL_URL = "ic_syndicate/set_syndicate_symbol/";
        public const string SET_ALLIANCE_LANGUAGE_URL = "ic_syndicate/set_syndicate_language/";
        /// <summary>
        /// Named as a general status setter, but the path targets
        /// "set_syndicate_recruitment_status/".
        /// </summary>
        public const string SET_ALLIANCE_STATUS_URL = "ic_syndicate/set_syndicate_recruitment_status/";
        public const string TRANSFER_LEADERSHIP_URL = "ic_syndicate/transfer_leadership/";
        public const string SET_ALLIANCE_COLOR_URL = "ic_syndicate/set_syndicate_color/";
        public const string BUY_ALLIANCE_COLOR_URL = "ic_syndicate/buy_syndicate_color/";
        public const string UPDATE_LAST_ONLINE = "ic_syndicate/update_last_online/";
        public const string DOES_ALLIANCE_EXIST = "ic_syndicate/does_syndicate_exist/";
        public const string GET_HEAL_REQUEST_DATA = "ic_syndicate/get_heal_request_data/";
        /// <summary>
        /// Lives under "ic_syndicate/send_mail/", a different path from SEND_SYN_MAIL_URL under
        /// "ic_mail/". The two are not interchangeable strings.
        /// </summary>
        public const string SYNDICATE_SEND_MAIL = "ic_syndicate/send_mail/";
        public const string SYNDICATE_PURCHASE_LOGO = "ic_syndicate/purchase_logo/";

        // SYNDICATE R12
		public const string DEBUG_FACTION_LEVEL_UP = "ic_syndicate/r12/debug_level_up/";

		// AUTOHEAL
		public const string REQUEST_HEAL_URL = "wp_healtask/request_heal/";
        /// <summary>
        /// All heal-task entries, including the pip count, share the unversioned "wp_healtask/"
        /// root.
        /// </summary>
        public const string ACCEPT_HEAL_URL = "wp_healtask/accept_heal_request/";
        public const string GET_PIP_COUNT = "wp_healtask/get_pip_count/";

        // MAIL
        public const string SEND_USER_MAIL_BY_NAME_URL = "ic_mail/send_user_mail_by_name/";
        /// <summary>
        /// Mail paths share the "ic_mail/" root. The by-name variant above and this one differ only
        /// in the "_by_name" segment.
        /// </summary>
        public const string SEND_USER_MAIL_URL = "ic_mail/send_user_mail/";
        public const string SEND_SYN_MAIL_URL = "ic_mail/send_syn_mail/";
        public const string SEND_TEST_MAIL_URL = "ic_mail/send_test_mail/";
        public const string SEND_TEST_REPORT_URL = "ic_mail/send_test_report/";
		public const string GET_MAILBOX_URL = "ic_mail/get_mailbox/";
        public const string GET_MAIL_URL = "ic_mail/get_mail/";
        /// <summary>
        /// Differs from GET_MAIL_URL by the "_range" suffix. DELETE_MAIL_LIST_URL below is likewise
        /// the list form of DELETE_MAIL_URL.
        /// </summary>
        public const string GET_MAIL_RANGE_URL = "ic_mail/get_mail_range/";
        public const string DELETE_MAIL_URL = "ic_mail/delete_mail/";
        public const string DELETE_MAIL_LIST_URL = "ic_mail/delete_mail_list/";
        public const string READ_MAIL_URL = "ic_mail/read_mail/";
        public const string FLAG_MAIL_URL = "ic_mail/flag_mail/";
        public const string GET_MAIL_UNREAD_URL = "ic_mail/get_mail_unread/";
        public const string CLAIM_MAIL_REWARDS_URL = "ic_mail/claim_mail_rewards/";


        // SUPERSTARS
        public const string GET_WRESTLERS_URL = "ic_multiplayer/superstars/get/";
        /// <summary>
        /// GET_WRESTLERS_URL uses the plural "superstars/get/", while the add and update paths use
        /// the singular "superstar/". Each string is used exactly as written.
        /// </summary>
        public const string ADD_WRESTLER_URL = "ic_multiplayer/superstar/add/";
        public const string UPDATE_WRESTLER_URL = "ic_multiplayer/superstar/update/";

        // PURCHASE
        public const string VERIFY_AND_AWARD_PURCHASE_URL = "ic_billing/r7/verify_and_award_purchase/";

        // USER SESSION
        public const string SEND_SESSION_TOKEN_URL = "ic_multiplayer/send_session_token/";
        /// <summary>
        /// Shares the "ic_multiplayer/" root with the session-token path above.
        /// </summary>
        public const string REPORT_CHAT = "ic_multiplayer/report_chat/";
        // Superstar Endpoints
        public const string WRESTLER_UNLOCK_URL = "wp_superstars/superstar/unlock/";
        /// <summary>
        /// These superstar paths use the "wp_superstars/superstar/" root, separate from the
        /// "ic_multiplayer/superstar/" entries earlier. UPDATE_TRAINERS further down shares this
        /// root.
        /// </summary>
        public const string WRESTLER_LEVEL_UP_URL = "wp_superstars/superstar/level_up/";
        public const string WRESTLER_EVO_URL = "wp_superstars/superstar/evo/";
        public const string WRESTLER_EVO_INSTANT_URL = "wp_superstars/superstar/evo_instant/";
        public const string WRESTLER_HEAL_URL = "wp_superstars/superstar/heal/";
        public const string WRESTLER_HEAL_MAX_URL = "wp_superstars/superstar/heal_max/";
        /// <summary>
        /// Differs from WRESTLER_HEAL_MAX_URL only by the "_batch" suffix.
        /// </summary>
        public const string WRESTLER_HEAL_MAX_BATCH_URL = "wp_superstars/superstar/heal_max_batch/";
        public const string WRESTLER_RECRUIT_URL = "wp_superstars/superstar/recruit/";
        public const string WRESTLER_FUSE_URL = "wp_superstars/superstar/fuse/";
        public const string WRESTLER_UPGRADE_MOVE_URL = "wp_superstars/superstar/upgrade_move/";
        public const string WRESTLER_ASSIGN_ACTIVE_MOVES_URL = "wp_superstars/superstar/assign_active_moves/";
        public const string REMOVE_WRESTLER_URL = "wp_superstars/superstar/remove/";

        // MATCH
        public const string START_MATCH = "wp_match/match/start_match/";
        /// <summary>
        /// Match paths share the doubled root "wp_match/match/". START_MATCH, END_MATCH and
        /// RESURRECT differ only in the last segment.
        /// </summary>
        public const string END_MATCH = "wp_match/match/end_match/";
        public const string RESURRECT = "wp_match/match/resurrect/";

        public const string GET_PVE_PROGRESS = "pve/progress/";
        
        //League
        public const string GET_TODAYS_MAP_TEMPLATE_URL = "pve/get_league_map_template";
        /// <summary>
        /// League entries reuse the "pve/" root, so all "pve/" paths sit across two groups in this
        /// class.
        /// </summary>
        public const string JOIN_FIGHT_CARD_URL = "pve/join_fight_card/";
        public const string EXIT_FIGHT_CARD_URL = "pve/exit_fight_card/";
        public const string REFRESH_PVE_LIMIT_BY_HC = "pve/refresh_pve_limit_by_hc/";
        public const string RESET_REPLAY_LIMITS = "pve/reset_replay_limits/";

        // CASH BAGS
        public const string GRABBAG_OPEN = "wp_grabbag/open_bag/";
        /// <summary>
        /// Grab-bag paths share "wp_grabbag/". CLAIM_MISSION_GRAB_BAG below is under "mission/"
        /// instead.
        /// </summary>
        public const string GRABBAG_PURCHASABLE = "wp_grabbag/get_purchasable_bags/";

        // MISSION API
        public const string GET_MISSIONS = "mission/get_missions/";
        /// <summary>
        /// Mission entries share the "mission/" root with no version segment.
        /// </summary>
        public const string DUMP_MISSION = "mission/dump_mission/";
        public const string RUSH_MISSION = "mission/rush_mission/";
        public const string CLAIM_MISSION = "mission/claim_mission/";
        public const string CLAIM_MISSION_GRAB_BAG = "mission/claim_grab_bag/";
        public const string DEBUG_MISSION_PROGRESS = "mission/debug_mission_progress/";


        //FACTION_FEUD
        public const string GET_FACTION_FEUD = "wp_faction_feud/get_feud/";
        /// <summary>
        /// GET_FACTION_FEUD sits directly under "wp_faction_feud/". The other feud entries add a
        /// second "faction_feud/" segment, giving "wp_faction_feud/faction_feud/...".
        /// </summary>
        public const string GET_FEUD_STATE = "wp_faction_feud/faction_feud/get_feud_state/";
        public const string SAVE_FEUD_ROSTER = "wp_faction_feud/faction_feud/save_individual_faction_feud_roster/";
        public const string DELETE_FEUD_ROSTER = "wp_faction_feud/faction_feud/remove_individual_faction_feud_roster/";
        public const string GET_FEUD_ROSTERS = "wp_faction_feud/faction_feud/get_faction_feud_rosters/";
        public const string JOIN_FEUD_MATCHMAKER = "wp_faction_feud/faction_feud/join_faction_feud_matchmaker/";
        public const string JOIN_TEAM = "wp_faction_feud/faction_feud/join_team/";
        public const string LEAVE_TEAM = "wp_faction_feud/faction_feud/leave_team/";
        public const string GET_CURRENT_TEAM = "wp_faction_feud/faction_feud/get_current_team/";
        /// <summary>
        /// The FF_ prefix groups the claim, release, team-data and leaderboard paths, all under
        /// "wp_faction_feud/faction_feud/".
        /// </summary>
        public const string FF_CLAIM_OPPONENT = "wp_faction_feud/faction_feud/claim_opponent/";
        public const string FF_RELEASE_OPPONENT = "wp_faction_feud/faction_feud/release_opponent/";
        public const string FF_GET_TEAM_DATA = "wp_faction_feud/faction_feud/get_team_data/";
        public const string FF_GET_PENDING_TEAM_DATA = "wp_faction_feud/faction_feud/get_pending_team_data/";
        public const string GET_BRAWL_PROGRESS = "wp_faction_feud/faction_feud/get_brawl_progress/";
        public const string FF_GET_INDIVIDUAL_ROSTER = "wp_faction_feud/faction_feud/get_individual_faction_feud_roster/";
        public const string FF_END_BRAWL = "wp_faction_feud/faction_feud/end_brawl/";

        /// <summary>
        /// Four leaderboard paths cover the current and previous boards, each in an overall and a
        /// user form, and differ only in their final segment.
        /// </summary>
        public const string FF_GET_LEADERBOARD = "wp_faction_feud/faction_feud/get_leaderboard/";
        public const string FF_GET_USER_LEADERBOARD = "wp_faction_feud/faction_feud/get_user_leaderboard/";
        public const string FF_GET_PREVIOUS_LEADERBOARD = "wp_faction_feud/faction_feud/get_previous_leaderboard/";
        public const string FF_GET_PREVIOUS_USER_LEADERBOARD = "wp_faction_feud/faction_feud/get_previous_user_leaderboard/";

        //CASH CONTRACTS
        public const string GET_PLAYER_CASH_CONTRACT_INFO = "wp_cashcontract/get_player_contract_info/";
        /// <summary>
        /// Cash-contract paths share "wp_cashcontract/". The finish and delete paths below share
        /// this root too.
        /// </summary>
        public const string START_CASH_CONTRACT = "wp_cashcontract/start_contract/";
        public const string CLAIM_CASH_CONTRACT_REWARDS = "wp_cashcontract/claim_contract_rewards/";
        public const string EXPEDITE_CASH_CONTRACT_TIME = "wp_cashcontract/expedite_contract_time/";

        //debug use
        public const string FINISH_CASH_CONTRACTS = "wp_cashcontract/finish_contracts/";
        public const string DELETE_CASH_CONTRACTS = "wp_cashcontract/delete_contracts/";

        /// <summary>
        /// Appears under the cash-contract heading, but its value uses the
        /// "wp_superstars/superstar/" root like the superstar entries.
        /// </summary>
        public const string UPDATE_TRAINERS = "wp_superstars/superstar/update_trainers/";

        //Rules-based events
        public const string GET_RULES_BASED_EVENTS = "wp_rules_events/get_active_events/";
        /// <summary>
        /// GET_RULES_BASED_EVENTS_PROGRESS ("get_progress/") and GET_RULES_BASED_EVENT_PROGRESS
        /// ("get_event_progress/") differ by one letter in the name but point at different paths.
        /// </summary>
        public const string GET_RULES_BASED_EVENTS_PROGRESS = "wp_rules_events/get_progress/";
        public const string GET_RULES_BASED_EVENT_PROGRESS = "wp_rules_events/get_event_progress/";
        public const string GET_RULES_BASED_EVENT_LEADERBOARD = "wp_rules_events/get_leaderboard/";
        public const string CLAIM_RULES_BASED_EVENT_MILESTONE_REWARD = "wp_rules_events/claim_milestone_reward/";

        //debug use
        public const string GIVE_RULES_BASED_EVENTS_PROGRESS = "wp_rules_events/give_progress/";
        public const string CLEAR_RULES_BASED_EVENTS_PROGRESS = "wp_rules_events/clear_progress/";
        public const string GET_RULES_BASED_EVENTS_MISSION = "wp_rules_events/get_missions/";
        /// <summary>
        /// The name says almost completion, but the value ends in "set_completion_point/".
        /// </summary>
        public const string SET_RULES_BASED_EVENTS_ALMOST_COMPLETION = "wp_rules_events/set_completion_point/";
        public const string CLEAR_RULES_BASED_EVENTS_MISSION = "wp_rules_events/clear_mission_progress/";

        //Skins
        public const string SET_SKIN = "wp_skins/set_skin/";
        /// <summary>
        /// The add and remove skin paths sit under "wp_userdata/" with a "debug_" segment, while
        /// SET_SKIN above uses "wp_skins/".
        /// </summary>
        public const string ADD_SKINS = "wp_userdata/debug_add_user_skins/";
        public const string REMOVE_SKINS = "wp_userdata/debug_remove_user_skins/";

        // JL GEAR
        public const string JAEGER_GEAR_EQUIP = "tw_gear/equip/";
        /// <summary>
        /// Gear paths use the "tw_gear/" root. CURRENCY_CRAFT below returns to "wp_userdata/" with
        /// the segment "create_from_recipe/".
        /// </summary>
        public const string JAEGER_GEAR_UPGRADE = "tw_gear/upgrade/";

        // Currency Crafting
        public const string CURRENCY_CRAFT = "wp_userdata/create_from_recipe/";
    }
}
