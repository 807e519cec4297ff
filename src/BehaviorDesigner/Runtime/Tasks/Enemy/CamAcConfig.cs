/*
 * On each update, finds the scene objects named BossPos and CameraPos and stores their transforms
 * into two shared transform variables. A missing object logs a warning and leaves its shared
 * variable unchanged, and the task succeeds either way.
 */
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.Enemy
{
    [TaskCategory("Enemy/Common")]
    public class CamAcConfig : Action 
    {
        [SerializeField]
        private SharedTransform m_BossTra;
        [SerializeField]
        private SharedTransform m_CameraTra;

        GameObject m_Boss;
        GameObject m_Camera;

        public CamAcConfig()
        {
        }
        
        public override void OnAwake()
        {
        }

        public override TaskStatus OnUpdate()
        {
            // GameObject.Find only returns active objects, so an inactive BossPos or CameraPos is
            // treated as missing.
            m_Boss = GameObject.Find("BossPos");
            if(m_Boss == null)
            {
                Debugger.LogWarning("BossPos is null !");
            }
            m_Camera = GameObject.Find("CameraPos");
            if (m_Camera == null)
            {
                Debugger.LogWarning("CameraPos is null !");
            }
            if (m_Boss)
            {
                m_BossTra.SetValue(m_Boss.transform);
            }
            if (m_Camera)
            {
                m_CameraTra.SetValue(m_Camera.transform);
            }
            return TaskStatus.Success;
        }
    }
}
