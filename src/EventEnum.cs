/// <summary>
/// Event names for EventCenter, passed through ToString(); each name is the string value of the
/// EventConst member of the same meaning.
/// </summary>
public enum EventEnum
{
    BUY_SKIN,
    BUY_SKIN_SUCCESS,
    TRIAL_SKIN,
    TRIAL_SKIN_SUCCESS,
    CHOOSE_SKIN_,
    BUY_ITEM,
    BUY_ITEM_SUCCESS,
    TRIAL_ITEM,
    TRIAL_ITEM_SUCCESS,
    GUIDER_SHOP_BALL,
    GUIDER_SHOP_ITEM,
    CLOSE_SHOP
}
