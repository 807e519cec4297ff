using UnityEngine;

/// <summary>
/// Marks a cannon placed in the scene under "cannons"; m_tag is the name the level table lists in
/// cannon_points (CannonsManager).
/// </summary>
public class SceneCannon : MonoBehaviour
{
    public int m_tag;
}
