/*
 * Spawns a warp effect prefab loaded from Resources at this object's position and rotation, names
 * the instance WarpGate, and schedules it for destruction after 3 seconds. It moves nothing itself
 * and returns the Success status set at awake.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy")]
    public class AcTeleport : Action 
    {
        TaskStatus m_status;
        public AcTeleport()
        {
        }
        
        public override void OnAwake()
        {
            m_status = TaskStatus.Success;
        }
        
        public override TaskStatus OnUpdate()
        {
             GameObject effect_move = Instantiate(Resources.Load("effect/ef_chuansongmen"), transform.position, transform.rotation) as GameObject;
             effect_move.transform.name = "WarpGate";
             Destroy(effect_move,3f);
             return m_status;
        }
    }
}
