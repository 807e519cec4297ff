/*
 * Holds a lazily created singleton of VIP bonus rates. Each getter returns its rate only after
 * SetIsBuyVip(true) has been called. Otherwise the getters return a neutral value: 0 for the
 * additive bonuses and 1.0 for the diamond discount. Even with VIP the discount stays 1.0, and no
 * shown code changes any of the rate fields.
 */
using UnityEngine;
using LitJson;


public class VipManage {

	//处理经验
	private float m_expAdd = 0.5f;

	//处理金币
	private float m_goldAdd = 0.2f;

	//处理钻石
	private float m_diamondAdd = 1.0f;

	//处理分数
	private float m_scoreAdd = 0.1f;

	//钻石折扣
	private float m_diamondDiscount = 1.0f;

	// 是否购买vip
	private bool m_isBuyVip = false;

	private static VipManage m_vipManager;

	public static VipManage GetInstance () {

		if (m_vipManager == null) {

			m_vipManager = new VipManage();
		}

		return m_vipManager;
	}

	public void SetIsBuyVip(bool isBuy) {
		m_isBuyVip = isBuy;
	}

	public bool GetIsBuyVip() {
		return m_isBuyVip;
	}

	public float GetDiamondDiscount() {
		if (GetIsBuyVip ())
			return m_diamondDiscount;
		else
			return 1.0f;
	}
	
	public float GetExpAdd() {
		if (GetIsBuyVip ())
			return m_expAdd;
		else
			return 0.0f;
	}
	
	public float GetGoldAdd() {
		if (GetIsBuyVip ())
			return m_goldAdd;
		else
			return 0.0f;
	}

	public float GetDiamondAdd() {
		if (GetIsBuyVip ())
			return m_diamondAdd;
		else
			return 0.0f;
	}

	public float GetScoreAdd() {
		if (GetIsBuyVip ())
			return m_scoreAdd;
		else
			return 0.0f;
	}
}
