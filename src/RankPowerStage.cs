/*
 * Shows the award-stage panel. Awake clones a hidden template row once for each RankManager power
 * stage and fills each clone with that stage's rewards. Every enable wires the close button, which
 * only deactivates the panel, then resets the grid offset and refreshes every row from the current
 * reward ids. The row count is fixed when Awake runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankPowerStage : MonoBehaviour
{
    List<PowerStageItem> powerStageList;
    private PowerStageItem m_powerStageItem;
    private UnityEngine.UI.GridLayoutGroup m_powerStageGrid;
    private UnityEngine.UI.Button m_closeButton;
    private void Awake()
    {
        m_powerStageGrid = this.transform.Find("scrollrect/grid").GetComponent<UnityEngine.UI.GridLayoutGroup>();
        m_powerStageItem = this.transform.Find("scrollrect/grid/powerStageItem").GetComponent<PowerStageItem>();
        m_closeButton = this.transform.Find("closeButton").GetComponent<UnityEngine.UI.Button>();
        
        // Runs in Awake, which Unity calls before the first OnEnable, so the rows exist when
        // UpPowerStage first walks them. PowerStages must already be loaded at this point.
        CreatePowerStageItem();
    }

    void Start()
    {
    }
    void OnEnable()
    {
        m_closeButton.onClick.AddListener(()=>
            {
                this.gameObject.SetActive(false);
            });
        UpPowerStage();
    }
    void OnDisable()
    {
        m_closeButton.onClick.RemoveAllListeners();
    }
	int i;
    void CreatePowerStageItem()
    {
        m_powerStageItem.gameObject.SetActive(false);
        powerStageList = new List<PowerStageItem>();
        int lenght = RankManager.Instance.PowerStages.Length;

        GameObject itemObj = null;
        for (int i = 0; i < lenght; i++)
        {
            itemObj = (GameObject)GameObject.Instantiate(m_powerStageItem.gameObject);
            itemObj.SetActive(true);
            PowerStageItem item = itemObj.GetComponent<PowerStageItem>();
            itemObj.transform.SetParent(m_powerStageGrid.transform);
            itemObj.transform.localPosition = Vector3.zero;
            itemObj.transform.localEulerAngles = Vector3.zero;
            itemObj.transform.localScale = Vector3.one;
            powerStageList.Add(item);

			// Reward ids can change through SpecialProccess, which is why UpPowerStage reads them
			// again on each enable.
			GameDefine.ObjectInfo[] rewards = RankManager.Instance.GetReward((int)RankManager.Instance.PowerStages[i].m_rewardID);
			item.UpdateUI(rewards, i);
        }
    }
    public void UpPowerStage()
    {
        DataReportManager.instance.RecordFightButton("波次奖励");
        AudioMusicManager.PlayEffectByID("UI_button");
        (m_powerStageGrid.transform as RectTransform).anchoredPosition = new Vector2(0, -700);
		int count = powerStageList.Count;
        if (powerStageList == null)
        {
            CreatePowerStageItem();
        }
		for (int i = 0; i < count; i++)
		{
			// Rows and stages are paired by index, so row i always shows stage i.
			GameDefine.ObjectInfo[] rewards = RankManager.Instance.GetReward((int)RankManager.Instance.PowerStages[i].m_rewardID);
            powerStageList[i].UpdateUI(rewards, i);
        }
    }
  
}
