/*
 * Plays a one-shot rainbow animation at a given spot. Play flips and turns the object, spins the
 * rainbow child for one second, and pops two cloud children in overlapping scale sequences. When
 * the second cloud's sequence ends, the object hides itself and passes itself to the callback
 * given to Init, so Init must run before the first Play completes.
 */
using DG.Tweening;
using UnityEngine;
using System;

public class RainbowEffect : MonoBehaviour {

    public Transform rainbowTransform;

    public Transform startCloud;
    public Transform endCloud;

    Action<RainbowEffect> cycleAction;
    Tweener rotateTweener;
    Sequence startSeq;
    Sequence endSeq;

    void Start () {
		
	}
	
	void Update () {
		
	}

    public void Init(Action<RainbowEffect> cycleAction) {
        this.cycleAction = cycleAction;
    }

    public void Play(Vector3 pos, int flipX,int flipY,int rotate) {
        // Negative flip values mirror the whole effect; for example, 1 and -1 flip it only
        // vertically.
        transform.localScale = new Vector3(flipX, flipY, 1);
        // A zero-duration tween applies the z rotation at once.
        transform.DOLocalRotate(new Vector3(0, 0, rotate), 0 ,RotateMode.FastBeyond360);
        gameObject.SetActive(true);
        transform.position = pos;

        rainbowTransform.Rotate(new Vector3(0, 0, 180));
        rainbowTransform.localRotation = new Quaternion(0, 0, 180, 0);
        rotateTweener = rainbowTransform.DOLocalRotate(new Vector3(0, 0, 530), 1, RotateMode.FastBeyond360)
            .OnComplete(() => {

            });

        //阴云消失
        startCloud.localScale = Vector3.zero;
        //晴云出现
        endCloud.localScale = Vector3.zero;

        startSeq = DOTween.Sequence();
        startSeq.Append(startCloud.DOScale(Vector3.one, 0.2f));
        startSeq.Append(startCloud.DOScale(Vector3.one * 0.8f, 0.2f));
        startSeq.Append(startCloud.DOScale(Vector3.one, 0.2f));
        startSeq.Append(startCloud.DOScale(Vector3.zero, 0.2f));
        startSeq.Play();

        endSeq = DOTween.Sequence();
        // The 0.25s delay starts this cloud while the first is still animating, so it ends at
        // about 1.05s against 0.8s for the first.
        endSeq.Append(endCloud.DOScale(Vector3.one, 0.2f).SetDelay(0.25f));
        endSeq.Append(endCloud.DOScale(Vector3.one * 0.8f, 0.2f));
        endSeq.Append(endCloud.DOScale(Vector3.one, 0.2f));
        endSeq.Append(endCloud.DOScale(Vector3.zero, 0.2f).OnComplete(()=> {
            gameObject.SetActive(false);
            cycleAction(this);
        }));
        endSeq.Play();
    }

    public void Stop() {
        if(rotateTweener != null) {
            rotateTweener.Kill();
        }
        if(startSeq != null) {
            startSeq.Kill();
        }
    }
}
