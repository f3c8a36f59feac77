/// <summary>
/// Names the events passed through EventCenter, used as the keys given to AddListener and Dispatch.
/// Listeners are found by exact string equality, so both sides must use the same constant. Values
/// do not always match their constant names, as BallSkinChange holds "BallSkinWillEnd", so code
/// should refer to the constants and not retype the strings.
/// </summary>
public class EventConst
{
    public const string LaunchStart = "LAUNCH_START";

    public const string LaunchCompleted = "LAUNCH_COMPLETED";

    public const string FlashSpeed = "FLASH_SPEED";

    public const string BallSkinChange = "BallSkinWillEnd";//球皮肤改变

    public const string AddBall = "AddBall";//球数增加

    public const string CoinChanged = "COIN_CHANGE";

    public const string PassChanged = "PASS_CHANGE";

    public const string MaxScoreChanged = "MAX_SCORE_CHANGE";

    public const string ScoreChanged = "SCORE_CHANGE"; 

    public const string BuySkin = "BUY_SKIN";

    public const string BuySkinSuccess = "BUY_SKIN_SUCCESS";

    public const string TrialSkin = "TRIAL_SKIN";

    public const string TrialSkinSuccess = "TRIAL_SKIN_SUCCESS";

    public const string ChooseSkin = "CHOOSE_SKIN_";

    public const string BuyItem = "BUY_ITEM";

    public const string BuyItemSuccess = "BUY_ITEM_SUCCESS";

    public const string TrialItem = "TRIAL_ITEM";

    public const string TrialItemSuccess = "TRIAL_ITEM_SUCCESS";

    public const string GuiderShopBall = "GUIDER_SHOP_BALL";

    public const string GuiderShopItem = "GUIDER_SHOP_ITEM";

    public const string CloseShop = "CLOSE_SHOP";
}
