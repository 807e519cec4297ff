/*
 * Shows one of three feedback images, with its paired sound, when the global SHOT_AIRBORNE event
 * fires. Display is gated on GlobalData.m_shotAirborne being false. After 1.5 seconds the images
 * are hidden and the flag is cleared.
 */
using UnityEngine;

public class ShotAirborne : MonoBehaviour
{
    /// <summary>
    /// Image1 to Image3 pair by index with the three audio ids set in Awake.
    /// </summary>
    GameObject[] m_images = new GameObject[3];
    string[] m_audios = new string[3];

    void Awake()
    {
        for (int i = 0; i < m_images.Length; ++i)
        {
            m_images[i] = transform.Find("Image" + (i + 1)).gameObject;
        }

        m_audios[0] = "fight_cool";
        m_audios[1] = "fight_great";
        m_audios[2] = "fight_perfect";

        SetInactive();

        vp_GlobalEvent.Register(EventName.SHOT_AIRBORNE, ShowImage);
    }

    void OnDestroy()
    {
        vp_GlobalEvent.Unregister(EventName.SHOT_AIRBORNE, ShowImage);
    }

    /// <summary>
    /// 显示图片
    /// </summary>
    void ShowImage()
    {
        if (!GlobalData.m_shotAirborne)
        {
            SetInactive();

            // Integer Random.Range excludes the upper bound, so index is 0, 1 or 2.
            int index = Random.Range(0, 3);
            m_images[index].SetActive(true);
            AudioMusicManager.Play3DEffectByID(m_audios[index], audio, false);
            TimerUtil.In(1.5f, () =>
            {
                SetInactive();
                GlobalData.m_shotAirborne = false;
            });
        }
    }

    void SetInactive()
    {
        for (int i = 0; i < m_images.Length; ++i)
        {
            m_images[i].SetActive(false);
        }
    }
}
