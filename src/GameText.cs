/*
 * Loads localized UI strings from SmartLocalization's LanguageManager into public fields on one
 * shared component, so other code reads them directly by field instead of looking keys up. Awake
 * applies the language code saved in PlayerPrefs, or keeps the culture already loaded, and then
 * calls ReloadText. ReloadText copies each key's value into its field and then calls Init, which
 * builds the '|'-split arrays, the personality list and the formatted credits text. When Arabic is
 * loaded, FixAllArabicText then rewrites the loaded strings in place through ArabicFixer, so it
 * has to run after all loading; when French is loaded, an entry is added to a word list on
 * GameModel. FixText and ConvertText handle text made at run time: the first applies the same
 * Arabic shaping, and the second wraps by words for Arabic or inserts spaces into long character
 * runs for Japanese and Chinese.
 */
using System.Collections.Generic;
using SmartLocalization;
using UnityEngine;
using ArabicSupport;

/// <summary>
/// Every string is a public mutable field rather than a lookup, so callers read a snapshot. After a
/// language change, only the fields that ReloadText reassigns take new values, and any string a
/// caller copied earlier stays in the old language. Adding a text takes up to three edits: a field
/// here, a GetTextValue line in ReloadText, and, if it must display in Arabic, a FixArabicText or
/// FixArabicArrayText call in FixAllArabicText. A field that is not in that last list keeps its raw
/// value when Arabic is loaded.
/// </summary>
public class GameText : Singleton<GameText>
{
    /// <summary>
    /// Set in Awake from LanguageManager.Instance. Every key lookup and every culture check in this
    /// class goes through it, so ReloadText, Init, FixText and ConvertText all depend on Awake
    /// having run first; before that the field is null and any of them would throw
    /// NullReferenceException.
    /// </summary>
    LanguageManager languageManager;
    /// <summary>
    /// Init replaces this with a new dictionary whose keys are exactly "Dog", "Chilli", "Exotic",
    /// "Big" and "Spring", capitalized as written. The default string comparer is case-sensitive,
    /// so a lookup with "dog" through the indexer throws KeyNotFoundException. Each value is one
    /// localized text split on '|' into separate lines, and in Arabic every element is reshaped in
    /// place.
    /// </summary>
    public Dictionary<string, string[]> MEOW_EFFECT_SPEECH; // key: dog, chilli, big, exotic, spring 
    /// <summary>
    /// ReloadText reads the share title and the three share messages from keys with the same names.
    /// FixAllArabicText does not pass these four through ArabicFixer, unlike the three
    /// install-alert strings that follow them.
    /// </summary>
    public string TEXT_SHARE_SOCIAL_TITLE;
    public string TEXT_SHARE_SOCIAL_MESSAGE;
    public string TEXT_TWITTER_SHARE_MESSAGE;
    public string TEXT_FACEBOOK_SHARE_MESSAGE;
    public string TEXT_ALERT_APP_INSTALL_TITLE;
    public string TEXT_ALERT_FACEBOOK_APP_INSTALL;
    public string TEXT_ALERT_TWITTER_APP_INSTALL;
    /// <summary>
    /// The five login-prompt strings and the two login-error strings below are each read from a key
    /// with the same name. In Arabic they are reshaped with isHinduNumber true, so any digits in
    /// them are shown in Arabic-Indic form.
    /// </summary>
    public string TEXT_FACEBOOK_LOGIN_REQUIRE;
    public string TEXT_FACEBOOK_OFFER_LOGIN_MESSAGE;
    public string TEXT_FACEBOOK_OFFER_LOGIN_TO_USE_MAILBOX;
    public string TEXT_FACEBOOK_OFFER_LOGIN_TO_USE_POST_COMMENT;
    public string TEXT_FACEBOOK_OFFER_LOGIN_TO_USE_LIKE_POST;
    public string TEXT_LOGIN_ERROR_TITLE;
    public string TEXT_LOGIN_ERROR_MESSAGE;
    /// <summary>
    /// The dialog titles and descriptions from here through the rating thank-you are all read under
    /// their own names in ReloadText and reshaped in the same order in FixAllArabicText. A new
    /// dialog pair should be added in both places to behave the same way.
    /// </summary>
    public string TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE;
    public string TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC;
    public string TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE;
    public string TEXT_DIALOG_NOT_ENOUGH_COIN_DESC;
    public string TEXT_DIALOG_EXIT_TITLE;
    public string TEXT_DIALOG_EXIT_DESC;
    public string TEXT_DIALOG_QUIT_TITLE;
    public string TEXT_DIALOG_QUIT_DESC;
    public string TEXT_DIALOG_STORAGE_FULL_TITLE;
    public string TEXT_DIALOG_STORAGE_FULL_DESC;
    public string TEXT_DIALOG_THANK_FOR_RATING_TITLE;
    public string TEXT_DIALOG_THANK_FOR_RATING_DES;
    /// <summary>
    /// The generic button captions from here through TEXT_DIALOG_BUY are read under their own names
    /// and reshaped in Arabic. Many dialogs can share them, so changing a key's value affects every
    /// screen that reads the field.
    /// </summary>
    public string TEXT_DIALOG_YES;
    public string TEXT_DIALOG_NO;
    public string TEXT_DIALOG_NOT_NOW;
    public string TEXT_DIALOG_OK;
    public string TEXT_DIALOG_OKIE;
    public string TEXT_DIALOG_NO_DELETE_IT;
    public string TEXT_DIALOG_FREE;
    public string TEXT_DIALOG_BUY;
    public string TEXT_DIALOG_MUSIC;
    public string TEXT_DIALOG_SFX;
    public string TEXT_DIALOG_NOTIFICATION;
    public string TEXT_DIALOG_MORE_GAME;
    public string TEXT_DIALOG_CREDIT;
    public string TEXT_DIALOG_FEEDBACK;
    public string TEXT_DIALOG_ANALYTIC;
    public string TEXT_DIALOG_TERMS;
    /// <summary>
    /// The language option label, the language chooser description and the buy-now caption are read
    /// under their own names and reshaped with isHinduNumber true.
    /// </summary>
    public string TEXT_DIALOG_OPTION_LANGUAGE;
    public string TEXT_DIALOG_CHOOSE_LANGUAGE_DESC;
    public string TEXT_DIALOG_BUY_NOW;
    public string TEXT_DIALOG_NEVER;
    public string C4_ACCOUNT_LOGIN;
    /// <summary>
    /// TEXT_DEFAULT_NICKNAME and the two change-nickname strings are read from their own keys and
    /// reshaped in Arabic. The nickname default is a plain field, so a caller that stores it as a
    /// player's name keeps the language it had at the moment it was stored.
    /// </summary>
    public string TEXT_DEFAULT_NICKNAME;
    public string TEXT_DIALOG_CHANGE_NICKNAME_TITLE;
    public string TEXT_DIALOG_CHANGE_NICKNAME_MESSAGE;

    /// <summary>
    /// The daily reward title, the claim and close captions and the countdown label are read under
    /// their own names and reshaped in Arabic with isHinduNumber true, so a countdown written into
    /// the localized value shows Arabic-Indic digits.
    /// </summary>
    public string TEXT_PREFAB_DAILY_REWARD_TITLE;
    public string[] PrefabDailyRewardDays;
    public string TEXT_PREFAB_DAILY_REWARD_CLAIM;
    public string TEXT_DAILY_REWARD_CLOSE;
    public string TEXT_DAILY_REWARD_TIME_COUNTDOWN;
    /// <summary>
    /// The three album strings are read under their own names and reshaped in Arabic.
    /// </summary>
    public string TEXT_PREFAB_ALBUM_SAVE;
    public string TEXT_PREFAB_ALBUM_SAY_SOMETHING;
    public string TEXT_PREFAB_ALBUM_TITLE;
    public string TEXT_PREFAB_BUS_INFO_TITLE_PICKING;
    public string TEXT_PREFAB_BUS_INFO_TITLE_FISHING;
    public string TEXT_PREFAB_BUS_INFO_TITLE_CHOPPING;
    public string TEXT_PREFAB_BUS_INFO_PANEL_TITLE;
    public string TEXT_PREFAB_BUS_INFO_PLAY;
    public string TEXT_PREFAB_CLOTH_SHOP_CLOSE;
    public string TEXT_PREFAB_SHOP_TITLE;
    /// <summary>
    /// Init fills this array, and DiamondShopPackNames below, by splitting one localized value on
    /// '|'. The element order therefore follows the order of the names inside the localization
    /// entry; for example, "A|B|C" gives index 0 = A, 1 = B and 2 = C. Code that indexes by pack
    /// position relies on that order matching the shop's pack order.
    /// </summary>
    public string[] CoinShopPackNames;
    public string[] DiamondShopPackNames;
    /// <summary>
    /// The prefab texts from here through TEXT_PREFAB_THANK_YOU_DESC are read under their own names
    /// in one block of ReloadText and reshaped in Arabic in the same sequence, each with
    /// isHinduNumber true.
    /// </summary>
    public string TEXT_PREFAB_EXTEND_POPULATION_TITLE;
    public string TEXT_PREFAB_EXTEND_POPULATION_DESC;
    public string TEXT_PREFAB_EXTEND_POPULATION_LATER;
    public string TEXT_PREFAB_FREE_STUFF_TITLE;
    public string TEXT_PREFAB_FREE_STUFF_FACEBOOK;
    public string TEXT_PREFAB_FREE_STUFF_TWITTER;
    public string TEXT_PREFAB_FREE_STUFF_RATE;
    public string TEXT_PREFAB_MORE_MISSION_TITLE;
    public string TEXT_PREFAB_MORE_MISSION_CONTENT_1;
    public string TEXT_PREFAB_MORE_MISSION_CONTENT_2;
    public string TEXT_PREFAB_MORE_FOOD_TITLE;
    public string TEXT_PREFAB_MORE_FOOD_WATCH_VIDEO;
    public string TEXT_PREFAB_NO_SPACE_TITLE;
    public string TEXT_PREFAB_NO_SPACE_DESC;
    public string TEXT_PREFAB_NO_SPACE_REMOVE_OLD;
    public string TEXT_PREFAB_NO_SPACE_REMOVE_CURRENT;
    public string TEXT_PREFAB_NO_SPACE_UPGRADE_INVENTORY;
    public string TEXT_PREFAB_OPTION_TITLE;
    public string TEXT_PREFAB_OUT_OF_BATTERY_TITLE;
    public string TEXT_PREFAB_OUT_OF_BATTERY_DESC1;
    public string TEXT_PREFAB_OUT_OF_BATTERY_DESC2;
    public string TEXT_PREFAB_CLOTH_PREVIEW_UNBLOCK_DESC;
    public string TEXT_PREFAB_CLOTH_PREVIEW_UNBLOCK_AT;
    public string TEXT_PREFAB_RATING_TITLE;
    public string TEXT_PREFAB_RATING_DESC;
    public string TEXT_PREFAB_RATING_RATE_5_STARS;
    public string TEXT_PREFAB_STORAGE_OFFER_TITLE;
    public string TEXT_PREFAB_STORAGE_OFFER_DESC;
    public string TEXT_PREFAB_STORAGE_OFFER_UNLIMIT_TITLE;
    public string TEXT_PREFAB_STORAGE_OFFER_UNLIMIT_DESC;
    public string TEXT_PREFAB_THANK_YOU_DESC;

    /// <summary>
    /// The invite and request texts from here through TEXT_TITLE_VISITORS are read under their own
    /// names. Of this group, FixAllArabicText reshapes only TEXT_TITLE_FRIENDS and
    /// TEXT_TITLE_VISITORS; the rest keep the value exactly as GetTextValue returned it.
    /// </summary>
    public string TEXT_TITLE_INVITE_FRIENDS;
    public string TEXT_TITLE_ASK_FRIENDS;
    public string TEXT_TITLE_FB_REQUESTS;
    public string TEXT_SEND_MESSAGE_INVITE;
    public string TEXT_SEND_MESSAGE_ASKFOR;
    public string TEXT_MESSAGE_SEND_FISH;
    public string TEXT_MESSAGE_ASK_FISH;
    public string TEXT_BUTTON_SEND;
    public string TEXT_NO_FB_REQUEST;
    public string TEXT_BUTTON_ASK_FRIENDS;
    public string TEXT_BUTTON_SEND_REQUEST;
    public string TEXT_FB_FRIENDS_TAB;
    public string TEXT_FC_FRIENDS_TAB;
    public string TEXT_SELECT_ALL;
    public string TEXT_SEARCH_BAR;
    public string TEXT_TITLE_FRIENDS;
    public string TEXT_TITLE_VISITORS;
    public string[] UNLOCKGARDENTITLES;
    public string TEXT_PREFAB_UNLOCK_GARDEN_DESC;
    /// <summary>
    /// KEEP_COLLECTING and REWARD_LEFT are read under their own names and reshaped in Arabic
    /// together with the neighbouring prompt strings.
    /// </summary>
    public string KEEP_COLLECTING;
    public string REWARD_LEFT;
    public string PLAY_ON;
    public string TEXT_TUTORIAL_SIMULATION_PRE_PUSH_NOTIF;
    public string NEW_UPDATE_TITTLE;
    public string NEW_UPDATE_BUTTON_UPDATE_NOW;
    public string TEXT_PREFAB_TUTORIAL_TAP_TO_CONTINUE;



    /// <summary>
    /// TEXT_SHOP_THANK_YOU is also the key read for BUY_SUCCESS_TITLE, so both fields hold the same
    /// value. In Arabic only this field is reshaped, not BUY_SUCCESS_TITLE.
    /// </summary>
    public string TEXT_SHOP_THANK_YOU;
    public string TEXT_SHOP_SEE_YA;


    /// <summary>
    /// The dressing-room captions and the unbox reward strings through the three power-up names are
    /// read under their own names and reshaped in Arabic in the same order.
    /// </summary>
    public string TEXT_DRESSING_ROOM_CANCEL;
    public string TEXT_DRESSING_ROOM_UNDRESS;
    public string TEXT_DRESSING_ROOM_OWNED;
    public string TEXT_UNBOXREWARD_LEFT;
    public string TEXT_UNBOXREWARD_TAP_TO_CONTINUE;
    public string TEXT_UNBOXREWARD_POWERUP_BREAK_NAME;
    public string TEXT_UNBOXREWARD_POWERUP_CLEAR_NAME;
    public string TEXT_UNBOXREWARD_POWERUP_DESTROY_NAME;

    /// <summary>
    /// Both garden strings are read in ReloadText, but only TEXT_BUS_STOP_GARDEN goes through the
    /// Arabic reshaping.
    /// </summary>
    public string TEXT_DEFAULT_GARDEN_NAME;
    public string TEXT_BUS_STOP_GARDEN;


    /// <summary>
    /// The local notification texts are read under their own names, including separate iOS
    /// descriptions, and reshaped in Arabic with isHinduNumber true. A notification scheduled
    /// before a language change keeps the text it was created with.
    /// </summary>
    public string TEXT_NOTIFICATION_CAT_HUNGRY_TITLE;
    public string TEXT_NOTIFICATION_CAT_HUNGRY_DESC;
    public string TEXT_NOTIFICATION_CAT_HUNGRY_DESC_FOR_IOS;
    public string TEXT_NOTIFICATION_BUS_APPEAR_TITLE;
    public string TEXT_NOTIFICATION_BUS_APPEAR_DESC;
    public string TEXT_NOTIFICATION_BUS_APPEAR_DESC_FOR_IOS;
    public string TEXT_NOTIFICATION_DAILYREWARD_TITLE;
    /// <summary>
    /// The three push-permission prompt strings are read under their own names and reshaped in
    /// Arabic.
    /// </summary>
    public string TEXT_ASK_FOR_PUSH_TITLE;
    public string TEXT_ASK_FOR_PUSH_DESC;
    public string TEXT_ASK_FOR_PUSH_NOTIFY_ME;

    public string[] MEOW_CLOTH_SPEECH;
    public string[] MEOW_TAP_CHAT_BOX;

    /// <summary>
    /// Init rebuilds this list on every call with exactly 18 entries. The list index equals the
    /// DogSkin value whose name formed the key, so MEOW_PERSONALITY[3] holds the lines read from
    /// "PERSONALITY_" plus ((DogSkin)3).ToString(). Each entry is that value split on '|'.
    /// </summary>
    public List<string[]> MEOW_PERSONALITY;

    /// <summary>
    /// The two data-recovery strings are read under their own names and reshaped in Arabic.
    /// </summary>
    public string DATA_RECOVERY_REVERT;
    public string DATA_RECOVERY_COMPENSATION;

    public string[] MATCH_THREE_TUTORIAL_TEXT;

    public string[] SIMULATION_TUTORIAL_FIRST_GIFT;
    public string[] SIMULATION_TUTORIAL_FIND_FRIEND;

