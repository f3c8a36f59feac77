using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ViewTransition : MonoBehaviour
{
    public static ViewTransition Instance = null;
    public CanvasGroup canvasGroup;
    public System.Action toDo;
    public System.Action endToDo;
    float delay;
    const float FadeTime = 0.25f;
    private Tween fadeTween;

    void Awake()
    {
        Instance = this;
    }

    IEnumerator Start()
    {
        canvasGroup.alpha = 0;
        if (delay > 0) { yield return new WaitForSeconds(delay); }
        fadeTween = canvasGroup
            .DOFade(1, FadeTime)
            .SetUpdate(true)
            .OnComplete(() =>
        {
            CompleteToDo();
        });
    }

    private void Update()
    {
        // Moved to the last sibling every frame so views added later still render beneath the
        // overlay.
        this.transform.SetAsLastSibling();
    }

    void CompleteToDo()
    {
        if (toDo != null) { toDo(); }
        this.transform.SetAsLastSibling();
        fadeTween = canvasGroup
            .DOFade(0, FadeTime)
            .SetUpdate(true)
            .OnComplete(() =>
        {
            // DestroyImmediate runs OnDestroy at once, clearing Instance before endToDo runs, so
            // endToDo can start a new Fade that creates a fresh overlay.
            DestroyImmediate(gameObject);
            if (endToDo != null) { endToDo(); }
        });
    }

    void OnDestroy()
    {
        Instance = null;
    }

    public static ViewTransition Fade(System.Action todo)
    {
        return Fade(todo, 0);
    }

    public static ViewTransition Fade(System.Action todo, float delay)
    {
        if (Instance != null)
        {
            // Killing the running tween stops a pending fade-out from destroying the overlay and
            // skips its OnComplete.
            if (Instance.fadeTween != null) { Instance.fadeTween.Kill(); }
            Instance.toDo = todo;
            // The duration scales with the remaining opacity: from alpha 0.6 the fade-in takes (1
            // - 0.6) * 0.25 = 0.1 s.
            Instance.fadeTween = Instance.canvasGroup
                .DOFade(1, (1f - Instance.canvasGroup.alpha) * FadeTime)
                .SetUpdate(true)
                .OnComplete(() =>
            {
                Instance.CompleteToDo();
            });
        }
        else
        {
            Instance = PrefabManager.New("ViewTransition").GetComponent<ViewTransition>();
            Instance.transform.SetParent(MyCanvas.Main.transform, false);
            Instance.toDo = todo;
            // delay applies only to a newly created overlay; the existing-overlay branch ignores
            // it.
            Instance.delay = delay;
        }
        return Instance;
    }

    public void OnEnd(System.Action todo)
    {
        // Replaces any previously set end action rather than adding to it.
        endToDo = todo;
    }
}
