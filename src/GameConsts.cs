/*
 * Gathers the game's shared settings into one class that other code reads by name: compile-time
 * constants plus a few mutable static fields. Each const is a literal whose value is copied into
 * every call site when that code is built, so changing one means rebuilding everything that uses
 * it. The static fields hold live state shared by every reader for as long as the type stays
 * loaded. Nothing in this class writes to them after start-up apart from the initializer on
 * shareSocial. Many numeric constants form groups that act as enumerations, so a new entry must
 * take a value that no other member of its group already uses.
 */
using GameSpace;
using System;
using System.Collections.Generic;

/// <summary>
/// Declares only static and const members, so every member is reached through the class name and no
/// instance is needed.
/// </summary>
public class GameConsts
{
    /// <summary>
    /// Starts at zero, like any static int without an initializer; this class never increments or
    /// resets it, so its value lasts until other code writes to it.
    /// </summary>
    public static int NumberOfMissionFinish;
    /// <summary>
    /// These four flags start false because static bools default to false; being shared globally, a
    /// change made by one writer is visible to every later reader without any notification.
    /// </summary>
    public static bool WaitingForClaim;
    public static bool IsBoardMissionActive;
    public static bool IsJustLevelUp;
    public static bool IsOfferInMatch3Cached;
    /// <summary>
    /// Has no initializer, so it stays null until some code assigns a list; calling Add or Contains
    /// on it before that assignment throws a NullReferenceException.
    /// </summary>
    public static List<string> UsedLocalOffer;
    /// <summary>
    /// Both offer slots start null and are plain shared references, so whichever code assigns one
    /// last replaces it for every reader.
    /// </summary>
    public static DDNAOffer TimeOffer;
    public static DDNAOffer CachedOffer;
    // Default for animation
    public const float speedAnimation = 1.3f;

    // Default for event milestone, thornpod...
    public const int MaxWeek = 12;

    // Default for login
    public const string DEFAULT_PACKAGE_NAME = "com.examplestudio.fancydogs";
    public const string DEFAULT_APPLE_ID = "YOUR_APPLE_APP_ID";
    /// <summary>
    /// The only static field with an initializer, so it holds ShareSocial.Other from the type's
    /// first use until something assigns another value.
    /// </summary>
    public static ShareSocial shareSocial = ShareSocial.Other;

    // Default game binding
    public const float DEFAULT_CAMERA_ASPECT = 0.75f;
    /// <summary>
    /// The reference width and height give 1536 / 2048 = 0.75, which equals DEFAULT_CAMERA_ASPECT;
    /// changing any one of the three without the others breaks that equality.
    /// </summary>
    public const float DEFAULT_SCREEN_WIDTH = 1536.0f;
    public const float DEFAULT_SCREEN_HEIGHT = 2048.0f;

    // Default mode
    public const int DEFAULT_MODE_FEED_TYPE_ID = 0;
    /// <summary>
    /// Mode type IDs run 0, 1, 2, 3 with no gaps or repeats, so the next free mode ID is 4.
    /// </summary>
    public const int DEFAULT_MODE_GIFT_TYPE_ID = 1;
    public const int DEFAULT_MODE_LOCKET_TYPE_ID = 2;
    public const int DEFAULT_MODE_BAKING_TYPE_ID = 3;

    // Default PushNotification
    public const string DEFAULT_PUSH_NOTIFICATION_ID = "local_push";

    // Default scene names
    public const string DEFAULT_SCENE_GAME_NAME = "State_Game";
    /// <summary>
    /// Scene names are plain strings, so each must match a scene's name exactly, and the compiler
    /// cannot catch a mismatch; the _II names differ from their base names only by that suffix.
    /// </summary>
    public const string DEFAULT_SCENE_SIMULATION_NAME = "State_Simulation";
    public const string DEFAULT_SCENE_SIMULATION_II_NAME = "State_Simulation_II";
    public const string DEFAULT_SCENE_SPLASH_NAME = "State_Splash";
    public const string DEFAULT_SCENE_LOADING_NAME = "State_Loading";
    public const string DEFAULT_SCENE_FRIENDZONE_NAME = "State_FriendZone";
    public const string DEFAULT_SCENE_FRIENDZONE_II_NAME = "State_FriendZone_II";
    public const string DEFAULT_SCENE_EMPTY = "State_Empty";

