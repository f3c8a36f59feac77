using UnityEngine;

/// <summary>
/// The choice of items before a game: one PropButton for each item the player may use; Start puts
/// the chosen ones (at most three, PropCtrl keeps them) into the game.
/// </summary>
public class ChoicePropView : View<ChoicePropView>
{
    public Transform content;
    /// <summary>Copied once for each item shown.</summary>
    public GameObject buttonTemplate;

    void Start()
    {
        base.Start();
        foreach (PropData data in SkillBallCtrl.Instance.propInfoList)
        {
            // PropCtrl.IsShow's rule: usable, or the guide item on its guide game.
            if (data.CanUse || (data.Guide && GameData.GameNumber == data.GuideNumbe - 1 && GameData.BuyProp == 0))
            {
                GameObject go = Instantiate(buttonTemplate, content);
                go.SetActive(true);
                go.GetComponent<PropButton>().Init(data.Id);
            }
        }
    }

    public void StartGame()
    {
        PropCtrl.SetPropId();
        MyCanvas.Main.RemoveView(this);
        GameControl2.Instance.StartGame();
    }
}
