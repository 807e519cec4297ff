using UnityEngine;

/// <summary>
/// The won end of a level (adventure, golden, async PVP): SetModel takes the enemy whose death won
/// the level, and after m_showTime the success follows (GAMESUCESS: victory pose, then the success
/// board). TotalCount is the number of targets the level asked for (dark-kill levels).
/// </summary>
public class EndModeS1 : MonoBehaviour
{
    private static EndModeS1 m_instance;

    public static EndModeS1 Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new GameObject("EndModeS1").AddComponent<EndModeS1>();
            }
            return m_instance;
        }
    }

    public int TotalCount;
    public float m_showTime = 1f;

    void OnDestroy()
    {
        if (m_instance == this)
        {
            m_instance = null;
        }
    }

    public void SetModel(EnemyModel _model)
    {
        CancelInvoke("Success");
        Invoke("Success", m_showTime);
    }

    private void Success()
    {
        vp_GlobalEvent.Send(EventName.GAMESUCESS);
    }
}
