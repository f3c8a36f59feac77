using UnityEngine;

/// <summary>
/// The home screen.
/// </summary>
public class MainMenuView : View<MainMenuView>
{
    public static MainMenuView Instance;

    void Awake()
    {
        base.Awake();
        Instance = this;
    }

    public void InitAdView()
    {
    }

    public void loadHomePageAnimation()
    {
    }
}
