/*
 * A sell-quantity dialog for debris items. Awake caches the widgets and wires the plus, minus, max
 * and close buttons, and UpdateUI loads the name, price and icon from GunDebris for an ID. Every
 * quantity change goes through SetSellNum to redraw the count and total. mIntervalNumber holds the
 * chosen count and mHaveNumber is its upper bound.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class UISell : MonoBehaviour
{
	Text titleText;
	Text nameText;
	Text haveNumText;
	Text sellNumText;
	Text priceText;
	Image iconImage;
	Image iconBgImage;
	Image unitImage;

	Button addButton;
	Button mulButton;
	Button maxButton;
	Button sellButton;
	Button closeButton;

	int mHaveNumber;
	int mID;
	int mIntervalNumber = 1;
	float price;

	void Awake ()
	{
		titleText = transform.Find ("Panel/TitleBg/Title").GetComponent<Text> ();
		nameText = transform.Find ("Panel/Panel/TextSellName").GetComponent<Text> ();
		haveNumText = transform.Find ("Panel/Panel/TextItemNum").GetComponent<Text> ();
		sellNumText = transform.Find ("Panel/Panel/Panel/Image/TextSellNum").GetComponent<Text> ();
		priceText = transform.Find ("Panel/Panel/Panel/Price/TextItemPrice").GetComponent<Text> ();
		iconImage = transform.Find ("Panel/Panel/ImageSellQuality/ImageSellItem").GetComponent<Image> ();
		iconBgImage = transform.Find ("Panel/Panel/ImageSellQuality").GetComponent<Image> ();
		unitImage = transform.Find ("Panel/Panel/Panel/Price/Image").GetComponent<Image> ();

		addButton = transform.Find ("Panel/Panel/Panel/Image/ButtonSellAdd").GetComponent<Button> ();
		mulButton = transform.Find ("Panel/Panel/Panel/Image/ButtonSellDec").GetComponent<Button> ();
		maxButton = transform.Find ("Panel/Panel/Panel/ButtonSellMax").GetComponent<Button> ();
		sellButton = transform.Find ("Panel/Panel/ButtonSell").GetComponent<Button> ();
		closeButton = transform.Find ("Panel/TitleBg/Close").GetComponent<Button> ();
	
		addButton.onClick.AddListener (() => {
			ChangeSellNum (1);
		});
		mulButton.onClick.AddListener (() => {
			ChangeSellNum (-1);
		});
		maxButton.onClick.AddListener (() => {
			// Max sets the count to the whole stock, which can be 0 when nothing is owned.
			mIntervalNumber = mHaveNumber;
			SetSellNum (mHaveNumber);
		});
		closeButton.onClick.AddListener (() => {
			gameObject.SetActive (false);
		});
	

	}

	public void UpdateUI (string title, int id, int haveNum)
	{
		titleText.text = title;
		mHaveNumber = haveNum;
		mID = id;
		// Each opening starts at a count of 1, or 0 below when nothing is owned.
		mIntervalNumber = 1;
		nameText.text = GunDebris.Instance ().getById (mID.ToString (), "name");
		haveNumText.text = mHaveNumber.ToString ();
		price = GunDebris.Instance ().getFloatById (mID.ToString (), "price");
		iconImage.sprite = IconManager.Instance.GetSpriteByImgName(GunDebris.Instance ().getById (mID.ToString (), "pic"));
		iconImage.SetNativeSize();
		// With no stock the sell button is disabled and the count shows 0.
		if (mHaveNumber <= 0) {
			mIntervalNumber = 0;
            sellButton.interactable = false;
		} else {
            sellButton.interactable = true;
			
		}
		SetSellNum (mIntervalNumber);
	}


	void ChangeSellNum (int addNum)
	{
		// Keeps the count within 1..mHaveNumber. For example, when owning 5 at count 5, +1 gives 6
		// and is refused; at count 1, -1 gives 0 and is refused.
		if (mIntervalNumber + addNum>mHaveNumber || mIntervalNumber + addNum<=0) {
			return;
		}
		mIntervalNumber += addNum;
		SetSellNum (mIntervalNumber);
		
	}

	void SetSellNum (int num)
	{
		sellNumText.text = num.ToString ();
		// The total is unit price times count; for example, 2.5 × 3 shows 7.5.
		priceText.text = (price * num).ToString();
	}

	
}
