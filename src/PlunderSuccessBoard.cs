/*
 * Popup that shows one robbed item as its icon and "name*count" from the GunDebris table, and
 * destroys itself on close. SetUIData must run after Awake, since it writes to the Image and Text
 * that Awake looks up.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class PlunderSuccessBoard : MonoBehaviour
{
    
    Image  itemImage;
    Button closeButton;
    Text   nameText;
    Action call;
    void Awake() 
    {
        itemImage   = this.transform.Find("PlunderSuccess/ItemImage").GetComponent<Image>();
        closeButton = this.transform.Find("PlunderSuccess/CloseButton").GetComponent<Button>();
        nameText    = this.transform.Find("PlunderSuccess/NameText").GetComponent<Text>();
        closeButton.onClick.AddListener(Close);
    
    }

    /// <summary>
    /// The callback runs before the object is destroyed, so it can still reach this popup's
    /// objects.
    /// </summary>
    void Close()
    {
        if (call != null)
        {
            call();
        }


        DestroyImmediate(this.gameObject);
    }

    public void SetUIData(pvp.RobInfo info,Action callBack = null)
    {
        call             = callBack;
        // For example, a RobInfo with num 3 shows the table name followed by "*3".
        nameText.text    = GunDebris.Instance().getById(info.id.ToString(), "name") + "*" + info.num;
        itemImage.sprite = IconManager.Instance.GetSpriteByImgName(GunDebris.Instance().getById(info.id.ToString(), "pic"));
        itemImage.SetNativeSize();
    }

 
}