    public string TEXT_TUTORIAL_MATCH_THREE_SWAP_PILLOW;
    public string TEXT_TUTORIAL_MATCH_THREE_USE_POWER_UP;
    public string TEXT_TUTORIAL_MATCH_THREE_USE_POWER_UP_END;
    public string TEXT_TUTORIAL_MATCH_THREE_SELECT_POWER_UP;
    public string TEXT_TUTORIAL_MATCH_THREE_SELECT_PILLOW;
    public string TEXT_TUTORIAL_SIMULATION_SELECT_BUS;
    public string TEXT_TUTORIAL_SIMULATION_SWIPE_LEFT_TO_GARDEN;
    public string TEXT_TUTORIAL_SIMULATION_TAP_INVENTORY;
    public string TEXT_TUTORIAL_SIMULATION_DRAG_CAT_ON_GARDEN;
    public string TEXT_TUTORIAL_SIMULATION_WEAR_CLOTH;
    public string TEXT_TUTORIAL_SIMULATION_TAKE_PICTURE;
    public string TEXT_TUTORIAL_SIMULATION_FINISH;
    public string TEXT_TUTORIAL_SHOW_HOW_TO_USE_CAMERA;
    /// <summary>
    /// The out-of-moves dialog title, its description and CAMERA_PROCESSING below are read under
    /// their own names and reshaped in Arabic.
    /// </summary>
    public string TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_TITLE;
    public string TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_DECS;
    public string CAMERA_PROCESSING;
    /// <summary>
    /// The four donate texts are read under their own names and reshaped in Arabic with
    /// isHinduNumber true.
    /// </summary>
    public string TEXT_DONATE_BOX_WOW;
    public string TEXT_DONATE_GIFT_MAR_FRIENDS;
    public string TEXT_DONATE_CAT_PROMISE;
    public string TEXT_DONATE_BYE;

    public string TEXT_REWARD_TITLE;
    public string TEXT_REWARD_SHARE_DESC;
    public string TEXT_REWARD_FAILED_TITLE;
    public string TEXT_REWARD_DESC;
    public string TEXT_REWARD_MISSION_DESC;
    public string TEXT_REWARD_FAILED_DESC;
    /// <summary>
    /// The goal title, the three goal descriptions and the HUD moves label are read under their own
    /// names and reshaped in Arabic. Any move count written into the localized value is therefore
    /// shown with Arabic-Indic digits.
    /// </summary>
    public string TEXT_GOAL_TITLE;
    public string TEXT_GOAL_GIFT_DESC;
    public string TEXT_GOAL_FISH_DESC;
    public string TEXT_GOAL_LOCK_DESC;
    public string TEXT_INGAME_HUD_MOVES;

    /// <summary>
    /// The three power-up descriptions and the best-choice label are read under their own names and
    /// reshaped in Arabic.
    /// </summary>
    public string POWER_UP_DESC_CAT_PAW;
    public string POWER_UP_DESC_CAT_GALLOP;
    public string POWER_UP_DESC_CAT_ANGEL;
    public string POWER_UP_SHOP_BEST_CHOICE;

    /// <summary>
    /// BUY_SUCCESS_TITLE is read from the TEXT_SHOP_THANK_YOU key, while the other three purchase
    /// strings are read from keys matching their names. None of these four is in the Arabic
    /// reshaping list.
    /// </summary>
    public string BUY_SUCCESS_TITLE;
    public string BUY_SUCCESS_DESC;
    public string BUY_CONFIRM_TITLE;
    public string BUY_CONFIRM_DESC;

    public string CAT_TYPE;
    public string CAT_RATE;
    public string CAT_LIVE;
    public string CAT_BELLY;

    public string CREDITS_OBVOFEN_TEAM;
    public string CREDITS_PRODUCER;
    public string CREDITS_GAME_DESIGNER;
    public string CREDITS_PROGRAMMERS;
    public string CREDITS_ARTISTS;
    public string CREDITS_TESTER;
    public string CREDITS_SPECIAL_THANKS;
    public string CREDITS_MEMBER;
    public string CREDITS_LICENSE;

    public string TEXT_IAP_HALLOWEEN_PACK_1;
    public string TEXT_IAP_HALLOWEEN_PACK_2;
    public string TEXT_IAP_HALLOWEEN_PACK_3;

    public List<string> TEXT_CATCH_SPEECH_XMAS;

    /// <summary>
    /// In Arabic the mission descriptions from here through MISSION_DESCRIPTION_FISHING, and the
    /// claim caption, go through FixArabicText with isHinduNumber false. They are the main
    /// exception to the Arabic-Indic digit conversion that most other fields receive.
    /// </summary>
    public string MISSION_DESCRIPTION_LEVELUP;
    public string MISSION_DESCRIPTION_SLEEPING_CATS;
    public string MISSION_DESCRIPTION_SHARE_PHOTO;
    public string MISSION_DESCRIPTION_GIANT_CATS;
    public string MISSION_DESCRIPTION_HUNGRY_CATS;
    public string MISSION_DESCRIPTION_TALKING_CATS;
    public string MISSION_DESCRIPTION_CHASING_CATS;
    public string MISSION_DESCRIPTION_EATING_CATS;
    public string MISSION_DESCRIPTION_FEED_CATS;
    public string MISSION_DESCRIPTION_TAP_CATS;
    public string MISSION_DESCRIPTION_DRESS;
    public string MISSION_DESCRIPTION_USE_TOY_MOUSE_1;
    public string MISSION_DESCRIPTION_USE_TOY_BONE_1;
    public string MISSION_DESCRIPTION_USE_TOY_CHILI_1;
    public string MISSION_DESCRIPTION_USE_TOY_GIAN_CAT_1;
    public string MISSION_DESCRIPTION_USE_TOY_MOUSE_2;
    public string MISSION_DESCRIPTION_USE_TOY_BONE_2;
    public string MISSION_DESCRIPTION_USE_TOY_CHILI_2;
    public string MISSION_DESCRIPTION_USE_TOY_GIAN_CAT_2;
    public string MISSION_DESCRIPTION_EARN_COIN;
    public string MISSION_DESCRIPTION_UNBOX_HAT_1;
    public string MISSION_DESCRIPTION_UNBOX_RAREBOX_1;
    public string MISSION_DESCRIPTION_UNBOX_NECK_1;
    public string MISSION_DESCRIPTION_UNBOX_WINGS_1;
    public string MISSION_DESCRIPTION_UNBOX_FACE_1;
    public string MISSION_DESCRIPTION_UNBOX_COMMONBOX_1;
    public string MISSION_DESCRIPTION_UNBOX_TIME_1;
    public string MISSION_DESCRIPTION_UNBOX_LENGENDBOX_1;
    public string MISSION_DESCRIPTION_UNBOX_HAT_2;
    public string MISSION_DESCRIPTION_UNBOX_RAREBOX_2;
    public string MISSION_DESCRIPTION_UNBOX_NECK_2;
    public string MISSION_DESCRIPTION_UNBOX_WINGS_2;
    public string MISSION_DESCRIPTION_UNBOX_FACE_2;
    public string MISSION_DESCRIPTION_UNBOX_COMMONBOX_2;
    public string MISSION_DESCRIPTION_UNBOX_TIME_2;
    public string MISSION_DESCRIPTION_UNBOX_LENGENDBOX_2;
    public string MISSION_DESCRIPTION_RED_GARDEN;
    public string MISSION_DESCRIPTION_BAMBOO_GARDEN;
    public string MISSION_DESCRIPTION_GALAXY_GARDEN;
    public string MISSION_DESCRIPTION_CANDY_GARDEN;
    public string MISSION_DESCRIPTION_FISHING;
    public string MISSION_BUTTON_CLAIM;

    /// <summary>
    /// MISSION_TITLE is read from its own key and, like the mission descriptions, reshaped with
    /// isHinduNumber false.
    /// </summary>
    public string MISSION_TITLE;

    /// <summary>
    /// DOGSHOP_TITLE is read from the key "TEXT_DOG_SHOP_TILE", which differs from the field name.
    /// The other three are read under their own names. All four are reshaped with isHinduNumber
    /// false, so a time in TEXT_REFRESH_IN keeps its digits unconverted.
    /// </summary>
    public string DOGSHOP_TITLE;
    public string TEXT_REFRESH_IN;
    public string TOYSHOP_TITLE;
    public string GIFTSHOP_TITLE;

    public string SPEECH_HALLOWEEN_1;
    public string SPEECH_HALLOWEEN_2;
    public string SPEECH_HALLOWEEN_3;
    public string SPEECH_HALLOWEEN_4;
    public string SPEECH_HALLOWEEN_5;
    public string SPEECH_HALLOWEEN_6;
    public string SPEECH_HALLOWEEN_7;
    public string SPEECH_HALLOWEEN_8;
    public string SPEECH_HALLOWEEN_9;

    /// <summary>
    /// The Christmas countdown and reward strings are reshaped in Arabic with isHinduNumber false,
    /// matching the mission texts, so day, hour, minute and second counts keep their digits.
    /// </summary>
    public string TEXT_XMAS_MISSION_DAYS_LEFT;
    public string TEXT_XMAS_MISSION_HOURS_LEFT;
    public string TEXT_XMAS_MISSION_MINUTES_LEFT;
    public string TEXT_XMAS_MISSION_DAY_LEFT;
    public string TEXT_XMAS_MISSION_HOUR_LEFT;
    public string TEXT_XMAS_MISSION_MINUTE_LEFT;
    public string TEXT_XMAS_MISSION_SECOND_LEFT;
    public string TEXT_XMAS_MISSION_REWARDS;
    public string TEXT_XMAS_MISSION_ULTIMATE;
    public string TEXT_XMAS_MISSION_EARN_STAR;
    public string TEXT_XMAS_MISSION_COLLECT_BOX;
    public string TEXT_XMAS_MISSION_COLLECT_ITEM;

    /// <summary>
    /// TEXT_MORE_MOVE_DES is reshaped with isHinduNumber true even though it sits among the
    /// false-flag calls in FixAllArabicText. The three box names are read from the "ShopFeatured."
    /// keys rather than from their field names.
    /// </summary>
    public string TEXT_MORE_MOVE_DES;
    public string TEXT_RESTORE_GAME;
    public string TEXT_NEW_GAME;
    public string TEXT_COMMON_BOX;
    public string TEXT_RARE_BOX;
    public string TEXT_LENGEDARY_BOX;
    public string TEXT_SORRY;
    public string TEXT_OFFER_NOT_AVAILABLE;
    public string TEXT_FROZEN_BAMBOO_SALE_OFF;
    public string TEXT_MISSION_FACEBOOK;
    public string TEXT_MISSION_TWEETER;
    public string TEXT_MISSION_SKIP_BUTTON;

    /// <summary>
    /// TEXT_DAILY_REWARD_DAY is read from "DAILY_REWARD_DAY", and the music box, love chocolate,
    /// spring cupcake and giant donut descriptions are read from keys without the TEXT_ prefix. All
    /// eight fields in this group are in the Arabic reshaping list.
    /// </summary>
    public string TEXT_DAILY_REWARD_DAY;
    public string TEXT_ROBO_MOUSE_DESC;
    public string TEXT_CHILLI_DESC;
    public string TEXT_BONE_DESC;
    public string TEXT_MUSICBOX_DESC;
    public string TEXT_BALL_DESC;
    public string TEXT_LOVE_CHOCOLATE_DESC;
    public string TEXT_SPRING_CUPCAKE_DESC;
    public string TEXT_GIANT_DONUT_DESC;

    /// <summary>
    /// The shop section titles, TEXT_TITLE_UNLOCKED and DRESS_BUTTON are read under their own names
    /// and reshaped near the end of FixAllArabicText with isHinduNumber true.
    /// </summary>
    public string TEXT_TITLE_SALEOFF;
    public string TEXT_TITLE_OFFER;
    public string TEXT_TITLE_FEATURED;
    public string TEXT_TITLE_TOYS;
    public string TEXT_TITLE_MORE_COINS;
    public string TEXT_TITLE_MORE_DIAMONDS;
    public string TEXT_TITLE_MORE_POWER_UPS;

    public string TEXT_TITLE_UNLOCKED;
    public string DRESS_BUTTON;

    public string TEXT_TITLE_WEEKLY_REWARD;

    /// <summary>
    /// The weekly reward descriptions and the land and space unlock texts through
    /// TEXT_DES_DAILYREWARDS are read under their own names and reshaped in Arabic with
    /// isHinduNumber true.
    /// </summary>
    public string TEXT_DES_WEEKLY_REWARD_I;
    public string TEXT_DES_WEEKLY_REWARD_II;
    public string TEXT_DES_WEEKLY_REWARD_III;
    public string TEXT_TITLE_DECORATION;
    public string TEXT_TITLE_LOCATIONS;
    public string TEXT_DES_UNLOCKLANDS;
    public string TEXT_DES_UNLOCKSPACE;
    public string TEXT_DES_CONDITIONS_UNLOCK;
    public string TEXT_DES_UNLOCK_NEXT_LAND;
    public string TEXT_DES_UPGRADE_PREVIOUS_LAND;
    public string TEXT_DES_DAILYREWARDS;

    /// <summary>
    /// The five chest names are read under their own names. ReloadText reads them in a different
    /// order from this declaration order, which has no effect because each assignment is
    /// independent.
    /// </summary>
    public string TEXT_NAME_WOODEN_CHEST;
    public string TEXT_NAME_SILVER_CHEST;
    public string TEXT_NAME_GOLDEN_CHEST;
    public string TEXT_NAME_PIRATE_CHEST;
    public string TEXT_NAME_ROYAL_CHEST;

    /// <summary>
    /// The star requirement texts, the lives and notification texts and the video failure strings
    /// from here through TEXT_DES_OUT_OF_LIVE are read under their own names and reshaped in
    /// Arabic.
    /// </summary>
    public string TEXT_DES_REQUIRE_STARS;
    public string TEXT_DES_LAST_STARS_UNLOCK;
    public string TEXT_DES_ONE_STAR_UNLOCK;

    public string TEXT_DES_FACEBOOK_GET_LIVES;
    public string TEXT_PUSH_NOTIFICATION;
    public string TEXT_DES_NOTIFICATION_REFILL_LIVES;

    public string TEXT_VIDEO_ADS_LOAD_FAILED;
    public string TEXT_SORRY_MESSAGE;


    public string TEXT_DES_UNLIMITED_HEART;
    public string TEXT_DES_NEXT_LIVE;
    public string TEXT_DES_TIME_LEFT;
    public string TEXT_DES_OUT_OF_LIVE;

    /// <summary>
    /// The merchandise titles and the store description strings through TEXT_STATUS_PURCHASE are
    /// read under their own names and reshaped in Arabic with isHinduNumber true.
    /// </summary>
    public string TEXT_TITLE_DECAL;
    public string TEXT_TITLE_TSHIRT;
    public string TEXT_TITLE_MUG;
    public string TEXT_TITLE_CASE;
    public string TEXT_MONERTIZR_ARTIST;
    public string TEXT_MONERTIZR_SHERIFF;
    public string TEXT_MONERTIZR_SIZEBYSIZE;
    public string TEXT_MONERTIZR_DES_SIZE;
    public string TEXT_MONERTIZR_DES_COLOR;
    public string TEXT_MONERTIZR_TITLE;
    public string TEXT_STATUS_PURCHASE;

    public string TEXT_DES_UNLOCKITEMS;
    public string TEXT_TITLE_ALBUM_SHOW;

    public string TEXT_DOG_COLLECTED;

    /// <summary>
    /// The 27 numbered tutorial messages are read one by one and reshaped one by one. A 28th
    /// message needs its own field, its own GetTextValue line and its own FixArabicText line,
    /// because no loop derives these from a number.
    /// </summary>
    public string TEXT_TUTORIAL_MESSAGE_1;
    public string TEXT_TUTORIAL_MESSAGE_2;
    public string TEXT_TUTORIAL_MESSAGE_3;
    public string TEXT_TUTORIAL_MESSAGE_4;
    public string TEXT_TUTORIAL_MESSAGE_5;
    public string TEXT_TUTORIAL_MESSAGE_6;
    public string TEXT_TUTORIAL_MESSAGE_7;
    public string TEXT_TUTORIAL_MESSAGE_8;
    public string TEXT_TUTORIAL_MESSAGE_9;
    public string TEXT_TUTORIAL_MESSAGE_10;
    public string TEXT_TUTORIAL_MESSAGE_11;
    public string TEXT_TUTORIAL_MESSAGE_12;
    public string TEXT_TUTORIAL_MESSAGE_13;
    public string TEXT_TUTORIAL_MESSAGE_14;
    public string TEXT_TUTORIAL_MESSAGE_15;
    public string TEXT_TUTORIAL_MESSAGE_16;
    public string TEXT_TUTORIAL_MESSAGE_17;
    public string TEXT_TUTORIAL_MESSAGE_18;
    public string TEXT_TUTORIAL_MESSAGE_19;
    public string TEXT_TUTORIAL_MESSAGE_20;
    public string TEXT_TUTORIAL_MESSAGE_21;
    public string TEXT_TUTORIAL_MESSAGE_22;
    public string TEXT_TUTORIAL_MESSAGE_23;
    public string TEXT_TUTORIAL_MESSAGE_24;
    public string TEXT_TUTORIAL_MESSAGE_25;
    public string TEXT_TUTORIAL_MESSAGE_26;
    public string TEXT_TUTORIAL_MESSAGE_27;

    public string TEXT_PUSHNOTIFICATION_IOS;


    /// <summary>
    /// The two dog names are read from their keys and reshaped in Arabic, so the displayed name
    /// follows the loaded language.
    /// </summary>
    public string TEXT_NAME_DOG_SAMMY;
    public string TEXT_NAME_DOG_MAX;


