/*
 * Server reply for one event day: its quest and recommended ids.
 */
using System;

[Serializable]
public class EventSeasonalMainDayDTO
{
    public QuestDTO quest;
    public int[] recommended;
}
