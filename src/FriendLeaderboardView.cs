/*
 * Renders a friend leaderboard as a horizontally scrolled row of cells cloned from a template,
 * with one entry highlighted. ShowView lays out the list and scrolls toward the highlighted cell.
 * MoveCell does the same, then animates that cell from its old rank to a new one through chained
 * callbacks: scroll to the old slot, hide the cell, scroll to the new slot, reorder cells and
 * data, refill every cell, show the moved cell and tilt it. The fields MoveCell saves drive
 * ChangeViewCurrentCell, so MoveCell must set them before that method scrolls.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using PlayFab.ClientModels;
using UnityEngine;
using UnityEngine.UI;

public class FriendLeaderboardView : MonoBehaviour
{
    public ScrollRect scrollRect;
    public Transform cellParent;
    public GameObject originalCell;
    public Sprite bgSprite;

    public List<FriendCell> cellList = new List<FriendCell>();
    private int listCount;

    private int fromIndex;
    private int toIndex;


    void Start()
    {
    }

    void Update()
    {
    }

    public void OnCloseClick()
    {
    }


    //排行榜重排
    public void MoveCell(List<PlayerLeaderboardEntry> dataList, int fromIndex, int toIndex)
    {
        // Builds one cell per entry in the list's order, in place of the old cells. fromIndex and
        // toIndex must be valid indices of dataList.
        foreach (var cell in cellList)
        {
            Destroy(cell.gameObject);
        }
        cellList.Clear();
        for (int i = 0; i < dataList.Count; i++)
        {
            GameObject go = Instantiate(originalCell);
            go.transform.SetParent(cellParent, false);
            go.GetComponent<FriendCell>().FillData(dataList[i]);
            cellList.Add(go.GetComponent<FriendCell>());
        }

        FriendCell movingCell = cellList[fromIndex];
        // The moving cell's rank text is tinted orange so it stands out during the animation.
        cellList[fromIndex].positionText.color = new Color(1f, 0.58f, 0.09f);

        listCount = cellList.Count;
        this.fromIndex = fromIndex;
        this.toIndex = toIndex;


        Action action = () =>
        {
            cellList[fromIndex].Hide(cell =>
            {
                Action moveAndShow = delegate
                {
                    // The cell and its data entry are removed at fromIndex and reinserted at
                    // toIndex in the shortened list, so moving 8 to 2 shifts entries 2 to 7 into 3
                    // to 8.
                    cellList.RemoveAt(fromIndex);
                    cellList.Insert(toIndex, movingCell);

                    PlayerLeaderboardEntry playerLeaderboardEntry = dataList[fromIndex];
                    dataList.RemoveAt(fromIndex);
                    dataList.Insert(toIndex, playerLeaderboardEntry);

                    movingCell.transform.SetSiblingIndex(toIndex);

                    var count = cellList.Count;
                    for (int i = 0; i < count; i++)
                    {
                        cellList[i].FillData(dataList[i]);
                        // The rank text is the cell's sibling position plus one, so it follows the
                        // hierarchy order set by SetSiblingIndex above.
                        cellList[i].positionText.text = (cellList[i].transform.GetSiblingIndex() + 1).ToString();
                    }


                    movingCell.Show(toIndex, () =>
                    {
                        Sequence sequence = DOTween.Sequence();
                        Tween tilt = movingCell.transform.DOLocalRotate(new Vector3(0, 0, 20), 0.15f);
                        Tween counterTilt = movingCell.transform.DOLocalRotate(new Vector3(0, 0, -20), 0.15f);
                        Tween straighten = movingCell.transform.DOLocalRotate(new Vector3(0, 0, 0), 0.15f);
                        sequence.Append(tilt).Append(counterTilt).Append(straighten);
                    });
                };

                ChangeViewCurrentCell(toIndex, moveAndShow);
            });
        };

        ChangeViewCurrentCell(fromIndex, action);
    }

    public void ChangeViewCurrentCell(int index, Action action)
    {
        // Shifts by (index - 3) slots of one-seventh of the screen width: index 10 on a 1080-pixel
        // screen gives x = 1080, so the parent moves to -1080.
        float x = (index - 3) * Screen.width / 7f;
        // The check uses the stored fromIndex field, not the index argument, so both scrolls of
        // one MoveCell are skipped together when the start rank is among the first seven, and the
        // action then runs at once.
        if (listCount <= 7 || fromIndex <= 6)
        {
            action?.Invoke();
            return;
        }

        Tweener tweener = cellParent.transform.DOLocalMoveX(-x, 1f).OnComplete(() => { action?.Invoke(); });
    }

    public void ShowView(List<PlayerLeaderboardEntry> dataList, int index)
    {
        // Old cells are hidden, destroyed and dropped from the list.
        foreach (var cell in cellList)
        {
            cell.gameObject.SetActive(false);
            Destroy(cell.gameObject);
        }

        cellList.Clear();
        for (int i = 0; i < dataList.Count; i++)
        {
            GameObject go = Instantiate(originalCell);
            go.transform.SetParent(cellParent, false);
            go.GetComponent<FriendCell>().FillData(dataList[i]);
            cellList.Add(go.GetComponent<FriendCell>());
        }

        cellList[index].positionText.color = new Color(1f, 0.58f, 0.09f);
        Debug.Log(cellList[index].positionText);
        // Indices 0 to 6 need no scroll. Larger ones use the same offset formula as
        // ChangeViewCurrentCell.
        if (index <= 6)
        {
            return;
        }

        float x = (index - 3) * Screen.width / 7f;

        Tweener tweener = cellParent.transform.DOLocalMoveX(-x, 1f);
    }

    private void OnDestroy()
    {
    }
}
