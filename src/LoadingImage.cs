/*
 * Swaps the loading screen background between the sprite set in the scene and an endless-mode
 * image, chosen by GlobalData.LoadingImageId.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingImage : MonoBehaviour {

    public enum Background
    {
        Default,
        Endless
    }

    private Image m_logBG;

    private Sprite m_default;
	
    void Awake()
    {
        m_logBG = transform.Find("Panel/logBG").GetComponent<Image>();
        m_default = m_logBG.sprite;
        
    }

    public void updateBg(Background id)
    {
        switch(id)
        {
            case Background.Default:
                m_logBG.sprite = m_default;
                break;
            case Background.Endless:
                m_logBG.sprite = IconManager.Instance.GetSpriteByImgName("loadingBg/loading2");
                break;
            default:
                m_logBG.sprite = m_default;
                break;
        }
        // Reset after each use, so the next loading screen falls back to the default unless a
        // caller sets the id again.
        GlobalData.LoadingImageId = Background.Default;
    }

}
