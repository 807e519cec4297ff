using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// Keeps a placed enemy shooting: it turns the enemy's animator on and holds it in the fire
    /// state, whose animation event "Attack" (EnemyModel.Attack) fires the Shooter at the target
    /// the game mode gives. It never ends: while the enemy is not placed (Loaded) or dead it holds
    /// without shooting, so the tree does not start over (a reused enemy's tree is started again
    /// when it is placed). The fire state's name is a field of the tree.
    /// </summary>
    [TaskCategory("Enemy")]
    public class AcFire : Action
    {
        private EnemyModel m_enemyModel;

        [SerializeField]
        public string m_fireState = "fire";

        public AcFire()
        {
        }

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override TaskStatus OnUpdate()
        {
            if (!m_enemyModel.Loaded || m_enemyModel.dead)
            {
                return TaskStatus.Running;
            }
            Animator animator = m_enemyModel.Animator;
            if (!animator.enabled)
            {
                animator.enabled = true;
                animator.CrossFade(m_fireState, 0.1f);
            }
            return TaskStatus.Running;
        }
    }
}
