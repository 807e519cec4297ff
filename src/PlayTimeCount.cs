/*
 * Counts down from a per-mode time limit and shows it as "m : ss". Start reads the limit from the
 * adventure level table, the golden-mode table or the PVP fort table. For golden and PVP modes it
 * hides the parent when the limit is not positive, and it hides the parent in every other mode.
 * LateUpdate removes one second per elapsed second, and reaching 0:00 raises that mode's end
 * event. On GAME_END, the elapsed seconds are reported to GameStatistics.
 */
using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

public class PlayTimeCount : MonoBehaviour {

    //策划使用
    //最大时间值调整，在关卡表格的“放置福袋关卡”中的值填写time，单位是秒
    ObscuredInt maxTime ;//对应的时间总数，单位是秒
    ObscuredInt minute;//对应时间的显示，分钟数
    ObscuredInt second;//对应时间的显示，秒数

    Text timeText;//显示时间的文本对象
    Text resultText;//显示结果的文本对象

    /// <summary>
    /// Holds the game time of the last tick. It advances by exactly 1 rather than being reset to
    /// Time.time, so ticks do not drift.
    /// </summary>
    ObscuredFloat m_time;

    void Awake()
    {
        vp_GlobalEvent.Register(EventName.GAME_END, sendCostTime);
    }
    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.GAME_END, sendCostTime);
    }
    
	// Use this for initialization
	void Start () 
    {
		m_time = (ObscuredFloat)Time.time;
		timeText = this.gameObject.GetComponent<Text>();

        if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
        {
            //max_time为每个冒险关对应的最大时间，单位是秒
            maxTime = (ObscuredInt)level.Instance().getIntById(GlobalLevelData.Instance.GetLevelConfigId(1), "time");

		// A limit of 150 seconds gives minute 2 and second 30.
		minute = (ObscuredInt)((int)maxTime / 60);
		second = (ObscuredInt)((int)maxTime % 60);

        showTime();
        }
        else if (GlobalLevelData.Instance.IsGolden())
        {
          maxTime = (ObscuredInt)golden_mode.Instance().getIntById(((int)GlobalLevelData.Instance.CurModeType).ToString(), "time");
            if( (int) maxTime > 0 )
            {
                minute = (ObscuredInt)((int)maxTime / 60);
                second = (ObscuredInt)((int)maxTime % 60);

                showTime();
            }
            else 
            {
                this.transform.parent.gameObject.SetActive(false);
            }
        }
		else if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
		{
			maxTime = (ObscuredInt)PVPData.Instance.Fortmode.getInt( PVPData.Instance.Fortnum - 1 , "time" );
			if( (int) maxTime > 0 )
			{
				minute = (ObscuredInt)((int)maxTime / 60);
				second = (ObscuredInt)((int)maxTime % 60);
				
				showTime();
			}
			else 
			{
				this.transform.parent.gameObject.SetActive(false);
			}
		}
		else
        {
            this.transform.parent.gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void LateUpdate () 
    {
		// At most one tick happens per frame. If a frame took longer, the remaining seconds catch
		// up over the following frames, because m_time moves by only 1.
		if (Time.time < m_time + 1 ) 
		{
			return;
		}
		
		m_time += 1;
        timeCount();
	}

    private void timeCount()
    {
        // Borrows from the minutes, so 2:00 becomes 1:59.
        if (second == 0)
        {
            second = 59;
            minute--;
        }
        else
        {
            second--;
        }

        showTime();
    }

    private void showTime()
    {
        // Pads single-digit seconds, for example "1 : 05".
        if (second < 10)
        {
            timeText.text = minute.ToString() + " : 0" + second.ToString();
        }
        else
        {
            timeText.text = minute.ToString() + " : " + second.ToString();
        }

        if (minute == 0 && second == 0)
        {
            if (GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_Adventure)
            {
                // In game mode 8, running out of time counts as surviving and is reported as
                // success rather than failure.
                if (GameModeManager.GameMode != 8)
                {
                    vp_GlobalEvent.Send(EventName.GAMEFAIL_NODEAD);
					// For levels 1–5 the timeout is recorded only when the stored per-level
					// preference equals 2.
					if((int)GlobalLevelData.Instance.levelNum <= 5) 
					{
						if (PlayerPrefs.GetInt ("event_level_record" + GlobalLevelData.Instance.levelNum, 0) == 2)
						{
							DataReportManager.instance.levelRecord (GlobalLevelData.Instance.GetCurrentSelectLevelName (), 4);
						}
					}
					else
					{
						DataReportManager.instance.levelRecord (GlobalLevelData.Instance.GetCurrentSelectLevelName (), 4);
					}
                }
                else
                {
                    DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 5);

                    GameStatistics.SetTimeEnd();

                    vp_GlobalEvent.Send(EventName.SURVIVE_GAME_SUCCESS);
                }
            }
            else if (GlobalLevelData.Instance.IsGolden())
            {
                DataReportManager.instance.levelRecord(GlobalLevelData.Instance.GetCurrentSelectLevelName(), 4);
                vp_GlobalEvent.Send(EventName.GOLDEN_BOARD);
            }
			else if(GlobalLevelData.Instance.CurModeType == EN_MODETYPE.E_PvpAsyn)
			{
				vp_GlobalEvent.Send(EventName.GAMEFAIL_NODEAD);
			}
        }
    }

    public void sendCostTime()
    {
        GameStatistics.setCostTime( GetCostTime() );
    }

	/// <summary>
	/// With a 150 s limit and 1:20 (80 s) remaining, this returns 70.
	/// </summary>
	public int GetCostTime()
	{
		return (int)maxTime - ((int)minute * 60 + (int)second);
	}

    
}
