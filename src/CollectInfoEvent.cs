/*
 * Logs analytics events together with their key-value pairs instead of sending them to a service.
 */
using UnityEngine;

/// <summary>
/// 打点统计。统计服务不在本工程中，事件及其键值对输出到日志
/// </summary>
public class CollectInfoEvent
{
    public static void Init()
    {
        Debug.Log("CollectInfoEvent: init");
    }

    public static void SendEvent(CollectInfoEventType eventType, string[] keyValues)
    {
        Debug.Log("CollectInfoEvent: " + eventType + Pairs(keyValues));
    }

    public static void SendGiftEvent(CollectInfoEventType eventType, GiftEventType giftEventType, string[] keyValues = null)
    {
        Debug.Log("CollectInfoEvent: " + eventType + " " + giftEventType + Pairs(keyValues));
    }

    private static string Pairs(string[] keyValues)
    {
        string text = string.Empty;
        // Reads pairs two at a time: a null array adds nothing, and a trailing unpaired key is
        // dropped, so {"a","1","b"} yields " a=1".
        for (int i = 0; keyValues != null && i + 1 < keyValues.Length; i += 2)
        {
            text += " " + keyValues[i] + "=" + keyValues[i + 1];
        }
        return text;
    }
}
