using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    /// <summary>
    /// Keeps a placed enemy shooting: it turns the enemy's animator on and puts it in the fire
    /// state, whose animation event "Attack" (EnemyModel.Attack) fires the Shooter at the target
    /// the game mode gives. It never ends: while the enemy is not placed (Loaded) or dead it holds
    /// without shooting, so the tree does not start over (a reused enemy's tree is started again
    /// when it is placed, a PVP robot's when it comes back after dying: each start goes back to
    /// the fire state). A PVP fighter comes back where it was first placed (PvpRoleData.m_nextPos,
    /// EnemyModel.PvpRevive). The fire state's name is a field of the tree.
    /// </summary>
    [TaskCategory("Enemy")]
    public class AcFire : Action
    {
        private EnemyModel m_enemyModel;

        private bool m_firing;

        [SerializeField]
        public string m_fireState = "fire";

        public AcFire()
        {
        }

        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }

        public override void OnStart()
        {
            m_firing = false;
        }

        public override TaskStatus OnUpdate()
        {
            if (!m_enemyModel.Loaded || m_enemyModel.dead)
            {
                return TaskStatus.Running;
            }
            if (!m_firing)
            {
                m_firing = true;
                Animator animator = m_enemyModel.Animator;
                animator.enabled = true;
                animator.CrossFade(m_fireState, 0.1f);
                PvpRoleData role = m_enemyModel.PvpRoleData;
                if (role != null && role.m_team != EnemyModel.E_PVP_TEAM.None && role.m_isFirst)
                {
                    role.m_nextPos = transform.position;
                }
            }
            return TaskStatus.Running;
        }
    }
}
