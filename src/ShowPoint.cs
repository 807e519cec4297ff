using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ShowPoint : MonoBehaviour, IPointerClickHandler
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    #region IPointerClickHandler Implementation

    /// <summary>
    /// GetTouch(0) throws when no touch is active, for example on a mouse click in the editor.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
       this.gameObject.GetComponent<Text>().text = Input.GetTouch(0).position.ToString();
    }

    #endregion
}
