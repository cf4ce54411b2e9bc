/*
 * Serializable achievement record that links a name and ID to an event type, integer values and a
 * next achievement ID.
 */
using System;
using UnityEngine;

[Serializable]
public class AchievementItem
{
    public string achName;
    public string achID;
    public AchievementEventType eventType;
    public bool isHidden;
    public int reachedOutValue;
    public string nextOpenAchID;
    public int nextOpenAchValue;

    public bool isIncrementAchievement = true;
}
