/*
 * Any click on this view's object restores normal time scale, drops all balls through
 * GameControl2, closes the view and stores 1 under the "Dowm" PlayerPrefs key.
 */
using UnityEngine;
using UnityEngine.UI;

public class DownView : View<DownView>
{
    private static DownView _instance;

    private DownView()
    {
    }

    public static DownView Instance
    {
        get { return _instance; }
    }

    void Awake()
    {
        base.Awake();
        _instance = this;
    }

    void Start()
    {
        base.Start();
        EventTriggerListener.Get(gameObject).onClick += delegate(GameObject go) { Down(); };
    }

    private void Down()
    {
        Time.timeScale = 1f;
        GameControl2.Instance.DropAllBalls();
        Destroy(gameObject);
        MyCanvas.Main.RemoveView(this);
        PlayerPrefs.SetInt("Dowm", 1);
    }
}
