/// <summary>
/// Defines the enums, interfaces, delegates and one struct that other game code shares as a common
/// vocabulary: match and turn states, gem colors and modifiers, numbered message codes, menus,
/// rewards, and contracts for loading data, notices and analytics. Nothing here holds state or runs
/// logic. Enums without explicit numbers count up from 0 in declaration order, so inserting or
/// reordering a member shifts every later value wherever members are cast to int or stored as
/// numbers. In GameState the P2 states repeat the fifteen P1 states in the same order, so each P2
/// state is its P1 counterpart plus 15: P1Cooldown is 9 and P2Cooldown is 24.
/// </summary>
public enum GameState {
	LoadingData,
	LoadingLevel,
	WaitForLevelLoad,
	Intro,
	WrestlerEntrance,
	WrestlerEntranceWaiting,
	WaitForIntro,
	Waiting,
	Idle,
	P1Cooldown,
	P1TurnBanner,
	P1TurnStart,
	P1Reshuffling,
	P1RandomColorGems,
	P1CountdownGems,
	P1AI,
	P1Turn,
	P1TurnContinue,
	P1TurnLose,
	P1PlayingMove,
	P1InvalidMove_Wait,
	P1InvalidMove,
	P1Ability,
	P1AbilityUserInput,
	P2Cooldown,
	P2TurnBanner,
	P2TurnStart,
	P2Reshuffling,
	P2RandomColorGems,
	P2CountdownGems,
	P2AI,
	P2Turn,
	P2TurnContinue,
	P2TurnLose,
	P2PlayingMove,
	P2InvalidMove_Wait,
	P2InvalidMove,
	P2Ability,
	P2AbilityUserInput,
	P1Defeated,
	P1Defeated_WaitFor3Count,
	P2Defeated,
	P2Defeated_WaitFor3Count,
	HealthCountdown,
	HealthCountdown_WaitForIcons,
	HealthCountdown_LootGems,
	HealthCountdown_LootCascade,
	P1Victory,
	P2Victory,
	WaitForRetry,
	P1TagSwitch,
	P1TagSwitchChoice,
	P2TagSwitch,
	UpdateStatusDisplay,
	P1ForceTag,
	P2ForceTag,
	OutcomeWon,
	OutcomeLost,
	HEROPlayerAIChooseFirst,
	HEROPlayerAIChooseLast,
	VILLAINPlayerAIChooseFirst,
	VILLAINPlayerAIChooseLast
}

/// <summary>
/// The three locked states follow the three unlocked ones in the same order, so GEAR_LOCKED_EQUIP
/// (3) is GEAR_EQUIP (0) plus 3, up to GEAR_LOCKED_CRAFT (5). GEAR_EQUIPPED is 6 and has no locked
/// partner.
/// </summary>
public enum GearSlotState
{
	GEAR_EQUIP,
	GEAR_FIND,
	GEAR_CRAFT,
	GEAR_LOCKED_EQUIP,
	GEAR_LOCKED_FIND,
	GEAR_LOCKED_CRAFT,
	GEAR_EQUIPPED
}

/// <summary>
/// None is 0, so an unassigned GemModifier field or a new array element starts as None.
/// </summary>
public enum GemModifier {
    None,
    Multiplier,
    Immobile,
    Reinforced,
    RandomColor,
    Directional_Horizontal,
    Directional_Vertical,
    Directional_Cross,
    Directional_X,
    Silenced,
    Injured,
    Blast,
    Charge,
    Strike,
    Block,
    Countdown,
    Trap,
    HealthSteal,
    Heal,
    Submission
}

public enum GemSelectionType {
    Manual,
    Random
}

/// <summary>
/// Each color takes its own bit, so colors can be combined with |. Rainbow is 1+2+4+8+16+32+64 =
/// 127, every bit including Loot, so a test such as (gem &amp; GemType.Red) != 0 is true for both
/// Red and Rainbow. Without a Flags attribute, ToString on a combination that has no name prints
/// only the number, so Red | Blue gives "6".
/// </summary>
public enum GemType {
    None = 0,
    Black = 1,
    Red = 2,
    Blue = 4,
    Green = 8,
    Yellow = 16,  // 0x00000010
    Purple = 32,  // 0x00000020
    Loot = 64,    // 0x00000040
    Rainbow = Black | Red | Blue | Green | Yellow | Purple | Loot,
}

