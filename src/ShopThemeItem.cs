using UnityEngine;

/// <summary>
/// A theme entry of the shop; only the type of ShopView's themeItems field.
/// </summary>
public class ShopThemeItem : MonoBehaviour
{
}
