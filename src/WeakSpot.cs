using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 弱点
/// </summary>
public class WeakSpot : MonoBehaviour
{
    /// <summary>
    /// Position in WeakSpotManager's list, set when the boss is scanned.
    /// </summary>
    [HideInInspector]
    public int index;
}
