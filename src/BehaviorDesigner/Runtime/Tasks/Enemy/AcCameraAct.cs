/*
 * In adventure mode only, builds a camera action from the shared m_ActionID and starts playing it
 * through the CameraManager singleton; in any other mode it does nothing. It returns Success in
 * the same update and does not wait for the camera action to finish.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;



namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    public class AcCameraAct : Action
    {
       
        [SerializeField]
        public SharedInt m_ActionID;
        public AcCameraAct()
        {
        }
        public override TaskStatus OnUpdate()
        {
            if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
            {
                CameraManager.GetInstance().CreateCamera(m_ActionID.Value, null);
                CameraManager.GetInstance().playCameraAction();
            }

          
            return TaskStatus.Success;
        }
    }
}