    // Default prefabs name
    public const string DEFAULT_PREFAB_CAMERA_REGION = "prefabs/simulation/takephoto/CameraRegion";
    /// <summary>
    /// Each of these prefab paths is a complete path with no file extension, written with forward
    /// slashes; case and spelling are kept exactly as they stand in each string.
    /// </summary>
    public const string DEFAULT_PREFAB_DIALOG_LANGUAGE = "prefabs/simulation/DialogLanguage";
    public const string DEFAULT_PREFAB_DIALOG_UNBLOCK_GARDEN = "prefabs/simulation/DialogUnblockGarden";
    public const string DEFAULT_PREFAB_DIALOG_COMPLETED_UNBLOCK_GARDEN = "prefabs/simulation/DialogCompletedUnlockGarden";
    public const string DEFAULT_PREFAB_DIALOG_UNBOX_REWARD = "prefabs/simulation/DialogUnboxReward";
    public const string DEFAULT_PREFAB_DIALOG_ALERT = "prefabs/simulation/DialogAlert";
    public const string DEFAULT_PREFAB_DIALOG_FORCE_UPDATE = "prefabs/simulation/DialogForceUpdate";
    public const string DEFAULT_PREFAB_DIALOG_YES_NO = "prefabs/simulation/DialogYesNo";
    public const string DEFAULT_PREFAB_DIALOG_EXTEND_POPULATION = "prefabs/simulation/DialogExtendPopulation";
    public const string DEFAULT_PREFAB_DIALOG_YES_NO_SMALL = "prefabs/simulation/DialogYesNoSmall";
    public const string DEFAULT_PREFAB_DIALOG_THANK_YOU = "prefabs/simulation/DialogThankYou";
    public const string DEFAULT_PREFAB_DIALOG_DONATE_BOX = "prefabs/simulation/DialogDonateBox";
    public const string DEFAULT_PREFAB_DIALOG_NO_SPACE = "prefabs/simulation/DialogNoSpace";
    public const string DEFAULT_PREFAB_DIALOG_STORAGE_OFFER = "prefabs/simulation/DialogStorageOffer";
    public const string DEFAULT_PREFAB_DIALOG_DAILY_REWARD = "prefabs/simulation/dailyreward/DialogDailyReward";
    public const string DEFAULT_PREFAB_DIALOG_FREE_STUFF = "prefabs/simulation/DialogFreeCat";
    public const string DEFAULT_PREFAB_DIALOG_MORE_FOOD = "prefabs/simulation/DialogMoreFood";
    public const string DEFAULT_PREFAB_DIALOG_OPTION = "prefabs/simulation/DialogOption";
    public const string DEFAULT_PREFAB_DIALOG_ALBUM = "prefabs/simulation/DialogAlbum";
    public const string DEFAULT_PREFAB_DIALOG_OUT_OF_BATTERY = "prefabs/simulation/DialogOutOfBattery";
    public const string DEFAULT_PREFAB_DIALOG_POWER_UP_SHOP = "prefabs/simulation/DialogPowerupShop";
    public const string DEFAULT_PREFAB_DIALOG_MORE_TURN = "prefabs/puzzle/dialog/DialogMoreTurn";
    public const string DEFAULT_PREFAB_DIALOG_TUTORIAL_CAMERA = "prefabs/tutorial/TutorialCamera";
    public const string DEFAULT_PREFAB_DIALOG_RATING = "prefabs/simulation/DialogRating";
    public const string DEFAULT_PREFAB_DIALOG_CREDIT = "prefabs/credit/Credits";
    public const string DEFAULT_PREFAB_DIALOG_LANGUAGE_SELECT = "prefabs/simulation/DialogLanguageSelection";
    public const string DEFAULT_PREFAB_DIALOG_CATBOOK = "prefabs/simulation/DialogCatBook";
    public const string DEFAULT_PREFAB_DIALOG_ASK_FRIENDS = "prefabs/simulation/DialogAskFriends";
    public const string DEFAULT_PREFAB_DIALOG_FB_REQUESTS = "prefabs/simulation/DialogFBRequests";
    public const string DEFAULT_PREFAB_DIALOG_DDNA_OFFER = "prefabs/simulation/DialogDDNAOffer";
    public const string DEFAULT_PREFAB_DIALOG_CHANGE_NICK_NAME = "prefabs/simulation/DialogChangeNickName";
    public const string DEFAULT_PREFAB_ICE_CUBE = "prefabs/puzzle/IceCube";
    public const string DEFAULT_PREFAB_FRIEND = "prefabs/simulation/FBFriend";
    public const string DEFAULT_PREFAB_REQUEST = "prefabs/simulation/FBRequest";
    public const string DEFAULT_PREFAB_CLAIM_FISH = "prefabs/simulation/ClaimFishEffect";
    public const string DEFAULT_PREFAB_TUTORIAL_MASK_1 = "prefabs/tutorial/TutorialMask1";
    public const string DEFAULT_PREFAB_TUTORIAL_MASK_2 = "prefabs/tutorial/TutorialMask2";
    public const string DEFAULT_PREFAB_TUTRIAL_VISIT = "prefabs/Visitor/VisitTutorial";

