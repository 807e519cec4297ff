/*
 * Keeps named countdown timers. CountDownData holds the remaining time, the fraction left and the
 * stop/over flags. CountDownCtrl is a lazily created singleton that spawns a CountDownView prefab
 * per timer and stores its data by name. The view and the controller share the same data object,
 * so Stop and Close take effect on the view's next frame; the view, not the controller, advances
 * the time.
 */
using System.Collections.Generic;
using UnityEngine;

public class CountDownData
{
    public float m_curTime;       //当前时间
    public float m_minTime;       //最小时间
    public float m_maxTime;       //最大时间
    public float m_timePercent;   //时间百分比
    public bool m_timeOver;      //布尔条件    
    public bool m_timeStop;      //布尔条件

    public CountDownData() { }

    public CountDownData(float maxTime)
    {
        m_maxTime = maxTime;
        m_curTime = m_maxTime;
        m_minTime = 0.0f;
        // With maxTime 0 the fraction is 0/0, which is NaN in float arithmetic.
        m_timePercent = m_curTime / m_maxTime;
        m_timeOver = false;
        m_timeStop = false;
    }

    public void Update(float deltaTime)
    {
        if (m_timeStop)
            return;
        if (m_timeOver)
            return;

        m_curTime -= deltaTime;
        // Example: with maxTime 10, after 2.5 s of ticks curTime is 7.5 and the fraction is 0.75;
        // the last tick can overshoot slightly below 0.
        m_timePercent = m_curTime / m_maxTime;
        if (m_curTime <= m_minTime)
        {
            m_timeOver = true;
        }
    }
}



public class CountDownCtrl
{
    static private CountDownCtrl m_instance;

    public Dictionary<string, CountDownData> DataDict;

    private CountDownCtrl()
    {
        DataDict = new Dictionary<string, CountDownData>();
    }


    static public CountDownCtrl Instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new CountDownCtrl();
            }
            return m_instance;
        }
    }

	public CountDownView Create(float cdTime, Vector3 pos, string index)
	{
        GameObject cdViewGo = Resources.Load("actor/common/CountDownView") as GameObject;
        cdViewGo = GameObject.Instantiate(cdViewGo) as GameObject;
        cdViewGo.transform.position = pos + new Vector3(0.0f, 1.0f + 0.2f , 0.0f);
        cdViewGo.transform.localEulerAngles = Vector3.zero;
        cdViewGo.transform.localScale = new Vector3(0.01f, 0.01f, 0.01f);

        CountDownView cdView = cdViewGo.GetComponent<CountDownView>();
        // Dictionary.Add throws if the name is already present, so a name must be closed before it
        // is reused.
        DataDict.Add(index, new CountDownData(cdTime));
        cdView.Init(DataDict[index]);
        return cdView;
    }

    public void Stop(string strName)
    {
        CountDownData tmp = null;
        if (DataDict.TryGetValue(strName, out tmp))
        {
            tmp.m_timeStop = true;
        }
    }

    public void StopAll()
    {
        foreach (string key in (DataDict.Keys))
        {
            DataDict[key].m_timeStop = true;
        }
    }

    public void Close(string strName)
    {
        CountDownData tmp = null;
        if (DataDict.TryGetValue(strName, out tmp))
        {
            // Flagging the timer as over before removal lets the view, which still holds the
            // object, hide itself. Because curTime is still above the minimum, the view's
            // time-over callback does not fire.
            tmp.m_timeOver = true;
            DataDict.Remove(strName);
        }
    }

    public void CloseAll()
    {
        foreach (string key in (DataDict.Keys))
        {
            DataDict[key].m_timeOver = true;
        }
        DataDict.Clear();
    }
}
