using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Any click on this object runs the manager's buy for whatever item it currently holds.
/// </summary>
public class ItemBuy : MonoBehaviour, IPointerClickHandler {


	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}


	public void OnPointerClick(PointerEventData eventData)
	{
        ItemManager.instance.buy();
    }
}
