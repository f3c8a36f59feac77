/*
 * Shows a ranking screen whose rows slide in one after another, with escape returning to the main
 * menu. Start registers the escape handler and starts the entry coroutine, and OnDestroy removes
 * that handler. The coroutine waits 0.2s, sizes both side images to 100 by 1250, then animates
 * each child of content in turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core.Easing;

public class RankView : View<RankView> {
	
	public GameObject content;
	public GameObject leftImageGo;
	public GameObject rightImageGo;

	private RectTransform leftImageTrans;
	private RectTransform rightImageTrans;

	void OnDestroy()
	{
		base.OnDestroy();
		EscapeManager.RemoveEscape ();
	}

	// Use this for initialization
	void Start () {
		base.Start ();
		DealInitEvent ();
		EscapeManager.AddEscape (() => {
			ReturnLastView();
		});
	}

	public override void ReturnLastView ()
	{
		// The main menu is rebuilt inside the fade callback, so its reset runs as part of the
		// transition.
		ViewTransition.Fade (() => {
			MyCanvas.Main.ReturnRoot();
			MainMenuView.Instance.InitAdView ();
			MainMenuView.Instance.loadHomePageAnimation ();
            MainMenuView.Instance.Refresh();
		});
	}

	public void DealInitEvent(){
        StartCoroutine(DelayShowRankCellList());
	}

    static System.Action lj;

    IEnumerator DelayShowRankCellList()
    {
        yield return new WaitForSeconds(0.2f);

        leftImageTrans = leftImageGo.GetComponent<RectTransform>();
        rightImageTrans = rightImageGo.GetComponent<RectTransform>();

        leftImageTrans.sizeDelta = new Vector2(100, 1250);
        rightImageTrans.sizeDelta = new Vector2(100, 1250);

        for(int i = 0; i < content.transform.childCount; i++)
        {
            GameObject go = content.transform.GetChild(i).gameObject;

            go.SetActive(true);
            // This is a world-space move that pushes x past 0 to -0.1 before the completion tween
            // brings it back to 0.
            Tweener overshoot = go.transform.DOMove(new Vector3(-0.1f,go.transform.position.y,0f),0.2f);
            overshoot.SetLoops(0);
            overshoot.OnComplete(()=>{
                go.transform.DOMove(new Vector3(0f, go.transform.position.y, 0f), 0.1f);
            });

            // Rows start 0.05s apart, so with 10 children the last one starts 0.45s after the
            // first.
            yield return new WaitForSeconds(.05f);
        }
    }
}
