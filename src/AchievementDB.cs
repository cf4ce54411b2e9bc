/*
 * Holds the fixed table of achievement definitions and finds one by its ID. Each entry is built by
 * Item, which copies its arguments into a new AchievementItem. An entry names its follow-up by
 * nextOpenAchID, and in this table every follow-up ID belongs to an entry further down the array
 * that is marked hidden.
 */
using System.Linq;

/// <summary>
/// The game's achievements. A chain reveals its next achievement on completion and carries nextOpenAchValue
/// over into it.
/// </summary>
public static class AchievementDB
{
    /// <summary>
    /// Entries with a follow-up set nextOpenAchValue to their own target: ach_burst_10 carries 10
    /// into ach_burst_50, and ach_burst_50 carries 50 into ach_burst_100. Last links use null and
    /// 0. The one-shot mission and multi-kill entries pass false for isIncrementAchievement with a
    /// target of 1, while the burst and dead chains keep the default true.
    /// </summary>
    public static readonly AchievementItem[] items =
    {
        Item("Burst 10 Tanks", "ach_burst_10", AchievementEventType.Burst, false, 10, "ach_burst_50", 10),
        Item("Burst 50 Tanks", "ach_burst_50", AchievementEventType.Burst, true, 50, "ach_burst_100", 50),
        Item("Burst 100 Tanks", "ach_burst_100", AchievementEventType.Burst, true, 100, null, 0),
        Item("Lose 10 Tanks", "ach_dead_10", AchievementEventType.Dead, false, 10, "ach_dead_50", 10),
        Item("Lose 50 Tanks", "ach_dead_50", AchievementEventType.Dead, true, 50, null, 0),
        Item("Mission 1 Complete", "ach_mission_1", AchievementEventType.Mission1Complete, false, 1, null, 0, false),
        Item("Mission 2 Complete", "ach_mission_2", AchievementEventType.Mission2Complete, false, 1, null, 0, false),
        Item("Mission 3 Complete", "ach_mission_3", AchievementEventType.Mission3Complete, false, 1, null, 0, false),
        Item("Mission 4 Complete", "ach_mission_4", AchievementEventType.Mission4Complete, false, 1, null, 0, false),
        Item("Mission 5 Complete", "ach_mission_5", AchievementEventType.Mission5Complete, false, 1, null, 0, false),
        Item("Double Kill", "ach_double_kill", AchievementEventType.DoubleKill, false, 1, null, 0, false),
        Item("Triple Kill", "ach_triple_kill", AchievementEventType.TripleKill, false, 1, null, 0, false),
        Item("Quadra Kill", "ach_quadra_kill", AchievementEventType.QuadraKill, false, 1, null, 0, false),
        Item("Multi Kill", "ach_multi_kill", AchievementEventType.MultiKill, false, 1, null, 0, false),
    };

    /// <summary>
    /// isIncrementAchievement defaults to true, so only entries that pass false opt out. Every
    /// other field is stored exactly as given.
    /// </summary>
    private static AchievementItem Item(string achName, string achID, AchievementEventType eventType, bool isHidden, int reachedOutValue, string nextOpenAchID, int nextOpenAchValue, bool isIncrementAchievement = true)
    {
        AchievementItem item = new AchievementItem();
        item.achName = achName;
        item.achID = achID;
        item.eventType = eventType;
        item.isHidden = isHidden;
        item.reachedOutValue = reachedOutValue;
        item.nextOpenAchID = nextOpenAchID;
        item.nextOpenAchValue = nextOpenAchValue;
        item.isIncrementAchievement = isIncrementAchievement;
        return item;
    }

    public static AchievementItem GetBaseItemByAchID(string achID)
    {
        // Returns the first entry whose achID equals the argument, or the default AchievementItem
        // value when no entry matches.
        return items.FirstOrDefault(item => item.achID == achID);
    }
}
