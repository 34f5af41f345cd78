/*
 * Data shapes for the fish album: a main page summary with rare fish, a continent's fish list, and
 * fishery identifiers.
 */
using UnityEngine;
using System.Collections.Generic;

public class AlbumMainPageDTO 
{
    public int points;
    public int place;
    public float percentage;
    public FishDTO[] rares;
}

public class AlbumContinentFishDTO : List<FishDTO>
{
}

public class AlbumFisheryDTO
{
    public string id_str;
    public int id;
}
