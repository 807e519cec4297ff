/*
 * Pages a horizontal strip of map pages with a left and a right arrow. A click moves the "Maps"
 * RectTransform by one 1280-unit page with a DOTween move, tells LevelManager to move, and steps
 * m_currentLevel. Both arrows are then left non-interactable until updateButtonStatus,
 * updateDefaultPageStatus or setPageStatus runs; these re-enable them by page index and update the
 * chapter point indicator. rightMove and leftMove are the guide-driven versions: they skip the
 * tween and play this object's AudioSource. updateDefaultPageStatus and setPageStatus place the
 * strip on a page directly.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DirectionButtonEvent : MonoBehaviour 
{
    private int m_maxLevel = 5; //地图关卡最大界面

    private int m_currentLevel; //当前关卡界面

    private float m_moveSpeed = 0.5f; //移动速度

    private float m_itemWidth = 1280f; //每一张地图的横向长度

    private RectTransform m_maps;

    private Image m_leftButtonimage;

    private Image m_rightButtonimage;

    private Button m_leftButton;

    private Button m_rightButton;

    private LevelPointManager m_levelPointManager;

    private LevelManager m_levelManager;

	// Use this for initialization
    void Awake() 
    {
        // Awake depends on objects named "Maps" and "chapterPoint" existing in the scene, and on a
        // LevelManager two levels up the hierarchy.
        m_maps = GameObject.Find("Maps").GetComponent<RectTransform>();

        //左右箭头的声明
        GameObject leftButton = gameObject.transform.Find("leftButton").gameObject;
        GameObject rightButton = gameObject.transform.Find("rightButton").gameObject;
        m_leftButtonimage = leftButton.GetComponent<Image>();
        m_leftButton = leftButton.GetComponent<Button>();
        m_rightButtonimage = rightButton.GetComponent<Image>();
        m_rightButton = rightButton.GetComponent<Button>();
        m_levelPointManager = GameObject.Find("chapterPoint").GetComponent<LevelPointManager>();
        m_levelManager = transform.parent.parent.GetComponent<LevelManager>();
  }

  
    void Start()
    {
    }

    //左箭头点击运动
    public void leftButtonClick()
    {
        // The click only acts when the arrow image's alpha is exactly 1, so an arrow faded by any
        // amount ignores clicks even if its Button is still interactable.
        if (m_leftButtonimage.color.a == 1)
        {
            // Moving left shifts the strip right by one page width: from x = -438 the target is
            // 842, reached over 0.5 s.
            m_maps.DOLocalMoveX(m_maps.localPosition.x + m_itemWidth, m_moveSpeed);
            m_levelManager.MoveLeft();
            m_currentLevel--;
            setButtonStatusFalse();
            AudioMusicManager.PlayEffectByID("UI_button");
        }
    }
    
    //右箭头点击运动
    public void rightButtonClick()
    {
        if (m_rightButtonimage.color.a == 1)
        {
            // Before paging right, the item-choose panel on the LevelCanvasManager two levels up
            // is returned.
            transform.parent.parent.GetComponent<LevelCanvasManager>().ItemChooseReturn();
            
            m_levelManager.MoveRight();
            m_maps.DOLocalMoveX(m_maps.localPosition.x - m_itemWidth, m_moveSpeed);
            m_currentLevel++;
            setButtonStatusFalse();
            AudioMusicManager.PlayEffectByID("UI_button");
        }
    }

    /// <summary>
    /// 由新手指导调用的移动左右箭头
    /// </summary>
    public void rightMove(Vector3 originalPos)
    {
        if (m_rightButtonimage.color.a == 1)
        {
            // Reports guide step 21 as finished before paging, so the guide sees its step complete
            // even though the strip itself is not tweened here.
            vp_GlobalEvent<int>.Send("GUIDE_FINISH", 21);

            transform.parent.parent.GetComponent<LevelCanvasManager>().ItemChooseReturn();

            m_levelManager.MoveRight();

            m_currentLevel++;
            setButtonStatusFalse();
            GetComponent<AudioSource>().Play();
        }
    }

   

    /// <summary>
    /// 由新手指导调用的移动左右箭头
    /// </summary>
    public void leftMove(Vector3 originalPos) {
        if (m_leftButtonimage.color.a == 1)
        {
            m_levelManager.MoveLeft();
            m_currentLevel--;
            setButtonStatusFalse();
            GetComponent<AudioSource>().Play();
        }
    }
    
    public void resumeOriginalPos(Vector3 originalPos)
    {
        // Only disables both arrows; the strip's position is not changed here.
        setButtonStatusFalse();
    }

    //设置左右箭头是否可点击
    public void setButtonStatusFalse()
    {
        m_leftButton.interactable = false;
        m_rightButton.interactable = false;
    }

    //获取当前处于第几地图界面
    public int getCurrentPage()
    {
        return m_currentLevel;
    }

    public void updateDefaultPageStatus()
    {
        m_currentLevel = m_levelManager.ReturnCurrentLevelPage();
        // The strip's x comes from the page index with a -438 base offset: page 2 gives -438 -
        // 1280 × 2 = -2998.
        m_maps.localPosition = new Vector3(-438 - m_itemWidth * m_currentLevel, m_maps.localPosition.y, m_maps.localPosition.z);
        updateButtonStatus(true);
    }

    public void setPageStatus(int page,int level)
    {
        // page arrives 1-based and is stored 0-based: page 1 gives m_currentLevel 0 and x = -438,
        // and page 6 gives index 5, the last page.
        page--;
        m_currentLevel = page;
        m_maps.localPosition = new Vector3(-438 - m_itemWidth * page , m_maps.localPosition.y, m_maps.localPosition.z);
        updateButtonStatus(true);
    }

    //根据当前处于第几关键界面来决定进行运动方向的左右箭头的开关
    public void updateButtonStatus()
    {
        updateButtonStatus(false);
    }

    private void updateButtonStatus(bool isFirst) {
        // Index 0 disables only the left arrow and index m_maxLevel (5) disables only the right
        // arrow. Every other index enables both, so values outside 0..5 leave both arrows on.
        if (m_currentLevel == 0)
        {
            m_leftButton.interactable = false;
            m_rightButton.interactable = true;
        }
        else if (m_currentLevel == m_maxLevel)
        {
            m_rightButton.interactable = false;
            m_leftButton.interactable = true;
        }
        else
        {
            m_rightButton.interactable = true;
            m_leftButton.interactable = true;
        }
        m_levelPointManager.PointChange(m_currentLevel);
    }
}