public enum GrabBagMode {
	Store,
	MissionReward,
	InfoView,
	CashContractBag
}

/// <summary>
/// As a struct, this is copied on assignment. Changing weight on a copy taken from a list or array
/// leaves the stored element unchanged. An unset weight is 0.
/// </summary>
public struct GrabBagPoolWeight {
	public GrabBagPoolData data;
	public int weight;
}

internal interface IBoard {
	void SetText(string str);
	string GetText();
}

/// <summary>
/// Every member carries an explicit number, and declaration order is not numeric order. For
/// example, RESET_DAILY_REWARD_TIME (3086) sits before GET_DAILY_GACHA_TOKEN (3081). The number,
/// not the position, is what an int cast yields, so members can be moved without effect but their
/// numbers cannot change without changing the value. default(ICMPMessageType) is 0, which names no
/// member, since NONE is 2000.
/// </summary>
public enum ICMPMessageType {
	UNIQUE_PLAYERNAME_CHECK = 17,
	SERVER_MESSAGE = 21,
	GET_PLAYER_PROFILE = 48,
	CHECK_SESSION_TOKEN = 90,
	GRANT_VIDEO_REWARD = 97,
	VERIFY_AND_AWARD_PURCHASE = 98,
	ALLIANCE_CREATED = 200,
	GET_PLAYER_ALLIANCE = 201,
	GET_ALLIANCE = 202,
	UPDATE_PLAYER_ALLIANCE_DATA = 203,
	TRANSFER_LEADERSHIP = 204,
	SET_MEMBER_RANK = 205,
	GET_OPEN_ALLIANCES = 206,
	JOIN_ALLIANCE = 207,
	GET_OPEN_ALLIANCES_BY_NAME = 208,
	LEAVE_ALLIANCE = 209,
	APPLY_TO_ALLIANCE_SENT = 210,
	APPLY_TO_ALLIANCE_RECEIVED = 211,
	INVITE_TO_ALLIANCE_SENT = 212,
	INVITE_TO_ALLIANCE_RECEIVED = 213,
	REVOKE_APPLICATION_TO_ALLIANCE_SENT = 214,
	REVOKE_APPLICATION_TO_ALLIANCE_RECEIVED = 215,
	ACCEPT_INVITE_TO_ALLIANCE = 216,
	APPROVE_INVITE_TO_ALLIANCE_SENT = 217,
	APPROVE_INVITE_TO_ALLIANCE_RECEIVED = 218,
	REJECT_INVITE_TO_ALLIANCE_SENT = 219,
	REJECT_INVITE_TO_ALLIANCE_RECEIVED = 220,
	KICK_ALLIANCE_MEMBER = 221,
	ADD_ALLIANCE_MEMBER = 222,
	REMOVE_ALLIANCE_MEMBER = 223,
	BLOCK_ALLIANCE_USER = 224,
	UNBLOCK_ALLIANCE_USER = 225,
	BLOCK_ALLIANCE = 226,
	UNBLOCK_ALLIANCE = 227,
	DECLINE_INVITE_TO_ALLIANCE_SENT = 228,
	DECLINE_INVITE_TO_ALLIANCE_RECEIVED = 229,
	UPDATE_ALLIANCE_DATA = 230,
	GET_OTHER_ALLIANCES = 231,
	UPDATE_FACTION_PARAMETER = 232,
	ADD_ALLIANCE_STORE_ITEM = 233,
	REMOVE_ALLIANCE_STORE_ITEM = 234,
	UP_VOTE_ALLIANCE_CATALOG_ITEM = 235,
	DOWN_VOTE_ALLIANCE_CATALOG_ITEM = 236,
	BUY_ALLIANCE_STORE_ITEM = 237,
	UPDATE_ALLIANCE_FUNDS = 238,
	GET_PLAYERS_MATCHING_NAME = 239,
	REVOKE_INVITE_TO_ALLIANCE_SENT = 240,
	REVOKE_INVITE_TO_ALLIANCE_RECEIVED = 241,
	DISBAND_ALLIANCE = 242,
	APPLICANT_USER_DATA = 243,
	BUY_ALLIANCE_COLOR = 249,
	DOES_ALLIANCE_EXIST = 250,
	GET_ALL_ALLIANCES_BY_NAME = 260,
	GET_CLOSED_ALLIANCES_BY_NAME = 265,
	GET_HEAL_REQUEST_DATA = 266,
	SYNDICATE_SEND_MESSAGE = 267,
	SYNDICATE_PURCHASE_LOGO = 268,
	NEW_MAIL = 300,
	GET_MAIL = 301,
	GET_MAIL_HEADER = 302,
	GET_MAIL_BODY = 303,
	GET_MAIL_UNREAD = 304,
	CLAIM_MAIL_REWARDS = 310,
	CALLBACK_DATA = 1000,
	NONE = 2000,
	GET_TOURNAMENTS = 2001,
	JOIN_TOURNAMENT = 2003,
	REQUEST_OPPONENTS = 2005,
	MATCH_START = 2007,
	MATCH_CANCEL = 2008,
	MATCH_REVENGE = 2009,
	MATCH_RESULT = 2010,
	TOURNAMENT_LEADERBOARD = 2020,
	USER_LEADERBOARD = 2030,
	GLOBAL_LEADERBOARD = 2031,
	FACTION_LEADERBOARD = 2032,
	SET_PVP = 2040,
	GET_PVP = 2050,
	GET_NOTIFICATIONS = 2060,
	ACKNOWLEDGE_NOTIFICATION = 2070,
	GET_BATTLE_LOG = 2080,
	CLEAR_PVP_COOLDOWN = 2081,
	GET_USER_RESOURCES = 2090,
	CREATE_USER_RESOURCES = 3000,
	ADD_CURRENCY = 3010,
	SET_CURRENCY = 3011,
	CONVERT_CURRENCY = 3012,
	GET_CURRENCY = 3015,
	GET_ALL_CURRENCY = 3016,
	ADD_POSTERS = 3020,
	GET_POSTERS = 3025,
	GET_ALL_POSTERS = 3026,
	GET_ALL_COLOR_TP = 3028,
	ADD_XP_RANK_EVENT = 3030,
	ADD_TO_XP = 3035,
	SET_XP = 3040,
	GET_XP = 3050,
	ADD_TOKENS = 3060,
	GET_ALL_TOKENS = 3070,
	GET_DAILY_REWARDS = 3080,
	RESET_DAILY_REWARD_TIME = 3086,
	GET_DAILY_GACHA_TOKEN = 3081,
	RESET_USER = 3082,
	GET_CURRENCY_REGEN_TIMERS = 3083,
	GET_ALL_CURRENCY_REGEN_TIMERS = 3084,
	PURCHASE_ITEM = 3085,
	PLAYER_LAST_ONLINE = 3090,
	GET_PLAYER_NAME = 3100,
	GET_BAN_STATUS = 3110,
	GET_PVE_PROGRESS = 3150,
	GET_MAP_TEMPLATE = 3154,
	JOIN_FIGHT_CARD = 3155,
	EXIT_FIGHT_CARD = 3156,
	USE_CONSUMABLE = 3200,
	GET_PLAYER_CASH_CONTRACT_INFO = 3300,
	START_CASH_CONTRACT = 3301,
	CLAIM_CASH_CONTRACT_REWARDS = 3302,
	EXPEDITE_CASH_CONTRACT_TIME = 3303,
	DELETE_CASH_CONTRACTS = 3304,
	FINISH_CASH_CONTRACTS = 3305,
	GET_RULES_BASED_EVENTS = 3400,
	GET_RULES_BASED_EVENTS_PROGRESS = 3401,
	GET_RULES_BASED_EVENT_LEADERBOARD = 3402,
	CLAIM_RULES_BASED_EVENT_MILESTONE_REWARD = 3403,
	GET_RULES_BASED_EVENT_PROGRESS = 3404,
	GIVE_RULES_BASED_EVENTS_PROGRESS = 3410,
	CLEAR_RULES_BASED_EVENTS_PROGRESS = 3411,
	ATTAIN_RULES_BASED_EVENTS_PROGRESS = 3412,
	GET_RULES_BASED_EVENTS_MISSION = 3413,
	SET_RULES_BASED_EVENTS_ALMOST_COMPLETION = 3414,
	CLEAR_RULES_BASED_EVENTS_MISSION = 3415,
	SET_SKIN = 3500,
	ADD_SKINS = 3510,
	REMOVE_SKINS = 3520,
	GET_HEAL_REQUEST = 4000,
	GET_ACCEPT_HEAL = 4001,
	GET_PIP_COUNT = 4002,
	HEAL_REQUEST_SENT = 4003,
	ACCEPT_HEAL_SENT = 4004,
	REMOVE_HEAL_REQUEST = 4005,
	DEBUGCONSOLE = 5000,
	DEBUG_REQUEST_OPPONENTS = 5010,
	DEBUG_UNLOCK = 5020,
	DEBUG_MISSION_PROGRESS = 5030,
	DEBUG_REVENGE_OPPONENTS = 5040,
	OPEN_GACHA = 6000,
	GET_GACHA_DETAILS = 6005,
	GRABBAG_OPEN = 6500,
	GRABBAG_PURCHASABLE = 6505,
	LEVEL_UP_WRESTLER = 7000,
	ADD_WRESTLER = 7001,
	UPDATE_WRESTLER = 7002,
	REMOVE_WRESTLER = 7003,
	GET_ALL_WRESTLERS = 7004,
	EVO_WRESTLER = 7005,
	HEAL_WRESTLER = 7006,
	RECRUIT_WRESTLER = 7007,
	UPGRADE_MOVE = 7008,
	ASSIGN_MOVES = 7009,
	FUSE_WRESTLER = 7011,
	HEAL_WRESTLER_BATCH = 7012,
	UNLOCK_WRESTLER = 7013,
	GET_OFFERS = 7050,
	STORE_OFFER_STATE = 7051,
	RESET_OFFER_STATE = 7052,
	START_MATCH = 8000,
	END_MATCH = 8001,
	RESURRECT = 8002,
	INVENTORY_UPDATE_PARTIAL = 9000,
	INVENTORY_UPDATE_FULL = 9001,
	UPDATE_HEALTHPACK_TIMESTAMP = 9002,
	UPDATE_TICKET_TIMESTAMP = 9003,
	MISSION_PROGRESS = 10000,
	GET_MISSIONS = 10010,
	DUMP_MISSION = 10020,
	RUSH_MISSION = 10030,
	CLAIM_MISSION = 10040,
	CLAIM_MISSION_GRAB_BAG = 10050,
	GET_FACTION_FEUD = 11000,
	SAVE_FEUD_ROSTER = 11010,
	DELETE_FEUD_ROSTER = 11020,
	GET_FEUD_ROSTERS = 11030,
	JOIN_FEUD_MATCHMAKER = 11040,
	FEUD_MATCH_FOUND = 11050,
	NO_FEUD_MATCH_FOUND = 11060,
	GET_FEUD_LEADERBOARD = 11070,
	JOIN_TEAM = 11080,
	LEAVE_TEAM = 11090,
	UPDATE_TEAM = 11100,
	GET_CURRENT_TEAM = 11110,
	FF_CLAIM_OPPONENT = 11120,
	FF_CLAIM_OPPONENT_BROADCAST = 11130,
	FF_MATCH_RESULT_BROADCAST = 11131,
	FF_RELEASE_OPPONENT = 11140,
	FF_RELEASE_OPPONENT_BROADCAST = 11150,
	FF_GET_TEAM_DATA = 11160,
	GET_BRAWL_PROGRESS = 11170,
	FF_GET_INDIVIDUAL_ROSTER = 11180,
	FF_GET_PENDING_TEAM_DATA = 11190,
	FF_GET_USER_LEADERBOARD = 11200,
	TEAM_JOINED_MATCHMAKER = 11210,
	FF_END_BRAWL = 11220,
	FF_END_BRAWL_BROADCAST = 11230,
	FF_GET_FEUD_STATE = 11240,
	FF_END_MATCH_BROADCAST = 11250,
	GEAR_EQUIP = 12000,
	GEAR_LEVEL_UPGRADE = 12001,
	CURRENCY_CRAFT = 13000,
	/// <summary>
	/// These two are numbered to sit among earlier groups (the 7000s and the 3150s), although they
	/// are declared last.
	/// </summary>
	UPDATE_TRAINERS = 7020,
	REFRESH_PVE_LIMIT_BY_HC = 3157
}

