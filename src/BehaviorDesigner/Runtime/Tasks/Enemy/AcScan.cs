/*
 * Succeeds and switches the Cannon into S_Scan only while the cannon reports a scan target. With
 * no target it fails and leaves the cannon state unchanged. The result is kept in a field but is
 * recomputed on every update.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Cannon")]
    public class AcScan : Action 
    {
        private Cannon m_Cannon;
        TaskStatus ret;

        public AcScan()
        {
        }
        
        public override void OnAwake()
        {
           m_Cannon = GetComponent<Cannon>();
        }
        
        public override TaskStatus OnUpdate()
        {
            if(m_Cannon.GetScanTarget() != null)
            {   
                m_Cannon.ChangeCannonState(GameDefine.CannonState.S_Scan);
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
