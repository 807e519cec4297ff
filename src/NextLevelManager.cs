/*
 * Refreshes the next-level info board, a child of this object's grandparent, with the global next
 * level number.
 */
using UnityEngine;

public class NextLevelManager : MonoBehaviour
{
    public void RefreshNextLeve()
    {
        transform.parent.parent.Find("nextLevelBoard").GetComponent<InfoBoardManager>().RefreshInfo((int)GlobalLevelData.Instance.nextLevelNum);
    }
}