/// <summary>
/// Loading is exposed as enumerators that the caller steps through. GetLoadProgress gives a float
/// readout that can be polled between steps.
/// </summary>
public interface IDataManager {
	string FilePath { get; }
	/// <summary>
	/// IsLoaded has a public setter, so either the implementation or its caller may set it. The
	/// interface itself ties it to neither Load nor Unload.
	/// </summary>
	bool IsLoaded { get; set; }

	System.Collections.IEnumerator Load();
	System.Collections.IEnumerator LoadLocalJson();
	void Unload();
	float GetLoadProgress();
}

/// <summary>
/// Serialize writes into a dictionary the caller supplies, and Deserialize reads from one of the
/// same shape, so a notice can round-trip through a single dictionary. ID is settable so it can be
/// restored on the way back.
/// </summary>
public interface IGameNotice {
	string ID { get; set; }

	void PopulateAndStart();
	void GiveReward();

	void Serialize(System.Collections.Generic.Dictionary<string, object> dict);
	void Deserialize(System.Collections.Generic.Dictionary<string, object> dict);
}

/// <summary>
/// SetProperty takes only a name and a value, while GetProperty and ClearProperty also take a Type.
/// GetProperty returns object, so callers must cast the result.
/// </summary>
public interface IKFFAnalyticsService {
	void TrackEvent(string name, System.Collections.Generic.Dictionary<string, object> parameters);
	void SetProperty(string name, object value);
	void ClearProperty(string name, System.Type type);
	object GetProperty(string name, System.Type type);
}

