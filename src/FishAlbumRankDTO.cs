/*
 * Describes the album ranking reply (listed players, the local player's own entry and level
 * buckets) and adds helpers that pick a neighbouring bucket for a level. Both helpers scan the
 * array in order and assume it is sorted by bucketMinLevel ascending; an empty array throws on the
 * first index.
 */
using System.Linq;

public class FishAlbumRankDTO
{
    public PersonInAlbumRankDTO[] players;
    public PersonInAlbumRankDTO me;
    public BucketDescDTO[] buckets;
}

public class BucketDescDTO
{
    public string bucketName;
    public int bucketMinLevel;
    public bool selected;
}

public class PersonInAlbumRankDTO : PlayerAvatarDTO
{
    public int place;
    public int points;
}

static class BucketDescArrayExtension
{
    /// <summary>
    /// Returns the first bucket whose minimum is above the level, and wraps to the first bucket
    /// past the top: with minimums 1, 10 and 20, level 15 gives 20 and level 25 gives 1.
    /// </summary>
    public static BucketDescDTO NextBucket(this BucketDescDTO[] buckets, int actualLevel)
    {
        BucketDescDTO result = buckets[0];
        foreach (var buc in buckets)
        {
            if (buc.bucketMinLevel > actualLevel)
            {
                result = buc;
                break;
            }
        }

        return result;
    }

    /// <summary>
    /// Keeps the last bucket whose minimum is strictly below the level: with minimums 1, 10 and 20,
    /// level 15 gives 10, level 10 gives 1, level 25 gives 20, and level 1 gives the last bucket,
    /// 20, because the loop breaks before assigning.
    /// </summary>
    public static BucketDescDTO PreviousBucket(this BucketDescDTO[] buckets, int actualLevel) // buckets should have already been sorted by bucketMinLevel and this will be true always if they come from server
    {
        BucketDescDTO result = buckets[buckets.Length - 1];
        BucketDescDTO previous = result;
        foreach (var buc in buckets)
        {
            previous = buc;
            if (actualLevel > previous.bucketMinLevel)
            {
                result = previous;
            }
            else
            {
                break;
            }
        }

        return result;
    }
}
