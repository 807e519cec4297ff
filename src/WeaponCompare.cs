/*
 * Switches WeaponDataManager's weapon comparison mode on pointer down, choosing max or level
 * comparison by this GameObject's name; any other name only plays the click sound.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
public class WeaponCompare : MonoBehaviour, IPointerDownHandler
{
    public string m_objName = string.Empty;
    void Start()
    {
        // The name is cached once here, so renaming the object later does not change the mode.
        m_objName = gameObject.name;
    }

    /// <summary>
    /// 按下点击
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        if (m_objName.Equals("ButtonMaxComp"))  
        {
            WeaponDataManager.instance.weaponChangeCompareMode(WeaponDataManager.WEAPONCOMPAREMAX);
        }
        else if (m_objName.Equals("ButtonLevelComp"))   
        {
            WeaponDataManager.instance.weaponChangeCompareMode(WeaponDataManager.WEAPONCOMPARELEVEL);
        }
    }
}