    //Rating prize
    public const string DEFAULT_PREFAB_RATING_REWARD_PATH = "prefabs/Visitor/ItemReward/";

    // Default for Handle Swipe Input
    public const float DEFAULT_TIME_PLAY = 60.0f;
    /// <summary>
    /// Swipe directions start at 1, so 0, the default of an unset int, matches none of the four
    /// directions.
    /// </summary>
    public const int DEFAULT_GAME_TURN = 10;
    public const int DEFAULT_SWIPE_DIRECTION_LEFT = 1;
    public const int DEFAULT_SWIPE_DIRECTION_UP = 2;
    public const int DEFAULT_SWIPE_DIRECTION_RIGHT = 3;
    public const int DEFAULT_SWIPE_DIRECTION_DOWN = 4;
    public const float DEFAULT_TIME_READY_GAME = 0.0f;
    /// <summary>
    /// The ready time is zero and the restart time is 2.0, both floats in the same unit as
    /// DEFAULT_TIME_PLAY, which is 60.0.
    /// </summary>
    public const float DEFAULT_TIME_RESTART_GAME = 2.0f;

    // Default Game Candy Tag
    public const string DEFAULT_TAG_CANDY = "candy";
    public const string DEFAULT_TAG_DROP = "drop";

    /// <summary>
    /// The gift and locket groups follow one pattern: three sized tags ending in 11, 22 and 33 plus
    /// a single part tag, while the blocker group has only the 11 size and its part tag.
    /// </summary>
    public const string DEFAULT_TAG_GIFT11 = "gift11";
    public const string DEFAULT_TAG_GIFT22 = "gift22";
    public const string DEFAULT_TAG_GIFT33 = "gift33";
    public const string DEFAULT_TAG_GIFTPART = "giftpart";

    public const string DEFAULT_TAG_LOCKET11 = "locket11";
    public const string DEFAULT_TAG_LOCKET22 = "locket22";
    public const string DEFAULT_TAG_LOCKET33 = "locket33";
    public const string DEFAULT_TAG_LOCKETPART = "locketpart";
    public const string DEFAULT_TAG_BLOCKER11 = "blocker11";
    public const string DEFAULT_TAG_BLOCKERPART = "blockerpart";

    // Default Candy ID
    public const int DEFAULT_CANDY_1_ID = 0;
    /// <summary>
    /// Candy IDs run from 0 through 16 with no gaps or repeats, so the next free candy ID is 17.
    /// </summary>
    public const int DEFAULT_CANDY_2_ID = 1;
    public const int DEFAULT_CANDY_3_ID = 2;
    public const int DEFAULT_CANDY_4_ID = 3;
    public const int DEFAULT_CANDY_5_ID = 4;
    public const int DEFAULT_CANDY_6_ID = 5;
    public const int DEFAULT_CANDY_DIAMOND_ID = 6;
    public const int DEFAULT_CANDY_GIFT_1_ID = 7;
    public const int DEFAULT_CANDY_GIFT_2_ID = 8;
    public const int DEFAULT_CANDY_GIFT_3_ID = 9;
    public const int DEFAULT_CANDY_BLOCKER_1_ID = 10;
    public const int DEFAULT_CANDY_ROCK_ID = 11;
    public const int DEFAULT_CANDY_METAL = 12;
    public const int DEFAULT_CANDY_FISH_ID = 13;
    public const int DEFAULT_CANDY_CUPCAKE_ID = 14;
    public const int DEFAULT_CANDY_JAMJAR_ID = 15;
    public const int DEFAULT_CHOCOLATE_CAT_ID = 16;

