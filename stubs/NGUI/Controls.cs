// Stand-in for NGUI's controls: UIWidgetContainer, UIButtonColor, UIButton, UIProgressBar,
// UISlider, UIPopupList, UIScrollView, UIDragScrollView, UIGrid and UICamera. They keep their
// state and run their callbacks on the NGUI events the host part sends (OnClick, OnDrag, OnDragEnd).
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIWidgetContainer : MonoBehaviour { }

public class UIButtonColor : UIWidgetContainer
{
    public Color defaultColor = Color.white;
    public Color hover = Color.white;
    public Color pressed = new Color(0.5f, 0.5f, 0.5f);
    public Color disabledColor = new Color(0.5f, 0.5f, 0.5f);
}

public class UIButton : UIButtonColor
{
    public static UIButton current;

    public List<EventDelegate> onClick = new List<EventDelegate>();

    protected void OnClick()
    {
        if (!enabled) return;
        UIButton previous = current;
        current = this;
        EventDelegate.Execute(onClick);
        current = previous;
    }
}

public class UIProgressBar : UIWidgetContainer
{
    public delegate void OnDragFinished();

    public List<EventDelegate> onChange = new List<EventDelegate>();
    public OnDragFinished onDragFinished;

    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }

    // Ends a drag of this bar, as a player's release does: runs onDragFinished.
    public void EndDrag()
    {
        if (onDragFinished != null) onDragFinished();
    }

    protected void OnDragEnd() { EndDrag(); }
}

public class UISlider : UIProgressBar { }

public class UIPopupList : UIWidgetContainer
{
    public static UIPopupList current;

    public List<string> items = new List<string>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    string mSelected;

    public string value
    {
        get { return mSelected; }
        set
        {
            if (mSelected == value) return;
            mSelected = value;
            UIPopupList previous = current;
            current = this;
            EventDelegate.Execute(onChange);
            current = previous;
        }
    }
}

public class UIScrollView : MonoBehaviour
{
    public UIProgressBar horizontalScrollBar;

    bool mDragging;

    public bool isDragging { get { return mDragging; } }

    protected void OnDrag(Vector2 delta) { mDragging = true; }
    protected void OnDragEnd() { mDragging = false; }
    protected void OnPress(bool isPressed) { if (!isPressed) mDragging = false; }
}

public class UIDragScrollView : MonoBehaviour
{
    public Action OnWasDragged;

    protected void OnDrag(Vector2 delta)
    {
        if (OnWasDragged != null) OnWasDragged();
    }
}

// Lays its active children out in name order, cellWidth apart along one line.
public class UIGrid : UIWidgetContainer
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        List<Transform> children = new List<Transform>();
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) children.Add(child);
        children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
        for (int i = 0; i < children.Count; i++)
            children[i].localPosition = new Vector3(cellWidth * i, 0f, children[i].localPosition.z);
    }
}

// The event state of NGUI's input camera; the host part sets these before it sends an event.
public class UICamera : MonoBehaviour
{
    public class MouseOrTouch
    {
        public GameObject pressed;
    }

    public static Camera currentCamera;
    public static MouseOrTouch currentTouch;
    public static Vector2 lastTouchPosition;
}
