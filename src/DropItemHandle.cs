/*
 * A HUD counter for one drop category, chosen by the inspector field type. Awake caches child
 * widgets and registers RefreshItem for DROPITEM, and Start shows the stored count. Each DROPITEM
 * event classifies the item with GetT. If the class matches and the count is positive, it adds to
 * the DropItemDataManger counter, updates the text and plays a fly-in tween. The tweens are built
 * once with auto-kill off and restarted on later events.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class DropItemHandle : MonoBehaviour {
    public DropItemDataManger.EN_DropItemType type;
    private Transform DropDiamondIcon;
    private Text diamondText;
    private Transform m_item_icon;
    private Image m_IconImage;
    private Vector3 m_BeginPos;
    private Sequence seq;
    private Tweener tweenImage;
    /// <summary>
    /// Reused for every event to build the item ID key for the items table lookup.
    /// </summary>
    private Base.NonAllocStringBuilder stringBuilder;

    void Awake()
    {
        stringBuilder = new Base.NonAllocStringBuilder(50);
        DropDiamondIcon = transform.Find("dropDiamondIcon");
        diamondText = transform.Find("dropDiamondNum").gameObject.GetComponent<Text>();
        m_item_icon = transform.Find("item_icon");
        m_IconImage = m_item_icon.GetComponent<Image>();
        vp_GlobalEvent<DropItem>.Register(EventName.DROPITEM, new vp_GlobalCallback<DropItem>(RefreshItem));
        // The icon's starting position is recorded so each animation starts from the same place.
        m_BeginPos = m_item_icon.localPosition;
    }

	// Use this for initialization
	void Start () {
        ObscuredInt num = DropItemDataManger.Instance.GetDropItemNumByType(type);
        diamondText.text = ((int)num).ToString();  
    }

    private void  RefreshItem(DropItem item)
    {
        int temp = GetT(item);

        // Items with a zero or negative count, and items of another category, are ignored.
        if (item.itemCount > 0 && temp == (int)type)
        {
            m_item_icon.gameObject.SetActive(true);
            DropItemDataManger.Instance.AddDropItemNumByType(type, item.itemCount);
            RefreshDiamond();
        }
    }
    private int  GetT(DropItem item)
    {
        // IDs 8888, 5001 and 5002 map to themselves, matching e_diamond, e_kill and e_head. Any
        // other ID maps to 0, e_null. An items_type of 2 or 4 then overrides the result with 2,
        // e_equip, even for those three IDs. For example, ID 8888 with items_type 3 stays 8888.
        int temp = 0;
        if (item.itemId == 8888 ||item.itemId == 5001 || item.itemId == 5002)
        {
            temp = item.itemId;
        }
        
        stringBuilder.Clear();
        stringBuilder.Append(item.itemId);
        int itemtype = items.Instance().getIntById(stringBuilder.GetString(), "items_type");
        if (itemtype == 2 || itemtype == 4)
        {
            temp = 2;
        }
        return temp;
    } 
    private void  RefreshDiamond()
    {
       
        ObscuredInt num = DropItemDataManger.Instance.GetDropItemNumByType(type);
        diamondText.text = ((int)num).ToString();
        PlayDiamondAction();
    }

    private void PlayDiamondAction()
    {
        // The first call creates the fade-in tween. Later calls restart it, so the tween objects
        // are reused.
        if (tweenImage == null)
        {
            tweenImage = m_IconImage.DOFade(1, 0.05f).SetAutoKill(false);
        }
        else
        {
            tweenImage.Restart(true);
        }
        // Reset before the sequence so the anchor move always starts from the recorded start
        // point.
        m_item_icon.localPosition = m_BeginPos;

        if (seq == null)
        {
            seq = DOTween.Sequence().SetAutoKill(false);
            // The icon shrinks to 0.8 over 0.5 s, moves to anchor (0,0) over 0.2 s and fades out
            // over 0.1 s. The counter icon then pulses to 1.5 and back to 1 over 0.2 s each, about
            // 1.2 s in total.
            seq.Append(m_item_icon.DOScale(0.8f, 0.5f)).
                Append(((RectTransform)m_item_icon).DOAnchorPos(new Vector2(0, 0), 0.2f)).
                Append(m_IconImage.DOFade(0, 0.1f)).
                Append(DropDiamondIcon.DOScale(1.5f, 0.2f)).
                Append(DropDiamondIcon.DOScale(1f, 0.2f));
        }
        else
        {
            seq.Restart(true);
        }
        
    }
    void OnDestroy()
    {
       vp_GlobalEvent<DropItem>.Unregister(EventName.DROPITEM, new vp_GlobalCallback<DropItem>(RefreshItem));
    }
}