    public const float DEFAULT_CANDY_NEAR_LIMIT = 0.8f;

    // Gift left for each gift game
    public const int DEFAULT_GIFT_TYPE_1 = 1;
    /// <summary>
    /// Gift type values 1 to 3 equal their own suffix numbers, whereas candy IDs start at 0, so a
    /// gift type value and a candy ID with the same number do not name the same thing.
    /// </summary>
    public const int DEFAULT_GIFT_TYPE_2 = 2;
    public const int DEFAULT_GIFT_TYPE_3 = 3;

    // Type of special candy
    public const int DEFAULT_CANDY_NONE = 0;
    /// <summary>
    /// Special candy types 0 to 5 overlap numerically with other groups such as the candy IDs, so
    /// an int holding one of these must be read against this group only; 0 is the none value here.
    /// </summary>
    public const int DEFAULT_CANDY_NORMAL_LINE = 1;
    public const int DEFAULT_CANDY_SPECIAL_LINE_LEFTRIGHT = 2;      // 4 vertical
    public const int DEFAULT_CANDY_SPECIAL_LINE_TOPDOWN = 3;        // 4 horizon
    public const int DEFAULT_CANDY_SPECIAL_SQUARE = 4;              // 3 x 3
    public const int DEFAULT_CANDY_SPECIAL_SPHERE = 5;              // 5 candies in one row

    // Reward Point of line, square and sphere
    public const int DEFAULT_REWARD_POINT_LINE_LEFTRIGHT_ID = 0;
    /// <summary>
    /// Reward point IDs 0 to 8 are contiguous; by name, 0 to 3 cover single specials and 4 to 8
    /// cover pairings of two specials.
    /// </summary>
    public const int DEFAULT_REWARD_POINT_LINE_TOPDOWN_ID = 1;
    public const int DEFAULT_REWARD_POINT_SQUARE_ID = 2;
    public const int DEFAULT_REWARD_POINT_SPHERE_ID = 3;
    public const int DEFAULT_REWARD_POINT_LINE_VS_LINE_ID = 4;
    public const int DEFAULT_REWARD_POINT_LINE_VS_SQUARE_LEFT_RIGHT_ID = 5;
    public const int DEFAULT_REWARD_POINT_LINE_VS_SQUARE_TOP_DOWN_ID = 6;
    public const int DEFAULT_REWARD_POINT_SQUARE_VS_SQUARE_ID = 7;
    public const int DEFAULT_REWARD_POINT_SPHERE_VS_SPHERE_ID = 8;

    // Name of special candy on animator
    public const string DEFAULT_EFFECT_SQUARE_NAME = "3x3activ";
    /// <summary>
    /// Animator state names must match the animator's states character for character, and the
    /// compiler cannot check them.
    /// </summary>
    public const string DEFAULT_EFFECT_LINE_LEFTRIGHT_NAME = "4activ_horizon";
    public const string DEFAULT_EFFECT_LINE_TOPDOWN_NAME = "4activ_vetical";
    public const string DEFAULT_EFFECT_SPECIAL_APPEAR_NAME = "appear";

    // Name of combo effect
    public const string DEFAULT_EFFECT_SPECIAL_FUSION_NORMAL_NAME = "fusion_normal";
    /// <summary>
    /// The sphere combos below come in fusion and active pairs, each pair sharing one middle part
    /// of its name, such as striple for sphere versus line.
    /// </summary>
    public const string DEFAULT_EFFECT_SPECIAL_FUSION_MONSTER_NAME = "fusion";
    public const string DEFAULT_EFFECT_COMBO_SPECIAL_LINE_VS_SQUARE_NAME = "3x3vs4";
    public const string DEFAULT_EFFECT_COMBO_SPECIAL_SQUARE_VS_SQUARE_NAME = "33x33";
    public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_VS_SPHERE_FUSION_NAME = "5_GodCat_55";
    public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_VS_SPHERE_ACTIVE_NAME = "5_active_normal";

