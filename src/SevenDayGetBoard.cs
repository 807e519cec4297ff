/*
 * Shows a popup for one collected reward: Init activates the board and fills one reward entry
 * under the grid, and the confirm button hides the board again.
 */
using UnityEngine;
using UnityEngine.UI;

public class SevenDayGetBoard : MonoBehaviour
{
    public Transform AdvancedRewardItems;
    private Button m_confirmButton;

    private Transform m_GridLayout;
    
    

    private void Awake()
    {
        m_confirmButton = transform.Find("confirmButton").GetComponent(typeof(Button)) as Button;
        
        m_GridLayout = transform.Find("ScrollRect/GridLayout");

        m_confirmButton.onClick.AddListener(ShutDown);
    }

    private void OnDestroy()
    {
        m_confirmButton.onClick.RemoveAllListeners();
    }
    
    public void Init(GameDefine.ObjectInfo _info)
    {
        gameObject.SetActive(true);
        var t = m_GridLayout.Find("AdvancedRewardItems");
        if (!t)
        {
            t = Instantiate(AdvancedRewardItems) as Transform;
            // SetParent keeps the world position by default, so scale and anchored position are
            // reset next to place the copy at the grid's origin.
            t.SetParent(m_GridLayout);
            t.localScale = Vector3.one;
            var rectTransform = (RectTransform) t.transform;
            rectTransform.anchoredPosition3D = Vector3.zero;
            // This name lets the Find above detect the copy on later calls.
            t.name = "AdvancedRewardItems";
            var item = t.GetComponent<AwardItem>();
            item.UpdateUI(_info);

        }
    }

    private void ShutDown()
    {
        gameObject.SetActive(false);
    }
}
