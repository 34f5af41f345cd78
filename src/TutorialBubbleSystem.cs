/*
 * Places tutorial overlays on the canvas: a bubble with an arrow aimed at a target, an arrow
 * alone, or a blue bubble centred horizontally at a given height. Every public method first calls
 * Spawn, which lazily instantiates the three overlays from prefabs, so no setup call is needed.
 * Placement runs in a fixed order because each step reads fields set by the one before.
 * FindMiddelAndSetDimmensions measures the target and stores its size. FindDirection and
 * RotateArrow orient the arrow, FindArowPos places it, and SetBubblePos anchors the bubble to it.
 * The hidden, initiated and pointed flags record which mode is showing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

public class TutorialBubbleSystem : AGameSystem
{
    [SerializeField] private Text bubbleMsg;
    [SerializeField] private Text blueBubbleMsg;

    private RectTransform bubbleTransform;
    private RectTransform blueBubbleTransform;
    private RectTransform arrowTransform;

    [SerializeField] private GameObject bubble;
    [SerializeField] private GameObject blueBubble;
    [SerializeField] private GameObject arrow;

    // asety
    [SerializeField] private GameObject prefabBubble;
    [SerializeField] private GameObject prefabBlueBubble;
    [SerializeField] private GameObject prefabArrow;

    /// <summary>
    /// This buffer is reused by both measuring methods. Unity fills it bottom-left, top-left,
    /// top-right, bottom-right.
    /// </summary>
    private Vector3[] corners = new Vector3[4];
    /// <summary>
    /// Holds the world-space width and height of the target last measured. FindArowPos reads it.
    /// </summary>
    private Vector2 dimmensions;
    /// <summary>
    /// Holds the arrow's measured size plus 20 padding per axis. It is set once, when the arrow is
    /// spawned.
    /// </summary>
    private Vector2 arrowDimmensions;

    public bool hidden;
    public bool initiated;
    public bool pointed;
    private Direction direction;

    /// <summary>
    /// The declaration order sets the rotation: RotateArrow multiplies the index by 90, giving
    /// Right 0, Up 90, Left 180, Down 270. None means "choose automatically" and is replaced before
    /// rotating.
    /// </summary>
    public enum Direction { Right, Up, Left, Down, None };

    public void Spawn()
    {
        if (bubble == null)
        {
            // Each overlay is created only while its field is null, so repeated Spawn calls are
            // cheap. Setting localScale after reparenting restores unit scale under the canvas.
            bubble = Instantiate(prefabBubble, new Vector3(0, 0, 0), Quaternion.identity);
            bubbleTransform = (RectTransform)bubble.transform;

            bubbleMsg = bubble.GetComponentInChildren<Text>();

            // This requires an active object named "Canvas" in the scene.
            bubble.transform.parent = GameObject.Find("Canvas").transform;
            bubble.transform.localScale = new Vector3(1, 1, 1);

            bubble.SetActive(false);
        }

        if (blueBubble == null)
        {
            blueBubble = Instantiate(prefabBlueBubble, new Vector3(0, 0, 0), Quaternion.identity);
            blueBubbleTransform = (RectTransform)blueBubble.transform;

            blueBubbleMsg = blueBubble.GetComponentInChildren<Text>();

            blueBubble.transform.parent = GameObject.Find("Canvas").transform;
            blueBubble.transform.localScale = new Vector3(1, 1, 1);

            blueBubble.SetActive(false);
        }

        if (arrow == null)
        {
            arrow = Instantiate(prefabArrow, new Vector3(0, 0, 0), Quaternion.identity);
            arrowTransform = (RectTransform)arrow.transform;

            arrow.transform.parent = GameObject.Find("Canvas").transform;
            arrow.transform.localScale = new Vector3(1, 1, 1);

            // The arrow is measured right after spawning, before any rotation is applied to it.
            SetArrowDimmensions();

            arrow.SetActive(false);
        }
    }

    public void Init(GameObject obj, string msg, Direction dir = Direction.None)
    {
        Spawn();

        hidden = false;
        bubble.SetActive(true);
        arrow.SetActive(true);

        RectTransform bubbleTranform = bubbleTransform;

        // Every bubble is reset to 350 by 150 before it is placed.
        bubbleTranform.sizeDelta = new Vector2(350, 150);

        Vector2 pos = FindMiddelAndSetDimmensions(obj.transform as RectTransform);

        if (dir == Direction.None) direction = FindDirection(pos);
        else direction = dir;

        RotateArrow(direction);
        initiated = true;
        pointed = false;

        // The arrow is placed first because SetBubblePos anchors the bubble to the arrow's final
        // position.
        arrowTransform.position = FindArowPos(pos, direction);
        SetBubblePos(arrowTransform.position, direction, bubbleTransform, arrowDimmensions);

        bubbleMsg.text = msg;

        bubble.transform.SetAsLastSibling();
        arrow.transform.SetAsLastSibling();
        // The target must sit under a WindowContainer. If the container is at index 3, the bubble
        // moves to 4 and the arrow to 5, so both draw over that window and the arrow over the
        // bubble.
        var cIndex = obj.GetComponentInParent<WindowContainer>().transform.GetSiblingIndex();
        bubble.transform.SetSiblingIndex(cIndex+1);
        arrow.transform.SetSiblingIndex(cIndex+2);
    }

    /// <summary>
    /// Shows only the arrow. The bubble's active state is left untouched.
    /// </summary>
    public void Point(GameObject obj, Direction dir = Direction.None)
    {
        Spawn();

        hidden = false;
        pointed = true;
        initiated = false;

        arrow.SetActive(true);

        Vector2 pos = FindMiddelAndSetDimmensions(obj.transform as RectTransform);

        if (dir == Direction.None) direction = FindDirection(pos);
        else direction = dir;

        RotateArrow(direction);
        arrowTransform.position = FindArowPos(pos, direction);

        arrow.transform.SetAsLastSibling();
        var cIndex = obj.GetComponentInParent<WindowContainer>().transform.GetSiblingIndex();
        arrow.transform.SetSiblingIndex(cIndex+1);
    }

    /// <summary>
    /// The blue bubble's top-centre pivot makes yPos its top edge, and it sits at the screen's
    /// horizontal middle. The arrow is hidden.
    /// </summary>
    public void Init(float yPos, string msg)
    {
        Spawn();

        hidden = false;
        pointed = false;
        initiated = false;

        RectTransform bubbleTranform = blueBubbleTransform;

        blueBubble.SetActive(true);
        arrow.SetActive(false);

        bubbleTranform.pivot = new Vector2(0.5f, 1);
        blueBubbleTransform.position = new Vector3(Screen.width / 2, yPos, 0);

        blueBubbleMsg.text = msg;
    }

    /// <summary>
    /// Calling Spawn lets Hide work before anything has been shown. Moving the hidden overlays to
    /// the end of the canvas children undoes Init's insertion next to a window.
    /// </summary>
    public void Hide()
    {
        Spawn();

        hidden = true;

        bubble.SetActive(false);
        arrow.SetActive(false);
        blueBubble.SetActive(false);
        
        bubble.transform.SetAsLastSibling();
        arrow.transform.SetAsLastSibling();
        blueBubble.transform.SetAsLastSibling();

        pointed = false;
        initiated = false;
    }

    #region private methods

    /// <summary>
    /// Derives the arrow's width and height from its world corners and adds 20 to each.
    /// </summary>
    private void SetArrowDimmensions()
    {
        RectTransform rt = arrowTransform;
        rt.GetWorldCorners(corners);

        float minX = corners[0].x;
        float maxX = corners[0].x;
        float minY = corners[0].y;
        float maxY = corners[0].y;

        for (int i = 0; i < 4; i++)
        {
            if (corners[i].x < minX) minX = corners[i].x;
            if (corners[i].x > minX) maxX = corners[i].x;
            if (corners[i].y < minY) minY = corners[i].y;
            if (corners[i].y > minY) maxY = corners[i].y;
        }

        arrowDimmensions = new Vector2(Mathf.Abs(maxX - minX), Mathf.Abs(maxY - minY));
        arrowDimmensions += new Vector2(20, 20);
    }

    /// <summary>
    /// The pivot is set to the bubble edge nearest the arrow, so that edge lands at pos. For Down
    /// and Up, an arrow more than 15 px left or right of centre shifts the pivot to 0.125 or 0.875.
    /// On a 1080-wide screen, an arrow at x=300 gives 0.125, so most of the bubble extends toward
    /// the centre.
    /// </summary>
    private void SetBubblePos(Vector3 arrowPos, Direction dir, RectTransform bubbleTransform, Vector2 test)
    {
        Vector3 pos;

        RectTransform rt = bubbleTransform;

        switch (dir)
        {
            case Direction.Down:

                // In the Down case the bubble's bottom edge goes above the arrow.
                if (arrowPos.x < (Screen.width / 2) - 15)
                    rt.pivot = new Vector2(0.125f, 0);
                else if (arrowPos.x > (Screen.width / 2) + 15)
                    rt.pivot = new Vector2(0.875f, 0);
                else
                    rt.pivot = new Vector2(0.5f, 0);

                if (test.y > arrowDimmensions.y)
                    pos = arrowPos + new Vector3(0, test.y / 2, 0);
                else
                    pos = arrowPos + new Vector3(0, arrowDimmensions.y / 2, 0);

                break;

            // In the Up case the bubble's top edge goes below the arrow.
            case Direction.Up:

                if (arrowPos.x < (Screen.width / 2) - 15)
                    rt.pivot = new Vector2(0.125f, 1);
                else if (arrowPos.x > (Screen.width / 2) + 15)
                    rt.pivot = new Vector2(0.875f, 1);
                else
                    rt.pivot = new Vector2(0.5f, 1);

                pos = arrowPos - new Vector3(0, arrowDimmensions.y / 2, 0);

                break;

            // In the Left case the bubble's left edge goes right of the arrow. In the Right case
            // its right edge goes left of the arrow.
            case Direction.Left:

                rt.pivot = new Vector2(0, 0.5f);

                pos = arrowPos + new Vector3(arrowDimmensions.x / 2, 0, 0);

                break;

            case Direction.Right:

                rt.pivot = new Vector2(1, 0.5f);

                pos = arrowPos - new Vector3(arrowDimmensions.x / 2, 0, 0);

                break;

            // The None direction falls to the origin. Init never passes it, because it resolves
            // None first.
            default:
                pos = Vector3.zero;
                break;
        }

        bubbleTransform.position = pos;
    }

    /// <summary>
    /// Offsets the arrow outside the target by half the target's size plus half the arrow's larger
    /// side. For a target centred at y=400, 100 tall, with an 80 arrow, a Down arrow lands at
    /// y=490.
    /// </summary>
    private Vector3 FindArowPos(Vector2 pos, Direction dir)
    {
        // Using the larger side keeps the gap the same whichever way the arrow is rotated.
        float arrowSize = arrowDimmensions.x;
        if (arrowSize < arrowDimmensions.y) arrowSize = arrowDimmensions.y;

        // Down targets within 10 px of the centre snap to it exactly, so SetBubblePos picks the
        // centred pivot.
        if (Mathf.Abs(Screen.width / 2 - pos.x) < 10 && dir == Direction.Down) pos = new Vector2(Screen.width / 2, pos.y);

        switch (dir)
        {
            case Direction.Down:
                return new Vector3(pos.x, pos.y + (dimmensions.y / 2) + arrowSize / 2, 0);

            case Direction.Up:
                return new Vector3(pos.x, pos.y - (dimmensions.y / 2) - arrowSize / 2, 0);

            case Direction.Left:
                return new Vector3(pos.x + (dimmensions.x / 2) + arrowSize / 2, pos.y, 0);

            case Direction.Right:
                return new Vector3(pos.x - (dimmensions.x / 2) - arrowSize / 2, pos.y, 0);

            default:
                return Vector3.zero;
        }
    }

    /// <summary>
    /// Width comes from the top edge and height from the left edge, and the centre is the average
    /// of the corners. Corners (0,0), (0,100), (200,100), (200,0) give 200 by 100, centred at
    /// (100,50).
    /// </summary>
    private Vector2 FindMiddelAndSetDimmensions(RectTransform rt)
    {
        rt.GetWorldCorners(corners);

        dimmensions = new Vector2(Mathf.Abs(corners[2].x - corners[1].x), Mathf.Abs(corners[1].y - corners[0].y));

        return (Vector2)corners.Aggregate(Vector3.zero, (acc, c) => acc + c) / 4;
    }

    /// <summary>
    /// Targets in the bottom or top eighth of the screen always get Down or Up. Otherwise, targets
    /// in the outer width quarters get Left or Right, and the rest get Down in the lower half and
    /// Up in the upper half. With a height of 1600 and width of 1000, the point (100, 500) gives
    /// Left.
    /// </summary>
    private Direction FindDirection(Vector2 objMiddlePosition)
    {
        if (objMiddlePosition.y < Screen.height / 2)
        {
            if (objMiddlePosition.y > Screen.height / 8)
            {
                if (objMiddlePosition.x < Screen.width / 4) return Direction.Left;
                else if (objMiddlePosition.x > Screen.width * 3 / 4) return Direction.Right;
                else return Direction.Down;
            }
            else return Direction.Down;
        }
        else
        {
            if (objMiddlePosition.y < Screen.height * 7 / 8)
            {
                if (objMiddlePosition.x < Screen.width / 4) return Direction.Left;
                else if (objMiddlePosition.x > Screen.width * 3 / 4) return Direction.Right;
                else return Direction.Up;
            }
            else return Direction.Up;
        }
    }

    private void RotateArrow(Direction dir)
    {
        arrowTransform.eulerAngles = new Vector3(0, 0, (int)dir * 90);
    }

    #endregion
}