    /// <summary>
    /// Sphere versus square uses the same fusion and active pairing as sphere versus sphere above
    /// it.
    /// </summary>
    public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_VS_SQUARE_FUSION_NAME = "5_GodCat_explode";
    public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_VS_SQUARE_ACTIVE_NAME = "5_active_explode";

    public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_VS_LINE_FUSION_NAME = "5_GodCat_striple";
    public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_VS_LINE_ACTIVE_NAME = "5_active_striple";

    /// <summary>
    /// Sphere versus normal has only a fusion name, with no active counterpart in this class.
    /// </summary>
    public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_VS_NORMAL_FUSION_NAME = "5_GodCat_normal";

    public const string DEFAULT_EFFECT_COMBO_SPECIAL_SPHERE_REPLACE_NAME = "5_replace";

    public const string DEFAULT_EFFECT_SHUFFLE_NAME = "Shuffle_appear";

    // Hint direction
    public const int DEFAULT_HINT_DIRECTION_LEFTRIGHT = 1;
    /// <summary>
    /// Hint directions reuse the values 1 and 2 but mean something else than the swipe codes: 1 is
    /// left-right here but left in the swipe group, so values from the two groups must never be
    /// mixed.
    /// </summary>
    public const int DEFAULT_HINT_DIRECTION_TOPDOWN = 2;

    // Hint animation
    public const string DEFAULT_HINT_ANIM_LEFT = "hint_left";
    public const string DEFAULT_HINT_ANIM_RIGHT = "hint_right";
    public const string DEFAULT_HINT_ANIM_TOP = "hint_up";
    public const string DEFAULT_HINT_ANIM_DOWN = "hint_down";

    // Delay time
    public const float DEFAULT_SPHERE_DELAY_TIME = 0.1f;
    /// <summary>
    /// The per-candy delay of 0.01 is fifty times shorter than the 0.5 line-versus-square delay,
    /// and both are shorter than the 0.1 sphere delay times five.
    /// </summary>
    public const float DEFAULT_COMBO_SPECIAL_LINE_VS_SQUARE_CANDY_DELAY_TIME = 0.01f;
    public const float DEFAULT_COMBO_SPECIAL_LINE_VS_SQUARE_DELAY_TIME = 0.5f;

    // Sound index
    public const int DEFAULT_SOUND_1STAR_INDEX = 0;
    /// <summary>
    /// Sound indices 0 through 40 run in declaration order without gaps.
    /// </summary>
    public const int DEFAULT_SOUND_2STAR_INDEX = 1;
    public const int DEFAULT_SOUND_3STAR_INDEX = 2;
    public const int DEFAULT_SOUND_BACKGROUND_MUSIC_INDEX = 3;
    public const int DEFAULT_SOUND_DROP_INDEX = 4;
    public const int DEFAULT_SOUND_END_GAME_INDEX = 5;
    public const int DEFAULT_SOUND_MATCH3_1_INDEX = 6;
    public const int DEFAULT_SOUND_MATCH3_2_INDEX = 7;
    public const int DEFAULT_SOUND_MATCH3_3_INDEX = 8;
    public const int DEFAULT_SOUND_MATCH3_4_INDEX = 9;
    public const int DEFAULT_SOUND_MATCH3_5_INDEX = 10;
    public const int DEFAULT_SOUND_MATCH4_INDEX = 11;
    public const int DEFAULT_SOUND_MATCH4_ACTIVATE_INDEX = 12;
    public const int DEFAULT_SOUND_MATCH5_INDEX = 13;
    public const int DEFAULT_SOUND_MATCH5_ACTIVATE_INDEX = 14;
    public const int DEFAULT_SOUND_MATCH33_INDEX = 15;
    public const int DEFAULT_SOUND_MATCH33_ACTIVATE_INDEX = 16;
    public const int DEFAULT_SOUND_SWAP_INDEX = 17;
    public const int DEFAULT_SOUND_MATCH5_CAT_TALK = 18;
    public const int DEFAULT_SOUND_COMBO_33_4_ACTIVATE = 19;
    public const int DEFAULT_SOUND_COMBO_33_4_HAND = 20;
    public const int DEFAULT_SOUND_MEOW_WAR_CAT1 = 21;
    public const int DEFAULT_SOUND_MEOW_WAR_CAT2 = 22;
    public const int DEFAULT_SOUND_END_GAME_FAIL = 23;
    public const int DEFAULT_SOUND_FEED_END_GAME_CAT = 24;
    public const int DEFAULT_SOUND_GIFT_COLLECT = 25;
    public const int DEFAULT_SOUND_LOCKET_EXPLODE = 26;
    public const int DEFAULT_SOUND_GIFT_FLY = 27;
    public const int DEFAULT_SOUND_LOCKET_SHAKE = 28;
    public const int DEFAULT_SOUND_LADYBUG_FLY = 29;
    public const int DEFAULT_SOUND_LADYBUG_HIT = 30;
    public const int DEFAULT_SOUND_POWERUP_HIT = 31;
    public const int DEFAULT_SOUND_MATCH5_SHOOT = 32;
    public const int DEFAULT_SOUND_SHUFFLE = 33;
    public const int DEFAULT_SOUND_LOCKET_HIT = 34;
    public const int DEFAULT_SOUND_BENTO_HIT = 35;
    public const int DEFAULT_SOUND_MATCH5_TURN_TO_SPECIAL = 36;
    public const int DEFAULT_SOUND_MEOW_WAR_BACKGROUND = 37;
    public const int DEFAULT_SOUND_UNBOX_GIFT_LAND = 38;
    public const int DEFAULT_SOUND_UNBOX_GIFT_REVEAL = 39;
    public const int DEFAULT_SOUND_LEVEL_UP_PAPER_GUN = 40;

