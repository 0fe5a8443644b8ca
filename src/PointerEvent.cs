/*
 * Callback for a pointer event on a scene object.
 */
using UnityEngine.EventSystems;

public delegate void PointerEvent(PointerEventData eventData);
