using UnityEngine;

/// <summary>
/// The base of an activity page (ActModeTwo, ActModeThree, ActModeTen, ActModeTwelve): the page's
/// transform and the activity mode it shows.
/// </summary>
public class UIActMode : MonoBehaviour
{
    protected Transform m_trans;
    protected int m_modeID;

    public virtual void Awake()
    {
        m_trans = transform;
    }
}
