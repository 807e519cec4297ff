using System.Collections.Generic;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
    /// <summary>
    /// Shared behavior-tree variable holding a list of points (the global "m_allNextTarget" list of
    /// target points the enemies claim and free).
    /// </summary>
    [System.Serializable]
    public class SharedVec3List : SharedVariable<List<Vector3>>
    {
        public SharedVec3List()
        {
            mValue = new List<Vector3>();
        }
    }
}