    /// <summary>
    /// The toy descriptions, the max-level text and the garden and space names through
    /// TEXT_FANCYDOGS are read under their own names and reshaped in Arabic in the same order.
    /// </summary>
    public string TEXT_DES_TOY_SPRINGBOARD;
    public string TEXT_DES_TOY_BALLMACHINE;
    public string TEXT_DES_TOY_TRAMPOLINE;
    public string TEXT_DES_TOY_FIREWORK;
    public string TEXT_DES_TOY_CANDY;
    public string TEXT_DES_TOY_BEACHBALL;
    public string TEXT_DES_TOY_MUSICBOX;
    public string TEXT_DES_TOY_MACHINEMOUSE;
    public string TEXT_DES_TOY_BIGPOTION;
    public string TEXT_DES_TOY_CHILI;
    public string TEXT_DES_MAX_LEVEL;
    public string TEXT_GARDENNAME_RIVERSIDE;
    public string TEXT_GARDENNAME_TEAHOUSE;
    public string TEXT_GARDENNAME_RIVECITY;
    public string TEXT_GARDENNAME_ROYAL;
    public string TEXT_GARDENNAME_OUTDOOR;
    public string TEXT_GARDENNAME_ART;
    public string TEXT_SPACENAME_BARKLEYBAY;
    public string TEXT_GOAL_COLLECT_PIECES;
    public string TEXT_COLLECT_DOG_CHARM;
    public string TEXT_PLAYING_FANCYDOGS;
    public string TEXT_RETRY;
    public string TEXT_LOADING;
    public string TEXT_COLLECT_SPOOLS;
    public string TEXT_MESSAGE_VISIT;
    public string TEXT_VISIT;
    public string TEXT_FANCYDOGS;
    public string TEXT_ANONYMOUS_USER;

    /// <summary>
    /// The four rating messages and the three reply captions below are read under their own names
    /// and reshaped with isHinduNumber true.
    /// </summary>
    public string TEXT_RATING_MESSAGE_1;
    public string TEXT_RATING_MESSAGE_2;
    public string TEXT_RATING_MESSAGE_3;
    public string TEXT_RATING_MESSAGE_4;

    public string TEXT_NO_THANK;
    public string TEXT_OK_SURE;
    public string TEXT_NOT_REALLY;

    /// <summary>
    /// The strings from the restore texts through TEXT_SPACENAME_WOOFERDELTA are read under their
    /// own names and reshaped in Arabic; WOOFERDELTA's reshaping call sits earlier in
    /// FixAllArabicText than the rest of this group.
    /// </summary>
    public string TEXT_RESTORE_PURCHASE;
    public string TEXT_RESTORE_SUCCESSFUL;
    public string TEXT_DISCONNECTED;
    public string TEXT_CONNECTED;
    public string TEXT_ALL_LIVE_REFILL;
    public string TEXT_MESSAGE_TREASURE_HUNTING;
    public string TEXT_PLAY;
    public string TEXT_DOG_HUNGRY_NOTIFICATION;
    public string TEXT_FEED_DOGS;
    public string TEXT_FEED_DOGS_ACTION;
    public string TEXT_MESSAGE_DAILY_REWARD;
    public string TEXT_MESSAGE_ALMOST_WON;
    public string TEXT_MESSAGE_FAILED_COLLECT_PIECES;
    public string TEXT_SPACENAME_WOOFERDELTA;

    public string TEXT_ALERT_VISITOR_NOT_READY;

    /// <summary>
    /// The score, friend suggestion and toy title strings through TEXT_FIREWORK_TITLE are read
    /// early in ReloadText and reshaped early in FixAllArabicText.
    /// </summary>
    public string TEXT_SCORE_TITLE;
    public string TEXT_SUGGESTED_FRIENDS;
    public string TEXT_ADD;
    public string TEXT_DONT_SHOW_IT;

    public string TEXT_BEACHBALL_TITLE;
    public string TEXT_BALOON_TITLE;
    public string TEXT_BALLMACHINE_TITLE;
    public string TEXT_SPRINGBOARD_TITLE;
    public string TEXT_TRAMPOLINE_TITLE;
    public string TEXT_FIREWORK_TITLE;

    /// <summary>
    /// The mission texts from here through TEXT_USE_FIREWORKS_MISSIONS are reshaped with
    /// isHinduNumber true. This differs from the MISSION_DESCRIPTION_* fields, which use false, so
    /// a mission count in these texts shows Arabic-Indic digits.
    /// </summary>
    public string TEXT_COLLECT_STARS_MISSIONS;
    public string TEXT_SHARE_PHOTO_MISSIONS;
    public string TEXT_UPGRADE_DECORATIONS_MISSIONS;
    public string TEXT_USE_TOYS_MISSIONS;
    public string TEXT_USE_ROBOT_SQUIRREL_MISSIONS;
    public string TEXT_CREATE_STRIPED_PIECES_MISSIONS;
    public string TEXT_WIN_CHEST_MISSIONS;
    public string TEXT_DRESS_MISSIONS;
    public string TEXT_ASK_LIVES_MISSIONS;
    public string TEXT_PLAY_ONE_HOUR_MISSIONS;
    public string TEXT_LIKE_FANCY_DOGS_FANPAGE_MISSIONS;
    public string TEXT_TWEET_FANCYDOGS_MISSIONS;
    public string TEX_USE_CHILI_MISSIONS;
    public string TEXT_USE_GIAINT_BISCUIT_MISSIONS;
    public string TEXT_USE_MUSIC_BOX_MISSIONS;
    public string TEXT_USE_BEACH_BALL_MISSIONS;
    public string TEXT_USE_BALLOON_MISSIONS;
    public string TEXT_USE_BALLMACHINE_MISSIONS;
    public string TEXT_USE_SPRING_BOARD_MISSIONS;
    public string TEXT_USE_TRAMPOLINE_MISSIONS;
    public string TEXT_USE_FIREWORKS_MISSIONS;

    /// <summary>
    /// The friend actions, the settings toggle labels and the sign-in caption through
    /// TEXT_GOOGLE_PLAY_SIGN_IN are read under their own names and reshaped in Arabic.
    /// </summary>
    public string TEXT_ADD_FRIENDS;
    public string TEXT_UN_FRIENDS;
    public string TEXT_QUICK_MESSAGE;
    public string TEXT_TAP_TO_LEAVE_MESSAGES;
    public string TEXT_MUSIC_TOGGLE;
    public string TEXT_NOTIFICATION_TOGGLE;
    public string TEXT_SFX_TOGGLE;
    public string TEXT_CREDIT;
    public string TEXT_FEEDBACK;
    public string TEXT_GOOGLE_PLAY_SIGN_IN;

    /// <summary>
    /// The card hint, the three rarity names, the merchandise titles and the play and continue
    /// captions are read under their own names and reshaped in Arabic.
    /// </summary>
    public string TEXT_TAP_A_CARD_FOR_DETAIL;
    public string TEXT_RARE_DOG;
    public string TEXT_COMMON_DOG;
    public string TEXT_LEGEND_DOG;
    public string TEXT_MERCH_DECAL_TITLE;
    public string TEXT_MERCH_T_SHIRT_TITLE;
    public string TEXT_MERCH_MUG_TITLE;
    public string TEXT_MERCH_CASE_TITLE;
    public string TEXT_LEARN_MORE;
    public string TEXT_PLAY_BUTTON;
    public string TEXT_CONTINUE_WITH_MOVE;

    /// <summary>
    /// TEXT_COMPLETED_UNLOCK_GARDEN is the last plain field that ReloadText reads before it calls
    /// Init. The ten action captions that follow are the first fields read.
    /// </summary>
    public string TEXT_COMPLETED_UNLOCK_GARDEN;
    public string TEXT_BUTTON_ACTION_ASK;
    public string TEXT_BUTTON_ACTION_BUY;
    public string TEXT_BUTTON_ACTION_UPGRADE;
    public string TEXT_BUTTON_ACTION_SHARE;
    public string TEXT_BUTTON_ACTION_DRESS;
    public string TEXT_BUTTON_ACTION_TWEET;
    public string TEXT_BUTTON_ACTION_PLAY;
    public string TEXT_BUTTON_ACTION_LIKE;
    public string TEXT_MINUTE_MISSION;
    public string TEXT_CLOSE_II;
    /// <summary>
    /// Init sets this by formatting TEXT_CREDIT_INFO with the version and build numbers. It is not
    /// read from the localization data and is not reshaped for Arabic, so it reads the same in
    /// every language.
    /// </summary>
    public string creditInfo;

    /// <summary>
    /// The book title and the three book labels are read under their own names and reshaped in
    /// Arabic.
    /// </summary>
    public string TEXT_DOG_BOOK_TITLE;
    public string CATBOOK_COLLECTED;
    public string CATBOOK_POWER;
    public string CATBOOK_PERSONALITY;
    /// <summary>
    /// A composite format string that only Init uses, with two placeholders: {0} takes the version
    /// number and {1} takes the build number. Because it is a verbatim literal, its line breaks
    /// become part of the text, including the empty first line after the opening quote. Any literal
    /// brace added here must be doubled as {{ or }}, or string.Format throws FormatException.
    /// </summary>
    private string TEXT_CREDIT_INFO =
            @"
FANCY DOGS
Version: {0} ({1})
(C) 2017 Obvofen Lab Company Limited

Thank you for playing ^_^

PRODUCER
Alex Carter

GAME DESIGNERS
Ben Foster
Chris Dalton

ADDITIONAL DESIGN
Dana Ellis
Evan Grant

ARTISTS
Fiona Hale
George Irwin

PROGRAMMERS
Helen Jarvis
Ian Keller
Julia Lowe

TESTERS
Kara Mills
Dana Ellis

THANKS TO
Liam Norris

MUSIC
Rainbows Kevin MacLeod (incompetech.com)
On My Way Kevin MacLeod (incompetech.com)
Winner winner! Kevin MacLeod (incompetech.com)
Licensed under Creative Commons: By Attribution 3.0 License

SOUND (FREESOUND.ORG)
sfxuser01, sfxuser02, sfxuser03, sfxuser04, sfxuser05, sfxuser06, sfxuser07, sfxuser08, sfxuser09, sfxuser10, sfxuser11, sfxuser12, sfxuser13, sfxuser14, sfxuser15, sfxuser16, sfxuser17,sfxuser18, sfxuser19, sfxuser20, sfxuser21,sfxuser22, sfxuser23, sfxuser24,  sfxuser25, sfxuser26, sfxuser27, sfxuser28, sfxuser29,sfxuser30, sfxuser31, sfxuser32, sfxuser33, sfxuser34, sfxuser35, sfxuser36, sfxuser09, sfxuser37, sfxuser38, sfxuser39, sfxuser40, sfxuser41, sfxuser42, sfxuser43, sfxuser44, sfxuser45, sfxuser02, sfxuser46; sfxuser17, sfxuser47; sfxsite.example, sfxuser48, sfxuser49, sfxuser50, sfxuser51, sfxuser52, sfxuser53, sfxuser54, sfxuser55";

