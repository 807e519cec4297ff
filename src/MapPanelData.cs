/*
 * One of the sliding map panels on the level-select screen. InitiateMap must run first; it caches
 * the title text, five level slots and the lock image. RefreshMapData places the slots at the
 * positions MapDataManager stores for a page and sets the chapter title, or clears and hides the
 * panel for pages outside 0 to 5. MoveLeft and MoveRight tween the panel one 1280-unit page width
 * and track its slot in m_pos. On arrival ChangePos wraps the panel around and broadcasts
 * REFRESH_LEVELUI.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class MapPanelData : MonoBehaviour {

    //地图容器数据
	[HideInInspector]
	public Transform[] m_level;
	[HideInInspector]
	public GameObject m_lockImage;
	[HideInInspector]
    public int m_pos;
    
    //地图章节标题
    private Text m_mapTitleText;      

    private float m_moveSpeed = 0.5f;
    private float m_itemWidth = 1280f;
    private Vector3 m_mapWidth = new Vector3(1280f,0f,0f);

    #region 初始化当前地图数据

    public void InitiateMap()
	{
        //地图章节标题
        m_mapTitleText = transform.Find("mapBoard/mapTitleText").GetComponent<Text>();

        // Five slots match the five positions per page in MapDataManager.
        m_level = new Transform[5];
        for (int i = 0; i < m_level.Length; i++)
		{
			m_level[i]=transform.Find("level/level_"+(i+1)).transform;
		}
		m_lockImage = transform.Find("lockImage").gameObject;
        m_lockImage.SetActive(false);
    }

    void OnDestroy()
    {

    }

  
    /// <summary>
    /// 刷新地图页签数据
    /// </summary>
    /// <param name="_curPageNum"></param>
	public void RefreshMapData(int _curPageNum)
	{
        if (_curPageNum >= 0 && _curPageNum <= 5)
        {
            gameObject.SetActive(true);
            //赋值容器的坐标
            for (int i = 0; i < m_level.Length; i++)
            {
                // Throws if MapDataManager has no entry for this page.
                m_level[i].localPosition = MapDataManager.Instance.allMap[_curPageNum].level_Pos[i];
            }
            m_lockImage.SetActive(false);

            //更新章节标题
            switch (_curPageNum)
            {
                case 0:
                    m_mapTitleText.text = "第一章";
                    break;
                case 1:
                    m_mapTitleText.text = "第二章";
                    break;
                case 2:
                    m_mapTitleText.text = "第三章";
                    break;
                case 3:
                    m_mapTitleText.text = "第四章";
                    break;
                case 4:
                    m_mapTitleText.text = "第五章";
                    break;
                case 5:
                    m_mapTitleText.text = "第六章";
                    break;
            }  
        }
        else
        {
            ClearMap();
            gameObject.SetActive(false);
        }
	}

    public void ClearMap()
    {
        for (int i = 0; i < m_level.Length; i++)
        {
            m_level[i].localPosition = new Vector3(0,0,0);
        }
        m_lockImage.SetActive(false);
    }
	
    #endregion

    #region 刷新地图面板页签数据

    /// <summary>
    /// 向左滚动关卡
    /// </summary>
    public void MoveLeft()
    {
        // m_pos counts panel slots and grows by one as the panel shifts right by one page width.
        m_pos++;

        transform.DOLocalMoveX(transform.localPosition.x + m_itemWidth,m_moveSpeed).OnComplete(ChangePos);
    }

    /// <summary>
    /// 向右滚动关卡
    /// </summary>
    public void MoveRight()
    {
        m_pos--;

        transform.DOLocalMoveX(transform.localPosition.x - m_itemWidth, m_moveSpeed).OnComplete(ChangePos);
    }

    public void ChangePos()
    {
        // Wrap-around: at m_pos -2 the panel jumps to x=+1280 and becomes slot 1; at 2 it jumps to
        // x=-1280 and becomes slot -1, so a panel leaving one side reappears on the other.
        // Example: slot -1 plus MoveRight gives -2, so the panel lands at +1280 as slot 1.
        if (m_pos == -2)
        {
            transform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero + m_mapWidth;
            m_pos = 1;
        }

        if (m_pos == 2)
        {
            transform.GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero - m_mapWidth;
            m_pos = -1;
        }
        vp_GlobalEvent.Send(EventName.REFRESH_LEVELUI);
    }
    #endregion
}
