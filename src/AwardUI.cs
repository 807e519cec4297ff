using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

/// <summary>
/// The reward popup ("common/AwardBoard", built by RewardManager.ShowReward): a title, an optional
/// picture and one AwardItem per reward. Get: the rewards are granted when the get button is
/// pressed (a luck box's board then tells its box, CLOSEAWARDUI, that it was taken). Show: the
/// rewards are only shown (e_ShowNoGet, a luck box not yet reached or already taken) and the
/// button closes the board. ShowPhone: granted at once, with the picture made for the phone gift.
/// </summary>
public class AwardUI : MonoBehaviour
{
    Transform trans;
    Button getButton;
    Text titleText;
    Image picImage;
    Transform grid;
    List<AwardItem> items = new List<AwardItem>();
    GameDefine.ObjectInfo[] curRewards = new GameDefine.ObjectInfo[0];
    int curReason;
    bool isGranted;
    bool canGet;
    LuckBoxData curLuckBox;

    void Awake()
    {
        trans = transform;
        getButton = trans.Find("Board/Background/info/GetButton").GetComponent<Button>();
        titleText = trans.Find("Board/Background/info/TitleText").GetComponent<Text>();
        picImage = trans.Find("Board/Background/info/PicImage").GetComponent<Image>();
        grid = trans.Find("Board/Background/info/Grid");
        items.AddRange(grid.GetComponentsInChildren<AwardItem>(true));
        getButton.onClick.AddListener(OnGetClick);
    }

    public void ShowAward(GameDefine.ObjectInfo[] rewards, string name, string picName, int reason)
    {
        curRewards = rewards == null ? new GameDefine.ObjectInfo[0] : rewards;
        curReason = reason;
        isGranted = false;
        canGet = false;
        curLuckBox = null;
        titleText.text = name;
        bool hasPic = !string.IsNullOrEmpty(picName);
        picImage.gameObject.SetActive(hasPic);
        if (hasPic)
        {
            picImage.sprite = IconManager.Instance.GetSpriteByImgName(picName);
        }

        // One slot per reward: the first slot is copied when the board holds too few.
        while (items.Count < curRewards.Length && items.Count > 0)
        {
            GameObject go = Instantiate(items[0].gameObject) as GameObject;
            go.transform.SetParent(grid, false);
            items.Add(go.GetComponent<AwardItem>());
        }
        for (int i = 0; i < items.Count; i++)
        {
            bool used = i < curRewards.Length;
            items[i].gameObject.SetActive(used);
            if (used)
            {
                items[i].UpdateUI(curRewards[i]);
            }
        }
    }

    public void ShowAward(LuckBoxData data, string name, string picName, int reason)
    {
        ShowAward(RewardManager.GetReward(data.RewardID), name, picName, reason);
        curLuckBox = data;
    }

    /// <summary>
    /// The rewards wait for the get button.
    /// </summary>
    public void Get()
    {
        canGet = true;
        gameObject.SetActive(true);
    }

    public void Show()
    {
        gameObject.SetActive(true);
        picImage.gameObject.SetActive(false);
    }

    public void ShowPhone()
    {
        gameObject.SetActive(true);
        picImage.gameObject.SetActive(true);
        GrantRewards();
    }

    private void GrantRewards()
    {
        if (isGranted)
        {
            return;
        }
        isGranted = true;
        for (int i = 0; i < curRewards.Length; i++)
        {
            AddObjectManager.Instance.AddObjectByObjectInfo(curRewards[i], curReason);
        }
    }

    private void OnGetClick()
    {
        if (canGet && !isGranted)
        {
            GrantRewards();
            int[] weaponIdList = BuyManager.GetInstance().GoodIsHaveWeapon(curRewards);
            if (weaponIdList.Length > 0)
            {
                PushManager.PushWeaponTip(weaponIdList, EN_WEAPONTIPTYPE.e_GetSuccess);
            }
            if (curLuckBox != null)
            {
                vp_GlobalEvent<LuckBoxData>.Send(EventName.CLOSEAWARDUI, curLuckBox);
            }
        }
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        Destroy(gameObject);
    }
}
