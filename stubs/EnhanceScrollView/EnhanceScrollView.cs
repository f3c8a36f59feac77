// Small working replacement of the EnhanceScrollView carousel asset, written from its callers
// (ShopView, UDragEnhanceView, DrawImage, BallEnhanceItem, ItemEnhanceItem): the items under the
// bar, one of them in the centre; a click or a drag moves the centre. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;

public class EnhanceScrollView : MonoBehaviour
{
    public List<EnhanceItem> listEnhanceItems = new List<EnhanceItem>();
    public EnhanceItem curCenterItem;
    /// <summary>Dragged screen pixels that move the centre by one item; also the items' spacing.</summary>
    public float cellWidth = 250f;
    float dragged;

    /// <summary>Gathers the items under the bar, runs each item's OnStart, and centres one; hands
    /// itself to the drag view on its object (SetScrollView, a game class the stand-in cannot name).</summary>
    public void Init()
    {
        SendMessage("SetScrollView", this);
        listEnhanceItems.Clear();
        foreach (Transform child in transform)
        {
            var item = child.GetComponent<EnhanceItem>();
            if (item == null) continue;
            item.scrollView = this;
            listEnhanceItems.Add(item);
        }
        foreach (var item in listEnhanceItems) item.Begin();
        if (listEnhanceItems.Count > 0) Centre(0);
    }

    public void SetHorizontalTargetItemIndex(EnhanceItem item)
    {
        int index = listEnhanceItems.IndexOf(item);
        if (index >= 0) Centre(index);
    }

    public void OnDragEnhanceViewMove(Vector2 delta) { dragged += delta.x; }

    /// <summary>A drag to the left brings the next items to the centre; the carousel wraps around.
    /// Then each item hears DrayOver (the drag is over), by message as the items are game classes.</summary>
    public void OnDragEnhanceViewEnd()
    {
        int steps = Mathf.RoundToInt(-dragged / cellWidth);
        dragged = 0;
        if (listEnhanceItems.Count == 0) return;
        int n = listEnhanceItems.Count;
        if (steps != 0) Centre(((listEnhanceItems.IndexOf(curCenterItem) + steps) % n + n) % n);
        foreach (var item in listEnhanceItems) item.SendMessage("DrayOver");
    }

    void Centre(int index)
    {
        int n = listEnhanceItems.Count;
        curCenterItem = listEnhanceItems[index];
        var offsets = new int[n];
        for (int i = 0; i < n; i++)
        {
            int offset = ((i - index) % n + n) % n;
            if (offset > n / 2) offset -= n;
            offsets[i] = offset;
            var item = listEnhanceItems[i];
            var p = item.transform.localPosition;
            item.transform.localPosition = new Vector3(offset * cellWidth, p.y, p.z);
            item.SetSelectState(i == index);
        }
        // Depths go from the outside in, so the centred item is set last and ends up on top.
        for (int d = n / 2; d >= 0; d--)
            for (int i = 0; i < n; i++)
                if (Mathf.Abs(offsets[i]) == d) listEnhanceItems[i].Depth(1f - d / (float)n, n);
    }
}

public class EnhanceItem : MonoBehaviour
{
    internal EnhanceScrollView scrollView;

    internal void Begin() => OnStart();
    internal void Depth(float depthCurveValue, int itemCount) => SetItemDepth(depthCurveValue, itemCount, itemCount);

    protected virtual void OnStart() { }
    protected virtual void SetItemDepth(float depthCurveValue, int depthFactor, float itemCount) { }
    public virtual void SetSelectState(bool isCenter) { }

    /// <summary>Centres this item.</summary>
    public void OnClickEnhanceItem()
    {
        if (scrollView != null) scrollView.SetHorizontalTargetItemIndex(this);
    }
}
