/*
 * Mirrors every Unity log message into outLog.txt under the persistent data path and keeps recent
 * error lines in memory. It also shows the fail result board when POPFAILBOARD is raised.
 * HandleLog only queues messages; Update writes them out and drains the queue on a later frame.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System.IO;
using Debug = UnityEngine.Debug;

public class SceneUI : MonoBehaviour
{
    
    /// <summary>
    /// 以行为单位存取的数据
    /// </summary>
    static List<string> mLines = new List<string>();

    /// <summary>
    /// 日志文件的内容\
    /// </summary>
    private static List<string> mWriteTxt = new List<string>();
    

    #region 成员对象
    private Transform m_canvas;

    private Transform m_trans;

    private GameObject m_go;
    #endregion
    
    void Awake()
    {
        m_trans = transform;
        m_canvas = m_trans.Find("Canvas");

        vp_GlobalEvent.Register(EventName.POPFAILBOARD, EventShowFailBoard);
        m_go = null;

        outpath = Application.persistentDataPath + "/outLog.txt";
        // OnDestroy removes this subscription. Both lists are static, so all instances share them.
        Application.logMessageReceived += HandleLog;
    }

    void Update()
    {
        if (mWriteTxt.Count > 0)
        {
            // Iterates a copy so each line can be removed from the queue during the loop; the file
            // is reopened in append mode, as UTF-8, for every line.
            string[] temp = mWriteTxt.ToArray();
            foreach (string t in temp)
            {
                using (StreamWriter stream = new StreamWriter(outpath, true, System.Text.Encoding.UTF8))
                {
                    stream.WriteLine(t);
                }
                mWriteTxt.Remove(t);
            }
        }
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        mWriteTxt.Add(logString);
        // Errors and exceptions also keep their message and stack trace in the recent-lines list.
        if (type == LogType.Error || type == LogType.Exception)
        {
            Log(logString);
            Log(stackTrace);
        }
    }

    /// <summary>
    /// Joins the arguments with ", ", so Log("hp", 30) gives "hp, 30". A null argument makes
    /// ToString throw.
    /// </summary>
    public static void Log(params System.Object[] objs)
    {
        string text = "";
        for (int i = 0; i < objs.Length; ++i)
        {
            if (i == 0) text += objs[i].ToString();
            else text += ", " + objs[i].ToString();
        }

        if (Application.isPlaying)
        {
            // Removing before adding keeps at most 21 lines and drops the oldest first.
            if (mLines.Count > 20) mLines.RemoveAt(0);
            mLines.Add(text);
        }
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.POPFAILBOARD, EventShowFailBoard);
        Application.logMessageReceived -= HandleLog;
    }

    private string outpath;

    /// <summary>
    /// 接手事件处理的地方
    /// </summary>
    private void EventShowFailBoard()
    {

        AudioMusicManager.PauseAllEffect();
        var go = Resources.Load("actor/common/resultFail");
        // Only one fail board is created; later events only pause the effects again.
        if (m_go == null)
        {
            m_go = Instantiate(go) as GameObject;
            m_go.transform.SetParent(m_canvas);
            m_go.transform.localPosition = new Vector3(0, 0, -1000);
            m_go.transform.localEulerAngles = Vector3.zero;
            m_go.transform.localScale = Vector3.one;
            (m_go.transform as RectTransform).offsetMin = Vector2.zero;
            (m_go.transform as RectTransform).offsetMax = Vector2.zero;

            BattleUIManager.Instance.HideEventMask(false, BattleUIManager.HideMaskType.E_commom);
        }
    }
}
