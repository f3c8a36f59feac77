/*
 * A tip view that, when tapped, flies a copy of its Bg/Image child to GameView2's Line object. It
 * then shows that line, hides the timer text, destroys itself, removes itself from MyCanvas and
 * stores PlayerPrefs key Line = 1.
 */
using UnityEngine;
using DG.Tweening;

public class TipsView : View<TipsView>
{
    static TipsView _instance;
    public static TipsView Instance
    {
        get
        {
            return _instance;
        }
    }
    private TipsView() { }
    void Awake()
    {
        base.Awake();
        _instance = this;
    }

    void Start()
    {
        base.Start();
        EventTriggerListener.Get(gameObject).onClick += obj =>
        {
            LineMove();
        };
    }

    void Update()
    {

    }

    public void Linetip()
    {
    }

    void LineMove()
    {
        var tipImage = transform.Find("Bg/Image").gameObject;

        var destination = GameView2.Instance.Line.gameObject;

        // The copy is parented to this view's parent so it keeps flying after this object is
        // deactivated just below.
        var go = Instantiate(tipImage, tipImage.transform.position, tipImage.transform.rotation);
        go.transform.SetParent(transform.parent);
        go.transform.localScale = Vector3.one;

        gameObject.SetActive(false);
        // The flight takes 1 second in world space, and all cleanup waits for it to finish.
        go.transform.DOMove(destination.transform.position, 1).OnComplete(() =>
        {
            Destroy(go);
            destination.SetActive(true);
            GameView2.Instance.timeText.gameObject.SetActive(false);
			Destroy(gameObject);
            MyCanvas.Main.RemoveView(this);
            PlayerPrefs.SetInt("Line", 1);
        });
    }
}