    /// <summary>
    /// A string key placed among the sound indices; it is not part of their numbering, which
    /// resumes at 41 on the next line.
    /// </summary>
    public const string LANG_CODE_KEY = "LANG_CODE";

    /// <summary>
    /// Simulation sounds continue the sequence from 41 without gaps up to 73.
    /// </summary>
    public const int DEFAULT_SOUND_SIMULATION_BACKGROUND_MUSIC = 41;
    public const int DEFAULT_SOUND_SIMULATION_CAT_TALK_1 = 42;
    public const int DEFAULT_SOUND_SIMULATION_CAT_TALK_2 = 43;
    public const int DEFAULT_SOUND_SIMULATION_CHILLI_THEME = 44;
    public const int DEFAULT_SOUND_SIMULATION_CAT_DARE = 45;
    public const int DEFAULT_SOUND_SIMULATION_DOG_BARK = 46;
    public const int DEFAULT_SOUND_SIMULATION_ENVIROMENT_1 = 47;
    public const int DEFAULT_SOUND_SIMULATION_ENVIROMENT_2 = 48;
    public const int DEFAULT_SOUND_SIMULATION_ENVIROMENT_3 = 49;
    public const int DEFAULT_SOUND_SIMULATION_ENVIROMENT_4 = 50;
    public const int DEFAULT_SOUND_SIMULATION_FOOT_STEP_1 = 51;
    public const int DEFAULT_SOUND_SIMULATION_FOOT_STEP_2 = 52;
    public const int DEFAULT_SOUND_SIMULATION_BACKGROUND_MUSIC_SHOP = 53;
    public const int DEFAULT_SOUND_SIMULATION_BACKGROUND_MUSIC_BOX = 54;
    public const int DEFAULT_SOUND_SIMULATION_MOUSE = 55;
    public const int DEFAULT_SOUND_SIMULATION_TOUCH_CAT_LIE = 56;
    public const int DEFAULT_SOUND_SIMULATION_TURN_TO_SPECIAL = 57;
    public const int DEFAULT_SOUND_SIMULATION_TOUCH_CAT_WASH_FACE = 58;
    public const int DEFAULT_SOUND_SIMULATION_TOUCH_CAT_RUN_AWAY = 59;
    public const int DEFAULT_SOUND_SIMULATION_CAT_NOTICE = 60;
    public const int DEFAULT_SOUND_SIMULATION_CHILLI_REPEAT = 61;
    public const int DEFAULT_SOUND_BUTTON = 62;
    public const int DEFAULT_SOUND_SIMULATION_BUY_SUCCESS = 63;
    public const int DEFAULT_SOUND_SIMULATION_CAMERA = 64;
    public const int DEFAULT_SOUND_SIMULATION_COIN = 65;
    public const int DEFAULT_SOUND_SIMULATION_GIANTSTEP = 66;
    public const int DEFAULT_SOUND_SIMULATION_GRASS = 67;
    public const int DEFAULT_SOUND_SIMULATION_LEAF = 68;
    public const int DEFAULT_SOUND_SIMULATION_SNOW = 69;
    public const int DEFAULT_SOUND_SIMULATION_SHOP_OPEN = 70;
    public const int DEFAULT_SOUND_LOADING_BACKGROUND_MUSIC = 71;

