/*
 * Switches between a money shop panel and an honor shop panel. Each OnEnable shows the money panel
 * and hides the money lock. In builds that are neither editor nor debug, the honor lock's
 * visibility follows the saved PvP mode unlock state; otherwise the lock is hidden. The toggle
 * listener and the MAINMENUBACK handler are added in OnEnable and removed in OnDisable, so each
 * enable ends up with exactly one of each.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 货币购买ui
/// </summary>
public class UIShop : MonoBehaviour
{
    private Toggle moneyToggle;
    private Toggle honorToggle;
    private GameObject moneyLockGo;
    private GameObject honorLockGo;

    private GameObject MoneyGo;
    private GameObject honorGo;
    private void Awake()
    {
        moneyToggle = transform.Find("ToggleGroup/MoneyToggle").GetComponent<Toggle>();
        honorToggle = transform.Find("ToggleGroup/HonorToggle").GetComponent<Toggle>();
        moneyLockGo = transform.Find("ToggleGroup/MoneyToggle/LockImage").gameObject;
        honorLockGo = transform.Find("ToggleGroup/HonorToggle/LockImage").gameObject;
        MoneyGo = transform.Find("shopUi").gameObject;
        honorGo = transform.Find("UIHonorShop").gameObject;
    }


	void OnEnable ()
	{
		ShowMoneyStore();
		moneyLockGo.SetActive(false);
		if (Application.platform != RuntimePlatform.WindowsEditor && Application.platform != RuntimePlatform.OSXEditor && !Debug.isDebugBuild)
		{
			honorLockGo.SetActive(!SaveManager.Instance.ModeGroup[(int)EN_MODETYPE.E_PvpAsyn].GetlevelIsUnlock((int)EN_SYSTEM_OPEN.E_Honor));
		}
		else
		{
			honorLockGo.SetActive(false);
		}

		// Added after ShowMoneyStore() sets isOn, so that assignment cannot invoke this listener
		// during enable.
		moneyToggle.onValueChanged.AddListener(ShowMoneyStore);
		vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, OnBackMain);
    }

	void OnDisable ()
	{
		moneyToggle.onValueChanged.RemoveAllListeners();
		honorToggle.onValueChanged.RemoveAllListeners();
		vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK, OnBackMain);
	}


	// 返回主界面
	private void OnBackMain()
	{
		MainFunc.back();
	}

	/// <summary>
	/// 显示货币商店
	/// </summary>
	public void ShowMoneyStore()
    {
        moneyToggle.isOn = true;
        MoneyGo.SetActive(true);
        honorGo.SetActive(false);
    }

	/// <summary>
	/// 显示荣誉商店
	/// </summary>
	public void ShowHonorStore()
	{
	}

	private void ShowMoneyStore(bool isOn)
	{
		// Ignores the switch-off callback, so turning the toggle off leaves the panels as they
		// are.
		if (isOn)
		{
			MoneyGo.SetActive(isOn);
			honorGo.SetActive(false);
		}
	}

}
