/*
 * A scroll view that keeps track of whether it is being dragged. At start, every LongPressButton
 * inside it gets a link back to this scroll view. A button calls CheckPressedStill to register
 * itself and find out whether a drag is happening. When the drag ends, that button gets EndPress.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class LongPressScroll : ScrollRect {
    [SerializeField]
    private LongPressButton pressedButton;
    public bool isDrag { get; private set; }

    protected override void Start()
    {
        base.Start();

        LongPressButton[] btns = GetComponentsInChildren<LongPressButton>();
        foreach(var btn in btns)
        {
            btn.scroll = this;
        }
    }

    /// <summary>
    /// Registers the button even when no drag is happening, so a drag that starts later still ends
    /// its press.
    /// </summary>
    public bool CheckPressedStill(LongPressButton button)
    {
        pressedButton = button;

        if(isDrag)
        {
            return true;
        }
        return false;
    }

    public override void OnBeginDrag(PointerEventData eventData)
    {
        base.OnBeginDrag(eventData);

        isDrag = true;
    }

    public override void OnEndDrag(PointerEventData eventData)
    {
        base.OnEndDrag(eventData);
        isDrag = false;

        if (pressedButton)
        {
            pressedButton.EndPress();
        }

        // Clearing the button makes sure each registered press gets at most one EndPress.
        pressedButton = null;
    }
}
