/*
 * Forwards the EventSystem's pointer and drag callbacks on this object to assignable PointerEvent
 * fields, invoking each one only when it is set. One static flag records whether a drag is in
 * progress, and it is shared by every listener.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SpriteClickListener : MonoBehaviour, IPointerDownHandler, IBeginDragHandler, IDragHandler, IEndDragHandler, IPointerClickHandler, IPointerUpHandler, IEventSystemHandler
{
    /// <summary>
    /// Any listener becoming active clears the shared flag, so a drag interrupted by disabling its
    /// object does not leave isDrag true.
    /// </summary>
    private void OnEnable()
    {
        isDrag = false;
    }

    public void OnPointerClick(PointerEventData data)
    {
        if (this.OnSpriteClick != null)
        {
            this.OnSpriteClick.Invoke(data);
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        Debug.Log("OnPointerUp " + base.name);
        if (this.OnSpriteUp != null)
        {
            this.OnSpriteUp.Invoke(eventData);
        }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        Debuger.Log("OnPointerDown" + base.name);
        if (this.OnSpriteDown != null)
        {
            this.OnSpriteDown.Invoke(eventData);
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        Debuger.Log("SpriteClickListener onBeginDrag:" + base.name);
        isDrag = true;
        if (this.OnSpriteBeginDrag != null)
        {
            this.OnSpriteBeginDrag.Invoke(eventData);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (this.OnSpriteDrag != null)
        {
            this.OnSpriteDrag.Invoke(eventData);
        }
    }

    /// <summary>
    /// With Unity's standard input modules, pointer-up and click are sent before end-drag on
    /// release, so isDrag is still true while OnSpriteUp and OnSpriteClick subscribers run.
    /// </summary>
    public void OnEndDrag(PointerEventData eventData)
    {
        isDrag = false;
        Debuger.LogFormat("endDrag:{0} name:{1}", new object[]
        {
            eventData.position,
            base.name
        });
        if (this.OnSpriteEndDrag != null)
        {
            this.OnSpriteEndDrag.Invoke(eventData);
        }
    }

    public PointerEvent OnSpriteClick;

    public PointerEvent OnSpriteBeginDrag;

    public PointerEvent OnSpriteEndDrag;

    public PointerEvent OnSpriteDrag;

    public PointerEvent OnSpriteUp;

    public PointerEvent OnSpriteDown;

    /// <summary>
    /// Static, so one object's drag makes it true for every listener, and any listener's end-drag
    /// or OnEnable resets it.
    /// </summary>
    public static bool isDrag = false;
}
