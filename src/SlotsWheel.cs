/*
 * Shows a long list in a ScrollRect by keeping a small pool of slot instances and reassigning them
 * to item indices as the content scrolls. PopulateScroll sizes the content panel from the prefab
 * and viewport, fills FreeSlots with the pool and forces one placement pass. onScrollRectChange,
 * hooked to the scroll event, finds the first index in view, moves slots between hidden and
 * visible, and calls the filler for each newly shown index. Vertical lists fill rows left to
 * right, and horizontal lists fill columns top to bottom. Population waits in Update while the
 * viewport has no size.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

[RequireComponent(typeof(ScrollRect))]
public class SlotsWheel : MonoBehaviour {

    public enum Orientation {
        Vertical,
        Horizontal
    }

    public delegate void SlotFiller(int index, WindowElement slot);

    /// <summary>
    /// Tracks one item index: the instance showing it, if any, and whether it is on screen.
    /// </summary>
    class SlotState {
        public WindowElement slot;
        public bool visible = false;
    }

    List<SlotState> Slots = new List<SlotState>();
    public Orientation orientation;

    public RectTransform viewport;
    public RectTransform contentPanel;

    public bool ResizeContent = false;

    /// <summary>
    /// Holds the instances not assigned to any index; after each PopulateScroll, free and visible
    /// instances together number VisibleElements.
    /// </summary>
    Stack<WindowElement> FreeSlots = new Stack<WindowElement>();

    /// <summary>
    /// Rejects content that has layout components, because slots are placed by anchoredPosition and
    /// a layout group would override those positions. It then sets the ScrollRect to scroll only
    /// along the orientation, with clamped movement.
    /// </summary>
    void Awake() {
        if (orientation == Orientation.Horizontal && Rows < 1) {
            throw new System.Exception("When orientation is horizontal, you must declare more than 0 zero rows.");
        }
        if (contentPanel == null) {
            throw new System.Exception("Assign content panel.");
        }
        if (contentPanel.GetComponent<ContentSizeFitter>() != null || contentPanel.GetComponent<GridLayoutGroup>() != null || contentPanel.GetComponent<VerticalLayoutGroup>() != null) {
            throw new System.Exception("SlotsWheel error, content can not contain layout components");
        }
        var sr = gameObject.GetComponent<ScrollRect>() ?? gameObject.AddComponent<ScrollRect>();
        sr.content = contentPanel;
        sr.horizontal = orientation == Orientation.Horizontal;
        sr.vertical = orientation == Orientation.Vertical;
        sr.movementType = ScrollRect.MovementType.Clamped;
        sr.viewport = viewport;
    }

    int Rows = 1;

    public void Refresh() {
    }

    int _MaxVisibleElements;
    /// <summary>
    /// Computed on first use and cached while nonzero, so later populations reuse the first value.
    /// </summary>
    int MaxVisibleElements {
        get {
            if (_MaxVisibleElements == 0) {
                _MaxVisibleElements = calculateMaxVisibleElements();
            }
            return _MaxVisibleElements;
        }
    }

    void Update() {
        // Retries a population that was deferred because the viewport had no size; the retry skips
        // the size check.
        if (WaitForPopulate != null && WaitForPopulate < Time.realtimeSinceStartup) {
            PopulateScroll(SlotFun, ElementsNum);
        }
    }

    public void PopulateScroll(System.Type prefabType, SlotsWheel.SlotFiller slotFiller, int elementsNum, SlotsWheel.SlotFiller slotReleaser = null) {
        // Resolves the prefab for prefabType before taking the shared population path.
        SlotPrefab = _.WindowsManager.GetPrefab(prefabType).GetComponent<WindowElement>();
        if (SlotPrefab == null) {
            throw new System.Exception("There is no prefab with WindowElement of type " + prefabType.Name);
        }
        PopulateScroll(slotFiller, elementsNum);
    }

    public void PopulateScroll<T>(SlotsWheel.SlotFiller slotFiller, int elementsNum, SlotsWheel.SlotFiller slotReleaser = null) where T : WindowElement {
        PopulateScroll(typeof(T), slotFiller, elementsNum, slotReleaser);
    }

    SlotsWheel.SlotFiller SlotFun;
    int VisibleElements;
    int ElementsNum;
    WindowElement SlotPrefab;

    /// <summary>
    /// Realtime deadline for a deferred population; null when none is pending.
    /// </summary>
    float? WaitForPopulate;

    void PopulateScroll(SlotsWheel.SlotFiller slotFun, int elementsNum) {
    try {
        SlotFun = slotFun;
        ElementsNum = elementsNum;

        // Only a first attempt checks the viewport. A zero size defers for 0.1 seconds of
        // realtime, and Update then calls back with WaitForPopulate still set.
        if (WaitForPopulate == null) {
            if (viewport.GetHeight() <= 0 || viewport.GetWidth() <= 0) {
                WaitForPopulate = Time.realtimeSinceStartup + 0.1f;
                return;
            }
        }

        WaitForPopulate = null;

        //Calculating spacings and padding
        var enablePadding = !SlotPrefab.GetComponent<WindowElement>().DisablePaddingInLists;
        var PrefabHeight = (int)SlotPrefab.GetComponent<RectTransform>().GetHeight();
        var PrefabWidth = (int)SlotPrefab.GetComponent<RectTransform>().GetWidth();
        // Spacings include 10 percent padding unless the prefab disables list padding.
        YSpacing = (int)(PrefabHeight * (enablePadding ? 1.1f : 1.0f));
        XSpacing = (int)(PrefabWidth * (enablePadding ? 1.1f : 1.0f));
        PaddingLeft = enablePadding ? (int)(PrefabHeight * 0.1f) : 0;
        PaddingTop = enablePadding ? (int)(PrefabWidth * 0.1f) : 0;

        switch (orientation) {
            case Orientation.Vertical: {
                //Calculate columns and padding left for big screens
                var viewWidth = ((int)viewport.GetWidth());
                if (PrefabWidth > viewWidth) {
                    if (ResizeContent) {
                        viewWidth = PrefabWidth;
                        contentPanel.SetWidth(PrefabWidth);
                        viewport.SetWidth(PrefabWidth);
                    } else {
                        PrefabWidth = viewWidth;
                    }
                }
                // Spare width is shared as equal gaps between and around the columns. Example: a
                // viewport of 650 and a prefab of 200 give 3 columns with 50 spare, so PaddingLeft
                // is 12 and, with padding, XSpacing is 212.
                Columns = viewWidth / PrefabWidth;

                var spaceWidth = viewWidth - Columns * PrefabWidth;
                PaddingLeft = spaceWidth / (Columns + 1);

                if (enablePadding) {
                    PaddingTop = (int)(0.1f * XSpacing);
                    XSpacing = PrefabWidth + (spaceWidth / (Columns + 1));
                }

                // Rows round up, so a partial last row still gets height: 7 items in 3 columns
                // need 3 rows.
                Rows = (int)Mathf.Ceil((float)elementsNum / Columns);
                contentPanel.SetHeight(Rows * YSpacing + PaddingTop);
                break;
            }
            case Orientation.Horizontal: {
                //Calculate rows and padding left for big screens
                var viewHeight = ((int)viewport.GetHeight());
                if (PrefabHeight > viewHeight) {
                    if (ResizeContent) {
                        viewHeight = PrefabHeight;
                        contentPanel.SetHeight(PrefabHeight);
                        viewport.SetHeight(PrefabHeight);
                    } else {
                        PrefabHeight = viewHeight;
                    }
                }

                // Mirrors the vertical case: spare height is split among the rows, and the column
                // count rounds up from the item count.
                Rows = viewHeight / PrefabHeight;

                var spaceHeight = viewHeight - Rows * PrefabHeight;
                PaddingTop = spaceHeight / (Rows + 1);

                if (enablePadding) {
                    PaddingLeft = (int)(0.1f * YSpacing);
                    YSpacing = PrefabHeight + (spaceHeight / (Rows + 1));
                }

                Columns = (int)Mathf.Ceil((float)elementsNum / Rows);
                contentPanel.SetWidth(Columns * XSpacing + PaddingLeft);
                break;
            }
            default:
                throw new System.Exception("There is no case for orientation: " + orientation);
            }

            // A repopulation keeps the current scroll position, while a first population starts at
            // the top (vertical 1) and the left (horizontal 0).
            float saveVertPos = 1.0f;
            float saveHorPos = 0.0f;
            if (Slots.Count > 0) {
                saveVertPos = GetComponent<ScrollRect>().verticalNormalizedPosition;
                saveHorPos = GetComponent<ScrollRect>().horizontalNormalizedPosition;
            }

            Slots = new List<SlotState>();
            for (var i = 0; i < elementsNum; ++i) {
                Slots.Add(new SlotState());
            }

            GetComponent<ScrollRect>().onValueChanged.AddListener(onScrollRectChange);

            // Any earlier instances under the content are destroyed before the new pool is built.
            foreach (Transform go in contentPanel.transform) {
                Destroy(go.gameObject);
            }
            FreeSlots = new Stack<WindowElement>();

            // Never makes more instances than there are items.
            VisibleElements = Mathf.Min(MaxVisibleElements, elementsNum);
            for (int i = 0; i < VisibleElements; ++i) {
                var slot = GameObject.Instantiate<WindowElement>(SlotPrefab).GetComponent<WindowElement>();
                slot.SetLockits();
                slot.transform.SetParent(contentPanel);
                slot.transform.localScale = Vector3.one;
                FreeSlots.Push(slot);
            }

            GetComponent<ScrollRect>().verticalNormalizedPosition = saveVertPos;
            GetComponent<ScrollRect>().horizontalNormalizedPosition = saveHorPos;

            // Clearing LastMinPos makes the following call place slots even if the first index is
            // unchanged.
            LastMinPos = null;
            onScrollRectChange(Vector2.zero);
            } 
            catch(System.DivideByZeroException exception) {
                throw new System.DivideByZeroException("Divide by zero on type: " + SlotPrefab.GetComponent<WindowElement>().GetType() + " " + exception.Message);
            }
    }

    /// <summary>
    /// Re-runs the filler on visible slots only, refreshing their content without moving them.
    /// </summary>
    public void UpdateSlots() {
        if (Slots != null) {
            for (var i = 0; i < Slots.Count; ++i) {
                var s = Slots[i];
                if (s.visible) {
                    SlotFun(i, s.slot);
                }
            }
        }

    }

    /// <summary>
    /// Number of logical items, not of instances.
    /// </summary>
    public int count {
        get {
            return Slots.Count();
        }
    }

    public enum Align {
        Top,
        Middle
    }

    int Columns;
    int XSpacing;
    int YSpacing;
    int PaddingLeft;
    int PaddingTop;

    /// <summary>
    /// First visible index from the last pass; null forces the next pass to run.
    /// </summary>
    int? LastMinPos = null;

    void onScrollRectChange(Vector2 actualPos) {
        int pos = 0;
        if (orientation == Orientation.Vertical) {
            // offsetMax.y grows as vertical content scrolls up. Example: offsetMax.y of 450,
            // YSpacing of 220 and 3 columns give minRow 2 and pos 6.
            var minRow = Mathf.Max(0, Mathf.FloorToInt(Mathf.Max(0, contentPanel.offsetMax.y) / YSpacing));
            pos = minRow * Columns;
        }
        if (orientation == Orientation.Horizontal) {
            // Horizontal content moves left, so offsetMin.x is negated to get the scrolled
            // distance.
            var minCol = Mathf.Max(0, Mathf.FloorToInt(-contentPanel.offsetMin.x / XSpacing));
            pos   = minCol * Rows;
        }

        if (LastMinPos == pos && LastMinPos != null) {
            return;
        }
        LastMinPos = pos;

        // Releasing out-of-window slots before filling new ones keeps the pool large enough,
        // because the window spans exactly VisibleElements indices.
        for (int i = 0; i < Slots.Count; ++i) {
            var s = Slots[i];
            if (s.visible) {
                if (i < pos || i >= pos + VisibleElements) {
                    FreeSlots.Push(s.slot);
                    s.visible = false;
                    s.slot.Release();
                }
            }
        }

        // Each newly visible index takes a pooled instance, is filled and is then positioned.
        for (int i = 0; i < Slots.Count; ++i) {
            var s = Slots[i];
            if (!s.visible && i >= pos && i < pos + VisibleElements) {
                s.slot = FreeSlots.Pop();
                s.visible = true;
                SlotFun(i, s.slot);
                ((RectTransform)s.slot.transform).anchoredPosition = GetElementPosition(i);
            }
        }
    }

    Vector2 GetElementPosition(int index) {

        // Places by index row-major over Columns, or column-major over Rows when horizontal; y is
        // negative because content grows downward from its top.
        int column = orientation == Orientation.Horizontal ? index / Rows : index % Columns;
        int row = orientation == Orientation.Horizontal ? index % Rows : index / Columns;
        int x = column * (XSpacing) + PaddingLeft;
        int y = -(row * (YSpacing) + PaddingTop);
        return new Vector2(x, y);
    }

    /// <summary>
    /// Takes the visible rows (rounded up) plus one, times the cross count, and doubles it.
    /// Example: 3 columns, a viewport 600 high and YSpacing of 220 give 3 * (3 + 1) * 2 = 24.
    /// </summary>
    int calculateMaxVisibleElements() {
        int num = 0;
        if (orientation == Orientation.Vertical)
            num = (int)(Columns * (
                ( Mathf.Ceil( ((int)viewport.GetHeight()) / (float)YSpacing) + 1) // my cols * visible rows
                ));
        else if (orientation == Orientation.Horizontal)
            num = (int)(Rows * (
                (Mathf.Ceil(((int)viewport.GetWidth()) / (float)XSpacing) + 1)
                ));
        else {
            throw new System.Exception("There is no case for orientation: " + orientation);
        }
        // Zero results when the cross count is zero, and it is rejected rather than cached.
        if (num <= 0) {
            throw new System.Exception("We can not have max visible elements as " + num);
        }
        return num * 2;
    }

    /// <summary>
    /// The predicate sees every item's slot cast to T, including null for items never shown.
    /// </summary>
    public T GetSlot<T>(System.Func<T, bool> pred) where T: WindowElement {
        var state = Slots.FirstOrDefault((s)=>pred(s.slot as T));
        return state != null ? state.slot as T : null;
    }

    /// <summary>
    /// Destroys only pooled instances; slots currently shown are not in FreeSlots and stay.
    /// </summary>
    public void Clear() {
        while (FreeSlots.Count > 0) {
            Destroy(FreeSlots.Pop().gameObject);
        }
        FreeSlots.Clear();
        Slots.Clear();
    }

}
