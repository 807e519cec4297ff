/*
 * Behavior-tree action that, on every tick, finds the scene object named "blindage_" plus the
 * enemy's last attack_pos entry, copies its rotation onto the enemy and reports Success.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy {
[TaskCategory("Enemy/Bust")]
	public class FixRotation : Action {

        private EnemyModel m_enemyModel;
		public override void OnAwake()
		{
            m_enemyModel = GetComponent<EnemyModel>();
		}
        public override TaskStatus OnUpdate() {
            string name_str = Base.StringUtility.SafeConcat("blindage_",m_enemyModel.attack_pos[m_enemyModel.attack_pos.Length - 1]);
            GameObject go = GameObject.Find(name_str);
            // Quaternion.Equals compares components exactly, so any difference at all triggers the
            // copy.
            if (!m_enemyModel.transform.rotation.Equals(go.transform.rotation))
                m_enemyModel.transform.rotation = go.transform.rotation;

            return TaskStatus.Success;
        }
	}
}