    /// <summary>
    /// Awake prepares the language before any text is read, so the fields are filled when this
    /// component wakes rather than when other code first asks for them.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();
        languageManager = LanguageManager.Instance;
        // PlayerPrefs key "LANG_CODE" holds the saved language code. When it is absent, the code
        // of the culture already loaded is passed instead, so ChangeLanguage is asked to load the
        // current language again and startup still succeeds with no saved choice.
        languageManager.ChangeLanguage(PlayerPrefs.GetString("LANG_CODE", languageManager.CurrentlyLoadedCulture.languageCode));
        // This must follow ChangeLanguage; otherwise every field would receive the values of
        // whichever culture was loaded before.
        ReloadText();
    }

    /// <summary>
    /// Builds the collections that need parsing rather than a plain copy, plus the credits text.
    /// ReloadText calls it after assigning the simple fields. Each call creates a new dictionary
    /// and a new list, so repeated reloads do not pile up entries, and Add on the dictionary cannot
    /// meet a duplicate key because the dictionary is empty at that point.
    /// </summary>
    public void Init()
    {
        MEOW_EFFECT_SPEECH = new Dictionary<string, string[]>();
        // Split('|') keeps empty entries. "a|b" gives two lines, "a||b" gives three with an empty
        // middle line, and a value with no '|' gives a one-element array.
        MEOW_EFFECT_SPEECH.Add("Dog", languageManager.GetTextValue("TEXT_EFFECTSPEECH_DOG").Split('|'));
        MEOW_EFFECT_SPEECH.Add("Chilli", languageManager.GetTextValue("TEXT_EFFECTSPEECH_CHILLI").Split('|'));
        MEOW_EFFECT_SPEECH.Add("Exotic", languageManager.GetTextValue("TEXT_EFFECTSPEECH_EXOTIC").Split('|'));
        MEOW_EFFECT_SPEECH.Add("Big", languageManager.GetTextValue("TEXT_EFFECTSPEECH_BIG").Split('|'));
        MEOW_EFFECT_SPEECH.Add("Spring", languageManager.GetTextValue("TEXT_EFFECTSPEECH_SPRING").Split('|'));
        // Both pack-name arrays are replaced with new arrays on every reload, so a caller holding
        // the previous array keeps the old names.
        CoinShopPackNames = languageManager.GetTextValue("TEXT_COIN_SHOP_PACKNAME").Split('|');
        DiamondShopPackNames = languageManager.GetTextValue("TEXT_DIAMOND_SHOP_PACKNAME").Split('|');

        // The version number fills {0} and the build number fills {1} in TEXT_CREDIT_INFO. Version
        // is read at this point, so creditInfo reflects its values at the time of the last reload.
        creditInfo = string.Format(TEXT_CREDIT_INFO, (Version.strVersionNumber), Version.strBuildNumber); ;

        MEOW_PERSONALITY = new List<string[]>();

        // The upper bound of 18 is fixed in this loop, not taken from the DogSkin enum. For each i
        // from 0 to 17, the key is "PERSONALITY_" plus the enum name; for an int with no named
        // member, Enum.ToString returns the number, so i = 5 would give the key "PERSONALITY_5".
        for (int i = 0; i < 18; i++)
        {
            MEOW_PERSONALITY.Add(languageManager.GetTextValue("PERSONALITY_" + ((DogSkin)i).ToString()).Split('|'));
        }
    }

    /// <summary>
    /// Copies each string of the current culture into its field with one GetTextValue per key. Most
    /// keys equal the field name, but a few fields read a different key, such as DOGSHOP_TITLE,
    /// BUY_SUCCESS_TITLE, the box names and the reward-day and item descriptions. After the copies,
    /// it calls Init and then applies the Arabic pass or the French word-list entry. Calling it
    /// again after ChangeLanguage refreshes every field assigned here.
    /// </summary>
    public void ReloadText()
    {
        // The ten action captions and the minute and close labels are reshaped first in
        // FixAllArabicText as well, so both methods start with the same group.
        TEXT_BUTTON_ACTION_ASK = languageManager.GetTextValue("TEXT_BUTTON_ACTION_ASK");
        TEXT_BUTTON_ACTION_BUY = languageManager.GetTextValue("TEXT_BUTTON_ACTION_BUY");
        TEXT_BUTTON_ACTION_UPGRADE = languageManager.GetTextValue("TEXT_BUTTON_ACTION_UPGRADE");
        TEXT_BUTTON_ACTION_SHARE = languageManager.GetTextValue("TEXT_BUTTON_ACTION_SHARE");
        TEXT_BUTTON_ACTION_DRESS = languageManager.GetTextValue("TEXT_BUTTON_ACTION_DRESS");
        TEXT_BUTTON_ACTION_TWEET = languageManager.GetTextValue("TEXT_BUTTON_ACTION_TWEET");
        TEXT_BUTTON_ACTION_PLAY = languageManager.GetTextValue("TEXT_BUTTON_ACTION_PLAY");
        TEXT_BUTTON_ACTION_LIKE = languageManager.GetTextValue("TEXT_BUTTON_ACTION_LIKE");
        TEXT_MINUTE_MISSION = languageManager.GetTextValue("TEXT_MINUTE_MISSION");
        TEXT_CLOSE_II = languageManager.GetTextValue("TEXT_CLOSE_II");


        TEXT_SHARE_SOCIAL_TITLE = languageManager.GetTextValue("TEXT_SHARE_SOCIAL_TITLE");
        TEXT_SHARE_SOCIAL_MESSAGE = languageManager.GetTextValue("TEXT_SHARE_SOCIAL_MESSAGE");
        TEXT_TWITTER_SHARE_MESSAGE = languageManager.GetTextValue("TEXT_TWITTER_SHARE_MESSAGE");
        TEXT_FACEBOOK_SHARE_MESSAGE = languageManager.GetTextValue("TEXT_FACEBOOK_SHARE_MESSAGE");
        TEXT_ALERT_APP_INSTALL_TITLE = languageManager.GetTextValue("TEXT_ALERT_APP_INSTALL_TITLE");
        TEXT_ALERT_FACEBOOK_APP_INSTALL = languageManager.GetTextValue("TEXT_ALERT_FACEBOOK_APP_INSTALL");
        TEXT_ALERT_TWITTER_APP_INSTALL = languageManager.GetTextValue("TEXT_ALERT_TWITTER_APP_INSTALL");

        TEXT_FACEBOOK_LOGIN_REQUIRE = languageManager.GetTextValue("TEXT_FACEBOOK_LOGIN_REQUIRE");
        TEXT_FACEBOOK_OFFER_LOGIN_MESSAGE = languageManager.GetTextValue("TEXT_FACEBOOK_OFFER_LOGIN_MESSAGE");
        TEXT_FACEBOOK_OFFER_LOGIN_TO_USE_MAILBOX = languageManager.GetTextValue("TEXT_FACEBOOK_OFFER_LOGIN_TO_USE_MAILBOX");
        TEXT_FACEBOOK_OFFER_LOGIN_TO_USE_POST_COMMENT = languageManager.GetTextValue("TEXT_FACEBOOK_OFFER_LOGIN_TO_USE_POST_COMMENT");
        TEXT_FACEBOOK_OFFER_LOGIN_TO_USE_LIKE_POST = languageManager.GetTextValue("TEXT_FACEBOOK_OFFER_LOGIN_TO_USE_LIKE_POST");

        TEXT_LOGIN_ERROR_TITLE = languageManager.GetTextValue("TEXT_LOGIN_ERROR_TITLE");
        TEXT_LOGIN_ERROR_MESSAGE = languageManager.GetTextValue("TEXT_LOGIN_ERROR_MESSAGE");

        TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE = languageManager.GetTextValue("TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE");
        TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC = languageManager.GetTextValue("TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC");
        TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE = languageManager.GetTextValue("TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE");
        TEXT_DIALOG_NOT_ENOUGH_COIN_DESC = languageManager.GetTextValue("TEXT_DIALOG_NOT_ENOUGH_COIN_DESC");
        TEXT_DIALOG_EXIT_TITLE = languageManager.GetTextValue("TEXT_DIALOG_EXIT_TITLE");
        TEXT_DIALOG_EXIT_DESC = languageManager.GetTextValue("TEXT_DIALOG_EXIT_DESC");
        TEXT_DIALOG_QUIT_TITLE = languageManager.GetTextValue("TEXT_DIALOG_QUIT_TITLE");
        TEXT_DIALOG_QUIT_DESC = languageManager.GetTextValue("TEXT_DIALOG_QUIT_DESC");
        TEXT_DIALOG_STORAGE_FULL_TITLE = languageManager.GetTextValue("TEXT_DIALOG_STORAGE_FULL_TITLE");
        TEXT_DIALOG_STORAGE_FULL_DESC = languageManager.GetTextValue("TEXT_DIALOG_STORAGE_FULL_DESC");
        TEXT_DIALOG_THANK_FOR_RATING_TITLE = languageManager.GetTextValue("TEXT_DIALOG_THANK_FOR_RATING_TITLE");
        TEXT_DIALOG_THANK_FOR_RATING_DES = languageManager.GetTextValue("TEXT_DIALOG_THANK_FOR_RATING_DES");

        TEXT_DIALOG_YES = languageManager.GetTextValue("TEXT_DIALOG_YES");
        TEXT_DIALOG_NO = languageManager.GetTextValue("TEXT_DIALOG_NO");
        TEXT_DIALOG_NOT_NOW = languageManager.GetTextValue("TEXT_DIALOG_NOT_NOW");
        TEXT_DIALOG_OK = languageManager.GetTextValue("TEXT_DIALOG_OK");
        TEXT_DIALOG_OKIE = languageManager.GetTextValue("TEXT_DIALOG_OKIE");
        TEXT_DIALOG_NO_DELETE_IT = languageManager.GetTextValue("TEXT_DIALOG_NO_DELETE_IT");
        TEXT_DIALOG_FREE = languageManager.GetTextValue("TEXT_DIALOG_FREE");
        TEXT_DIALOG_BUY = languageManager.GetTextValue("TEXT_DIALOG_BUY");
        TEXT_ADD_FRIENDS = languageManager.GetTextValue("TEXT_ADD_FRIENDS");
        TEXT_UN_FRIENDS = languageManager.GetTextValue("TEXT_UN_FRIENDS");
        TEXT_QUICK_MESSAGE = languageManager.GetTextValue("TEXT_QUICK_MESSAGE");
        TEXT_TAP_TO_LEAVE_MESSAGES = languageManager.GetTextValue("TEXT_TAP_TO_LEAVE_MESSAGES");
        TEXT_MUSIC_TOGGLE = languageManager.GetTextValue("TEXT_MUSIC_TOGGLE");
        TEXT_NOTIFICATION_TOGGLE = languageManager.GetTextValue("TEXT_NOTIFICATION_TOGGLE");
        TEXT_SFX_TOGGLE = languageManager.GetTextValue("TEXT_SFX_TOGGLE");
        TEXT_CREDIT = languageManager.GetTextValue("TEXT_CREDIT");
        TEXT_FEEDBACK = languageManager.GetTextValue("TEXT_FEEDBACK");
        TEXT_GOOGLE_PLAY_SIGN_IN = languageManager.GetTextValue("TEXT_GOOGLE_PLAY_SIGN_IN");
        TEXT_TAP_A_CARD_FOR_DETAIL = languageManager.GetTextValue("TEXT_TAP_A_CARD_FOR_DETAIL");
        TEXT_RARE_DOG = languageManager.GetTextValue("TEXT_RARE_DOG");
        TEXT_COMMON_DOG = languageManager.GetTextValue("TEXT_COMMON_DOG");
        TEXT_LEGEND_DOG = languageManager.GetTextValue("TEXT_LEGEND_DOG");
        TEXT_MERCH_DECAL_TITLE = languageManager.GetTextValue("TEXT_MERCH_DECAL_TITLE");
        TEXT_MERCH_T_SHIRT_TITLE = languageManager.GetTextValue("TEXT_MERCH_T_SHIRT_TITLE");
        TEXT_MERCH_MUG_TITLE = languageManager.GetTextValue("TEXT_MERCH_MUG_TITLE");
        TEXT_MERCH_CASE_TITLE = languageManager.GetTextValue("TEXT_MERCH_CASE_TITLE");
        TEXT_LEARN_MORE = languageManager.GetTextValue("TEXT_LEARN_MORE");
        TEXT_PLAY_BUTTON = languageManager.GetTextValue("TEXT_PLAY_BUTTON");
        TEXT_CONTINUE_WITH_MOVE = languageManager.GetTextValue("TEXT_CONTINUE_WITH_MOVE");
        TEXT_SCORE_TITLE = languageManager.GetTextValue("TEXT_SCORE_TITLE");
        TEXT_SUGGESTED_FRIENDS = languageManager.GetTextValue("TEXT_SUGGESTED_FRIENDS");
        TEXT_ADD = languageManager.GetTextValue("TEXT_ADD");
        TEXT_DONT_SHOW_IT = languageManager.GetTextValue("TEXT_DONT_SHOW_IT");
        TEXT_BEACHBALL_TITLE = languageManager.GetTextValue("TEXT_BEACHBALL_TITLE");
        TEXT_BALOON_TITLE = languageManager.GetTextValue("TEXT_BALOON_TITLE");
        TEXT_BALLMACHINE_TITLE = languageManager.GetTextValue("TEXT_BALLMACHINE_TITLE");
        TEXT_SPRINGBOARD_TITLE = languageManager.GetTextValue("TEXT_SPRINGBOARD_TITLE");
        TEXT_TRAMPOLINE_TITLE = languageManager.GetTextValue("TEXT_TRAMPOLINE_TITLE");
        TEXT_FIREWORK_TITLE = languageManager.GetTextValue("TEXT_FIREWORK_TITLE");

        // TEXT_REWARD_TITLE is the only reward title read in this part of ReloadText; the
        // failed-reward title and description are read further down, next to the donate texts.
        TEXT_REWARD_TITLE = languageManager.GetTextValue("TEXT_REWARD_TITLE");


        // Each of these mission keys equals its field name, except TEX_USE_CHILI_MISSIONS, whose
        // key and field share the same TEX_ spelling.
        TEXT_COLLECT_STARS_MISSIONS = languageManager.GetTextValue("TEXT_COLLECT_STARS_MISSIONS");
        TEXT_SHARE_PHOTO_MISSIONS = languageManager.GetTextValue("TEXT_SHARE_PHOTO_MISSIONS");
        TEXT_UPGRADE_DECORATIONS_MISSIONS = languageManager.GetTextValue("TEXT_UPGRADE_DECORATIONS_MISSIONS");
        TEXT_USE_TOYS_MISSIONS = languageManager.GetTextValue("TEXT_USE_TOYS_MISSIONS");
        TEXT_USE_ROBOT_SQUIRREL_MISSIONS = languageManager.GetTextValue("TEXT_USE_ROBOT_SQUIRREL_MISSIONS");
        TEXT_CREATE_STRIPED_PIECES_MISSIONS = languageManager.GetTextValue("TEXT_CREATE_STRIPED_PIECES_MISSIONS");
        TEXT_WIN_CHEST_MISSIONS = languageManager.GetTextValue("TEXT_WIN_CHEST_MISSIONS");
        TEXT_DRESS_MISSIONS = languageManager.GetTextValue("TEXT_DRESS_MISSIONS");
        TEXT_ASK_LIVES_MISSIONS = languageManager.GetTextValue("TEXT_ASK_LIVES_MISSIONS");
        TEXT_PLAY_ONE_HOUR_MISSIONS = languageManager.GetTextValue("TEXT_PLAY_ONE_HOUR_MISSIONS");
        TEXT_LIKE_FANCY_DOGS_FANPAGE_MISSIONS = languageManager.GetTextValue("TEXT_LIKE_FANCY_DOGS_FANPAGE_MISSIONS");
        TEXT_TWEET_FANCYDOGS_MISSIONS = languageManager.GetTextValue("TEXT_TWEET_FANCYDOGS_MISSIONS");
        TEX_USE_CHILI_MISSIONS = languageManager.GetTextValue("TEX_USE_CHILI_MISSIONS");
        TEXT_USE_GIAINT_BISCUIT_MISSIONS = languageManager.GetTextValue("TEXT_USE_GIAINT_BISCUIT_MISSIONS");
        TEXT_USE_MUSIC_BOX_MISSIONS = languageManager.GetTextValue("TEXT_USE_MUSIC_BOX_MISSIONS");
        TEXT_USE_BEACH_BALL_MISSIONS = languageManager.GetTextValue("TEXT_USE_BEACH_BALL_MISSIONS");
        TEXT_USE_BALLOON_MISSIONS = languageManager.GetTextValue("TEXT_USE_BALLOON_MISSIONS");
        TEXT_USE_BALLMACHINE_MISSIONS = languageManager.GetTextValue("TEXT_USE_BALLMACHINE_MISSIONS");
        TEXT_USE_SPRING_BOARD_MISSIONS = languageManager.GetTextValue("TEXT_USE_SPRING_BOARD_MISSIONS");
        TEXT_USE_TRAMPOLINE_MISSIONS = languageManager.GetTextValue("TEXT_USE_TRAMPOLINE_MISSIONS");
        TEXT_USE_FIREWORKS_MISSIONS = languageManager.GetTextValue("TEXT_USE_FIREWORKS_MISSIONS");


        TEXT_DIALOG_OPTION_LANGUAGE = languageManager.GetTextValue("TEXT_DIALOG_OPTION_LANGUAGE");
        TEXT_DIALOG_CHOOSE_LANGUAGE_DESC = languageManager.GetTextValue("TEXT_DIALOG_CHOOSE_LANGUAGE_DESC");
        TEXT_DIALOG_BUY_NOW = languageManager.GetTextValue("TEXT_DIALOG_BUY_NOW");

        TEXT_DEFAULT_NICKNAME = languageManager.GetTextValue("TEXT_DEFAULT_NICKNAME");
        TEXT_DIALOG_CHANGE_NICKNAME_TITLE = languageManager.GetTextValue("TEXT_DIALOG_CHANGE_NICKNAME_TITLE");
        TEXT_DIALOG_CHANGE_NICKNAME_MESSAGE = languageManager.GetTextValue("TEXT_DIALOG_CHANGE_NICKNAME_MESSAGE");

        TEXT_PREFAB_DAILY_REWARD_TITLE = languageManager.GetTextValue("TEXT_PREFAB_DAILY_REWARD_TITLE");
        TEXT_PREFAB_DAILY_REWARD_CLAIM = languageManager.GetTextValue("TEXT_PREFAB_DAILY_REWARD_CLAIM");
        TEXT_DAILY_REWARD_CLOSE = languageManager.GetTextValue("TEXT_DAILY_REWARD_CLOSE");
        TEXT_DAILY_REWARD_TIME_COUNTDOWN = languageManager.GetTextValue("TEXT_DAILY_REWARD_TIME_COUNTDOWN");
        TEXT_PREFAB_ALBUM_SAVE = languageManager.GetTextValue("TEXT_PREFAB_ALBUM_SAVE");
        TEXT_PREFAB_ALBUM_SAY_SOMETHING = languageManager.GetTextValue("TEXT_PREFAB_ALBUM_SAY_SOMETHING");
        TEXT_PREFAB_ALBUM_TITLE = languageManager.GetTextValue("TEXT_PREFAB_ALBUM_TITLE");
        TEXT_PREFAB_SHOP_TITLE = languageManager.GetTextValue("TEXT_PREFAB_SHOP_TITLE");
        TEXT_PREFAB_EXTEND_POPULATION_TITLE = languageManager.GetTextValue("TEXT_PREFAB_EXTEND_POPULATION_TITLE");
        TEXT_PREFAB_EXTEND_POPULATION_DESC = languageManager.GetTextValue("TEXT_PREFAB_EXTEND_POPULATION_DESC");
        TEXT_PREFAB_EXTEND_POPULATION_LATER = languageManager.GetTextValue("TEXT_PREFAB_EXTEND_POPULATION_LATER");
        TEXT_PREFAB_FREE_STUFF_TITLE = languageManager.GetTextValue("TEXT_PREFAB_FREE_STUFF_TITLE");
        TEXT_PREFAB_FREE_STUFF_FACEBOOK = languageManager.GetTextValue("TEXT_PREFAB_FREE_STUFF_FACEBOOK");
        TEXT_PREFAB_FREE_STUFF_TWITTER = languageManager.GetTextValue("TEXT_PREFAB_FREE_STUFF_TWITTER");
        TEXT_PREFAB_FREE_STUFF_RATE = languageManager.GetTextValue("TEXT_PREFAB_FREE_STUFF_RATE");
        TEXT_PREFAB_MORE_MISSION_TITLE = languageManager.GetTextValue("TEXT_PREFAB_MORE_MISSION_TITLE");
        TEXT_PREFAB_MORE_MISSION_CONTENT_1 = languageManager.GetTextValue("TEXT_PREFAB_MORE_MISSION_CONTENT_1");
        TEXT_PREFAB_MORE_MISSION_CONTENT_2 = languageManager.GetTextValue("TEXT_PREFAB_MORE_MISSION_CONTENT_2");
        TEXT_PREFAB_MORE_FOOD_TITLE = languageManager.GetTextValue("TEXT_PREFAB_MORE_FOOD_TITLE");
        TEXT_PREFAB_MORE_FOOD_WATCH_VIDEO = languageManager.GetTextValue("TEXT_PREFAB_MORE_FOOD_WATCH_VIDEO");
        TEXT_PREFAB_NO_SPACE_TITLE = languageManager.GetTextValue("TEXT_PREFAB_NO_SPACE_TITLE");
        TEXT_PREFAB_NO_SPACE_DESC = languageManager.GetTextValue("TEXT_PREFAB_NO_SPACE_DESC");
        TEXT_PREFAB_NO_SPACE_REMOVE_OLD = languageManager.GetTextValue("TEXT_PREFAB_NO_SPACE_REMOVE_OLD");
        TEXT_PREFAB_NO_SPACE_REMOVE_CURRENT = languageManager.GetTextValue("TEXT_PREFAB_NO_SPACE_REMOVE_CURRENT");
        TEXT_PREFAB_NO_SPACE_UPGRADE_INVENTORY = languageManager.GetTextValue("TEXT_PREFAB_NO_SPACE_UPGRADE_INVENTORY");
        TEXT_PREFAB_OPTION_TITLE = languageManager.GetTextValue("TEXT_PREFAB_OPTION_TITLE");
        TEXT_PREFAB_OUT_OF_BATTERY_TITLE = languageManager.GetTextValue("TEXT_PREFAB_OUT_OF_BATTERY_TITLE");
        TEXT_PREFAB_OUT_OF_BATTERY_DESC1 = languageManager.GetTextValue("TEXT_PREFAB_OUT_OF_BATTERY_DESC1");
        TEXT_PREFAB_OUT_OF_BATTERY_DESC2 = languageManager.GetTextValue("TEXT_PREFAB_OUT_OF_BATTERY_DESC2");
        TEXT_PREFAB_CLOTH_PREVIEW_UNBLOCK_DESC = languageManager.GetTextValue("TEXT_PREFAB_CLOTH_PREVIEW_UNBLOCK_DESC");
        TEXT_PREFAB_CLOTH_PREVIEW_UNBLOCK_AT = languageManager.GetTextValue("TEXT_PREFAB_CLOTH_PREVIEW_UNBLOCK_AT");
        TEXT_PREFAB_RATING_TITLE = languageManager.GetTextValue("TEXT_PREFAB_RATING_TITLE");
        TEXT_PREFAB_RATING_DESC = languageManager.GetTextValue("TEXT_PREFAB_RATING_DESC");
        TEXT_PREFAB_RATING_RATE_5_STARS = languageManager.GetTextValue("TEXT_PREFAB_RATING_RATE_5_STARS");
        TEXT_PREFAB_STORAGE_OFFER_TITLE = languageManager.GetTextValue("TEXT_PREFAB_STORAGE_OFFER_TITLE");
        TEXT_PREFAB_STORAGE_OFFER_DESC = languageManager.GetTextValue("TEXT_PREFAB_STORAGE_OFFER_DESC");
        TEXT_PREFAB_STORAGE_OFFER_UNLIMIT_TITLE = languageManager.GetTextValue("TEXT_PREFAB_STORAGE_OFFER_UNLIMIT_TITLE");
        TEXT_PREFAB_STORAGE_OFFER_UNLIMIT_DESC = languageManager.GetTextValue("TEXT_PREFAB_STORAGE_OFFER_UNLIMIT_DESC");
        TEXT_PREFAB_THANK_YOU_DESC = languageManager.GetTextValue("TEXT_PREFAB_THANK_YOU_DESC");
        TEXT_PREFAB_UNLOCK_GARDEN_DESC = languageManager.GetTextValue("TEXT_PREFAB_UNLOCK_GARDEN_DESC");


        KEEP_COLLECTING = languageManager.GetTextValue("KEEP_COLLECTING");
        REWARD_LEFT = languageManager.GetTextValue("REWARD_LEFT");
        TEXT_ALERT_VISITOR_NOT_READY = languageManager.GetTextValue("TEXT_ALERT_VISITOR_NOT_READY");
        NEW_UPDATE_BUTTON_UPDATE_NOW = languageManager.GetTextValue("NEW_UPDATE_BUTTON_UPDATE_NOW");
        TEXT_PREFAB_TUTORIAL_TAP_TO_CONTINUE = languageManager.GetTextValue("TEXT_PREFAB_TUTORIAL_TAP_TO_CONTINUE");

        TEXT_SHOP_THANK_YOU = languageManager.GetTextValue("TEXT_SHOP_THANK_YOU");
        TEXT_SHOP_SEE_YA = languageManager.GetTextValue("TEXT_SHOP_SEE_YA");


        TEXT_DRESSING_ROOM_CANCEL = languageManager.GetTextValue("TEXT_DRESSING_ROOM_CANCEL");
        TEXT_DRESSING_ROOM_OWNED = languageManager.GetTextValue("TEXT_DRESSING_ROOM_OWNED");
        TEXT_DRESSING_ROOM_UNDRESS = languageManager.GetTextValue("TEXT_DRESSING_ROOM_UNDRESS");
        TEXT_UNBOXREWARD_LEFT = languageManager.GetTextValue("TEXT_UNBOXREWARD_LEFT");
        TEXT_UNBOXREWARD_TAP_TO_CONTINUE = languageManager.GetTextValue("TEXT_UNBOXREWARD_TAP_TO_CONTINUE");
        TEXT_UNBOXREWARD_POWERUP_BREAK_NAME = languageManager.GetTextValue("TEXT_UNBOXREWARD_POWERUP_BREAK_NAME");
        TEXT_UNBOXREWARD_POWERUP_CLEAR_NAME = languageManager.GetTextValue("TEXT_UNBOXREWARD_POWERUP_CLEAR_NAME");
        TEXT_UNBOXREWARD_POWERUP_DESTROY_NAME = languageManager.GetTextValue("TEXT_UNBOXREWARD_POWERUP_DESTROY_NAME");

        TEXT_DEFAULT_GARDEN_NAME = languageManager.GetTextValue("TEXT_DEFAULT_GARDEN_NAME");
        TEXT_BUS_STOP_GARDEN = languageManager.GetTextValue("TEXT_BUS_STOP_GARDEN");


        TEXT_NOTIFICATION_CAT_HUNGRY_TITLE = languageManager.GetTextValue("TEXT_NOTIFICATION_CAT_HUNGRY_TITLE");
        TEXT_NOTIFICATION_CAT_HUNGRY_DESC = languageManager.GetTextValue("TEXT_NOTIFICATION_CAT_HUNGRY_DESC");
        TEXT_NOTIFICATION_CAT_HUNGRY_DESC_FOR_IOS = languageManager.GetTextValue("TEXT_NOTIFICATION_CAT_HUNGRY_DESC_FOR_IOS");
        TEXT_NOTIFICATION_BUS_APPEAR_TITLE = languageManager.GetTextValue("TEXT_NOTIFICATION_BUS_APPEAR_TITLE");
        TEXT_NOTIFICATION_BUS_APPEAR_DESC = languageManager.GetTextValue("TEXT_NOTIFICATION_BUS_APPEAR_DESC");
        TEXT_NOTIFICATION_BUS_APPEAR_DESC_FOR_IOS = languageManager.GetTextValue("TEXT_NOTIFICATION_BUS_APPEAR_DESC_FOR_IOS");
        TEXT_NOTIFICATION_DAILYREWARD_TITLE = languageManager.GetTextValue("TEXT_NOTIFICATION_DAILYREWARD_TITLE");

        TEXT_ASK_FOR_PUSH_DESC = languageManager.GetTextValue("TEXT_ASK_FOR_PUSH_DESC");
        TEXT_ASK_FOR_PUSH_NOTIFY_ME = languageManager.GetTextValue("TEXT_ASK_FOR_PUSH_NOTIFY_ME");
        TEXT_ASK_FOR_PUSH_TITLE = languageManager.GetTextValue("TEXT_ASK_FOR_PUSH_TITLE");

        TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_TITLE = languageManager.GetTextValue("TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_TITLE");
        TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_DECS = languageManager.GetTextValue("TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_DECS");
        CAMERA_PROCESSING = languageManager.GetTextValue("CAMERA_PROCESSING");

        TEXT_DONATE_BOX_WOW = languageManager.GetTextValue("TEXT_DONATE_BOX_WOW");
        TEXT_DONATE_GIFT_MAR_FRIENDS = languageManager.GetTextValue("TEXT_DONATE_GIFT_MAR_FRIENDS");
        TEXT_DONATE_CAT_PROMISE = languageManager.GetTextValue("TEXT_DONATE_CAT_PROMISE");
        TEXT_DONATE_BYE = languageManager.GetTextValue("TEXT_DONATE_BYE");
        TEXT_REWARD_FAILED_TITLE = languageManager.GetTextValue("TEXT_REWARD_FAILED_TITLE");
        TEXT_REWARD_FAILED_DESC = languageManager.GetTextValue("TEXT_REWARD_FAILED_DESC");
        TEXT_GOAL_TITLE = languageManager.GetTextValue("TEXT_GOAL_TITLE");
        TEXT_GOAL_FISH_DESC = languageManager.GetTextValue("TEXT_GOAL_FISH_DESC");
        TEXT_GOAL_GIFT_DESC = languageManager.GetTextValue("TEXT_GOAL_GIFT_DESC");
        TEXT_GOAL_LOCK_DESC = languageManager.GetTextValue("TEXT_GOAL_LOCK_DESC");
        TEXT_INGAME_HUD_MOVES = languageManager.GetTextValue("TEXT_INGAME_HUD_MOVES");
        TEXT_SORRY = languageManager.GetTextValue("TEXT_SORRY");
        TEXT_OFFER_NOT_AVAILABLE = languageManager.GetTextValue("TEXT_OFFER_NOT_AVAILABLE");




        POWER_UP_DESC_CAT_PAW = languageManager.GetTextValue("POWER_UP_DESC_CAT_PAW");
        POWER_UP_DESC_CAT_GALLOP = languageManager.GetTextValue("POWER_UP_DESC_CAT_GALLOP");
        POWER_UP_DESC_CAT_ANGEL = languageManager.GetTextValue("POWER_UP_DESC_CAT_ANGEL");
        POWER_UP_SHOP_BEST_CHOICE = languageManager.GetTextValue("POWER_UP_SHOP_BEST_CHOICE");

        // Reads the same key as TEXT_SHOP_THANK_YOU above, so a change to that localized value
        // changes both fields.
        BUY_SUCCESS_TITLE = languageManager.GetTextValue("TEXT_SHOP_THANK_YOU");
        BUY_SUCCESS_DESC = languageManager.GetTextValue("BUY_SUCCESS_DESC");
        BUY_CONFIRM_TITLE = languageManager.GetTextValue("BUY_CONFIRM_TITLE");
        BUY_CONFIRM_DESC = languageManager.GetTextValue("BUY_CONFIRM_DESC");

        DATA_RECOVERY_REVERT = languageManager.GetTextValue("DATA_RECOVERY_REVERT");
        DATA_RECOVERY_COMPENSATION = languageManager.GetTextValue("DATA_RECOVERY_COMPENSATION");

        TEXT_DOG_BOOK_TITLE = languageManager.GetTextValue("TEXT_DOG_BOOK_TITLE");
        CATBOOK_COLLECTED = languageManager.GetTextValue("CATBOOK_COLLECTED");
        CATBOOK_PERSONALITY = languageManager.GetTextValue("CATBOOK_PERSONALITY");
        CATBOOK_POWER = languageManager.GetTextValue("CATBOOK_POWER");

        TEXT_TITLE_INVITE_FRIENDS = languageManager.GetTextValue("TEXT_TITLE_INVITE_FRIENDS");
        TEXT_TITLE_ASK_FRIENDS = languageManager.GetTextValue("TEXT_TITLE_ASK_FRIENDS");
        TEXT_TITLE_FB_REQUESTS = languageManager.GetTextValue("TEXT_TITLE_FB_REQUESTS");
        TEXT_SEND_MESSAGE_INVITE = languageManager.GetTextValue("TEXT_SEND_MESSAGE_INVITE");
        TEXT_SEND_MESSAGE_ASKFOR = languageManager.GetTextValue("TEXT_SEND_MESSAGE_ASKFOR");
        TEXT_MESSAGE_SEND_FISH = languageManager.GetTextValue("TEXT_MESSAGE_SEND_FISH");
        TEXT_MESSAGE_ASK_FISH = languageManager.GetTextValue("TEXT_MESSAGE_ASK_FISH");
        TEXT_BUTTON_SEND = languageManager.GetTextValue("TEXT_BUTTON_SEND");
        TEXT_NO_FB_REQUEST = languageManager.GetTextValue("TEXT_NO_FB_REQUEST");
        TEXT_BUTTON_ASK_FRIENDS = languageManager.GetTextValue("TEXT_BUTTON_ASK_FRIENDS");
        TEXT_BUTTON_SEND_REQUEST = languageManager.GetTextValue("TEXT_BUTTON_SEND_REQUEST");
        TEXT_FB_FRIENDS_TAB = languageManager.GetTextValue("TEXT_FB_FRIENDS_TAB");
        TEXT_FC_FRIENDS_TAB = languageManager.GetTextValue("TEXT_FC_FRIENDS_TAB");
        TEXT_SELECT_ALL = languageManager.GetTextValue("TEXT_SELECT_ALL");
        TEXT_SEARCH_BAR = languageManager.GetTextValue("TEXT_SEARCH_BAR");
        TEXT_TITLE_FRIENDS = languageManager.GetTextValue("TEXT_TITLE_FRIENDS");
        TEXT_TITLE_VISITORS = languageManager.GetTextValue("TEXT_TITLE_VISITORS");

        // MISSION_TITLE is read here, but it is reshaped with the mission descriptions, where
        // isHinduNumber is false.
        MISSION_TITLE = languageManager.GetTextValue("MISSION_TITLE");

        // The key is spelled "TEXT_DOG_SHOP_TILE", so renaming it in the localization data must
        // keep that spelling or this assignment must change with it.
        DOGSHOP_TITLE = languageManager.GetTextValue("TEXT_DOG_SHOP_TILE");
        TEXT_REFRESH_IN = languageManager.GetTextValue("TEXT_REFRESH_IN");
        TOYSHOP_TITLE = languageManager.GetTextValue("TOYSHOP_TITLE");
        GIFTSHOP_TITLE = languageManager.GetTextValue("GIFTSHOP_TITLE");
        TEXT_NEW_GAME = languageManager.GetTextValue("TEXT_NEW_GAME");
        TEXT_RESTORE_GAME = languageManager.GetTextValue("TEXT_RESTORE_GAME");
        TEXT_FROZEN_BAMBOO_SALE_OFF = languageManager.GetTextValue("TEXT_FROZEN_BAMBOO_SALE_OFF");

        // These keys use the dotted "ShopFeatured." form rather than the upper-case TEXT_ names
        // used elsewhere in this method.
        TEXT_COMMON_BOX = languageManager.GetTextValue("ShopFeatured.common_box");
        TEXT_RARE_BOX = languageManager.GetTextValue("ShopFeatured.rare_box");
        TEXT_LENGEDARY_BOX = languageManager.GetTextValue("ShopFeatured.legendary_box");
        // These five keys drop the TEXT_ prefix that their fields carry.
        TEXT_DAILY_REWARD_DAY = languageManager.GetTextValue("DAILY_REWARD_DAY");
        TEXT_MUSICBOX_DESC = languageManager.GetTextValue("MUSICBOX_DESC");
        TEXT_LOVE_CHOCOLATE_DESC = languageManager.GetTextValue("LOVE_CHOCOLATE_DESC");
        TEXT_SPRING_CUPCAKE_DESC = languageManager.GetTextValue("SPRING_CUPCAKE_DESC");
        TEXT_GIANT_DONUT_DESC = languageManager.GetTextValue("GIANT_DONUT_DESC");

        TEXT_TITLE_SALEOFF = languageManager.GetTextValue("TEXT_TITLE_SALEOFF");
        TEXT_TITLE_OFFER = languageManager.GetTextValue("TEXT_TITLE_OFFER");
        TEXT_TITLE_FEATURED = languageManager.GetTextValue("TEXT_TITLE_FEATURED");
        TEXT_TITLE_TOYS = languageManager.GetTextValue("TEXT_TITLE_TOYS");
        TEXT_TITLE_MORE_COINS = languageManager.GetTextValue("TEXT_TITLE_MORE_COINS");
        TEXT_TITLE_MORE_DIAMONDS = languageManager.GetTextValue("TEXT_TITLE_MORE_DIAMONDS");
        TEXT_TITLE_MORE_POWER_UPS = languageManager.GetTextValue("TEXT_TITLE_MORE_POWER_UPS");
        TEXT_TITLE_UNLOCKED = languageManager.GetTextValue("TEXT_TITLE_UNLOCKED");
        DRESS_BUTTON = languageManager.GetTextValue("DRESS_BUTTON");
        TEXT_TITLE_WEEKLY_REWARD = languageManager.GetTextValue("TEXT_TITLE_WEEKLY_REWARD");

        TEXT_DES_WEEKLY_REWARD_I = languageManager.GetTextValue("TEXT_DES_WEEKLY_REWARD_I");
        TEXT_DES_WEEKLY_REWARD_II = languageManager.GetTextValue("TEXT_DES_WEEKLY_REWARD_II");
        TEXT_DES_WEEKLY_REWARD_III = languageManager.GetTextValue("TEXT_DES_WEEKLY_REWARD_III");
        TEXT_TITLE_DECORATION = languageManager.GetTextValue("TEXT_TITLE_DECORATION");
        TEXT_TITLE_LOCATIONS = languageManager.GetTextValue("TEXT_TITLE_LOCATIONS");
        TEXT_DES_UNLOCKLANDS = languageManager.GetTextValue("TEXT_DES_UNLOCKLANDS");
        TEXT_DES_UNLOCKSPACE = languageManager.GetTextValue("TEXT_DES_UNLOCKSPACE");
        TEXT_DES_CONDITIONS_UNLOCK = languageManager.GetTextValue("TEXT_DES_CONDITIONS_UNLOCK");
        TEXT_DES_UNLOCK_NEXT_LAND = languageManager.GetTextValue("TEXT_DES_UNLOCK_NEXT_LAND");
        TEXT_DES_UPGRADE_PREVIOUS_LAND = languageManager.GetTextValue("TEXT_DES_UPGRADE_PREVIOUS_LAND");
        TEXT_DES_DAILYREWARDS = languageManager.GetTextValue("TEXT_DES_DAILYREWARDS");
        TEXT_NAME_WOODEN_CHEST = languageManager.GetTextValue("TEXT_NAME_WOODEN_CHEST");
        TEXT_NAME_GOLDEN_CHEST = languageManager.GetTextValue("TEXT_NAME_GOLDEN_CHEST");
        TEXT_NAME_PIRATE_CHEST = languageManager.GetTextValue("TEXT_NAME_PIRATE_CHEST");
        TEXT_NAME_SILVER_CHEST = languageManager.GetTextValue("TEXT_NAME_SILVER_CHEST");
        TEXT_NAME_ROYAL_CHEST = languageManager.GetTextValue("TEXT_NAME_ROYAL_CHEST");
        TEXT_DES_REQUIRE_STARS = languageManager.GetTextValue("TEXT_DES_REQUIRE_STARS");
        TEXT_DES_LAST_STARS_UNLOCK = languageManager.GetTextValue("TEXT_DES_LAST_STARS_UNLOCK");
        TEXT_DES_ONE_STAR_UNLOCK = languageManager.GetTextValue("TEXT_DES_ONE_STAR_UNLOCK");
        TEXT_DES_FACEBOOK_GET_LIVES = languageManager.GetTextValue("TEXT_DES_FACEBOOK_GET_LIVES");
        TEXT_PUSH_NOTIFICATION = languageManager.GetTextValue("TEXT_PUSH_NOTIFICATION");
        TEXT_DES_NOTIFICATION_REFILL_LIVES = languageManager.GetTextValue("TEXT_DES_NOTIFICATION_REFILL_LIVES");
        TEXT_VIDEO_ADS_LOAD_FAILED = languageManager.GetTextValue("TEXT_VIDEO_ADS_LOAD_FAILED");
        TEXT_SORRY_MESSAGE = languageManager.GetTextValue("TEXT_SORRY_MESSAGE");
        TEXT_DES_UNLIMITED_HEART = languageManager.GetTextValue("TEXT_DES_UNLIMITED_HEART");
        TEXT_DES_NEXT_LIVE = languageManager.GetTextValue("TEXT_DES_NEXT_LIVE");
        TEXT_DES_TIME_LEFT = languageManager.GetTextValue("TEXT_DES_TIME_LEFT");
        TEXT_DES_OUT_OF_LIVE = languageManager.GetTextValue("TEXT_DES_OUT_OF_LIVE");
        TEXT_TITLE_DECAL = languageManager.GetTextValue("TEXT_TITLE_DECAL");
        TEXT_TITLE_TSHIRT = languageManager.GetTextValue("TEXT_TITLE_TSHIRT");
        TEXT_TITLE_MUG = languageManager.GetTextValue("TEXT_TITLE_MUG");
        TEXT_TITLE_CASE = languageManager.GetTextValue("TEXT_TITLE_CASE");
        TEXT_MONERTIZR_ARTIST = languageManager.GetTextValue("TEXT_MONERTIZR_ARTIST");
        TEXT_MONERTIZR_DES_COLOR = languageManager.GetTextValue("TEXT_MONERTIZR_DES_COLOR");
        TEXT_MONERTIZR_DES_SIZE = languageManager.GetTextValue("TEXT_MONERTIZR_DES_SIZE");
        TEXT_MONERTIZR_SHERIFF = languageManager.GetTextValue("TEXT_MONERTIZR_SHERIFF");
        TEXT_MONERTIZR_SIZEBYSIZE = languageManager.GetTextValue("TEXT_MONERTIZR_SIZEBYSIZE");
        TEXT_MONERTIZR_TITLE = languageManager.GetTextValue("TEXT_MONERTIZR_TITLE");
        TEXT_STATUS_PURCHASE = languageManager.GetTextValue("TEXT_STATUS_PURCHASE");
        TEXT_DES_UNLOCKITEMS = languageManager.GetTextValue("TEXT_DES_UNLOCKITEMS");
        TEXT_TITLE_ALBUM_SHOW = languageManager.GetTextValue("TEXT_TITLE_ALBUM_SHOW");
        TEXT_DOG_COLLECTED = languageManager.GetTextValue("TEXT_DOG_COLLECTED");
        TEXT_TUTORIAL_MESSAGE_1 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_1");
        TEXT_TUTORIAL_MESSAGE_2 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_2");
        TEXT_TUTORIAL_MESSAGE_3 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_3");
        TEXT_TUTORIAL_MESSAGE_4 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_4");
        TEXT_TUTORIAL_MESSAGE_5 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_5");
        TEXT_TUTORIAL_MESSAGE_6 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_6");
        TEXT_TUTORIAL_MESSAGE_7 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_7");
        TEXT_TUTORIAL_MESSAGE_8 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_8");
        TEXT_TUTORIAL_MESSAGE_9 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_9");
        TEXT_TUTORIAL_MESSAGE_10 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_10");
        TEXT_TUTORIAL_MESSAGE_11 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_11");
        TEXT_TUTORIAL_MESSAGE_12 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_12");
        TEXT_TUTORIAL_MESSAGE_13 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_13");
        TEXT_TUTORIAL_MESSAGE_14 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_14");
        TEXT_TUTORIAL_MESSAGE_15 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_15");
        TEXT_TUTORIAL_MESSAGE_16 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_16");
        TEXT_TUTORIAL_MESSAGE_17 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_17");
        TEXT_TUTORIAL_MESSAGE_18 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_18");
        TEXT_TUTORIAL_MESSAGE_19 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_19");
        TEXT_TUTORIAL_MESSAGE_20 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_20");
        TEXT_TUTORIAL_MESSAGE_21 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_21");
        TEXT_TUTORIAL_MESSAGE_22 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_22");
        TEXT_TUTORIAL_MESSAGE_23 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_23");
        TEXT_TUTORIAL_MESSAGE_24 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_24");
        TEXT_TUTORIAL_MESSAGE_25 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_25");
        TEXT_TUTORIAL_MESSAGE_26 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_26");
        TEXT_TUTORIAL_MESSAGE_27 = languageManager.GetTextValue("TEXT_TUTORIAL_MESSAGE_27");

        TEXT_PUSHNOTIFICATION_IOS = languageManager.GetTextValue("TEXT_PUSHNOTIFICATION_IOS");

        TEXT_NAME_DOG_SAMMY = languageManager.GetTextValue("TEXT_NAME_DOG_SAMMY");
        TEXT_NAME_DOG_MAX = languageManager.GetTextValue("TEXT_NAME_DOG_MAX");

        TEXT_DES_TOY_SPRINGBOARD = languageManager.GetTextValue("TEXT_DES_TOY_SPRINGBOARD");
        TEXT_DES_TOY_BALLMACHINE = languageManager.GetTextValue("TEXT_DES_TOY_BALLMACHINE");
        TEXT_DES_TOY_TRAMPOLINE = languageManager.GetTextValue("TEXT_DES_TOY_TRAMPOLINE");
        TEXT_DES_TOY_FIREWORK = languageManager.GetTextValue("TEXT_DES_TOY_FIREWORK");
        TEXT_DES_TOY_CANDY = languageManager.GetTextValue("TEXT_DES_TOY_CANDY");
        TEXT_DES_TOY_BEACHBALL = languageManager.GetTextValue("TEXT_DES_TOY_BEACHBALL");
        TEXT_DES_TOY_MUSICBOX = languageManager.GetTextValue("TEXT_DES_TOY_MUSICBOX");
        TEXT_DES_TOY_MACHINEMOUSE = languageManager.GetTextValue("TEXT_DES_TOY_MACHINEMOUSE");
        TEXT_DES_TOY_BIGPOTION = languageManager.GetTextValue("TEXT_DES_TOY_BIGPOTION");
        TEXT_DES_TOY_CHILI = languageManager.GetTextValue("TEXT_DES_TOY_CHILI");
        TEXT_DES_MAX_LEVEL = languageManager.GetTextValue("TEXT_DES_MAX_LEVEL");
        TEXT_GARDENNAME_RIVERSIDE = languageManager.GetTextValue("TEXT_GARDENNAME_RIVERSIDE");
        TEXT_GARDENNAME_TEAHOUSE = languageManager.GetTextValue("TEXT_GARDENNAME_TEAHOUSE");
        TEXT_GARDENNAME_RIVECITY = languageManager.GetTextValue("TEXT_GARDENNAME_RIVECITY");
        TEXT_GARDENNAME_ROYAL = languageManager.GetTextValue("TEXT_GARDENNAME_ROYAL");
        TEXT_GARDENNAME_OUTDOOR = languageManager.GetTextValue("TEXT_GARDENNAME_OUTDOOR");
        TEXT_GARDENNAME_ART = languageManager.GetTextValue("TEXT_GARDENNAME_ART");
        TEXT_SPACENAME_BARKLEYBAY = languageManager.GetTextValue("TEXT_SPACENAME_BARKLEYBAY");
        TEXT_GOAL_COLLECT_PIECES = languageManager.GetTextValue("TEXT_GOAL_COLLECT_PIECES");
        TEXT_COLLECT_DOG_CHARM = languageManager.GetTextValue("TEXT_COLLECT_DOG_CHARM");
        TEXT_PLAYING_FANCYDOGS = languageManager.GetTextValue("TEXT_PLAYING_FANCYDOGS");
        TEXT_RETRY = languageManager.GetTextValue("TEXT_RETRY");
        TEXT_LOADING = languageManager.GetTextValue("TEXT_LOADING");
        TEXT_COLLECT_SPOOLS = languageManager.GetTextValue("TEXT_COLLECT_SPOOLS");
        TEXT_MESSAGE_VISIT = languageManager.GetTextValue("TEXT_MESSAGE_VISIT");
        TEXT_VISIT = languageManager.GetTextValue("TEXT_VISIT");
        TEXT_FANCYDOGS = languageManager.GetTextValue("TEXT_FANCYDOGS");

        TEXT_RATING_MESSAGE_1 = languageManager.GetTextValue("TEXT_RATING_MESSAGE_1");
        TEXT_RATING_MESSAGE_2 = languageManager.GetTextValue("TEXT_RATING_MESSAGE_2");
        TEXT_RATING_MESSAGE_3 = languageManager.GetTextValue("TEXT_RATING_MESSAGE_3");
        TEXT_RATING_MESSAGE_4 = languageManager.GetTextValue("TEXT_RATING_MESSAGE_4");

        TEXT_NO_THANK = languageManager.GetTextValue("TEXT_NO_THANK");
        TEXT_OK_SURE = languageManager.GetTextValue("TEXT_OK_SURE");
        TEXT_NOT_REALLY = languageManager.GetTextValue("TEXT_NOT_REALLY");

        TEXT_RESTORE_PURCHASE = languageManager.GetTextValue("TEXT_RESTORE_PURCHASE");
        TEXT_RESTORE_SUCCESSFUL = languageManager.GetTextValue("TEXT_RESTORE_SUCCESSFUL");
        TEXT_DISCONNECTED = languageManager.GetTextValue("TEXT_DISCONNECTED");
        TEXT_CONNECTED = languageManager.GetTextValue("TEXT_CONNECTED");
        TEXT_ALL_LIVE_REFILL = languageManager.GetTextValue("TEXT_ALL_LIVE_REFILL");
        TEXT_MESSAGE_TREASURE_HUNTING = languageManager.GetTextValue("TEXT_MESSAGE_TREASURE_HUNTING");
        TEXT_PLAY = languageManager.GetTextValue("TEXT_PLAY");
        TEXT_DOG_HUNGRY_NOTIFICATION = languageManager.GetTextValue("TEXT_DOG_HUNGRY_NOTIFICATION");
        TEXT_FEED_DOGS = languageManager.GetTextValue("TEXT_FEED_DOGS");
        TEXT_FEED_DOGS_ACTION = languageManager.GetTextValue("TEXT_FEED_DOGS_ACTION");
        TEXT_MESSAGE_DAILY_REWARD = languageManager.GetTextValue("TEXT_MESSAGE_DAILY_REWARD");
        TEXT_MESSAGE_ALMOST_WON = languageManager.GetTextValue("TEXT_MESSAGE_ALMOST_WON");
        TEXT_MESSAGE_FAILED_COLLECT_PIECES = languageManager.GetTextValue("TEXT_MESSAGE_FAILED_COLLECT_PIECES");
        TEXT_SPACENAME_WOOFERDELTA = languageManager.GetTextValue("TEXT_SPACENAME_WOOFERDELTA");

        TEXT_COMPLETED_UNLOCK_GARDEN = languageManager.GetTextValue("TEXT_COMPLETED_UNLOCK_GARDEN");


        // Init runs after the plain fields and before the Arabic check, so MEOW_PERSONALITY and
        // MEOW_EFFECT_SPEECH already hold this culture's arrays when FixAllArabicText walks them.
        // Placed after the check, it would leave the Arabic pass working on null collections on
        // the first load, or on the previous culture's arrays later.
        Init();

        // Arabic shaping happens once, after all loading. Because the fields assigned above were
        // just set to raw values, each reload reshapes fresh text rather than text that was
        // already shaped.
        if (languageManager.CurrentlyLoadedCulture.languageCode == "ar")
        {
            FixAllArabicText();
        }
        // Each time French is loaded, "con" is passed to Add on GameModel.Instance.badWords. This
        // reaches GameModel from within GameText's Awake, so that object is touched during startup
        // whenever the saved language is French.
        if (languageManager.CurrentlyLoadedCulture.languageCode == "fr")
        {
            GameModel.Instance.badWords.Add("con");
        }
    }

    /// <summary>
    /// Rewrites the loaded strings in place through ArabicFixer. Single fields go through
    /// FixArabicText by ref, which skips null or empty values. Arrays go through
    /// FixArabicArrayText, which writes back into the same array objects. The bool chosen for each
    /// call sets isHinduNumber: true for most texts, and false for the mission descriptions, the
    /// claim caption, the Christmas countdown and the four shop titles. Running this twice without
    /// a reload would pass already shaped text through Fix again.
    /// </summary>
    public void FixAllArabicText()
    {
        // Use custom Arabic parser.
        FixArabicText(ref TEXT_CLOSE_II, true);
        FixArabicText(ref TEXT_BUTTON_ACTION_ASK, true);
        FixArabicText(ref TEXT_BUTTON_ACTION_BUY, true);
        FixArabicText(ref TEXT_BUTTON_ACTION_UPGRADE, true);
        FixArabicText(ref TEXT_BUTTON_ACTION_SHARE, true);
        FixArabicText(ref TEXT_BUTTON_ACTION_DRESS, true);
        FixArabicText(ref TEXT_BUTTON_ACTION_TWEET, true);
        FixArabicText(ref TEXT_BUTTON_ACTION_LIKE, true);
        FixArabicText(ref TEXT_BUTTON_ACTION_PLAY, true);
        FixArabicText(ref TEXT_MINUTE_MISSION, true);
        FixArabicText(ref TEXT_QUICK_MESSAGE, true);
        FixArabicText(ref TEXT_TAP_TO_LEAVE_MESSAGES, true);
        FixArabicText(ref TEXT_MUSIC_TOGGLE, true);
        FixArabicText(ref TEXT_NOTIFICATION_TOGGLE, true);
        FixArabicText(ref TEXT_SFX_TOGGLE, true);
        FixArabicText(ref TEXT_CREDIT, true);
        FixArabicText(ref TEXT_FEEDBACK, true);
        FixArabicText(ref TEXT_GOOGLE_PLAY_SIGN_IN, true);
        FixArabicText(ref TEXT_TAP_A_CARD_FOR_DETAIL, true);
        FixArabicText(ref TEXT_RARE_DOG, true);
        FixArabicText(ref TEXT_COMMON_DOG, true);
        FixArabicText(ref TEXT_LEGEND_DOG, true);
        FixArabicText(ref TEXT_MERCH_DECAL_TITLE, true);
        FixArabicText(ref TEXT_MERCH_T_SHIRT_TITLE, true);
        FixArabicText(ref TEXT_MERCH_MUG_TITLE, true);
        FixArabicText(ref TEXT_MERCH_CASE_TITLE, true);
        FixArabicText(ref TEXT_LEARN_MORE, true);
        FixArabicText(ref TEXT_PLAY_BUTTON, true);
        FixArabicText(ref TEXT_CONTINUE_WITH_MOVE, true);
        FixArabicText(ref TEXT_COMPLETED_UNLOCK_GARDEN, true);
        FixArabicText(ref TEXT_ADD_FRIENDS, true);
        FixArabicText(ref TEXT_UN_FRIENDS, true);
        FixArabicText(ref TEXT_SCORE_TITLE, true);
        FixArabicText(ref TEXT_SUGGESTED_FRIENDS, true);
        FixArabicText(ref TEXT_ADD, true);
        FixArabicText(ref TEXT_DONT_SHOW_IT, true);
        FixArabicText(ref TEXT_BEACHBALL_TITLE, true);
        FixArabicText(ref TEXT_BALOON_TITLE, true);
        FixArabicText(ref TEXT_BALLMACHINE_TITLE, true);
        FixArabicText(ref TEXT_SPRINGBOARD_TITLE, true);
        FixArabicText(ref TEXT_TRAMPOLINE_TITLE, true);
        FixArabicText(ref TEXT_FIREWORK_TITLE, true);
        FixArabicText(ref TEXT_COLLECT_STARS_MISSIONS, true);
        FixArabicText(ref TEXT_SHARE_PHOTO_MISSIONS, true);
        FixArabicText(ref TEXT_UPGRADE_DECORATIONS_MISSIONS, true);
        FixArabicText(ref TEXT_USE_TOYS_MISSIONS, true);
        FixArabicText(ref TEXT_USE_ROBOT_SQUIRREL_MISSIONS, true);
        FixArabicText(ref TEXT_CREATE_STRIPED_PIECES_MISSIONS, true);
        FixArabicText(ref TEXT_WIN_CHEST_MISSIONS, true);
        FixArabicText(ref TEXT_DRESS_MISSIONS, true);
        FixArabicText(ref TEXT_ASK_LIVES_MISSIONS, true);
        FixArabicText(ref TEXT_PLAY_ONE_HOUR_MISSIONS, true);
        FixArabicText(ref TEXT_LIKE_FANCY_DOGS_FANPAGE_MISSIONS, true);
        FixArabicText(ref TEXT_TWEET_FANCYDOGS_MISSIONS, true);
        FixArabicText(ref TEX_USE_CHILI_MISSIONS, true);
        FixArabicText(ref TEXT_USE_GIAINT_BISCUIT_MISSIONS, true);
        FixArabicText(ref TEXT_USE_MUSIC_BOX_MISSIONS, true);
        FixArabicText(ref TEXT_USE_BEACH_BALL_MISSIONS, true);
        FixArabicText(ref TEXT_USE_BALLOON_MISSIONS, true);
        FixArabicText(ref TEXT_USE_BALLMACHINE_MISSIONS, true);
        FixArabicText(ref TEXT_USE_SPRING_BOARD_MISSIONS, true);
        FixArabicText(ref TEXT_USE_TRAMPOLINE_MISSIONS, true);
        FixArabicText(ref TEXT_USE_FIREWORKS_MISSIONS, true);
        FixArabicText(ref TEXT_ALERT_VISITOR_NOT_READY, true);
        FixArabicText(ref TEXT_SPACENAME_WOOFERDELTA, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_1, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_2, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_3, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_4, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_5, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_6, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_7, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_8, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_9, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_10, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_11, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_12, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_13, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_14, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_15, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_16, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_17, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_18, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_19, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_20, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_21, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_22, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_23, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_24, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_25, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_26, true);
        FixArabicText(ref TEXT_TUTORIAL_MESSAGE_27, true);
        FixArabicText(ref TEXT_PUSHNOTIFICATION_IOS, true);
        FixArabicText(ref TEXT_NAME_DOG_SAMMY, true);
        FixArabicText(ref TEXT_NAME_DOG_MAX, true);
        FixArabicText(ref TEXT_DES_TOY_SPRINGBOARD, true);
        FixArabicText(ref TEXT_DES_TOY_BALLMACHINE, true);
        FixArabicText(ref TEXT_DES_TOY_TRAMPOLINE, true);
        FixArabicText(ref TEXT_DES_TOY_FIREWORK, true);
        FixArabicText(ref TEXT_DES_TOY_CANDY, true);
        FixArabicText(ref TEXT_DES_TOY_BEACHBALL, true);
        FixArabicText(ref TEXT_DES_TOY_MUSICBOX, true);
        FixArabicText(ref TEXT_DES_TOY_MACHINEMOUSE, true);
        FixArabicText(ref TEXT_DES_TOY_BIGPOTION, true);
        FixArabicText(ref TEXT_DES_TOY_CHILI, true);
        FixArabicText(ref TEXT_DES_MAX_LEVEL, true);
        FixArabicText(ref TEXT_GARDENNAME_RIVERSIDE, true);
        FixArabicText(ref TEXT_GARDENNAME_TEAHOUSE, true);
        FixArabicText(ref TEXT_GARDENNAME_RIVECITY, true);
        FixArabicText(ref TEXT_GARDENNAME_ROYAL, true);
        FixArabicText(ref TEXT_GARDENNAME_OUTDOOR, true);
        FixArabicText(ref TEXT_GARDENNAME_ART, true);
        FixArabicText(ref TEXT_SPACENAME_BARKLEYBAY, true);
        FixArabicText(ref TEXT_GOAL_COLLECT_PIECES, true);
        FixArabicText(ref TEXT_COLLECT_DOG_CHARM, true);
        FixArabicText(ref TEXT_PLAYING_FANCYDOGS, true);
        FixArabicText(ref TEXT_RETRY, true);
        FixArabicText(ref TEXT_LOADING, true);
        FixArabicText(ref TEXT_COLLECT_SPOOLS, true);
        FixArabicText(ref TEXT_MESSAGE_VISIT, true);
        FixArabicText(ref TEXT_VISIT, true);
        FixArabicText(ref TEXT_FANCYDOGS, true);
        FixArabicText(ref TEXT_ANONYMOUS_USER, true);
        FixArabicText(ref TEXT_RATING_MESSAGE_1, true);
        FixArabicText(ref TEXT_RATING_MESSAGE_2, true);
        FixArabicText(ref TEXT_RATING_MESSAGE_3, true);
        FixArabicText(ref TEXT_RATING_MESSAGE_4, true);
        FixArabicText(ref TEXT_NO_THANK, true);
        FixArabicText(ref TEXT_OK_SURE, true);
        FixArabicText(ref TEXT_NOT_REALLY, true);
        FixArabicText(ref TEXT_RESTORE_PURCHASE, true);
        FixArabicText(ref TEXT_RESTORE_SUCCESSFUL, true);
        FixArabicText(ref TEXT_DISCONNECTED, true);
        FixArabicText(ref TEXT_CONNECTED, true);
        FixArabicText(ref TEXT_ALL_LIVE_REFILL, true);
        FixArabicText(ref TEXT_MESSAGE_TREASURE_HUNTING, true);
        FixArabicText(ref TEXT_PLAY, true);
        FixArabicText(ref TEXT_DOG_HUNGRY_NOTIFICATION, true);
        FixArabicText(ref TEXT_FEED_DOGS, true);
        FixArabicText(ref TEXT_FEED_DOGS_ACTION, true);
        FixArabicText(ref TEXT_MESSAGE_DAILY_REWARD, true);
        FixArabicText(ref TEXT_MESSAGE_ALMOST_WON, true);
        FixArabicText(ref TEXT_MESSAGE_FAILED_COLLECT_PIECES, true);
        FixArabicText(ref TEXT_TITLE_WEEKLY_REWARD, true);
        FixArabicText(ref TEXT_DES_WEEKLY_REWARD_I, true);
        FixArabicText(ref TEXT_DES_WEEKLY_REWARD_II, true);
        FixArabicText(ref TEXT_DES_WEEKLY_REWARD_III, true);
        FixArabicText(ref TEXT_TITLE_LOCATIONS, true);
        FixArabicText(ref TEXT_TITLE_DECORATION, true);
        FixArabicText(ref TEXT_DES_CONDITIONS_UNLOCK, true);
        FixArabicText(ref TEXT_DES_UNLOCKSPACE, true);
        FixArabicText(ref TEXT_DES_UNLOCKLANDS, true);
        FixArabicText(ref TEXT_DES_UNLOCK_NEXT_LAND, true);
        FixArabicText(ref TEXT_DES_UPGRADE_PREVIOUS_LAND, true);
        FixArabicText(ref TEXT_DES_DAILYREWARDS, true);
        FixArabicText(ref TEXT_NAME_GOLDEN_CHEST, true);
        FixArabicText(ref TEXT_NAME_PIRATE_CHEST, true);
        FixArabicText(ref TEXT_NAME_ROYAL_CHEST, true);
        FixArabicText(ref TEXT_NAME_SILVER_CHEST, true);
        FixArabicText(ref TEXT_NAME_WOODEN_CHEST, true);
        FixArabicText(ref TEXT_DES_REQUIRE_STARS, true);
        FixArabicText(ref TEXT_DES_LAST_STARS_UNLOCK, true);
        FixArabicText(ref TEXT_DES_ONE_STAR_UNLOCK, true);
        FixArabicText(ref TEXT_DES_FACEBOOK_GET_LIVES, true);
        FixArabicText(ref TEXT_DES_NOTIFICATION_REFILL_LIVES, true);
        FixArabicText(ref TEXT_PUSH_NOTIFICATION, true);
        FixArabicText(ref TEXT_VIDEO_ADS_LOAD_FAILED, true);
        FixArabicText(ref TEXT_SORRY_MESSAGE, true);
        FixArabicText(ref TEXT_DES_UNLIMITED_HEART, true);
        FixArabicText(ref TEXT_DES_NEXT_LIVE, true);
        FixArabicText(ref TEXT_DES_TIME_LEFT, true);
        FixArabicText(ref TEXT_DES_OUT_OF_LIVE, true);
        FixArabicText(ref TEXT_TITLE_TSHIRT, true);
        FixArabicText(ref TEXT_TITLE_MUG, true);
        FixArabicText(ref TEXT_TITLE_DECAL, true);
        FixArabicText(ref TEXT_TITLE_CASE, true);
        FixArabicText(ref TEXT_MONERTIZR_ARTIST, true);
        FixArabicText(ref TEXT_MONERTIZR_DES_COLOR, true);
        FixArabicText(ref TEXT_MONERTIZR_DES_SIZE, true);
        FixArabicText(ref TEXT_MONERTIZR_SHERIFF, true);
        FixArabicText(ref TEXT_MONERTIZR_SIZEBYSIZE, true);
        FixArabicText(ref TEXT_MONERTIZR_TITLE, true);
        FixArabicText(ref TEXT_STATUS_PURCHASE, true);
        FixArabicText(ref TEXT_DES_UNLOCKITEMS, true);
        FixArabicText(ref TEXT_TITLE_ALBUM_SHOW, true);
        FixArabicText(ref TEXT_DOG_COLLECTED, true);
        FixArabicText(ref TEXT_ALERT_APP_INSTALL_TITLE, true);
        FixArabicText(ref TEXT_ALERT_FACEBOOK_APP_INSTALL, true);
        FixArabicText(ref TEXT_ALERT_TWITTER_APP_INSTALL, true);
        FixArabicText(ref TEXT_FACEBOOK_LOGIN_REQUIRE, true);
        FixArabicText(ref TEXT_FACEBOOK_OFFER_LOGIN_MESSAGE, true);
        FixArabicText(ref TEXT_FACEBOOK_OFFER_LOGIN_TO_USE_MAILBOX, true);
        FixArabicText(ref TEXT_FACEBOOK_OFFER_LOGIN_TO_USE_POST_COMMENT, true);
        FixArabicText(ref TEXT_FACEBOOK_OFFER_LOGIN_TO_USE_LIKE_POST, true);
        FixArabicText(ref TEXT_LOGIN_ERROR_TITLE, true);
        FixArabicText(ref TEXT_LOGIN_ERROR_MESSAGE, true);
        FixArabicText(ref TEXT_DIALOG_NOT_ENOUGH_DIAMOND_TITLE, true);
        FixArabicText(ref TEXT_DIALOG_NOT_ENOUGH_DIAMOND_DESC, true);
        FixArabicText(ref TEXT_DIALOG_NOT_ENOUGH_COIN_TITLE, true);
        FixArabicText(ref TEXT_DIALOG_NOT_ENOUGH_COIN_DESC, true);
        FixArabicText(ref TEXT_DIALOG_EXIT_TITLE, true);
        FixArabicText(ref TEXT_DIALOG_EXIT_DESC, true);
        FixArabicText(ref TEXT_DIALOG_QUIT_TITLE, true);
        FixArabicText(ref TEXT_DIALOG_QUIT_DESC, true);
        FixArabicText(ref TEXT_DIALOG_STORAGE_FULL_TITLE, true);
        FixArabicText(ref TEXT_DIALOG_STORAGE_FULL_DESC, true);
        FixArabicText(ref TEXT_DIALOG_THANK_FOR_RATING_TITLE, true);
        FixArabicText(ref TEXT_DIALOG_THANK_FOR_RATING_DES, true);
        FixArabicText(ref TEXT_DIALOG_YES, true);
        FixArabicText(ref TEXT_DIALOG_NO, true);
        FixArabicText(ref TEXT_DIALOG_NOT_NOW, true);
        FixArabicText(ref TEXT_DIALOG_OK, true);
        FixArabicText(ref TEXT_DIALOG_OKIE, true);
        FixArabicText(ref TEXT_DIALOG_NO_DELETE_IT, true);
        FixArabicText(ref TEXT_DIALOG_FREE, true);
        FixArabicText(ref TEXT_DIALOG_BUY, true);
        FixArabicText(ref TEXT_DIALOG_MUSIC, true);
        FixArabicText(ref TEXT_DIALOG_SFX, true);
        FixArabicText(ref TEXT_DIALOG_NOTIFICATION, true);
        FixArabicText(ref TEXT_DIALOG_MORE_GAME, true);
        FixArabicText(ref TEXT_DIALOG_CREDIT, true);
        FixArabicText(ref TEXT_DIALOG_FEEDBACK, true);
        FixArabicText(ref TEXT_DIALOG_ANALYTIC, true);
        FixArabicText(ref TEXT_DIALOG_TERMS, true);
        FixArabicText(ref TEXT_DIALOG_OPTION_LANGUAGE, true);
        FixArabicText(ref TEXT_DIALOG_CHOOSE_LANGUAGE_DESC, true);
        FixArabicText(ref TEXT_DIALOG_BUY_NOW, true);
        FixArabicText(ref TEXT_DIALOG_NEVER, true);
        FixArabicText(ref C4_ACCOUNT_LOGIN, true);
        FixArabicText(ref TEXT_DEFAULT_NICKNAME, true);
        FixArabicText(ref TEXT_DIALOG_CHANGE_NICKNAME_TITLE, true);
        FixArabicText(ref TEXT_DIALOG_CHANGE_NICKNAME_MESSAGE, true);
        FixArabicText(ref TEXT_PREFAB_DAILY_REWARD_TITLE, true);
        FixArabicText(ref TEXT_PREFAB_DAILY_REWARD_CLAIM, true);
        FixArabicText(ref TEXT_DAILY_REWARD_CLOSE, true);
        FixArabicText(ref TEXT_DAILY_REWARD_TIME_COUNTDOWN, true);
        FixArabicText(ref TEXT_PREFAB_ALBUM_SAVE, true);
        FixArabicText(ref TEXT_PREFAB_ALBUM_SAY_SOMETHING, true);
        FixArabicText(ref TEXT_PREFAB_ALBUM_TITLE, true);
        FixArabicText(ref TEXT_PREFAB_BUS_INFO_TITLE_PICKING, true);
        FixArabicText(ref TEXT_PREFAB_BUS_INFO_TITLE_FISHING, true);
        FixArabicText(ref TEXT_PREFAB_BUS_INFO_TITLE_CHOPPING, true);
        FixArabicText(ref TEXT_PREFAB_BUS_INFO_PANEL_TITLE, true);
        FixArabicText(ref TEXT_PREFAB_BUS_INFO_PLAY, true);
        FixArabicText(ref TEXT_PREFAB_CLOTH_SHOP_CLOSE, true);
        FixArabicText(ref TEXT_PREFAB_SHOP_TITLE, true);
        FixArabicText(ref TEXT_PREFAB_EXTEND_POPULATION_TITLE, true);
        FixArabicText(ref TEXT_PREFAB_EXTEND_POPULATION_DESC, true);
        FixArabicText(ref TEXT_PREFAB_EXTEND_POPULATION_LATER, true);
        FixArabicText(ref TEXT_PREFAB_FREE_STUFF_TITLE, true);
        FixArabicText(ref TEXT_PREFAB_FREE_STUFF_FACEBOOK, true);
        FixArabicText(ref TEXT_PREFAB_FREE_STUFF_TWITTER, true);
        FixArabicText(ref TEXT_PREFAB_FREE_STUFF_RATE, true);
        FixArabicText(ref TEXT_PREFAB_MORE_MISSION_TITLE, true);
        FixArabicText(ref TEXT_PREFAB_MORE_MISSION_CONTENT_1, true);
        FixArabicText(ref TEXT_PREFAB_MORE_MISSION_CONTENT_2, true);
        FixArabicText(ref TEXT_PREFAB_MORE_FOOD_TITLE, true);
        FixArabicText(ref TEXT_PREFAB_MORE_FOOD_WATCH_VIDEO, true);
        FixArabicText(ref TEXT_PREFAB_NO_SPACE_TITLE, true);
        FixArabicText(ref TEXT_PREFAB_NO_SPACE_DESC, true);
        FixArabicText(ref TEXT_PREFAB_NO_SPACE_REMOVE_OLD, true);
        FixArabicText(ref TEXT_PREFAB_NO_SPACE_REMOVE_CURRENT, true);
        FixArabicText(ref TEXT_PREFAB_NO_SPACE_UPGRADE_INVENTORY, true);
        FixArabicText(ref TEXT_PREFAB_OPTION_TITLE, true);
        FixArabicText(ref TEXT_PREFAB_OUT_OF_BATTERY_TITLE, true);
        FixArabicText(ref TEXT_PREFAB_OUT_OF_BATTERY_DESC1, true);
        FixArabicText(ref TEXT_PREFAB_OUT_OF_BATTERY_DESC2, true);
        FixArabicText(ref TEXT_PREFAB_CLOTH_PREVIEW_UNBLOCK_DESC, true);
        FixArabicText(ref TEXT_PREFAB_CLOTH_PREVIEW_UNBLOCK_AT, true);
        FixArabicText(ref TEXT_PREFAB_RATING_TITLE, true);
        FixArabicText(ref TEXT_PREFAB_RATING_DESC, true);
        FixArabicText(ref TEXT_PREFAB_RATING_RATE_5_STARS, true);
        FixArabicText(ref TEXT_PREFAB_STORAGE_OFFER_TITLE, true);
        FixArabicText(ref TEXT_PREFAB_STORAGE_OFFER_DESC, true);
        FixArabicText(ref TEXT_PREFAB_STORAGE_OFFER_UNLIMIT_TITLE, true);
        FixArabicText(ref TEXT_PREFAB_STORAGE_OFFER_UNLIMIT_DESC, true);
        FixArabicText(ref TEXT_PREFAB_THANK_YOU_DESC, true);
        FixArabicText(ref TEXT_PREFAB_UNLOCK_GARDEN_DESC, true);
        FixArabicText(ref KEEP_COLLECTING, true);
        FixArabicText(ref REWARD_LEFT, true);
        FixArabicText(ref PLAY_ON, true);
        FixArabicText(ref TEXT_TUTORIAL_SIMULATION_PRE_PUSH_NOTIF, true);
        FixArabicText(ref NEW_UPDATE_TITTLE, true);
        FixArabicText(ref NEW_UPDATE_BUTTON_UPDATE_NOW, true);
        FixArabicText(ref TEXT_PREFAB_TUTORIAL_TAP_TO_CONTINUE, true);

        FixArabicText(ref TEXT_SHOP_THANK_YOU, true);
        FixArabicText(ref TEXT_SHOP_SEE_YA, true);

        FixArabicText(ref TEXT_DRESSING_ROOM_CANCEL, true);
        FixArabicText(ref TEXT_DRESSING_ROOM_UNDRESS, true);
        FixArabicText(ref TEXT_DRESSING_ROOM_OWNED, true);
        FixArabicText(ref TEXT_UNBOXREWARD_LEFT, true);
        FixArabicText(ref TEXT_UNBOXREWARD_TAP_TO_CONTINUE, true);
        FixArabicText(ref TEXT_UNBOXREWARD_POWERUP_BREAK_NAME, true);
        FixArabicText(ref TEXT_UNBOXREWARD_POWERUP_CLEAR_NAME, true);
        FixArabicText(ref TEXT_UNBOXREWARD_POWERUP_DESTROY_NAME, true);

        FixArabicText(ref TEXT_BUS_STOP_GARDEN, true);


        FixArabicText(ref TEXT_NOTIFICATION_CAT_HUNGRY_TITLE, true);
        FixArabicText(ref TEXT_NOTIFICATION_CAT_HUNGRY_DESC, true);
        FixArabicText(ref TEXT_NOTIFICATION_CAT_HUNGRY_DESC_FOR_IOS, true);
        FixArabicText(ref TEXT_NOTIFICATION_BUS_APPEAR_TITLE, true);
        FixArabicText(ref TEXT_NOTIFICATION_BUS_APPEAR_DESC, true);
        FixArabicText(ref TEXT_NOTIFICATION_BUS_APPEAR_DESC_FOR_IOS, true);
        FixArabicText(ref TEXT_NOTIFICATION_DAILYREWARD_TITLE, true);

        FixArabicText(ref TEXT_ASK_FOR_PUSH_DESC, true);
        FixArabicText(ref TEXT_ASK_FOR_PUSH_NOTIFY_ME, true);
        FixArabicText(ref TEXT_ASK_FOR_PUSH_TITLE, true);


        FixArabicText(ref TEXT_TUTORIAL_MATCH_THREE_SWAP_PILLOW, true);
        FixArabicText(ref TEXT_TUTORIAL_MATCH_THREE_USE_POWER_UP, true);
        FixArabicText(ref TEXT_TUTORIAL_MATCH_THREE_USE_POWER_UP_END, true);
        FixArabicText(ref TEXT_TUTORIAL_MATCH_THREE_SELECT_POWER_UP, true);
        FixArabicText(ref TEXT_TUTORIAL_MATCH_THREE_SELECT_PILLOW, true);
        FixArabicText(ref TEXT_TUTORIAL_SIMULATION_SELECT_BUS, true);
        FixArabicText(ref TEXT_TUTORIAL_SIMULATION_SWIPE_LEFT_TO_GARDEN, true);
        FixArabicText(ref TEXT_TUTORIAL_SIMULATION_TAP_INVENTORY, true);
        FixArabicText(ref TEXT_TUTORIAL_SIMULATION_DRAG_CAT_ON_GARDEN, true);
        FixArabicText(ref TEXT_TUTORIAL_SIMULATION_WEAR_CLOTH, true);
        FixArabicText(ref TEXT_TUTORIAL_SIMULATION_TAKE_PICTURE, true);
        FixArabicText(ref TEXT_TUTORIAL_SIMULATION_FINISH, true);


        FixArabicText(ref TEXT_TUTORIAL_SHOW_HOW_TO_USE_CAMERA, true);
        FixArabicText(ref TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_TITLE, true);
        FixArabicText(ref TEXT_TUTORIAL_DIALOG_OUT_OF_MOVES_DECS, true);
        FixArabicText(ref CAMERA_PROCESSING, true);


        FixArabicText(ref TEXT_DONATE_BOX_WOW, true);
        FixArabicText(ref TEXT_DONATE_GIFT_MAR_FRIENDS, true);
        FixArabicText(ref TEXT_DONATE_CAT_PROMISE, true);
        FixArabicText(ref TEXT_DONATE_BYE, true);
        FixArabicText(ref TEXT_REWARD_TITLE, true);
        FixArabicText(ref TEXT_REWARD_SHARE_DESC, true);
        FixArabicText(ref TEXT_REWARD_FAILED_TITLE, true);
        FixArabicText(ref TEXT_REWARD_DESC, true);
        FixArabicText(ref TEXT_REWARD_MISSION_DESC, true);
        FixArabicText(ref TEXT_REWARD_FAILED_DESC, true);
        FixArabicText(ref TEXT_GOAL_TITLE, true);
        FixArabicText(ref TEXT_GOAL_FISH_DESC, true);
        FixArabicText(ref TEXT_GOAL_GIFT_DESC, true);
        FixArabicText(ref TEXT_GOAL_LOCK_DESC, true);
        FixArabicText(ref TEXT_INGAME_HUD_MOVES, true);

        FixArabicText(ref POWER_UP_DESC_CAT_PAW, true);
        FixArabicText(ref POWER_UP_DESC_CAT_GALLOP, true);
        FixArabicText(ref POWER_UP_DESC_CAT_ANGEL, true);
        FixArabicText(ref POWER_UP_SHOP_BEST_CHOICE, true);



        FixArabicText(ref CAT_TYPE, true);
        FixArabicText(ref CAT_RATE, true);
        FixArabicText(ref CAT_LIVE, true);
        FixArabicText(ref CAT_BELLY, true);

        FixArabicText(ref CREDITS_OBVOFEN_TEAM, true);
        FixArabicText(ref CREDITS_PRODUCER, true);
        FixArabicText(ref CREDITS_PROGRAMMERS, true);
        FixArabicText(ref CREDITS_ARTISTS, true);
        FixArabicText(ref CREDITS_TESTER, true);
        FixArabicText(ref CREDITS_SPECIAL_THANKS, true);
        FixArabicText(ref CREDITS_MEMBER, true);
        FixArabicText(ref CREDITS_LICENSE, true);


        FixArabicText(ref TEXT_IAP_HALLOWEEN_PACK_1, true);
        FixArabicText(ref TEXT_IAP_HALLOWEEN_PACK_2, true);
        FixArabicText(ref TEXT_IAP_HALLOWEEN_PACK_3, true);

        FixArabicText(ref DATA_RECOVERY_REVERT, true);
        FixArabicText(ref DATA_RECOVERY_COMPENSATION, true);

        FixArabicText(ref CATBOOK_COLLECTED, true);
        FixArabicText(ref CATBOOK_PERSONALITY, true);
        FixArabicText(ref CATBOOK_POWER, true);

        FixArabicText(ref TEXT_DOG_BOOK_TITLE, true);



        FixArabicText(ref TEXT_NEW_GAME, true);
        FixArabicText(ref TEXT_RESTORE_GAME, true);

        FixArabicText(ref TEXT_COMMON_BOX, true);
        FixArabicText(ref TEXT_RARE_BOX, true);
        FixArabicText(ref TEXT_LENGEDARY_BOX, true);
        FixArabicText(ref TEXT_FROZEN_BAMBOO_SALE_OFF, true);

        FixArabicText(ref TEXT_MISSION_FACEBOOK, true);
        FixArabicText(ref TEXT_MISSION_TWEETER, true);
        FixArabicText(ref TEXT_MISSION_SKIP_BUTTON, true);

        FixArabicText(ref TEXT_DAILY_REWARD_DAY, true);

        // Each list entry is the array Init created, and FixArabicArrayText writes into it
        // directly, so the list itself is not modified and indexing by DogSkin value still holds.
        for (int i = 0; i < MEOW_PERSONALITY.Count; i++)
        {
            FixArabicArrayText(MEOW_PERSONALITY[i]);
        }

        // Writing into the value arrays during this foreach is allowed because only array elements
        // change, not the dictionary's entries. Replacing a value through the dictionary indexer
        // inside this loop would invalidate the enumerator.
        foreach (KeyValuePair<string, string[]> de in MEOW_EFFECT_SPEECH)
        {
            FixArabicArrayText(de.Value);
        }

        // FixArabicArrayText reads arr.Length without a null check, so every array passed from
        // here on must already be non-null when Arabic is loaded, or a NullReferenceException
        // stops the remaining reshaping calls.
        FixArabicArrayText(MEOW_CLOTH_SPEECH);
        FixArabicArrayText(MEOW_TAP_CHAT_BOX);

        FixArabicArrayText(MATCH_THREE_TUTORIAL_TEXT);

        FixArabicArrayText(SIMULATION_TUTORIAL_FIRST_GIFT);
        FixArabicArrayText(SIMULATION_TUTORIAL_FIND_FRIEND);

        // The coin and diamond pack-name arrays were just rebuilt by Init, so their elements are
        // raw values at this point.
        FixArabicArrayText(PrefabDailyRewardDays);
        FixArabicArrayText(CoinShopPackNames);
        FixArabicArrayText(DiamondShopPackNames);
        FixArabicArrayText(UNLOCKGARDENTITLES);

        // From here through the Christmas countdown strings, the flag is false, so any digits
        // inside these texts are left as they are instead of being converted to Arabic-Indic form.
        FixArabicText(ref MISSION_BUTTON_CLAIM, false);
        FixArabicText(ref MISSION_DESCRIPTION_BAMBOO_GARDEN, false);
        FixArabicText(ref MISSION_DESCRIPTION_CANDY_GARDEN, false);
        FixArabicText(ref MISSION_DESCRIPTION_DRESS, false);
        FixArabicText(ref MISSION_DESCRIPTION_EARN_COIN, false);
        FixArabicText(ref MISSION_DESCRIPTION_FEED_CATS, false);
        FixArabicText(ref MISSION_DESCRIPTION_GALAXY_GARDEN, false);
        FixArabicText(ref MISSION_DESCRIPTION_GIANT_CATS, false);
        FixArabicText(ref MISSION_DESCRIPTION_HUNGRY_CATS, false);
        FixArabicText(ref MISSION_DESCRIPTION_LEVELUP, false);
        FixArabicText(ref MISSION_DESCRIPTION_RED_GARDEN, false);
        FixArabicText(ref MISSION_DESCRIPTION_SHARE_PHOTO, false);
        FixArabicText(ref MISSION_DESCRIPTION_SLEEPING_CATS, false);
        FixArabicText(ref MISSION_DESCRIPTION_TAP_CATS, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_COMMONBOX_1, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_FACE_1, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_HAT_1, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_LENGENDBOX_1, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_NECK_1, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_RAREBOX_1, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_TIME_1, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_WINGS_1, false);
        FixArabicText(ref MISSION_DESCRIPTION_USE_TOY_BONE_1, false);
        FixArabicText(ref MISSION_DESCRIPTION_USE_TOY_CHILI_1, false);
        FixArabicText(ref MISSION_DESCRIPTION_USE_TOY_GIAN_CAT_1, false);
        FixArabicText(ref MISSION_DESCRIPTION_USE_TOY_MOUSE_1, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_COMMONBOX_2, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_FACE_2, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_HAT_2, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_LENGENDBOX_2, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_NECK_2, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_RAREBOX_2, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_TIME_2, false);
        FixArabicText(ref MISSION_DESCRIPTION_UNBOX_WINGS_2, false);
        FixArabicText(ref MISSION_DESCRIPTION_USE_TOY_BONE_2, false);
        FixArabicText(ref MISSION_DESCRIPTION_USE_TOY_CHILI_2, false);
        FixArabicText(ref MISSION_DESCRIPTION_USE_TOY_GIAN_CAT_2, false);
        FixArabicText(ref MISSION_DESCRIPTION_USE_TOY_MOUSE_2, false);

        FixArabicText(ref TEXT_XMAS_MISSION_DAYS_LEFT, false);
        FixArabicText(ref TEXT_XMAS_MISSION_HOURS_LEFT, false);
        FixArabicText(ref TEXT_XMAS_MISSION_MINUTES_LEFT, false);
        FixArabicText(ref TEXT_XMAS_MISSION_DAY_LEFT, false);
        FixArabicText(ref TEXT_XMAS_MISSION_HOUR_LEFT, false);
        FixArabicText(ref TEXT_XMAS_MISSION_MINUTE_LEFT, false);
        FixArabicText(ref TEXT_XMAS_MISSION_SECOND_LEFT, false);
        FixArabicText(ref TEXT_XMAS_MISSION_REWARDS, false);
        FixArabicText(ref TEXT_XMAS_MISSION_ULTIMATE, false);
        FixArabicText(ref TEXT_XMAS_MISSION_EARN_STAR, false);
        FixArabicText(ref TEXT_XMAS_MISSION_COLLECT_BOX, false);
        FixArabicText(ref TEXT_XMAS_MISSION_COLLECT_ITEM, false);

        // This call is the one true-flag call between the two false-flag blocks.
        FixArabicText(ref TEXT_MORE_MOVE_DES, true);
        FixArabicText(ref MISSION_TITLE, false);
        FixArabicText(ref MISSION_DESCRIPTION_FISHING, false);
        FixArabicText(ref MISSION_DESCRIPTION_TALKING_CATS, false);
        FixArabicText(ref MISSION_DESCRIPTION_CHASING_CATS, false);
        FixArabicText(ref MISSION_DESCRIPTION_EATING_CATS, false);
        FixArabicText(ref DOGSHOP_TITLE, false);
        FixArabicText(ref TEXT_REFRESH_IN, false);
        FixArabicText(ref TOYSHOP_TITLE, false);
        FixArabicText(ref GIFTSHOP_TITLE, false);
        // The item descriptions and shop titles that end the method go back to isHinduNumber true.
        FixArabicText(ref TEXT_GIANT_DONUT_DESC, true);
        FixArabicText(ref TEXT_SPRING_CUPCAKE_DESC, true);
        FixArabicText(ref TEXT_LOVE_CHOCOLATE_DESC, true);
        FixArabicText(ref TEXT_BALL_DESC, true);
        FixArabicText(ref TEXT_MUSICBOX_DESC, true);
        FixArabicText(ref TEXT_BONE_DESC, true);
        FixArabicText(ref TEXT_CHILLI_DESC, true);
        FixArabicText(ref TEXT_ROBO_MOUSE_DESC, true);
        FixArabicText(ref TEXT_TITLE_SALEOFF, true);
        FixArabicText(ref TEXT_TITLE_OFFER, true);
        FixArabicText(ref TEXT_TITLE_FEATURED, true);
        FixArabicText(ref TEXT_TITLE_TOYS, true);
        FixArabicText(ref TEXT_TITLE_MORE_COINS, true);
        FixArabicText(ref TEXT_TITLE_MORE_DIAMONDS, true);
        FixArabicText(ref TEXT_TITLE_MORE_POWER_UPS, true);
        FixArabicText(ref TEXT_TITLE_UNLOCKED, true);
        FixArabicText(ref DRESS_BUTTON, true);
        FixArabicText(ref TEXT_TITLE_FRIENDS, true);
        FixArabicText(ref TEXT_TITLE_VISITORS, true);

    }

    /// <summary>
    /// The ref parameter lets one helper replace the caller's field, since Fix returns a new string
    /// rather than changing the old one. Null or empty input returns early and leaves the field
    /// untouched. The second Fix argument is always true here, and isHinduNumber is passed through
    /// as the third argument.
    /// </summary>
    private void FixArabicText(ref string text, bool isHinduNumber = true)
    {
        if (string.IsNullOrEmpty(text))
        {
            return;
        }
        text = ArabicFixer.Fix(text, true, isHinduNumber);
    }

    /// <summary>
    /// Replaces each element in the caller's array in place, always with the digit flag set to
    /// true. Unlike FixArabicText, it does not skip null or empty input: arr itself must be
    /// non-null, and each element is passed to Fix exactly as it is.
    /// </summary>
    private void FixArabicArrayText(string[] arr)
    {
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i] = ArabicFixer.Fix(arr[i], true, true);
        }
    }

    /// <summary>
    /// Shapes a single string on demand and returns the result; no field is changed. It returns the
    /// shaped text only while the loaded culture code is exactly "ar", and otherwise returns the
    /// input. The input should be raw text, because a field already processed by FixAllArabicText
    /// would be shaped a second time.
    /// </summary>
    public string FixText(string text)
    {
        if (languageManager.CurrentlyLoadedCulture.languageCode == "ar")
        {
            return ArabicFixer.Fix(text, true, true);
        }
        return text;
    }

    /// <summary>
    /// Prepares text for display by culture. For "ar", it wraps by whole words to at most
    /// maxCharacter visible characters per line. For "ja", "zh-CHT" and "zh-CHS", it inserts a
    /// space after each run of more than maxKanji characters. For any other culture, it returns the
    /// text unchanged. maxCharacter is used only in the Arabic branch, and maxKanji only in the
    /// other two.
    /// </summary>
    public string ConvertText(string text, int maxCharacter, int maxKanji = 7)
    {
        string result = string.Empty;

        if (languageManager.CurrentlyLoadedCulture.languageCode == "ar")
        {
            // Splitting on a single space means two spaces in a row produce an empty entry, which
            // counts as a zero-length word but still adds a separating space when placed.
            string[] strs = text.Split(' ');
            string current = string.Empty;
            // Words are taken from last to first, and each is added to the front of the current
            // line, so the first line emitted holds the final words of the string and later lines
            // hold earlier words.
            for (int i = strs.Length - 1; i >= 0; i--)
            {
                // current carries a trailing space, so this check keeps each line's visible text
                // within maxCharacter. With "aa bb cc" and maxCharacter 5: "cc " (0+2), then "bb
                // cc " (3+2=5), then "aa" fails (6+2=8), which emits "bb cc \n" and starts "aa ".
                if (current.Length + strs[i].Length <= maxCharacter)
                {
                    current = strs[i] + " " + current;
                }
                else
                {
                    // A full line is flushed with a newline. If the very first word checked is
                    // longer than maxCharacter, current is still empty, so an empty line is
                    // emitted before that word; a single word is never split.
                    result += current;
                    result += '\n';
                    current = strs[i] + " ";
                }
            }
            // The last partial line is appended without a newline. For empty text, Split gives one
            // empty word, current becomes " ", and the result is " ".
            result += current;

            // Finishing the example, "bb cc \naa " splits into two parts, so a final newline is
            // added, giving "bb cc \naa \n". A result that fits on one line gets no trailing
            // newline.
            if (result.Split('\n').Length > 1)
            {
                result += '\n';
            }
        }

        else if (languageManager.CurrentlyLoadedCulture.languageCode == "ja"
            || languageManager.CurrentlyLoadedCulture.languageCode == "zh-CHT"
            || languageManager.CurrentlyLoadedCulture.languageCode == "zh-CHS")
        {

            // count is the length of the current run since the last inserted space or quote
            // character.
            int count = 0;
            for (int i = 0; i < text.Length; i ++)
            {
                result += text[i];
                count++;

                // The quote character is counted and then the count is reset, so a quote never
                // triggers a space, and counting starts again at the character after it.
                if (text[i] == '"')
                    count = 0;

                // The test is greater-than, so with maxKanji 7 the space comes after the 8th
                // character. Ten characters with no quotes come out as 8 characters, a space, then
                // 2 characters.
                if (count > maxKanji)
                {
                    result += ' '; // For update break line
                    count = 0;
                }
            }
        }
        else
        {
            // Texts in other languages are returned as given, with no wrapping and no length limit
            // applied.
            result = text;
        }

        return result;
    }
}
