/*
 * Holds an activity content prefab reference and a count of five; its Start is empty.
 */
using UnityEngine;

public class SpringActivityManager : MonoBehaviour
{
    public GameObject m_activityContantPrefab;
    int m_activityCount = 5;
    // Use this for initialization
    public void Start()
    {

    }
}