    /// <summary>
    /// Rock hit and rock break take 72 and 73, the last sound values that follow declaration order.
    /// </summary>
    public const int DEFAULT_SOUND_ROCK_HIT = 72;
    public const int DEFAULT_SOUND_ROCK_BREAK = 73;

    // New sound effects
    public const int DEFAULT_SOUND_SIMULATION_TAPONRIVERSIDE = 74;
    /// <summary>
    /// This block holds 74 through 91 in shuffled order; each of those eighteen values appears
    /// exactly once, so sorting them shows no repeats, and a new sound must be checked against the
    /// whole list, not just the previous line.
    /// </summary>
    public const int DEFAULT_SOUND_SIMULATION_TAPONTEAHOUSEGARDEN = 87;
    public const int DEFAULT_SOUND_SIMULATION_TAPONRIVERCITY = 83;
    public const int DEFAULT_SOUND_SIMULATION_NEWUPGRADEDECORATION = 91;
    public const int DEFAULT_SOUND_SIMULATION_STARAPPEAR = 86;
    public const int DEFAULT_SOUND_SIMULATION_LEVELUP = 79;
    public const int DEFAULT_SOUND_SIMULATION_OPENCHESTANDITEMAPPEAR = 81;
    public const int DEFAULT_SOUND_SIMULATION_TRAMPOLINE = 88;
    public const int DEFAULT_SOUND_SIMULATION_SPRINGBOARD = 85;
    public const int DEFAULT_SOUND_SIMULATION_DOGGALLOP = 78;
    public const int DEFAULT_SOUND_SIMULATION_DOGEXPLODE = 77;
    public const int DEFAULT_SOUND_SIMULATION_DOGANGLE = 76;
    public const int DEFAULT_SOUND_SIMULATION_CHESTAPPEAR = 75;
    public const int DEFAULT_SOUND_SIMULATION_UFOAPPEAR = 89;
    public const int DEFAULT_SOUND_SIMULATION_UFODISAPPEAR = 90;
    public const int DEFAULT_SOUND_SIMULATION_NEWITEMAPPEARLEVELUP = 80;
    public const int DEFAULT_SOUND_SIMULATION_REFILLALLLIFE = 82;
    public const int DEFAULT_SOUND_SIMULATION_SELLITEM = 84;

    /// <summary>
    /// The highest sound index in this class; any new sound needs a value not already taken in any
    /// of the sound groups above.
    /// </summary>
    public const int DEFAULT_SOUND_ICE_CUBE_HIT = 93;

    /// <summary>
    /// Tags are plain strings compared by content, so they must match exactly where they are used.
    /// </summary>
    public const string DEFAULT_CAT_ITEM_TAG = "catitem";
    public const string DEFAULT_CLOTH_ITEM_TAG = "clothitem";
    /// <summary>
    /// A float offset of 40, the only panel layout value in this class.
    /// </summary>
    public const float DEFAULT_PANEL_ITEM_OFFSET = 40f;

    /// <summary>
    /// Holds a string, not a count, even though its name mentions quantity.
    /// </summary>
    public const string DEFAULT_NEW_ITEM_QUANTITY = "newitems";

    /// <summary>
    /// The garden capacity is a fixed int of 9, not a value read at run time.
    /// </summary>
    public const int DEFAULT_MAX_CAPACITY_OF_GARDEN = 9;

