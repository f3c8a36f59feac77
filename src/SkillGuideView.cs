/*
 * A guide dialog that shows a ball's or a prop's image with a title, a subtitle and two buttons.
 * Init or InitPropGuide fills it in and stores the confirm and cancel actions, and the click hooks
 * added in Start invoke them.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System;

public class SkillGuideView : View<SkillGuideView> {
    public Image ballImage;
    public Text titleText;
    public Text subTitleText;
    public GameObject confirmButton;
    public GameObject cancelButton;
    int Id;
    Action confirmAction;
    Action cancelAction;

    void Start() {
        // base.Start() records this view in MyCanvas.Main's history and view stack; this Start
        // hides the base method instead of overriding it, so dropping the call skips that
        // registration.
        base.Start();
        EventTriggerListener.Get(confirmButton).onClick += OnConfirmClick;
        EventTriggerListener.Get(cancelButton).onClick += OnCancelClick;
    }

    /// <summary>
    /// Confirm leaves the dialog open and only runs the supplied action, so that action must close
    /// the view if closing is wanted.
    /// </summary>
    void OnConfirmClick(GameObject go) {
        if (confirmAction != null) {
            confirmAction();
        }
    }

    /// <summary>
    /// Cancel removes the view first and then runs the action.
    /// </summary>
    void OnCancelClick(GameObject go) {
        MyCanvas.Main.RemoveView(this);
        if (cancelAction != null) {
            cancelAction();
        }
    }

    public void Init(BallInfo info, string title, string subTitle, Action _confirmAction, Action _cancelAction) {
        Id = info.BallId;
        ballImage.sprite = info.BallImage;
        titleText.text = title;
        subTitleText.text = subTitle;
        confirmAction = _confirmAction;
        cancelAction = _cancelAction;
    }

    public void InitPropGuide(PropInfo info, string title, string subTitle, Action _confirmAction, Action _cancelAction) {
        Id = info.Id;
        ballImage.sprite = info.PropImage;
        titleText.text = title;
        subTitleText.text = subTitle;
        confirmAction = _confirmAction;
        cancelAction = _cancelAction;
    }
}
