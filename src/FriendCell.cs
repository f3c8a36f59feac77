/*
 * Fills and animates one leaderboard row: FillData writes rank, a shortened name, score and an
 * avatar loaded asynchronously, and Hide and Show use DOTween to collapse or expand the row's
 * layout size and fade its CanvasGroup. Both animations wait 0.5 seconds and then run for 0.3
 * seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine.Events;
using System;


public class FriendCell : MonoBehaviour
{
    public Text positionText;
    public Image avatarImage;
    public Text nameText;
    public Text scoreText;
    public LayoutElement le;
    public CanvasGroup cg;

    void Start()
    {

    }

    /// <summary>
    /// Names longer than 7 characters are cut to 7 and followed by "...", so "Alexander" becomes
    /// "Alexand..."; a null name is passed through unchanged.
    /// </summary>
    public void FillData(PlayFab.ClientModels.PlayerLeaderboardEntry data)
    {
        string name = data.DisplayName;
        if (name != null && name.Length > 7)
        {
            name = name.Substring(0, 7) + "...";
        }

        gameObject.SetActive(true);
        // Position is zero-based, so entry 0 shows as rank 1.
        positionText.text = (data.Position + 1).ToString();
        nameText.text = name;
        scoreText.text = data.StatValue.ToString();

        if (data.Profile != null)
        {
            WebImageManager.Instance.LoadImage(data.Profile.AvatarUrl,
                (sprite) =>
                {
                    // A failed load yields a null sprite, which leaves whatever avatar the cell
                    // already showed.
                    if (sprite != null)
                    {
                        avatarImage.sprite = sprite;
                    }
                });
        }
    }

    /// <summary>
    /// Starts from a height of 180 and shrinks to zero while fading out; at the end the cell is
    /// deactivated and completeAction is invoked directly, so it must not be null.
    /// </summary>
    public void Hide(Action<FriendCell> completeAction)
    {
        le.preferredHeight = 180;

        le.DOPreferredSize(Vector2.zero, 0.3f).SetDelay(0.5f).OnComplete(() =>
        {
            gameObject.SetActive(false);
            completeAction(this);
        });

        cg.DOFade(0, 0.3f).SetDelay(0.5f);
    }

    /// <summary>
    /// Width is Screen.width/7 in integer division, e.g. 1080 gives 154; completeAction may be
    /// null.
    /// </summary>
    public void Show(int toIndex, Action completeAction)
    {
        gameObject.SetActive(true);

        le.preferredHeight = 180;
        le.preferredWidth = Screen.width/7;
        le.DOPreferredSize(new Vector2(Screen.width / 7, 180), 0.3f).SetDelay(0.5f);
        cg.DOFade(1, 0.3f).SetDelay(0.5f).OnComplete(() =>
        {
            if (completeAction != null) completeAction();
        }); ;
    }
}