    /// <summary>
    /// A float of 15.0, declared like the other timing values as a const, so it cannot be tuned
    /// without a rebuild.
    /// </summary>
    public const float DEFAULT_MAX_TIME_REGENT_LOVE_MASTER = 15.0f;
    //--------------------------------------------------
    // Shop
    public const string DEFAULT_SHOP_HAS_REFRESH_FEATURED = "refresh_featured_shop";
    public const string DEFAULT_SHOP_NEW_ITEM_UNLOCKED = "new_item_unlocked";

    //--------------------------------------------------
    // Meow like renderer
    public const string DEFAULT_MEOW_RENDERER_PREFAB_PATH = "prefabs/ai/meowrenderer/";

    // Prefab Dog UI
    public const string DEFAULT_DOG_UI_PREFAB_PATH = "prefabs/ai/dogUI/";


    // Attacher path
    public const string DEFAULT_CLOTH_ATTACHER_PATH = "prefabs/ai/clothattachers/";

    // Open box path
    public const string DEFAULT_OPENBOX_PATH = "prefabs/simulation/openbox/";

    //--------------------------------------------------
    // Dog Renderer
    public const string DEFAULT_DOG_RENDERER_PREFAB_PATH = "prefabs/ai/dogs/renderer/DogRenderer";
    /// <summary>
    /// The UI renderer path differs from the plain renderer path only by its UI suffix, in the same
    /// folder.
    /// </summary>
    public const string DEFAULT_DOG_RENDERER_PREFAB_PATH_UI = "prefabs/ai/dogs/renderer/DogRendererUI";

    /// <summary>
    /// Fixed upper limits declared as consts, so raising one requires rebuilding every user of it.
    /// </summary>
    public const int MAX_DOG = 18;
    public const int MAX_LEVEL = 11;
    public const int MAX_LIFE = 5;
    public const int FRIEND_SEND_LIFE = 1;

    #region Resources
    /// <summary>
    /// Another folder prefix ending in a slash, inside the cloth shop item folder.
    /// </summary>
    public const string DEFAULT_RESOURCES_ITEMS = "prefabs/simulation/ware/cloth/shop/item/";
    #endregion

    #region Dog Alley feature
    /// <summary>
    /// Ends with an underscore rather than a slash, so anything appended becomes part of the file
    /// name and not a child path; the reward path on the next line is a slash-ended folder prefix.
    /// </summary>
    public const string TREASURE_CHEST_PATH = "prefabs/Chest/TreasureChest_";
    public const string REWARD_OPEN_CHEST_PATH = "prefabs/Chest/ItemReward/";
    #endregion

    /// <summary>
    /// Each of these string values equals its constant's name without the DEFAULT_ prefix, for
    /// example DEFAULT_UNBOX holds UNBOX, and all seven are distinct.
    /// </summary>
    public const string DEFAULT_UNBOX = "UNBOX";
    public const string DEFAULT_EARNCOINS = "EARNCOINS";
    public const string DEFAULT_TAPCAT = "TAPCAT";
    public const string DEFAULT_FEEDCATS = "FEEDCATS";
    public const string DEFAULT_FISHING = "FISHING";
    public const string DEFAULT_TOY = "TOY";
    public const string DEFAULT_COLLECT = "COLLECT";

    // Offer DDNA
    public const string EVENT_OFFER_DECISION_POINT = "OfferDecisionPoint";
    /// <summary>
    /// Two EVENT_ points and five LOCAL_ points are declared here; all seven values are distinct
    /// strings and must be kept character for character as written.
    /// </summary>
    public const string EVENT_OFFER_MATCH3_DECISION_POINT = "OfferMatch3DecisionPoint";
    public const string LOCAL_OFFER_OUT_OF_MOVE_DECISION_POINT = "OfferOutOfMoveDesicionPoint";
    public const string LOCAL_OFFER_LEVEL_UP_DECISION_POINT = "OfferLevelUpDecisionPoint";
    public const string LOCAL_OFFER_OUT_OF_HEART_DECISION_POINT = "OfferOutOfHeartDecisionPoint";
    public const string LOCAL_OFFER_UNLOCK_GARDEN_DECISION_POINT = "OfferUnlockGardenDecisionPoint";
    public const string LOCAL_OFFER_MISSION_DECISION_POINT = "OfferMissionDecisionPoint";
}