/// <summary>
/// ID has only a getter here, so callers cannot assign it through ILoadableData; the only input
/// offered is the dictionary passed to Populate.
/// </summary>
public interface ILoadableData {
	string ID { get; }
	void Populate(System.Collections.Generic.Dictionary<string, object> dict);
}

/// <summary>
/// Every query is keyed by the tab's screen prefab name. The two change notifications take no
/// argument, so an implementation that needs to know which tab changed must track it itself.
/// </summary>
public interface IUITabController {
	UIScreen.ScreenInfo GetScreenInfo(string tabScreenPrefabName);
	bool CanTabBeOpened(string tabScreenPrefabName);
	bool CanTabBeClosed(string tabScreenPrefabName);
	void OnTabChangeStart();
	void OnTabChanged();
}

/// <summary>
/// both is 0, so an unassigned value allows both directions.
/// </summary>
public enum InputAllowDirection {
	both,
	y_plus,
	y_minus
}

/// <summary>
/// Empty (0) and None (7) are separate members, and an unassigned value is Empty, not None.
/// </summary>
public enum InventoryItemType {
	Empty,
	Poster,
	Badge,
	Currency,
	XP,
	LootGem,
	Skin,
	None
}

public enum InventoryType {
	Loot,
	Shards,
	Stratagems
}

