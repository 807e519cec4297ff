/*
 * Keeps one lazily created manager that forwards purchases and platform features to an Android
 * Java object, GlobalData.Instance.jaro. Its feature flags come from row 0 of the ANDROID_CONFIG
 * table when the instance is built. Buy records the price and resolves a position id, then on
 * Android calls the Java "pay" method. On other platforms it calls BuyCallBack at once with result
 * "1", so purchases succeed there. BuyCallBack reports the outcome and broadcasts it, and on
 * success it grants the item and adds the price to the RMB total.
 */
using UnityEngine;
using System;

public class SdkManager
{

    private static SdkManager m_Manager = null;
    public static bool m_isFirstPay = true;
	public enum EN_SdkType
	{
		e_free = 0,		//免费
		e_jiDi,
		e_egame,		//e信
		e_unipay,		//和包、联动
		e_sdkpay        //sdk计费
	}
	
	/// <summary>
	/// The SDK type is the integer from FunctionSwitch.SDK cast onto this enum.
	/// </summary>
	public EN_SdkType m_type = (EN_SdkType)FunctionSwitch.SDK; 				// 当前sdk类型
	public float      m_goodPrice;
	public bool       m_isSelfSdk;
    public bool isJiDiFail = false;

    #region BaseSDK
    /// <summary>
    /// A value above 0 turns a flag on. getInt uses int.Parse, so a missing or empty column throws
    /// while the manager is being built.
    /// </summary>
    public bool isShowLogin = ANDROID_CONFIG.getInt(0, "isShowLogin") > 0 ? true : false;
    public bool isShow360 = ANDROID_CONFIG.getInt(0, "isShow360") > 0 ? true : false;
    public bool isShowMore = ANDROID_CONFIG.getInt(0, "isShowMore") > 0 ? true : false;
    public bool isLoadLoading = ANDROID_CONFIG.getInt(0, "isLoadLoading") > 0 ? true : false;
    public bool isShowCheap = ANDROID_CONFIG.getInt(0, "isShowCheap") > 0 ? true : false;
    public string hidePoint = ANDROID_CONFIG.get(0, "HidePoint");
    public string showType = ANDROID_CONFIG.get(0, "ShowType");
    private bool isloadFinish = true;
    /// <summary>
    /// This static field is declared after the instance fields but is set before any instance
    /// exists, so the initializers above can read it.
    /// </summary>
    private static CSVReader ANDROID_CONFIG = ConfigManager.GetCsvData("ANDROID_CONFIG");
    string curPosID;
    #endregion

    #region manager
    /// <summary>
    /// Creates the instance on the first call and returns that same instance afterwards. There is
    /// no locking.
    /// </summary>
    public static SdkManager GetInstance()
	{
		if (m_Manager == null)
		{
            m_Manager = new SdkManager();
        }
		return m_Manager;
	}
	#endregion
	#region BaseSDK manager
	// 打开计费界面
	public bool openBilling(string id, string name, string decribe, string fee)
	{
		bool isEC = GlobalData.Instance.jaro.Call<bool>("openBilling", id, name, decribe, fee);
		return isEC;
	}
	
	public void operatorSucceed(int feeValue)
	{
	}
	
