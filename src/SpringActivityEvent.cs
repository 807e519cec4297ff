/*
 * Handles a click on one activity entry. The number after the last underscore of the object's name
 * picks the activity. That activity opens the matching rank, shop or shop-item screen, and the
 * activity panel is then hidden.
 */
using UnityEngine;
public class SpringActivityEvent : MonoBehaviour {

	public void EnterActivity()
    {
        // Example: an object named "Item_3" gives "3", which opens the diamond shop. With no
        // underscore, LastIndexOf returns -1 and the whole name is parsed. A non-numeric suffix
        // makes int.Parse throw, and ids outside 1 to 5 do nothing.
        string name = transform.name.Substring(transform.name.LastIndexOf("_") + 1);
        int id = int.Parse(name);
        switch(id)
        {
            case 1:
                // Entries 1 and 5 need an unlock level of at least 11 in mode group 1; otherwise a
                // dialog states the requirement and the panel stays open.
                if (SaveManager.Instance.ModeGroup[1].GetUnlockLevel() >= 11)
                {
                    EnterAchivementActivity();
                    CloseActivity();
                }
                else
                {
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog , "通关第二章可参与活动!", false);
                }
                break;
            case 2:
                EnterDragonGunActivity();
                CloseActivity();
                break;
            case 3:
                EnterCostRmbActivity();
                CloseActivity();
                break;
            case 4:
                EnterBuyGunActivity();
                CloseActivity();
                break;
            case 5:
                if (SaveManager.Instance.ModeGroup[1].GetUnlockLevel() >= 11)
                {
                    EnterScarActivity();
                    CloseActivity();
                }
                else
                {
                    PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "通关第二章可参与活动!", false);
                }
                break;
        }
    }

    void CloseActivity()
    {
        // The panel is the ancestor five levels up, so the entry must sit at exactly that depth.
        transform.parent.parent.parent.parent.parent.gameObject.SetActive(false);
    }

    //进入斯卡
    void EnterScarActivity() {
        MainFunc.gotoRankPowerStage();
    }

    //进入成就
    void EnterAchivementActivity() {
        MainFunc.gotoRank();
    }

    //限时传奇
    void EnterDragonGunActivity()
    {
        MainFunc.GotoShopGood(GameDefine.EN_GoodType.GoodWeapen, BuyManager.EN_KindType.e_DRAGON);
    }

    void EnterBuyGunActivity()
    {
        MainFunc.GotoShopGood(GameDefine.EN_GoodType.GoodPresent, BuyManager.EN_KindType.e_NewSpringGift);
    }

    void EnterCostRmbActivity() {
        MainFunc.gotoShop(GameDefine.EN_GoodType.GoodDiamond);
    }


    public void RefreshUI() {

    }
}
