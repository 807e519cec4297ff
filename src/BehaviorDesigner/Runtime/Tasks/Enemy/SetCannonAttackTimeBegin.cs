/*
 * Starts the cannon's firing-interval timer when m_aniTime is zero or less, setting it to
 * Time.time plus one shot's duration, and succeeds. It fails while a deadline is still stored.
 */
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Cannon")]
    public class SetCannonAttackTimeBegin : Action 
    {
        private Cannon m_canonModel;

        public SetCannonAttackTimeBegin()
        {
        }
        
        public override void OnAwake()
        {  
            m_canonModel = GetComponent<Cannon>();
        }
        
        public override TaskStatus OnUpdate()
        {
            TaskStatus ret;
            SharedFloat time = Owner.GetVariable("m_aniTime") as SharedFloat;
            if (time.Value <= 0)
            {
                // The interval is the reciprocal of the weapon fire rate: a rate of 4 gives 0.25
                // seconds, so at Time.time 10 the deadline is 10.25. Because the division is
                // floating point, a rate of 0 gives positive infinity.
                float atCD = 1 / (float)m_canonModel.WeaponData.Weapon_fire_rate;
                Owner.SetVariableValue("m_aniTime", Time.time + atCD);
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