	// 运营商计费失败
	public void operatorFail()
	{
	}
    public void selfFail()
    {
    }
	#endregion
	#region BaseSDK delegate
	// 购买时调用的函数
    public void Buy(string id, string posID="0", int payType=0)
	{
        // The caller's posID is stored first. A posID of "0", meaning no position was given, is
        // then replaced by one looked up from the goods' kind info.
        curPosID = posID;
        SaveManager.Instance.SavePayTime(); //存档
        BuyManager.EN_KindType kindType = BuyManager.GetInstance().GetKindIdByBuyId(id);
        BuyManager.KindsInfo kindInfo = BuyManager.GetInstance().GetKindsById(kindType);
		m_goodPrice = kindInfo.goodPrice;
		string fee = "" + kindInfo.goodPrice;
		// This is set on every Buy, so a failed result in BuyCallBack always goes to selfFail.
		m_isSelfSdk = true;
        if(posID == "0")
        {
            posID = PresentModel.GetPosID(kindInfo);
            if (posID == "0" && Debug.isDebugBuild)
                Debug.Log("-----------未知位置 计费点" + kindType);
        }

		if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
			GlobalData.Instance.jaro.Call("pay", id, posID,SdkDataManager.GetLevel(posID), payType);
        else
            BuyCallBack(id,"1",fee,"free",string.Empty);
	}
    public void BuyCallBack(string id, string result,string goodPrice,string payMethod,string returnCode)
    {
        DataReportManager.instance.PaySdk(id, goodPrice, result, returnCode, payMethod); 
        vp_GlobalEvent.Send(EventName.BUYSTATE);
        GlobalData.PayPlatform = payMethod;
        // Only "1" counts as success; any other result string takes the failure path.
        if ("1".Equals(result))
        {
            // m_isFirstPay is static, so the paying-user tag is added once per process.
            if (m_isFirstPay)
            {
                DRAccount.addTag("付费用户", string.Empty);
                m_isFirstPay = false;
            }

            BuyManager.GetInstance().AddObject(id);

            vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Send(EventName.SDKPAYHANDLE, BuyManager.GetInstance().CurBuyKindType, EN_PAYSTATE.e_success);
            DataReportManager.instance.DataEyeForBuy(BuyManager.GetInstance().GetKindIdByBuyId(id));
            // The price is parsed as a float and then truncated, so "6.5" adds 6 to the RMB total.
            MoneyActivityChange.m_rmb += (int)float.Parse(goodPrice);
            vp_GlobalEvent.Send(EventName.CHANGE_MONEY_ACTIVITY_TIPS);
            MoneyActivitySave.SaveActivityRmb();
        }
        else
        {
            vp_GlobalEvent<BuyManager.EN_KindType, EN_PAYSTATE>.Send(EventName.SDKPAYHANDLE, BuyManager.GetInstance().CurBuyKindType, EN_PAYSTATE.e_failed);
            if (m_isSelfSdk == true)
            {
                selfFail();
            }
            else
            {
                if (isJiDiFail)
                    operatorFail();
            }
        }
    }

    public void Exit()
    {
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            GlobalData.Instance.jaro.Call("dialog_Exit");
    }

    public void MoreGame()
    {
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
            GlobalData.Instance.jaro.Call("moreGame");
    }

    public void sdkLogin()
    {
        if (isShow360 || isShowLogin)
        {
            if (UnityEngine.Application.platform == RuntimePlatform.Android)
                GlobalData.Instance.jaro.Call("sdkLogin");
        }
    }
    public void sdkLoading()
    {
        // GlobalData is initialised on every platform before the optional Java loading call.
        GlobalData.Instance.Init();
        if (isLoadLoading)
        {
            if (UnityEngine.Application.platform == RuntimePlatform.Android)
                GlobalData.Instance.jaro.Call("sdkLoading");
        }
    }
    public void sdkData()
    {
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
            GlobalData.Instance.jaro.Call("sdkData");
    }

    public void openGameLoading()
    {
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
            GlobalData.Instance.jaro.Call("openGameLoading");
    }
    public void closeGameLoading()
    {
        if (UnityEngine.Application.platform == RuntimePlatform.Android)
            GlobalData.Instance.jaro.Call("closeGameLoading");
    }
    public void loadFinish()
    {
        // The flag is cleared even off Android, so the Java call is attempted at most once per
        // instance.
        if (isloadFinish)
        {
            isloadFinish = false;
            if (UnityEngine.Application.platform == RuntimePlatform.Android)
                GlobalData.Instance.jaro.Call("loadFinish");
        }
    }
	#endregion
}
