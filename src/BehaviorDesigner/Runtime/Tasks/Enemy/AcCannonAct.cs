/*
 * Switches this object's Cannon to the state chosen in the inspector field m_actType and returns
 * Success in the same update; the Cannon component is looked up once at awake.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Cannon")]
    public class AcCannonAct : Action 
    {
        [SerializeField]
        public GameDefine.CannonState m_actType;
        private Cannon m_Cannon;
        SharedVector3 m_target;
        TaskStatus ret;


        public AcCannonAct()
        {
        }
        
        public override void OnAwake()
        {
            m_Cannon = GetComponent<Cannon>();
        }
        
        public override TaskStatus OnUpdate()
        {   
            m_Cannon.ChangeCannonState(m_actType);
            return TaskStatus.Success;
        }
    }
}
