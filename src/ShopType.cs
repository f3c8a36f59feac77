/// <summary>
/// Two shop categories: ShopBalls (0) and ShopItems (1).
/// </summary>
public enum ShopType
{
    ShopBalls,
    ShopItems
}