/// <summary>
/// Numbering starts at 1, so an unassigned field holds 0, which is neither TOP nor BOTTOM.
/// </summary>
public enum IronSourceBannerPosition {
	TOP = 1,
	BOTTOM = 2
}

public enum IronSourceBannerSize {
	BANNER = 1,
	LARGE_BANNER = 2,
	RECTANGLE_BANNER = 3,
	/// <summary>
	/// Only a use of the name TABLET_BANNER raises an obsolete warning. Casting the int 4 to this
	/// enum still yields it without any warning.
	/// </summary>
	[System.ObsoleteAttribute]
	TABLET_BANNER = 4,
	SMART_BANNER = 5,
}

public enum ItemNumberOrientation {
	None,
	Below,
	Above,
	OnRight,
	OnLeft,
	InStack,
	Overlapping,
	XP
}

public enum LeaderboardTileMode {
	Leaderboard,
	TopPlayers,
	FeudFaction,
	FeudMember
}

public enum Link_Category {
	TimedEvent,
	Shatterdome,
	Era,
	Feuds,
	Boost
}

/// <summary>
/// None is last (2), so an unassigned MapNodeType is Reward, not None.
/// </summary>
public enum MapNodeType {
	Reward,
	Quest,
	None
}

/// <summary>
/// Main is 0, so each SubN member has the int value N.
/// </summary>
public enum MapPathType {
	Main,
	Sub1,
	Sub2,
	Sub3,
	Sub4,
	Sub5
}

public enum MapProgression {
	Locked,
	Unlocked,
	UnlockedCantPlay,
	Completed
}

