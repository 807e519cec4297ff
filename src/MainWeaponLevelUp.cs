/*
 * Handles a click on a weapon slot. It plays the click sound, sends two guide events, turns the
 * slot's weapon ID into a weapon index and opens the weapon screen for that index. It then sends
 * EXITEQUIPMODEL whether or not the weapon screen was opened.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MainWeaponLevelUp : MonoBehaviour,IPointerClickHandler {
	public int m_index;
    protected AudioSource m_Audio;

    void Start()
    {
        m_Audio = gameObject.GetComponent<AudioSource>();
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        AudioMusicManager.PlayEffectByID("UI_button");

        vp_GlobalEvent<int>.Send("GUIDE_FINISH", 35);
        vp_GlobalEvent<string, string>.Send("GuideSystemEventName", "ClickButton", "Imagefuc2");

        // The index is the ID divided by 1000, taken modulo 100, minus 1. For example, 3000 gives
        // 3 % 100 - 1 = 2. m_index 1 and 2 read the second and third slots, and any other value
        // reads the first. An ID below 1000 gives -1, so gotoWeapon is skipped.
        int index = PlayerDataManager.GetInstance().GetFirstWeaponIDs() / 1000 % 100 - 1;
        if (m_index == 1) {
            index = PlayerDataManager.GetInstance().GetSecondWeaponIDs() / 1000 % 100 - 1;
        } else if (m_index == 2) {
            index = PlayerDataManager.GetInstance().GetThirdWeaponIDs() / 1000 % 100 - 1;
        }
        if (index >= 0)
        {
            MainFunc.gotoWeapon(m_index, index);
        }
        
        vp_GlobalEvent.Send(EventName.EXITEQUIPMODEL);


    }
}
