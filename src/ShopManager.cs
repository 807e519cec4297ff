using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 商店逻辑管理, vip界面的逻辑
/// </summary>

public class ShopManager : MonoBehaviour {
	/// <summary>
	/// 礼包属性
	/// </summary>
	public struct GiftsPackage
	{
		public int propsID;				//道具ID
		public int propsType;			//道具类型
		public string propsNeme;		//道具名
		public string propsIcon;		//道具图标
		public int propsNum;			//道具数量
	}

	/// <summary>
	/// 商品属性
	/// </summary>
	[System.Serializable]
	public struct GoodInfor
	{
		public int goodId;							//商品Id，相当于道具ID
		public GameDefine.EN_GoodType goodType;		//商品类型
		public string goodName;						//商品名
		public string goodDescribe;					//商品描述
		public string goodIcon;						//商品图标
		public int goodDiscount;					//商品折扣
		public bool goodHaveNum;					//是否有数量
		public int goodLv;							//商品需求等级
		public int starLv;							//商品需求星数
		public BuyManager.EN_KindType kindsId;		//商品所属分类Id，如礼包为礼包分类，金币为金币分类等
		public string typeName;						//类型名：礼包、枪支、金币、钞票、钻石、武器、将士
		public string maxFire;						//数量
		public string price;						//价格
		/// <summary>
		/// -1 hides the tag.
		/// </summary>
		public int goodTag;                         //标签，-1为不显示标签
        public string dataID;                       //数据ID
        public bool nosell;
        public string goodBgName;
        public string Description;					//描述
		/// <summary>
		/// Filled only when goodType is a gift pack.
		/// </summary>
		public List<GiftsPackage> giftsPackage;		//礼包内容，若商品类型为礼包，则需要存储该礼包包含道具的属性
	}
	


	private GoodInfor m_goodInfo;

	void Awake()
	{
		
	}
	// Use this for initialization
	void Start ()
	{

	}

    void OnEnable()
    {
        // Registered while enabled and unregistered on disable, so the back event only reaches the
        // shop while it is shown.
        vp_TargetEvent.Register(transform, EventName.MAINMENUBACK, backFromShop);
    }

    void OnDisable()
    {
        vp_TargetEvent.Unregister(transform, EventName.MAINMENUBACK,backFromShop);
    }

    void backFromShop()
    {
        MainFunc.back();
    }

	void OnDestroy()
	{
		
	}
	
}
