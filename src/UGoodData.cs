/*
 * Pairs a ShopManager.GoodInfor record with an integer sortID.
 */
using UnityEngine;
using UnityEngine.UI;

// UI商品数据结构体
public class UGoodData {
	public int 				sortID;
	public ShopManager.GoodInfor  data;
}
