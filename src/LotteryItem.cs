/*
 * Shows one lottery slot on a turntable. Awake caches the name text, the frame image on this
 * object and the icon image, and UpdateItem fills them from a LotteryData using sprites that
 * IconManager looks up by name.
 */
using UnityEngine;
using UnityEngine.UI;

public class LotteryItem : MonoBehaviour
{
    public LotteryData Data;

    private Text nameText;
    private Image bgImage;
    private Image iconImage;
    // Use this for initialization
    void Awake()
    {
        nameText = transform.Find("NameText").GetComponent<Text>();
        bgImage = GetComponent<Image>();
        iconImage = transform.Find("IconImage").GetComponent<Image>();
    }

    public void UpdateItem(LotteryData data)
    {
        Data = data;
        nameText.text = data.NickName;
        iconImage.sprite = IconManager.Instance.GetSpriteByImgName(data.PicName);
        bgImage.sprite = IconManager.Instance.GetSpriteByImgName(data.FrameName);
        iconImage.SetNativeSize();
        // Large icons are shrunk. If the native width reaches 222 or the height reaches 147, both
        // axes are divided by 2.5, so 300x200 becomes 120x80.
        if (iconImage.rectTransform.sizeDelta.x >= 222 || iconImage.rectTransform.sizeDelta.y >= 147)
        {
            iconImage.rectTransform.sizeDelta =
                new Vector2(iconImage.rectTransform.sizeDelta.x / 2.5f, iconImage.rectTransform.sizeDelta.y / 2.5f);
        }
    }

    public void Select()
    {

    }

    public void Cancel()
    {

    }
}
