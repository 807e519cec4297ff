/*
 * Fills an end-of-run result board for the mode whose best wave is saved under "maxInfinite", then
 * adds the run's kills and headshots to saved lifetime and daily totals. Start finds each UI
 * element by a child path, fills the labels through showMoney, builds the drop list and timers
 * through showSucessBoard, and then saves. showMoney compares the wave reached with the stored
 * best before SaveMaxScrollLevelScore runs, so the "new" badge is judged against the record as it
 * stood before this run. The title animation, the level end and button enabling follow on timers
 * at 0.5 s, 1.5 s and 1.6 s.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SucessBoardManager2 : MonoBehaviour
{
		private Text m_coinValue;
		private Text m_diamondValue;

		/// <summary>
		/// Parents of the VIP bonus labels; both are hidden as a whole when no VIP is bought.
		/// </summary>
		private Transform m_coinValuePercent;
		private Transform m_diamondValuePercent;
		private Text m_coinVipValue;
		private Text m_diamondVipValue;

		private Button m_returnChoose;
		private Button m_repeatGame;
		private Transform m_success_ScrollZ;

		private Text m_allCountT;
		private Text m_headCountT;
		private Text m_comboMaxT;
		private Text m_vipPercent;

		private Text m_scoreT;
		private Text m_shockWaveMaxT;

		private Image m_resultI;
		private Image m_newI;

		/// <summary>
		/// Every lookup here calls GetComponent on the result of Find, so a child path renamed in
		/// the prefab makes Start throw before anything is saved.
		/// </summary>
		void Start ()
		{
				m_allCountT = transform.Find ("endCounts/allCount").GetComponent<Text> ();
				m_headCountT = transform.Find ("endCounts/headCount").GetComponent<Text> ();
				m_comboMaxT = transform.Find ("endCounts/comboMax").GetComponent<Text> ();
				m_vipPercent = transform.Find ("endCounts/vipPercent").GetComponent<Text> ();

				m_coinValue = transform.Find ("passImg/goldImg/coin_value").GetComponent<Text> ();
				m_diamondValue = transform.Find ("passImg/diamondImg/diamond_value").GetComponent<Text> ();
				m_coinValuePercent = transform.Find ("passImg/goldImg/goldPercent");
				m_diamondValuePercent = transform.Find ("passImg/diamondImg/dimondPercent");
				m_coinVipValue = m_coinValuePercent.Find ("vipValue").GetComponent<Text> ();
				m_diamondVipValue = m_diamondValuePercent.Find ("vipValue").GetComponent<Text> ();

				m_scoreT = transform.Find ("endCounts/shockWaveCount").GetComponent<Text> ();
				m_shockWaveMaxT = transform.Find ("endCounts/shockWaveMax").GetComponent<Text> ();

				m_returnChoose = transform.Find ("ok").GetComponent<Button> ();
				// Only the ok button gets a listener here; the repeat button has no handler
				// attached.
				m_returnChoose.onClick.AddListener (ExitButton);
				m_repeatGame = transform.Find ("repeat").GetComponent<Button> ();

				m_success_ScrollZ = transform.Find ("sucess_ScrollP/sucess_ScrollZ");

				m_resultI = transform.Find ("Amin/resultText").GetComponent<Image> ();
				m_newI = transform.Find ("Amin/resultText/newtext").GetComponent<Image> ();

				m_newI.enabled = false;

				// Kept disabled until EnableButton runs 1.6 s later, which is after LevelEnd has
				// run at 1.5 s.
				m_returnChoose.interactable = false;

				showMoney ();
				showSucessBoard ();
                
                // Run totals go into the lifetime counters and the daily counters and are saved
                // once, so this must run only once per board or the same run is counted twice.
                PlayerDataManager.GetInstance().P_gameData.m_KillNum += GameStatistics.GetKillEnemyCount();
                PlayerDataManager.GetInstance().P_gameData.m_HeadShootNum += GameStatistics.GetHitHeadCount();
                
                SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_killNum, GameStatistics.GetKillEnemyCount());
                SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_headShoot, GameStatistics.GetHitHeadCount());

				SaveManager.Instance.SaveGameData (PlayerDataManager.GetInstance ().P_gameData);

				vp_GlobalEvent<bool>.Send (EventName.MUSICSTOP, true);

				RankManager.Instance.CommitScore ();

				DataReportManager.instance.levelRecord (GlobalLevelData.Instance.GetCurrentSelectLevelName (), 5);
		}

		private void showMoney ()
		{
				// Reads the stored best before SaveMaxScrollLevelScore below can change it.
				m_shockWaveMaxT.text = string.Format ("最高通过波次 : 第{0}波", SaveManager.Instance.GetMaxScrollLevel ("maxInfinite"));
				// Shown as count + 1, so a count of 4 displays as wave 5.
				m_scoreT.text = string.Format ("本次到达 : 第{0}波", (int)GlobalLevelData.Instance.GetScrollLevelCount () + 1);
				// A tie also counts as new: with a count of 7 and a stored best of 7, the new
				// badge shows and the normal result image is hidden.
				if ((int)GlobalLevelData.Instance.GetScrollLevelCount () >= SaveManager.Instance.GetMaxScrollLevel ("maxInfinite")) {
						m_newI.enabled = true;
						m_resultI.enabled = false;
				} else {
						m_newI.enabled = false;
						m_resultI.enabled = true;
				}
				m_allCountT.text = GlobalLevelData.Instance.GetEndLessScore () + "";
				// Called only after the comparison above, so the badge reflects the old record.
				SaveManager.Instance.SaveMaxScrollLevelScore ("maxInfinite", false);
				m_headCountT.text = "爆头 : " + EndlessCalculation.Instance.HeadCount + "";
				m_comboMaxT.text = "最大连杀 : " + EndlessCalculation.Instance.ComboMax + "";
				m_coinValue.text = GlobalLevelData.Instance.GetEndlessCoin () + "";
				m_diamondValue.text = DropItemDataManger.Instance.GetDropItemNumByType (DropItemDataManger.EN_DropItemType.e_diamond) + "";

				if (VipManage.GetInstance ().GetIsBuyVip ()) {
						// Multipliers are shown as percentages, so a score add of 0.2 displays as
						// 20%.
						m_vipPercent.text = "VIP分数加成:" + (VipManage.GetInstance ().GetScoreAdd () * 100) + "%";
						m_coinVipValue.text = "+" + VipManage.GetInstance ().GetGoldAdd () * 100 + "%";
						m_diamondVipValue.text = "+" + VipManage.GetInstance ().GetDiamondAdd () * 100 + "%";
				} else {
						m_coinValuePercent.gameObject.SetActive (false);
						m_diamondValuePercent.gameObject.SetActive (false);
						m_vipPercent.gameObject.SetActive (false);
				}


		}

		private void showSucessBoard ()
		{
				ShowDropItem ();

                // Timed steps run in order: the title animation at 0.5 s, the level end at 1.5 s,
                // and the buttons at 1.6 s.
                TimerUtil.In(0.5f,showTitleEffect);

                TimerUtil.In(1.5f, LevelEnd);

                TimerUtil.In(1.6f, EnableButton);
		}

		private void LevelEnd ()
		{
				GlobalLevelData.Instance.InfiniteLevelEnd ();
		}

		private void showTitleEffect ()
		{
				GameObject amin = this.gameObject.transform.Find ("Amin").gameObject;
				amin.SetActive (true);
		}

		private void EnableButton ()
		{
				m_returnChoose.interactable = true;

				m_repeatGame.interactable = true;
		}

		//显示物品
		void ShowDropItem ()
		{
				// One prefab instance is made per dropped item id and placed under the scroll
				// content, and the content is then sized to fit them.
				Dictionary<int,DropItem> result = DropItemDataManger.Instance.GetItems ();
				foreach (int itemid in result.Keys) {
						GameObject obj = Instantiate (Resources.Load ("common/SucDropItem")) as GameObject;
						// SetParent keeps the world transform, so the scale picked up from the new
						// parent is reset to one right after.
						obj.transform.SetParent (m_success_ScrollZ);
						obj.transform.localScale = Vector3.one;
						Sprite sprite = IconManager.Instance.GetSpriteOfItemByItemId (itemid);
						Image im_icon = obj.transform.Find ("icon").GetComponent<Image> ();
						im_icon.sprite = sprite;
						Sprite itemsprite = IconManager.Instance.GetSpriteOfBoardByTypeAndId (GameDefine.EN_ObjectType.ObjectItem, itemid);
						Image im_iconBG = obj.transform.Find ("iconbg").GetComponent<Image> ();
						im_iconBG.sprite = itemsprite;
						
						string mStr = items.Instance ().getById (itemid.ToString (), "items_name");
						Text tx_name = obj.transform.Find ("name").GetComponent<Text> ();
						tx_name.text = mStr;
						// The stored count is cast to int for display.
						int _itemNum = (int)result [itemid].itemCount;
						Text tx_count = obj.transform.Find ("num").GetComponent<Text> ();
						tx_count.text = _itemNum.ToString ();
				}
				// The content width is 100 per item at a fixed height of 120, so 6 items give 600
				// x 120; with no items the width is 0.
				m_success_ScrollZ.transform.GetComponent<RectTransform> ().sizeDelta = new Vector2 (result.Count * 100, 120);
		}

		public void ExitButton ()
		{
				// Leaving the board is signalled only through the END_PVP_BOARD event; this class
				// does no navigation itself.
				vp_GlobalEvent.Send (EventName.END_PVP_BOARD);
		}

		public void repeatButton ()
		{
		
		}
}
