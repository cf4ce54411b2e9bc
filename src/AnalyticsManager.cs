/*
 * Reports the ends of single-play, multiplay and intro sessions, plus GRAD view actions, to Unity
 * Analytics as custom events. Each static method builds a new string-to-object dictionary of
 * parameters and passes it with a fixed event name to Analytics.CustomEvent. No state is kept
 * between calls, so callers can send from anywhere without any setup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;

public class AnalyticsManager
{
    public enum GRADType
    {
        Opend,
        Clicked,
        Closed
    }

    public static void SendSingleplayEnd(int curLevel, int playSec, int destroyTankCount, bool isComplete, bool isQuit, int userSkillGuardedCount, int userSkillUniqueCount)
    {
        // The event name and the dictionary keys are the names the analytics service records, so
        // renaming any of them starts a separate series instead of continuing the existing one.
        string _eventName = "SinglePlay";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Stage", curLevel);
        data.Add("Stage Complete", isComplete);
        data.Add("Play Time (sec)", playSec);
        data.Add("Destroy Tank Count", destroyTankCount);
        data.Add("Quit Forcely", isQuit);
        data.Add("Count of Ussage of Guardede Skill", userSkillGuardedCount);
        data.Add("Count of Ussage of Normal Skill", userSkillUniqueCount);

        Analytics.CustomEvent(_eventName, data);
    }

    public static void SendMultiplayEnd(int playerCount, int playSec, int destroyTankCount, bool isQuit, int userSkillUniqueCount)
    {
        string _eventName = "MultiPlay";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Player Count", playerCount);
        data.Add("Play Time (sec)", playSec);
        data.Add("Destroy Tank Count", destroyTankCount);
        data.Add("Quit Forcely", isQuit);
        data.Add("Count of Ussage of Unique Skill", userSkillUniqueCount);

        Analytics.CustomEvent(_eventName, data);
    }

    public static void SendIntroEnd(bool isQuit)
    {
        string _eventName = "Intro";
        Dictionary<string, object> data = new Dictionary<string, object>();
        data.Add("Quit Forcely", isQuit);

        Analytics.CustomEvent(_eventName, data);
    }

    /// <summary>
    /// grad view 와 관련된 method
    /// </summary>
    public static void SendGRAD(GRADType type)
    {
        string _eventName = "GRAD";
        Dictionary<string, object> data = new Dictionary<string, object>();
        // Sends the enum member's name rather than its number, e.g. GRADType.Clicked is sent as
        // the string "Clicked".
        data.Add("GRADType", type.ToString());
        Analytics.CustomEvent(_eventName, data);
    }
}
