/*
 * Sells one character through the pay flow: the buy button starts an e_Female purchase, and the
 * global pay-result event reports back to OnPayCallBack, which on success saves role 2 and hides
 * the button.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine.UI;

public class CharacterBuyPanel : MonoBehaviour {
	private Button m_buyButton;

	void Awake()
	{
		m_buyButton = transform.Find("CharacterInfoBoard/BuyButton").GetComponent<Button>();
	}

	void OnEnable()
	{
		vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnPayCallBack);
		m_buyButton.onClick.AddListener(Buy);
	}

	void OnDisable()
	{
		vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnPayCallBack);
		m_buyButton.onClick.RemoveAllListeners();
	}

	private void OnPayCallBack(BuyManager.EN_KindType kindID, EN_PAYSTATE state)
	{
		// Other kinds and any non-success state are ignored, so the button stays visible for
		// another try.
		if(kindID == BuyManager.EN_KindType.e_Female && state == EN_PAYSTATE.e_success)
		{
			GetCharacter();
			m_buyButton.gameObject.SetActive(false);
		}
	}

	private void Buy()
	{
		AudioMusicManager.PlayEffectByID("UI_button");
		BuyManager.GetInstance().ShopBuy(BuyManager.EN_KindType.e_Female, "0", EN_PAYMENT.SDK);
	}

	private void GetCharacter()
	{
		SaveManager.Instance.SaveRole((ObscuredInt)2);
	}
}
