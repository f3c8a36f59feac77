/*
 * Forwards drag events on this object to an EnhanceScrollView: each drag step passes the pointer's
 * movement, and drag end lets the view finish. Until SetScrollView supplies a view, only the base
 * handling runs.
 */
using UnityEngine.EventSystems;
/// <summary>
/// 拖拽进度条
/// </summary>
public class UDragEnhanceView : EventTrigger
{
    private EnhanceScrollView enhanceScrollView;

    public UDragEnhanceView() 
    {
    }

    public void SetScrollView(EnhanceScrollView view) 
    {
        this.enhanceScrollView = view;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);
    }
    public override void OnDrag(PointerEventData eventData)
    {
        base.OnDrag(eventData);
        if (this.enhanceScrollView != null)
        {
            // delta is the pointer movement since the previous drag event.
            this.enhanceScrollView.OnDragEnhanceViewMove(eventData.delta);
        }
    }


    public  override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        if (this.enhanceScrollView != null)
        {
            this.enhanceScrollView.OnDragEnhanceViewEnd();
        }
    }
}
