/*
 * Forwards drag gestures on this image to an EnhanceScrollView, so dragging moves the carousel and
 * releasing lets it settle.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class DrawImage : EventTrigger
{
    private EnhanceScrollView enhanceScrollView;

    public void SetScrollView(EnhanceScrollView view)
    {
        enhanceScrollView = view;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
        // Fetched again at every drag start from the open ShopView, replacing any view given by
        // SetScrollView.
        enhanceScrollView = View<ShopView>.Current.GetCurrentBar();
    }

    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);

        // Skipped when no bar was found, so the drag does nothing.
        if (enhanceScrollView != null)
        {
            enhanceScrollView.OnDragEnhanceViewMove(eventData.delta);
        }
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);

        if (enhanceScrollView != null)
        {
            enhanceScrollView.OnDragEnhanceViewEnd();
        }
    }
}
