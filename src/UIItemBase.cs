/*
 * List entry that stores the data object passed to UpdateView and, on Start, wires its Button or
 * Toggle to report clicks and toggles to its owning UIItemCollection by setting itself as the
 * current selection. Drags are forwarded to the collection as well. _Collection must be assigned
 * before any click, toggle or drag arrives, or the handlers throw.
 */
using CoreFramework;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIItemBase : UIView
{
    /// <summary>
    /// Set by UpdateView and read when a click or toggle fires, so handlers always see the latest
    /// data.
    /// </summary>
    private System.Object _Data;

    public Selectable _Selectable;
    [HideInInspector]
    public UIItemCollection _Collection;

    protected override void Start()
    {
        SetOnClickListener();
    }

    protected virtual void Update()
    {
    }

    public override void UpdateView(System.Object data)
    {
        _Data = data;
    }

    public void EnableEvent(bool b)
    {
        // GetComponentsInChildren also returns colliders on this object itself, not only on its
        // children.
        Collider[] cs = GetComponentsInChildren<Collider>();
        foreach (var item in cs)
        {
            item.enabled = b;
        }
    }

    void SetOnClickListener()
    {
        var btn = _Selectable as Button;
        // If _Selectable is null or neither a Button nor a Toggle, no listener is attached.
        if (btn)
        {
            // Clearing listeners first keeps repeated setup from adding duplicate click handlers.
            btn.onClick.RemoveAllListeners();
            btn.onClick.AddListener(
                () =>
                {
                    OnClickItem(_Data);

                    if (PlayerPrefs.GetFloat("soundOn", 1) > 0)
                    {
                        Audio.PlayClickOk();
                    }
                }
            );
        }
        var toggle = _Selectable as Toggle;
        if (toggle)
        {
            toggle.onValueChanged.RemoveAllListeners();
            toggle.onValueChanged.AddListener(
                (bool b) =>
                {
                    OnToggleItem(b, _Data);
                }
            );

        }

    }

    public void OnToggleItem(bool v, System.Object data)
    {
        // The toggle value and the data argument are ignored; the only effect is marking this item
        // as selected.
        _Collection._CurrentSelect = this;
    }

    public void OnClickItem(System.Object data)
    {
        _Collection._CurrentSelect = this;
    }

    public void OnDrag(Vector2 delta)
    {
        // The drag delta is passed unchanged to the collection, which handles the scrolling or
        // movement.
        _Collection.Drag(delta);
    }

    public System.Object GetData()
    {
        return _Data;
    }
}
