/*
 * Forwards each pointer click on this object to ItemManager.instance.use(), with no checks of its
 * own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ItemUse : MonoBehaviour, IPointerClickHandler
{
    void Start()
    {

    }

    void Update()
    {

    }

    public void OnPointerClick(PointerEventData eventData)
    {
        ItemManager.instance.use();
    }
}
