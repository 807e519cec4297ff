// Stand-in for the DataEye analytics DRAccount: records each call as one log line and does nothing else.
using UnityEngine;

public static class DRAccount
{
    public static void addTag(string tag, string subTag = "")
    {
        Debug.Log("DataEye: DRAccount.addTag " + tag + " " + subTag);
    }
}
