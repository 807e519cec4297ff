/*
 * Hides or reveals the enemy by shifting it 1000 units vertically, but only when a scene object
 * with the given name exists and carries a SkinnedMeshRenderer. With IsShowRole true it moves up
 * 1000, and with false it moves down 1000, relative to its current position, so calls must
 * alternate to return it to its starting height.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class SetRoleVisible : Action
    {
        private EnemyModel m_enemyModel;
        [SerializeField]
        public bool IsShowRole;
       
        public SetRoleVisible()
        {

        }
        public override void OnAwake()
        {
            m_enemyModel = GetComponent<EnemyModel>();
        }
        public override TaskStatus OnUpdate()
        {
            // If the named object is absent or has no SkinnedMeshRenderer, the enemy is left in
            // place and the task still succeeds.
            GameObject go = GameObject.Find("m007_sqs");
            if (go)
            {
                SkinnedMeshRenderer _SkinnedMeshRenderer = go.GetComponent<SkinnedMeshRenderer>();
                if (_SkinnedMeshRenderer)
                {
                    if (IsShowRole)
                    {
                        // Example: an enemy at y 2 goes to y 1002, and a later false call brings
                        // it back to 2; two true calls in a row leave it at 2002.
                        m_enemyModel.gameObject.transform.position = m_enemyModel.gameObject.transform.position + Vector3.up * 1000;
                    }
                    else
                    {
                        m_enemyModel.gameObject.transform.position -= Vector3.up * 1000;
                    }
                }
            }

            return TaskStatus.Success;
        }
    }
}
