/*
 * Drives a row of six page-indicator images. The image at the current index gets one sprite and
 * the rest get another, then each is resized to its sprite's native size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LevelPointManager : MonoBehaviour {

	public Sprite currentPointImage;
	public Sprite otherPointImage;

    private List<Image> m_pointVec;
	
	private void Awake () {
        m_pointVec = new List<Image>();

        // The names run point_1 to point_6, so list index 0 holds point_1.
        for (int i = 1; i <= 6; i++)
        {
            m_pointVec.Add(gameObject.transform.Find("point_" + i).gameObject.GetComponent<Image>());
        }
	}
	
    public void PointChange(int pointNum)
    {
        // PointChange can be called before Awake has run, for example on an inactive object, so
        // the list is built on demand.
        if (m_pointVec == null)
        {
            Awake();
        }
        for (int i = 0; i < m_pointVec.Count; i++)
        {
            // pointNum is zero-based; a value outside 0 to 5 leaves every point on
            // otherPointImage.
            if (i != pointNum)
            {
                m_pointVec[i].overrideSprite = otherPointImage;
            }
            else
            {
                m_pointVec[i].overrideSprite = currentPointImage;
            }
        }
        foreach (Image image in m_pointVec)
        {
            image.SetNativeSize();
        }
    }
}
