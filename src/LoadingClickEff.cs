using UnityEngine;
#if UNITY_ANDROID
using com.google.protobuf.nano;
#endif
using UnityEngine.EventSystems;
using UnityEngine.UI;
using CodeStage.AntiCheat.ObscuredTypes;

public class LoadingClickEff : MonoBehaviour {

    public GameObject m_clicEff;

    private Text m_goldT;
    private int m_count;

    void Awake() {
        m_goldT = transform.Find("Panel/gold/count").GetComponent<Text>();
        m_goldT.transform.parent.gameObject.SetActive(false);
    }

    void OnEnable() {
        m_count = 0;
        GlobalData.LoadingAddCount = m_count;
    }

    void OnDisable() {
        GlobalData.LoadingAddCount = m_count;
    }
	
	public void OnPointerDown(PointerEventData eventData)
    {
    }
	
	public void OnPointerUp(PointerEventData eventData)
    {
	}

    /// <summary>
    /// 把世界坐标转换成屏幕坐标
    /// </summary>
    /// <param name="wordPosition"></param>
    /// <returns></returns>
    public static Vector2 WordToScenePoint(Vector2 wordPosition)
    {
        CanvasScaler cavans = UnityEngine.GameObject.Find("Canvas").gameObject.GetComponent<CanvasScaler>();
        float m_designWidth, m_designHight, scale;
        m_designWidth = cavans.referenceResolution.x;
        m_designHight = cavans.referenceResolution.y;
        scale = ((float)Screen.width / cavans.referenceResolution.x) * (1f - cavans.matchWidthOrHeight) + ((float)Screen.height / cavans.referenceResolution.y) * cavans.matchWidthOrHeight;

        return new Vector2(wordPosition.x / scale,wordPosition.y/scale);
    }
}
