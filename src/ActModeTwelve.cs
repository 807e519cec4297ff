/*
 * Shows an activity as a scrolling list of task rows, one per configured task. Awake finds the
 * date text, grid and template row, then Create clones the template once for each entry UDActMgr
 * returns for mode 12. Refresh writes the activity's date range and passes the activity plus each
 * row's index to that row, so row i displays task i. The row count is fixed when Create runs;
 * later Refresh calls only update existing rows.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ActModeTwelve : UIActMode
{
    Text m_timeText;
    Transform m_grid;
    UIOneTaskItem m_item;

    List<UIOneTaskItem> m_taskList;


    public override void Awake()
    {
        base.Awake();
        // Must be set before Create, which looks up the task config by this id.
        m_modeID = 12;
        m_timeText = m_trans.Find("TimeText").GetComponent<Text>();
        m_grid = m_trans.Find("ScrollRect/Grid");
        // The template row lives inside the grid itself; clones are added alongside it.
        m_item = m_trans.Find("ScrollRect/Grid/UIOneTaskItem").GetComponent<UIOneTaskItem>();
        Create();
    }

    public void Create()
    {
        // Only the length of the config array is used here; each row reads its own task through
        // the index given in Refresh.
        ST_ACTTASK[] _taskList = UDActMgr.Instance.GetConfig(m_modeID);
        m_taskList = new List<UIOneTaskItem>();
        for (int i = 0; i < _taskList.Length; ++i)
        {
            CreateTaskItem();
        }
    }

    private void CreateTaskItem()
    {
        var go = (GameObject)Instantiate(m_item.gameObject);
        go.transform.SetParent(m_grid);
        // Position and scale are reset after parenting so each clone sits at the grid's origin
        // with unit scale; for example, three config entries give three clones, refreshed with
        // indices 0, 1 and 2.
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        go.SetActive(true);

        UIOneTaskItem _item = go.GetComponent<UIOneTaskItem>();
        m_taskList.Add(_item);
    }

    public void Refresh(UDAct act)
    {
        m_timeText.text = string.Format("{0:yyyy-MM-dd} - {1:yyyy-MM-dd}", Convert.ToDateTime(act.m_beginTime), Convert.ToDateTime(act.m_endTime));

        for (int i = 0; i < m_taskList.Count; ++i )
        {
            m_taskList[i].Refresh(act, i);
        }
    }
}
