/*
 * Keeps a running gold count in the top UI and pulses the gold group whenever gold is added.
 * AddGold, reached through the GOLDEFFECTADD global event, adds to the count at once, scales the
 * group to 2 and back to 1 over 0.1 s each, and updates the text only when that sequence
 * completes.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;


public class GoldUITopManager : MonoBehaviour
{
    private Image m_GoldImage;                   /// 金块的图片
    private Text m_GoldText;                     /// 获得金块的数量
    private Transform m_GoldGroup;			//对应GroupNode节点

    /// <summary>
    /// Starts at 0 on each load; Start shows this initial value.
    /// </summary>
    int m_GoldNum;
    void Awake()
    {
        Transform goldGroupT = transform.Find("GoldGroup/GoldImage");
        if (goldGroupT != null)
        {
            m_GoldImage = goldGroupT.GetComponent<Image>();
        }

        Transform goldTextT = transform.Find("GoldGroup/GoldNumText");
        if (goldTextT != null)
            m_GoldText = goldTextT.GetComponent<Text>();

        m_GoldGroup = transform.Find("GoldGroup");
        vp_GlobalEvent<int>.Register(EventName.GOLDEFFECTADD, AddGold);
    }

    void OnDestroy()
    {
        vp_GlobalEvent<int>.Unregister(EventName.GOLDEFFECTADD, AddGold);
    }

    void Start()
    {
        if (m_GoldText != null)
        {
            m_GoldText.text = m_GoldNum.ToString();
        }
    }

    void AddGold(int _num)
    {
        m_GoldNum += _num;
        // The text lags behind the count by 0.2 s. When several adds overlap, each completion
        // reads the latest total, so the text ends on the correct sum.
        DOTween.Sequence().Append(m_GoldGroup.transform.DOScale(2, 0.1f)).Append(m_GoldGroup.transform.DOScale(1, 0.1f)).OnComplete(UpdateUI);
    }

    public Vector3 GetGoldposition()
    {
        if (m_GoldImage != null)
        {
            return m_GoldImage.transform.position;
        }
        // Returns the origin when the icon was not found.
        return Vector3.zero;
    }

    public void UpdateUI()
    {
        if (m_GoldText != null)
        {
            m_GoldText.text = m_GoldNum.ToString();
        }
    }

}
