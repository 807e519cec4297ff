using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The enemy animator controllers, one per enemy type (Resources/Animator/enemy_&lt;type&gt;), loaded
/// once and shared by every enemy of that type.
/// </summary>
public class AnimatorCommon
{
    private static AnimatorCommon m_instance;

    private Dictionary<int, RuntimeAnimatorController> m_controllers = new Dictionary<int, RuntimeAnimatorController>();

    public static AnimatorCommon Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new AnimatorCommon();
            }
            return m_instance;
        }
    }

    public void CreateOneType(int enemyType)
    {
        if (!m_controllers.ContainsKey(enemyType))
        {
            m_controllers[enemyType] = Resources.Load("Animator/enemy_" + enemyType) as RuntimeAnimatorController;
        }
    }

    public RuntimeAnimatorController GetAnimator(int enemyType)
    {
        CreateOneType(enemyType);
        return m_controllers[enemyType];
    }
}
