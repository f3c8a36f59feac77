/// <summary>
/// Gives the game's statistic event names as string constants, so callers refer to a name instead
/// of repeating the literal. The first group uses Chinese labels; the second uses mostly lowercase
/// snake_case identifiers plus a few mixed-case ones. Because each is const, its value is compiled
/// into the calling code, so a caller in another assembly keeps the old string until it is rebuilt.
/// </summary>
public class StatisticConstants
{
    public const string APP_LAUNCHER = "程序启动";
    public const string GAME_START = "游戏开始(包括每次重新开始)";
    public const string GAME_PAUSE = "游戏暂停";
    public const string GAME_SWITCH = "切出游戏";
    public const string ONE_MORE_LIFE_CLICK = "One More Life点击";
    public const string REVIVE_SUCCESS = "复活成功";
    public const string SHARE_CLICK = "分享点击";
    public const string TASK_CLICK = "任务点击";
    public const string SHOP_CLICK = "商城点击";
    public const string MAIN_AD_SUCCESS="首页点击观看视频获取金币";
    public const string SHOP_PROP_CLICK = "商城中任意道具点击";
    public const string SHOP_PROP_BUG_SUCCESS = "商城道具购买成功";
    public const string SHOP_AD_CLICK = "商城广告点击";
    public const string SHOP_AD_SUCCESS = "商城广告成功";
    public const string AD_OBTAIN_AVAILABLE = "获取广告可播放";
    public const string MAIN_AD_AVAILABLE = "首页广告可播放";
    public const string SHOP_AD_AVAILABLE = "商城广告可播放";

    /// <summary>
    /// In this group the string value is exactly what callers receive. Renaming a constant changes
    /// only source code, while editing a value changes the name every caller sends.
    /// </summary>
    public const string GAME_RUN = "GameRun";
    public const string NEW_GAME = " NewGame";
    public const string HOME_PLAY_CLICK = "home_play_click";
    public const string HOME_REWARD_CLICK = "home_reward_click";
    public const string HOME_REWARD_CLICK_SUCCESS = "home_reward_click_success";
    public const string HOME_SHARE_CLICK = "home_share_click";
    public const string HOME_SHOP_CLICK = "home_shop_click";
    public const string HOME_MEDALS_CLICK = "home_medals_click";
    public const string DOUBLE_COINS = "doublecoins";
    public const string DOUBLE_COINS_FORFEIT = "doublecoins_forfeit";

    /// <summary>
    /// Five numbered revive names; a caller choosing by index has only 0 through 4 available.
    /// </summary>
    public const string REVIVE_0 = "revive_0";
    public const string REVIVE_1 = "revive_1";
    public const string REVIVE_2 = "revive_2";
    public const string REVIVE_3 = "revive_3";
    public const string REVIVE_4 = "revive_4";

    public const string END_FREE_COINS = "end_freecoins";
    public const string END_FREE_COINS_SUCCESS = "end_freecoins_success";

    public const string GAME_LASER_CLICK = "game_laser_click";
    public const string GAME_LASER_CONFIRM = "game_laser_confirm";

    public const string GAME_LASER_SHOWMORECOINS = "game_laser_showmorecoins";
    public const string GAME_LASER_SHOWMORECOINS_CONFIRM = "game_laser_showmorecoins_confirm";

    public const string GAME_LASER_SUCCESS = "game_laser_success";

    public const string GAME_ALLDOWN = "game_alldown";
    public const string GAME_FASTER = "game_faster";
}
