/*
 * Drives one reward cell of the sign-in panel. Awake finds the icon, name text, shade and finish
 * images among the children, and FinishShow toggles the shade and finish marker together.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIValentineAward : MonoBehaviour
{
    private Image imgIcon;
    private Text txtName;
    private Image imgMask;
    private Image imgFinish;

	// Use this for initialization
	void Awake () 
    {
        imgIcon = transform.Find("itemImg").GetComponent<Image>();
        txtName = transform.Find("number").GetComponent<Text>();
        imgMask = transform.Find("shade").GetComponent<Image>();
        imgFinish = transform.Find("finish").GetComponent<Image>();
	}
	
	public void SetIcon(string iconName)
    {
        imgIcon.sprite = IconManager.Instance.GetSpriteByImgName(iconName);
        // Resizes the icon to the new sprite's pixel size.
        imgIcon.SetNativeSize();
    }

    public void SetName(string name)
    {
        txtName.text = name;
    }

    public void FinishShow(bool finish)
    {
        imgMask.gameObject.SetActive(finish);
        imgFinish.gameObject.SetActive(finish);
    }
}
