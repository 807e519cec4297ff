/*
 * Starts the cannon's AI timer once it has been cleared. When the tree variable m_aiTime is zero
 * or less, it stores an absolute deadline of Time.time plus a duration and succeeds; otherwise it
 * fails and leaves the pending deadline alone. The duration is random between two cannon values
 * named by m_lowtime and m_uppertime, or the fixed m_aiTime field when no low name is set.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Cannon")]
    public class SetCannonAiTimeBegin : Action
    {
        [SerializeField]
        public float m_aiTime;
        [SerializeField]
        private string m_lowtime;
        [SerializeField]
        private string m_uppertime;
        private Cannon m_cannon;

        public SetCannonAiTimeBegin()
        {
        }
        public override void OnAwake()
        {
            m_cannon = GetComponent<Cannon>();
        }
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedFloat time = Owner.GetVariable("m_aiTime") as SharedFloat;
            // A positive value means a deadline is already stored; another task must reset it to 0
            // or below before a new one can be set.
            if (time.Value <= 0)
            {
                if (m_lowtime != null && !m_lowtime.Equals(string.Empty))
                {
                    // Example: if the named values are 2 and 5 and Time.time is 10, the deadline
                    // becomes a random value from 12 to 15.
                    float atCD = UnityEngine.Random.Range((float)m_cannon.getValueByName(m_lowtime), (float)m_cannon.getValueByName(m_uppertime));
                    Owner.SetVariableValue("m_aiTime", Time.time + atCD);
                }
                else
                {
                    float atCD = m_aiTime;
                    Owner.SetVariableValue("m_aiTime", Time.time + atCD);
                }
                ret = TaskStatus.Success;
            }
            else
            {
                ret = TaskStatus.Failure;
            }
            return ret;
        }
    }
}
