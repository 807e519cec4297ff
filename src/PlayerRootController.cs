using UnityEngine;

/// <summary>
/// On the "Player" root: holds the NavMeshAgent that carries the player between covers.
/// </summary>
public class PlayerRootController : MonoBehaviour
{
    public NavMeshAgent agent;

    void Awake()
    {
        if (agent == null)
        {
            agent = GetComponent<NavMeshAgent>();
        }
    }
}
