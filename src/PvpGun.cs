using UnityEngine;

/// <summary>
/// On the gun of a PVP role (enemy type 30): the gun takes its owner's layer, so partners' and
/// enemies' bullets treat it as part of the role that holds it.
/// </summary>
public class PvpGun : MonoBehaviour
{
    void Start()
    {
        EnemyModel owner = GetComponentInParent<EnemyModel>();
        if (owner == null)
        {
            return;
        }
        Transform[] parts = GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < parts.Length; i++)
        {
            parts[i].gameObject.layer = owner.gameObject.layer;
        }
    }
}