/// <summary>
/// Menu_Count is last and implicitly numbered, so its value equals the number of members declared
/// before it. Inserting a menu anywhere above it raises it by one.
/// </summary>
public enum MenuType {
	None,
	Home,
	FightModal,
	Roster,
	Poster,
	Gacha,
	Alliance,
	More,
	Stats,
	Moves,
	Train,
	Move_Upgrade,
	QuestLevelMenu,
	QuestMap,
	Prep,
	Chat,
	Store,
	News,
	Main,
	Poster_Info,
	PVPHub,
	PVPOffensiveSS,
	PVPMultiplayerMatchMaking,
	PVPLeaderboardReward,
	PVPLeaderboard,
	PVPTopPlayers,
	PVPMilestoneReward,
	PVPBattleLog,
	PVPDefensiveSS,
	PVELeague,
	PVEMap,
	PVEVSScreen,
	Wrestler_Evo,
	RosterTile,
	No_Alliance,
	Alliance_Search,
	Alliance_Create,
	Alliance_Main,
	Alliance_ChooseLogo,
	Alliance_ChooseBoost,
	Alliance_BottomMenu,
	Alliance_Roster,
	Alliance_BattleLog,
	Alliance_Chat,
	Alliance_Settings,
	Alliance_Top,
	WrestlerSelectBanner,
	Move_Upgrade_PvE,
	Move_Upgrade_PvP,
	PVPVSScreen,
	Roster_View,
	Poster_Detail,
	Sort_RosterInFullView,
	Sort_Poster,
	Sort_RosterInBanner,
	Facebook_Connect,
	Move_Upgrade_OffensiveSS,
	Move_Management,
	Move_Management_PvE,
	Move_Management_PvP,
	Move_Management_OffensiveSS,
	Move_Management_DefensiveSS,
	Move_Upgrade_DefensiveSS,
	Mailbox,
	Alliance_ChooseLogo_FromAllianceCreate,
	Alliance_Chat_InBottomMenu,
	Alliance_Chat_World_InBottomMenu,
	Alliance_Chat_Alliance_InBottomMenu,
	Alliance_Chat_Private_InBottomMenu,
	Alliance_Chat_Room_InBottomMenu,
	MailboxViewMessage,
	MailboxRewardEarned,
	PVECircuitSelect,
	PVECircuitSelect_Missions,
	PVETourSelect,
	PVETourSelect_Missions,
	PVECylinderMap,
	PVECylinderMap_Missions,
	Gacha_Result,
	PVEVSScreen_Mission,
	Move_Management_PvE_Mission,
	Move_Upgrade_PvE_Mission,
	Blocked_Users,
	PVECylinderMap_Mission_NoTour,
	PVEVSScreen_Mission_NoTour,
	Move_Management_PvE_Mission_NoTour,
	Move_Upgrade_PvE_Mission_NoTour,
	Roster_Default,
	Roster_SS,
	Roster_SS_Detail,
	Roster_Move_Default,
	Roster_Move_Equip,
	Roster_Move_Upgrade,
	Inventory,
	Missions,
	RBEEvent,
	RBEEvent_Detail,
	RBEEvent_Rewards,
	FightCard,
	FightCardHub,
	Menu_Count
}

/// <summary>
/// A single handler receives both the success flag and the string-keyed dictionary, so one callback
/// covers both outcomes.
/// </summary>
public delegate void MessageCallback(bool success, System.Collections.Generic.Dictionary<string, object> dict);

public enum MissionType {
	Victory,
	SS_Levelup,
	Loot,
	UseItem,
	Enhance,
	Moves,
	Moves_Levelup,
	Posters,
	FactionJoin,
	FactionBeg,
	FactionHelp,
	Talent,
	Rarity
}

public enum MoveCardType {
	Equip,
	Innate,
	DisplayOnly,
	BattleCard,
	Manage,
	PrepDisplay
}

/// <summary>
/// The explicit numbers 0 through 10 match declaration order, and NONE (0) is the value of an
/// unassigned field.
/// </summary>
public enum ODBPackageType {
	NONE = 0,
	MAP = 1,
	CHARACTER = 2,
	SKIN_VARIANT = 3,
	LEAFNODE = 4,
	GENERIC_ANIM = 5,
	FONT_ASSET = 6, 
	ALLINONE = 7,
	ALLINONE_TEX_VARIANT = 8,
	BATTLEBG = 9,
	TEX_VARIANT = 10
}

