/*
 * Turns the start of a drag into one directional action when its first movement passes a
 * configured threshold, and otherwise treats the touch as a click. Start caches the drag handlers
 * on passDragTo and the click handler on passClickTo. OnBeginDrag makes the decision and sets
 * isDrag, and OnDrag and OnEndDrag forward events only while isDrag holds.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class SlideThreshold : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler {

    [System.Serializable]
    public class ThresholdEvent : UnityEvent<SlideThreshold> { }

    [System.Serializable]
    public class Threshold {
        public float threshold;
        public ThresholdEvent action;
    }

    public Threshold up;
    public Threshold down;
    public Threshold left;
    public Threshold right;

    public GameObject passDragTo;
    public GameObject passClickTo;

    private IDragHandler passDrag;
    private IBeginDragHandler passBeginDrag;
    private IEndDragHandler passEndDrag;
    private IPointerClickHandler passClick;

    private bool isDrag;


    void Start() {
        if (passDragTo != null) {
            passDrag = passDragTo.GetComponent(typeof(IDragHandler)) as IDragHandler;
            passBeginDrag = passDragTo.GetComponent(typeof(IBeginDragHandler)) as IBeginDragHandler;
            passEndDrag = passDragTo.GetComponent(typeof(IEndDragHandler)) as IEndDragHandler;
        }
        if (passClickTo != null) {
            passClick = passClickTo.GetComponent(typeof(IPointerClickHandler)) as IPointerClickHandler;
        }
    }

    /// <summary>
    /// Fires when delta has the same sign as the threshold and a larger magnitude. Example: a left
    /// threshold of -30 and dx of -45 give a positive product and 30 &lt; 45, so it fires. A
    /// threshold of 0 never fires.
    /// </summary>
    bool checkAndGo(float delta, Threshold t) {
        if (delta * t.threshold > 0 && Mathf.Abs(t.threshold) < Mathf.Abs(delta)) {
            t.action.Invoke(this);
            return true;
        }
        return false;
    }

    public void OnDrag(PointerEventData eventData) {
        if (isDrag && passDrag != null) {
            passDrag.OnDrag(eventData);
        }
    }

    public void OnEndDrag(PointerEventData eventData) {
        if (isDrag && passEndDrag != null) {
            passEndDrag.OnEndDrag(eventData);
        }
        isDrag = false;
    }

    public void OnBeginDrag(PointerEventData eventData) {
        var dx = eventData.delta.x;
        var dy = eventData.delta.y;
        // The dominant axis is tried first, and short-circuiting means at most one action fires
        // per drag.
        if (Mathf.Abs(dx) > Mathf.Abs(dy)) {
            // think horisontal
            isDrag = checkAndGo(dx, left) || checkAndGo(dx, right);
            isDrag = isDrag || checkAndGo(dy, up) || checkAndGo(dy, down);
        } else {
            // think vertical
            isDrag = checkAndGo(dy, up) || checkAndGo(dy, down);
            isDrag = isDrag || checkAndGo(dx, left) || checkAndGo(dx, right);
        }
        
        if (isDrag) {
            if (passBeginDrag != null) {
                passBeginDrag.OnBeginDrag(eventData);
            }
        } else {
            // No threshold was passed, so a blank event goes to the click target instead of
            // starting a drag.
            PointerEventData eventDataEmulate = new PointerEventData(EventSystem.current);
            if (passClick != null) {
                passClick.OnPointerClick(eventDataEmulate);
            }
        }
    }
}
