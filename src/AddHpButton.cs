/*
 * Battle-HUD first-aid button. A click reads the current count of item m_itemID from ItemManager.
 * With at least one left, it sends SKILLADDHP and takes one item away through AddObjectManager;
 * otherwise it marks the fight screen as the offer's origin and opens the common buy board. The
 * count label is refreshed on Start and on every PLAYERDATACHANGE, which AddObjectManager sends
 * after each change.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// The first-aid button of the battle HUD ("item_3", item 403). A click with items left heals the
/// player (SKILLADDHP) and uses one item; with none left the buy board opens.
/// </summary>
public class AddHpButton : MonoBehaviour, IPointerClickHandler
{
    public int m_itemID = 403;

    private bool m_isShowButton = true;
    private int m_curNum;
    private Text m_textNum;

    void Awake()
    {
        Transform num = transform.Find("NumText");
        if (num != null)
        {
            m_textNum = num.GetComponent<Text>();
        }
        // Paired with the Unregister in OnDestroy so the global event never calls back into a
        // destroyed button.
        vp_GlobalEvent.Register(EventName.PLAYERDATACHANGE, UpdateUI);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.PLAYERDATACHANGE, UpdateUI);
    }

    void Start()
    {
        UpdateUI();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // SetButtonStatus(false) only makes the image transparent, so this flag is what stops
        // clicks on a hidden button from still healing.
        if (!m_isShowButton)
        {
            return;
        }
        DataReportManager.instance.RecordFightButton("医疗包");
        m_curNum = ItemManager.instance.getItemNumById(m_itemID);
        if (m_curNum > 0)
        {
            vp_GlobalEvent.Send(EventName.SKILLADDHP);
            GameDefine.ObjectInfo info = new GameDefine.ObjectInfo();
            info.objectType = GameDefine.EN_ObjectType.ObjectItem;
            // Minus one removes a single item. For ObjectItem, AddObjectManager routes it to
            // ItemManager.AddItem unless the id is in the fragment store.
            info.objectNum = -1;
            info.objectId = m_itemID;
            AddObjectManager.Instance.AddObjectByObjectInfo(info, 16);
            UpdateUI();
        }
        else
        {
            DataReportManager.instance.POP_PLACE = DataReportManager.EN_ITEMSOURCE.ITEM_FIGHT;
            PresentModel.m_isDeficiency = true;
            PopUiManager.GetInstance().ShowPopUI(PopUiManager.EN_PopType.e_BuyCommomBoard, true);
        }
    }

    private void UpdateUI()
    {
        m_curNum = ItemManager.instance.getItemNumById(m_itemID);
        if (m_textNum != null)
        {
            m_textNum.text = m_curNum.ToString();
        }
    }

    public void SetButtonStatus(bool buttonStatus)
    {
        m_isShowButton = buttonStatus;
        Button button = GetComponent<Button>();
        if (button != null)
        {
            button.interactable = buttonStatus;
        }
        GetComponent<Image>().color = buttonStatus ? new Color(1, 1, 1, 1f) : new Color(1, 1, 1, 0);
    }
}
