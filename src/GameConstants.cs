public class GameConstants
{
    /// <summary>
    /// 小球和道具限时时间
    /// </summary>
    public static int BALL_TIME = GameData.IsTestUser ? 20 * 60 : 24 * 3600;
    /// <summary>
    /// Both limits are in seconds: 1200 (20 min) for test users, 86400 (24 h) otherwise.
    /// GameData.IsTestUser is read once when the type is initialised, so later changes to it do not
    /// apply.
    /// </summary>
    public static int PROP_TIME = GameData.IsTestUser ? 20 * 60 : 24 * 3600;
    public const int BALL_TIME_TEST = 20;
    /// <summary>
    /// 恢复某关时，回退的圈数
    /// </summary>
    public const int REVIVE_REMOVE_LINES = 3;
    /// <summary>
    /// 购买金币
    /// </summary>
    public const int PURCHASE_COIN = 100;
    /// <summary>
    /// 道具使用时限
    /// </summary>
    public const int USE_TIME = 24;
    /// <summary>
    /// 复活基础价格
    /// </summary>
    public const int REVIRE_NEED_BASE_COIN = 100;
    public const string REVIVE_MOVE = "Revive to get gift";
    /// <summary>
    /// 没有足够的金币复活
    /// </summary>
    public const string REVIVE_COIN_NO_ENOUGH = "Not enough coins to revive.";
    /// <summary>
    /// 观看视频可获得金币
    /// </summary>
    public const int WATCH_VIDEO_OBTAIN_COIN = 200;




    /// <summary>
    /// 购买道具的中的文字
    /// </summary>
    public static string desc = "{0} coins to purchase \n a laser sight for {1} hrs.";
    /// <summary>
    /// {0} is the number of coins still missing. In desc, {0} is the coin price and {1} the hour
    /// count.
    /// </summary>
    public static string need = "Need {0} more coins.";
    public static string obtain = "Free+{0}";
    public static string move = "RoundsToGetGift";
    public static string revive_remove_lines = "RemoveLines";

    /// <summary>
    /// 刷金币最小值
    /// </summary>
    public const int MIN_USER_COIN = 1000;
    /// <summary>
    /// 刷金币最大值
    /// </summary>
    public const int MAX_USER_COIN = 2000;
    /// <summary>
    /// 随机时间的最小值（单位为秒）
    /// </summary>
    public const int MIN_INTERVAL = 120;
    /// <summary>
    /// 随机时间的中间值（单位为秒）
    /// </summary>
    public const int MID_INTERVAL = 600;
    /// <summary>
    /// 随机时间的最大值（单位为秒）
    /// </summary>
    public const int MAX_INTERVAL = 7200;
    /// <summary>
    /// 5s内次数
    /// </summary>
    public const int MAX_COUNT = 5;






    /// <summary>
    /// 新手引导送金币
    /// </summary>
    public const int NOVICE_COIN = 200; 
    /// <summary>
    /// *第一个基本游戏场景记录信息
    /// </summary>
    public const string GAME_INFO = "GameInfo";
    /// <summary>
    /// 设置热更更新
    /// </summary>
    public const string IS_UPDATE = "isUpdate";

    public const string DOWM = "Dowm";
    public const string LINE = "Line";
    /// <summary>
    /// 四个墙体的名称
    /// </summary>
    public const string TopWallName = "topWall";
    public const string leftWallName = "leftWall";
    public const string rightWallName = "rightWall";
    /// <summary>
    /// The bottom wall is named "ballBottom" and does not follow the xxxWall pattern of the other
    /// three.
    /// </summary>
    public const string bottomWallName = "ballBottom";
}
