/*
 * A popup message view. Start plays the popup sound and registers an Escape handler that closes
 * the toast only while it is MyCanvas's current view, and OnDestroy calls
 * EscapeManager.RemoveEscape. ShowToast either closes after 2 seconds and then runs a callback, or
 * closes through EscEvent after a caller-given duration. A click on the view also closes it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 提示框
/// </summary>
public class ToastView : View<ToastView>, IPointerClickHandler
{
    static ToastView instance;
    public Text msgText;
    System.Action action;

    public static ToastView Instance
    {
        get { return instance; }
    }

    void Awake()
    {
        base.Awake();
        instance = this;
    }

    void Start()
    {
        base.Start();
        SoundManager.Play(SoundManager.SoundType.popup);
        EscapeManager.AddEscape(() =>
        {
            if (MyCanvas.Main.CurrentView is ToastView) { EscEvent(); }
        });
    }

    public void ShowToast(string msg, System.Action action)
    {
        msgText.text = msg;
        this.action = action;
        // The action runs after RemoveView, so it must not assume the toast is still shown.
        StartCoroutine(Dismiss());
    }

    public void ShowToast(string msg, float duration)
    {
        msgText.text = msg;
        // Invoke finds the method by its name string, so EscEvent must keep that name.
        Invoke("EscEvent", duration);
    }

    private IEnumerator Dismiss()
    {
        yield return new WaitForSeconds(2f);
        MyCanvas.Main.RemoveView(this);
        action();
    }

    void Update()
    {

    }

    private void OnDestroy()
    {
        EscapeManager.RemoveEscape();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        MyCanvas.Main.RemoveView(this);
    }

    public void EscEvent()
    {
        MyCanvas.Main.RemoveView(this);
    }
}