/// <summary>
/// None is -1, so an unassigned OfferTypeEnum is Standard (0), not None.
/// </summary>
public enum OfferTypeEnum {
	None = -1,
	Standard = 0,
	CashContract = 1,
	HardCurrency = 2
}

/// <summary>
/// OnCompleteCallback and ResponseCallback have the same parameterless signature but are distinct
/// delegate types. An instance of one cannot be assigned to a variable of the other without
/// wrapping it.
/// </summary>
public delegate void OnCompleteCallback();

public enum OverrideControllerType {
	Character,
	Cam
}

public enum PanelFromEnum {
	None,
	PVE,
	PVP_OffensiveSS,
	PVP_DefensiveSS,
	FightCard
}

/// <summary>
/// The names carry notch counts, but the values run 0 to 9: (int)Notches_9 is 0 and (int)Notches_51
/// is 9. Getting the count needs an explicit mapping, not a cast.
/// </summary>
public enum PinMeterNotchCountType {
	Notches_9,
	Notches_11,
	Notches_21,
	Notches_23,
	Notches_25,
	Notches_27,
	Notches_29,
	Notches_31,
	Notches_41,
	Notches_51
}

/// <summary>
/// User is 0, so an unassigned value means User.
/// </summary>
public enum PlayerTypeEnum {
	User,
	Opponent
}

public enum PortraitShowStatus {
	Show,
	Hide,
	Stay,
	Selected
}

public enum PosterTileMode {
	Recruit,
	DisplayOnly,
	Swap,
	PostMatch,
	MoveUpgrade,
	RecruitFromGachaList,
	PosterReveal
}

/// <summary>
/// None is 2, so an unassigned PosterUsageType is New, not None.
/// </summary>
public enum PosterUsageType {
	New,
	Dupe,
	None
}

public enum PrepType {
	Match_1v1,
	Match_1v1v1,
	Match_1v3,
	Match_2v2,
	Match_3v3
}

public enum PropTargetType {
	None,
	Ability,
	Strike
}

/// <summary>
/// Values here are sequential and do not match GemType. Red is 3 here but 2 in GemType, so casting
/// between the two enums does not preserve color.
/// </summary>
public enum ProtoGemEnum {
	None,
	Attack,
	Heal,
	Red,
	Blue,
	Green,
	Yellow,
	Purple
}

/// <summary>
/// Unset is 4, so an unassigned value is Always, not Unset.
/// </summary>
public enum QuestAvailabilityType {
	Always,
	Weekly,
	Monthly,
	Date,
	Unset
}

public enum QuestBonusType {
	None,
	ReducedStamina,
	BonusXp,
	BonusSoftCurrencyQuantity,
	BonusCreatureDrop,
	BonusEvoMaterialDrop,
	BonusCardDrop,
	BonusSocialCurrencyDrop
}

/// <summary>
/// Count is 7, the number of quest lines before it (Main 0 through FightCard 6). Adding a line
/// above it raises Count.
/// </summary>
public enum QuestLineEnum {
	Main,
	Special,
	Event,
	Recurrent,
	Daily,
	Tutorial,
	FightCard,
	Count
}

public enum RBEEventType {
	Individual,
	Faction,
	FTUE_Achievement,
	Achievement,
	Mission
}

/// <summary>
/// RBEPanelMode and RBEBoardType declare Milestone (0) and Leaderboard (1) in the same order, so an
/// int cast between them keeps the meaning.
/// </summary>
public enum RBEPanelMode {
	Milestone,
	Leaderboard
}

public enum RBEBoardType {
	Milestone,
	Leaderboard
}

public enum RBEPointMethodType {
	Primary,
	Bonus
}

public delegate void ResponseCallback();

public enum RewardTileMode {
	Currency,
	Looted,
	PrepDisplay,
	LootGemCounter,
	PostMatchRankPoint,
	PostMatchFamePoint
}

/// <summary>
/// Casting between this enum and OverrideControllerType maps SS (0) to Character and Cam (1) to
/// Cam. Rope (2) has no counterpart there.
/// </summary>
public enum RosterControllerType {
	SS,
	Cam,
	Rope
}
