/*
 * Drives the result board after a PVP match and also finishes purchases made while the board is
 * open. Awake registers for SDK pay results, fills the headshot, combo, coin and time labels, adds
 * the run to the lifetime and daily totals, saves, and records a play under "maxPvp1". OnDestroy
 * unregisters the same handler. A successful payment that matches PushManager's current offer
 * sends an HTTP request, and a reply with status 0 grants the item and deletes the locally stored
 * order. Honor, score, experience, the rating image and the deduction note are filled only when
 * UpdatePvpResult is called.
 */
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class SucessBoardPvpManager:MonoBehaviour
{
		private Text m_coinValue;

		private Text m_honorValue;
	
		private Text m_headCountT;
		private Text m_comboMaxT;

		private Text m_IntegralNum;
		private Text m_UseTimeNum;
		private Text m_ExpNum;

		private Button m_returnChoose;

        private AudioSource m_audio;

		private Text m_dedutedText;

		/// <summary>
		/// Awake assigns the fields that UpdatePvpResult writes to, so that call must come after
		/// Awake has run.
		/// </summary>
		void Awake ()
		{
			initEvent ();
              
				m_headCountT = transform.Find ("endCounts/headCount").GetComponent<Text> ();
				m_comboMaxT = transform.Find ("endCounts/comboMax").GetComponent<Text> ();
		
				m_coinValue = transform.Find ("endCounts/goldImg/coin_value").GetComponent<Text> ();

				m_honorValue = transform.Find ("endCounts/honorImg/honor_value").GetComponent<Text> ();

				m_IntegralNum = transform.Find ("endCounts/Integral/IntegralNum").GetComponent<Text> ();
				m_UseTimeNum = transform.Find ("endCounts/time/UseTimeNum").GetComponent<Text> ();
				m_ExpNum = transform.FindChild ("endCounts/exp/ExpNum").GetComponent<Text> ();
				m_dedutedText = transform.Find ("endCounts/DeductedNotice").GetComponent<Text> ();


				m_returnChoose = transform.Find ("exit").GetComponent<Button> ();

				m_returnChoose.interactable = false;

                m_audio = transform.GetComponent<AudioSource>();

				showMoney ();
				showSucessBoard ();
				showRatings ();
				
				PlayerDataManager.GetInstance().P_gameData.m_KillNum += GameStatistics.GetKillEnemyCount();
				PlayerDataManager.GetInstance().P_gameData.m_HeadShootNum += GameStatistics.GetHitHeadCount();
				
				SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_killNum, GameStatistics.GetKillEnemyCount());
				SaveManager.Instance.addDailyDataByType(GameDefine.DailyDataType.e_headShoot, GameStatistics.GetHitHeadCount());

				SaveManager.Instance.SaveGameData (PlayerDataManager.GetInstance ().P_gameData);
				
				vp_GlobalEvent<bool>.Send (EventName.MUSICSTOP, true);

				SaveManager.Instance.SavePlayCounts ("maxPvp1");

		}

		void initEvent ()
		{
				vp_GlobalEvent<BuyManager.EN_KindType,EN_PAYSTATE>.Register(EventName.SDKPAYHANDLE, OnSdkCallBack);
		}

		void OnSdkCallBack (BuyManager.EN_KindType arg1,EN_PAYSTATE arg2)
		{
				// Failed payments, and payments for any kind other than the current offer, are
				// ignored.
				if (arg2 == EN_PAYSTATE.e_success && arg1 == PushManager.Instance.curPayInfo.kindId) {
						SMSPaySuccess ();	
				}
		}

		void SMSPaySuccess ()
		{
				uint  cmd = 100012;
				pvp.RMBPaySuccessReq req = new pvp.RMBPaySuccessReq ();
				req.packge_info = new pvp.PackgeInfo ();
				req.packge_info.packge_ID =  (uint)PushManager.Instance.curPayInfo.kindId;
				req.packge_info.packge_num = 1;
				req.packge_info.cur_buy_num = PushManager.Instance.CurInfoBuyNum;
				req.packge_info.money_type = (uint)PushManager.Instance.curPayInfo.goodUnit;
				req.statistics_info = new pvp.RMBStatisticsInfo ();
				req.statistics_info.etatistics_uid = FunctionSwitch.UID;
				req.statistics_info.pay_platform_type = GlobalData.PayPlatform;
				req.statistics_info.total_money = (uint)SaveManager.Instance.LoadCostMoney ();
				req.statistics_info.cur_money = (uint)SaveManager.Instance.LoadHonorCostMoney ();
                // The order is stored locally before the request is sent; OnSMSPaySuccess deletes
                // it only when the server replies with status 0.
                SaveManager.Instance.SaveUnUploadOrder(req.packge_info.packge_ID, req.packge_info.cur_buy_num);
				
				HttpUtility.Instance.HttpRequest (EN_HttpServiceType.DEFAULT, false, true, cmd, req, OnSMSPaySuccess);
		}

		void OnSMSPaySuccess (uint cmd,byte[] content)
		{
				// 反序列化
				pvp.RMBPaySuccessRes res = Network.PackCodec.Deserialize<pvp.RMBPaySuccessRes> (content);
				// A null reply shows an error dialog; a reply with a nonzero status does nothing.
				if (res != null) {
						if (0 == res.status) {
							// Adopts the server's purchase count for this offer before granting
							// the item.
							PushManager.Instance.CurInfoBuyNum = res.packge_info.cur_buy_num;
							BuyManager.GetInstance ().AddObject(PushManager.Instance.curPayInfo.kindId,DataReportManager.EN_ITEMSOURCE.ITEM_SHOP);
                            SaveManager.Instance.DeleteLocalOrder();
						}
				} else {
						PopUiManager.GetInstance ().ShowPresentPopUI (PopUiManager.EN_PopType.e_CustomDialog, "道具无法发放", "订单异常");
				}
				
		}

		public void OnDestroy ()
		{

				// Removes the handler so that a payment result arriving after the board is gone
				// does not reach this component.
				vp_GlobalEvent<BuyManager.EN_KindType,EN_PAYSTATE>.Unregister(EventName.SDKPAYHANDLE, OnSdkCallBack);
		}

		internal void UpdatePvpResult (PvpBoardData data, int _deduct)
		{
				m_honorValue.text = data.Honor.ToString ();

				m_IntegralNum.text = data.Score.ToString ();
				m_ExpNum.text = data.Exp.ToString ();

				// Ratings 1 to 5 pick RatingsImageS to RatingsImageD; any other value looks up
				// "Ratings/RatingsImage" itself.
				GameObject ratingsImage = this.transform.FindChild ("Ratings/RatingsImage" + RefreshRating (data.Rating)).gameObject;

				ratingsImage.gameObject.SetActive (true);
				// Both -1 and 0 hide the note; a deduction of 3 shows "(翻牌 -3)".
				if (_deduct == -1 || _deduct == 0) {
						m_dedutedText.gameObject.SetActive (false);
				} else {
						m_dedutedText.text = string.Format ("(翻牌 -{0})", _deduct);
						m_dedutedText.gameObject.SetActive (true);
				}
		}

		private void showRatings ()
		{
				int costTime = GameStatistics.GetCostTime ();
				// For example, 135 s gives 2 minutes and 15 seconds, which is shown as 02:15.
				int minute = costTime / 60;
				int second = costTime - minute * 60;
				m_UseTimeNum.text = string.Format ("{0:00}:{1:00}",  minute, second);
				
				bool find = true;
				CSVReader csv = ConfigManager.GetCsvData ("PVP_clearing");
				PlayerData player_post = vp_GlobalEventReturn<PlayerData>.Send (EventName.GETPLAYERDATA);
				// Integer percentage of health left: 45 of 120 HP gives 4500 / 120 = 37.
				int life_val = 100 * player_post.Hero_CurHP / player_post.HeroData1.GetHeroMaxHP ();
				for (int index = 0; index < csv.num(); index++)
		        {
					int b = csv.getInt(index,"atk_time");
					int c = csv.getInt(index,"life");
					if(find && costTime <= b && life_val >= c)
						find = false;
				}
				AudioMusicManager.PlayEffectByID ("UI_score");
		}

		private void showMoney ()
		{
				m_headCountT.text = "爆 头 : " + EndlessCalculation.Instance.HeadCount;
				m_comboMaxT.text = "最 大 连 杀 : " + EndlessCalculation.Instance.ComboMax;

				// The coin count is read the same way as on the golden-mode board, but no diamond
				// count is derived from it here.
				ObscuredInt coin = DropItemDataManger.Instance.GetDropRealItemNumByType (99999);
				
				m_coinValue.text = coin + "";
		}

		private void showSucessBoard ()
		{
				// The level ends at 1.5 s and the exit button is enabled at 1.6 s, so the player
				// cannot leave before the level-end call.
				TimerUtil.In (1.5f, LevelEnd);
				TimerUtil.In (1.6f, EnableButton);
		}

		private void LevelEnd ()
		{
				GlobalLevelData.Instance.PvpAsynEnd ();
		}

		private void EnableButton ()
		{
				m_returnChoose.interactable = true;
		}

		public void ExitButton ()
		{
		
		}

		public void repeatButton ()
		{
		
		}
		/// <summary>
		/// Converts a numeric rating into the suffix of the image name; values outside 1 to 5
		/// return an empty string.
		/// </summary>
		string RefreshRating (int _rating)
		{
				string result = string.Empty;
				switch (_rating) {
				case 1:
						result = "S";
						break;
				case 2:
						result = "A";
						break;
				case 3:
						result = "B";
						break;
				case 4:
						result = "C";
						break;
				case 5:
						result = "D";
						break;
				}
				return result;
		}
}
