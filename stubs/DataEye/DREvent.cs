// Stand-in for the DataEye analytics event call: records each event as one log line and does nothing else.
using UnityEngine;

public static class DREvent
{
    public static void onEvent(string eventId, string value)
    {
        Debug.Log("DataEye: DREvent.onEvent " + eventId + " " + value);
    }
}
