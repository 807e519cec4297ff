using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The gift offer board ("common/GiftTipBoard", PushManager.PushGiftTip): the pack's name,
/// description and price; buy goes to the shop purchase of the pack (posID is the offer place),
/// close dismisses it. Either button resumes a paused game.
/// </summary>
public class GiftTipBoard : MonoBehaviour
{
    private Text m_nameText;
    private Text m_desText;
    private Text m_priceText;
    private BuyManager.KindsInfo m_info;
    private string m_posID = "0";

    void Awake()
    {
        m_nameText = transform.Find("Board/NameText").GetComponent<Text>();
        m_desText = transform.Find("Board/DesText").GetComponent<Text>();
        m_priceText = transform.Find("Board/PriceText").GetComponent<Text>();
        transform.Find("Board/BuyButton").GetComponent<Button>().onClick.AddListener(Buy);
        transform.Find("Board/CloseButton").GetComponent<Button>().onClick.AddListener(Close);
    }

    public void SetKindInfo(BuyManager.KindsInfo _info, string _posID)
    {
        m_info = _info;
        m_posID = _posID;
        m_nameText.text = _info.preName;
        m_desText.text = _info.decribe;
        m_priceText.text = ((float)_info.goodPrice).ToString();
    }

    private void Buy()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        BuyManager.GetInstance().ShopBuy(m_info.kindId, m_posID);
        Close();
    }

    private void Close()
    {
        PauseGameManager.Instance().ResumeGame();
        Destroy(gameObject);
    }
}
