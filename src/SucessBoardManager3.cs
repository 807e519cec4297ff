/*
 * Shows a short reward board for the golden modes: a coin count from the drop manager, a diamond
 * count derived from that coin count, and a fixed luck value. Start finds the labels, closes all
 * countdowns, fills the labels and ends the level at once. It then adds the run's kills and
 * headshots to the lifetime and daily totals and saves them.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SucessBoardManager3 : MonoBehaviour
{
		private Text m_coinValue;
		private Text m_diamondValue;
		private Text m_luckValue;
		private Button m_returnChoose;
		
		void Start ()
		{
				m_coinValue = transform.Find ("GoldenSuccessImage/scroll/horizontal/GoldGroup/count").GetComponent<Text> ();
				m_diamondValue = transform.Find ("GoldenSuccessImage/scroll/horizontal/DiamondGroup/count").GetComponent<Text> ();
				m_luckValue = transform.Find ("GoldenSuccessImage/scroll/horizontal/LuckyGroup/count").GetComponent<Text> ();
				m_returnChoose = transform.Find ("GoldenSuccessImage/exit").GetComponent<Button> ();
				m_returnChoose.onClick.AddListener (ExitButton);

				CountDownCtrl.Instance.CloseAll ();

				showMoney ();
				showSucessBoard ();
				
				PlayerDataManager.GetInstance().P_gameData.m_KillNum += GameStatistics.GetKillEnemyCount();
				PlayerDataManager.GetInstance().P_gameData.m_HeadShootNum += GameStatistics.GetHitHeadCount();
				
				SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_killNum, GameStatistics.GetKillEnemyCount());
				SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_headShoot, GameStatistics.GetHitHeadCount());

				SaveManager.Instance.SaveGameData (PlayerDataManager.GetInstance ().P_gameData);
				
				vp_GlobalEvent<bool>.Send (EventName.MUSICSTOP, true);

				DataReportManager.instance.levelRecord (GlobalLevelData.Instance.GetCurrentSelectLevelName (), 5);
		}

		private void showMoney ()
		{
		
				// The luck label always shows 1.
				ObscuredInt num = 1;
				m_luckValue.text = num + "";

				ObscuredInt coin = DropItemDataManger.Instance.GetDropRealItemNumByType (99999);

				// Integer division, so 2500 coins show 2 diamonds and any amount under 1000 shows
				// 0.
				ObscuredInt diam = coin / 1000;
				m_coinValue.text = coin + "";
				m_diamondValue.text = diam + "";

		}

		private void showSucessBoard ()
		{
				// Unlike the other result boards, the level ends at once here rather than on a
				// timer.
				LevelEnd ();
		}

		private void LevelEnd ()
		{

				GlobalLevelData.Instance.GoldenLevelEnd ();
				// Passes -1 for the current mode to the stored golden play count.
				SaveManager.Instance.SaveGoldenTimes (GlobalLevelData.Instance.CurModeType, -1);

				// Each of the three golden modes pushes under its own key, all using the unlock
				// level of ModeGroup[1]; any other mode pushes nothing.
				if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden1) {
						PushManager.Instance.PushPoint ("bounty1Push", SaveManager.Instance.ModeGroup [1].GetUnlockLevel () + "", true);
				} else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden2) {
						PushManager.Instance.PushPoint ("bounty2Push", SaveManager.Instance.ModeGroup [1].GetUnlockLevel () + "", true);
				} else if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Golden3) {
						PushManager.Instance.PushPoint ("bounty3Push", SaveManager.Instance.ModeGroup [1].GetUnlockLevel () + "", true);
				}
		}

		private void showTitleEffect ()
		{
		}

		private void EnableButton ()
		{
				m_returnChoose.interactable = true;
		}

		public void ExitButton ()
		{
				vp_GlobalEvent.Send (EventName.END_PVP_BOARD);
		}

		public void repeatButton ()
		{
		
		}
}
