/*
 * Holds the tree while a camera action plays in adventure mode: it returns Running until
 * CameraManager reports the action over, then Success. In other modes it succeeds immediately,
 * which matches the camera action that only plays in adventure mode.
 */
using BehaviorDesigner.Runtime;
using UnityEngine;
using BehaviorDesigner.Runtime.Tasks;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/BossShooter")]
    class IsCamMoveDone : Conditional
    {
        public IsCamMoveDone()
        {
        }
        public override TaskStatus OnUpdate()
        {
            if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
            {
                bool isOver = CameraManager.GetInstance().GetActionIsOver();
                if (isOver)
                {
                    return TaskStatus.Success;
                }
                return TaskStatus.Running;
            }
            return TaskStatus.Success;
        }
    }
}
