using UnityEngine;
using BehaviorDesigner.Runtime;

/// <summary>
/// Added to every enemy. When a grenade or rocket is about to land near the cover the enemy owns,
/// HandleCoverInDanger tells the enemy's behaviour tree (variable "m_InDanger") so it can leave.
/// </summary>
public class AIWarningHandler : MonoBehaviour
{
    private EnemyModel m_model;

    void Awake()
    {
        m_model = GetComponent<EnemyModel>();
    }

    public void HandleCoverInDanger()
    {
        if (m_model == null || m_model.dead)
        {
            return;
        }
        BehaviorTree tree = m_model.BehaviorTree;
        if (tree != null)
        {
            tree.SetVariableValue("m_InDanger", true);
        }
    }
}
