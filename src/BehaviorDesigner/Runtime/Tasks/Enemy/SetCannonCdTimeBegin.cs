/*
 * Starts the cannon's cooldown timer: when m_cdTime is zero or less, it sets m_cdTime to Time.time
 * plus the cannon's shot_gap value and succeeds; otherwise it fails.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Cannon")]
    public class SetCannonCdTimeBegin : Action 
    {
        private Cannon m_cannon;

        public SetCannonCdTimeBegin()
        {
        }
        
        public override void OnAwake()
        {
           m_cannon = GetComponent<Cannon>();
        }
        
        public override TaskStatus OnUpdate()
        {
           
            TaskStatus ret;
            SharedFloat time = Owner.GetVariable("m_cdTime") as SharedFloat;
            if (time.Value <= 0)
            {
                 // Example: a shot_gap of 1.5 at Time.time 20 stores a deadline of 21.5, which
                 // stays positive until another task clears it.
                 float atCD = m_cannon.getValueByName("shot_gap");
                 Owner.SetVariableValue("m_cdTime", Time.time + atCD);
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
