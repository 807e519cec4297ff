/*
 * Boss-shooter action that does no work: awake is empty and every update returns Success
 * immediately, so it passes straight through any sequence it sits in.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class AcAimTime : Action
    {

        public AcAimTime()
        {

        }

        public override void OnAwake()
        {
            
        }
        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }       
    }

}
