/*
 * Shows the duel rating buckets as a horizontal row of cards, together with the player's duel
 * point progress or a time countdown. OpenWindow requests the bucket ids and passes them to Init.
 * Init pairs each id with its EloBucketDTO, sorts the buckets by their lower bound, builds one
 * card per bucket and snaps the row to the occupied bucket. Update slides the row toward
 * targetIndex, which card clicks change through MoveTo, and fades the edge arrows in.
 */
using System.Linq;
using UnityEngine;

public class DuelsBucketsWindow : WindowComponent
{
    [SerializeField] InjectPrefab fullScreen;
    [SerializeField] UnityEngine.UI.Text pointsCounter;
    [SerializeField] UnityEngine.UI.Text info;
    [SerializeField] UnityEngine.RectTransform longer;
    [SerializeField] UnityEngine.Transform cardsContainer;

    /// <summary>
    /// Horizontal spacing between cards; card n is centred when the container sits at x = -n *
    /// cardsDistance.
    /// </summary>
    public float cardsDistance;

    /// <summary>
    /// Fraction of the remaining distance covered each frame in Update, so the slide slows as it
    /// nears the target.
    /// </summary>
    public float lerp;
    public UnityEngine.GameObject cardPrefab;

    public UnityEngine.UI.Image leftArrow, rightArrow;
    int targetIndex;

    public float showingArrowsSpeed;

    public static void OpenWindow()
    {
        _.Endpoints.Send<DuelBucketIdDTO[]>(BRARIMEX.MessageType.GET_DUELS_BUCKETS, new object[0], true, null, bucketsIds =>
        {
            _.WindowsManager.OpenWindow<DuelsBucketsWindow>().Init(bucketsIds);
        }, false);
    }

    public void Init(DuelBucketIdDTO[] bucketIds)
    {
        var points = _.Model.Profile.duels;
        fullScreen.GetComponentFromInstance<FullscreenWindow>().Init(OftenUsedLockits.GetLockit("str.fls.profile.main.header.elo_rank"), this);
        // While a duration runs, a countdown is shown instead of the point count; Update keeps
        // refreshing this.
        pointsCounter.text = points.duration > 0 ? Utils.GetTimeString(points.duration) : _.Model.Profile.duels.points.ToString();
        info.text = OftenUsedLockits.GetLockit("str.fls.profile.main.header.elo_rank") + ": " + _.Model.Profile.GetBucket().name;
        // While counting, the bar width is the points fraction from GetPart; otherwise it is drawn
        // full.
        longer.anchorMax = new UnityEngine.Vector2(points.isCounting ? _.Model.Profile.duels.points.GetPart() : 1f, longer.anchorMax.y);

        // First throws if a returned id has no matching elo bucket; sorting by since puts the
        // cards in ascending order of their lower bound.
        var buckets = bucketIds.Select(bId => new Pair<DuelBucketIdDTO, EloBucketDTO>(bId, _.Model.Buckets.elo.First(b => b.id == bId.id)))
            .OrderBy(pair => pair.second.since)
            .ToArray();

        int i = 0;
        for (int j = 0; j < buckets.Length; j++)
        {
            var bucket = buckets[j];
            // Each range ends one below the next bucket's start: starts 0, 1000 and 1500 give "0 -
            // 999", "1000 - 1499" and "1500 - ∞".
            string range = bucket.second.since + " - " + (j + 1 < buckets.Length ? (buckets[j + 1].second.since - 1).ToString() : "∞");
            var card = UnityEngine.Object.Instantiate(cardPrefab, cardsContainer).GetComponent<DuelsBucketCard>();
            if (bucket.first.occupied)
            {
                // The occupied bucket is snapped to at once, so the window opens on it without
                // sliding.
                targetIndex = j;
                cardsContainer.localPosition = new UnityEngine.Vector3(-targetIndex * cardsDistance, cardsContainer.localPosition.y, cardsContainer.localPosition.z);
            }
            card.Init(bucket.second, range, bucket.first.occupied);
            // A per-iteration copy, so each card's click moves to its own index; i equals j here.
            var idx = i;
            card.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => MoveTo(idx));
            i++;
        }

        // Arrows start fully transparent and Update fades them in.
        leftArrow.color = rightArrow.color = new UnityEngine.Color(1, 1, 1, 0);
    }

    public void MoveTo(int index)
    {
        targetIndex = index;
        // Making the arrows transparent again means they fade back in after each move.
        leftArrow.color = rightArrow.color = new UnityEngine.Color(1, 1, 1, 0);
    }

    void Update()
    {
        var points = _.Model.Profile.duels;
        pointsCounter.text = points.duration > 0 ? Utils.GetTimeString(points.duration) : _.Model.Profile.duels.points.ToString();
        var pos = cardsContainer.localPosition.x;
        pos = UnityEngine.Mathf.Lerp(pos, -targetIndex * cardsDistance, lerp);
        cardsContainer.localPosition = new UnityEngine.Vector3(pos, cardsContainer.localPosition.y, cardsContainer.localPosition.z);

        // Left arrow fades in only when a card exists to the left; right arrow only when the
        // target is not the last child of the container.
        if(targetIndex > 0) leftArrow.color += new UnityEngine.Color(0, 0, 0, UnityEngine.Mathf.Clamp01(showingArrowsSpeed * UnityEngine.Time.deltaTime));
        if(targetIndex < cardsContainer.childCount - 1) rightArrow.color += new UnityEngine.Color(0, 0, 0, UnityEngine.Mathf.Clamp01(showingArrowsSpeed * UnityEngine.Time.deltaTime));
    }
}
