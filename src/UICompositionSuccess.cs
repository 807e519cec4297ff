/*
 * Shows a weapon-composition result popup: Awake caches the icon, the star transforms and the
 * close button under CompositionSuccess, and UpdateUI fills them from wpnConfig by weapon ID and
 * plays a sound. Closing destroys the popup at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UICompositionSuccess : MonoBehaviour {
	Image weaponImage;
	Transform[] starArray;
	Button closeButton;
	void Awake(){
		weaponImage = transform.Find ("CompositionSuccess/weaponImage").GetComponent<Image> ();
		starArray = transform.Find ("CompositionSuccess/start").GetComponentsInChildren<Transform> ();
		closeButton = transform.Find ("CompositionSuccess/closeButton").GetComponent<Button> ();
        closeButton.onClick.AddListener(CloseWindow);
	}

    public void UpdateUI(int weaponID)
    {
        string iconName = wpnConfig.Instance().getById(weaponID.ToString(), "wpn_config");
        int highStarScore = wpnConfig.Instance().getIntById(weaponID.ToString(), "highest_star");
        // starArray[0] is the start container itself, since GetComponentsInChildren includes the
        // calling object; with highest_star 3 and five stars, indices 4 and 5 are hidden and three
        // stars stay visible.
        for (int i = 0; i < starArray.Length; i++)
        {
            if (i > highStarScore)
            {
				starArray[i].gameObject.SetActive(false);
            }	
        }
        weaponImage.sprite = IconManager.Instance.GetSpriteByImgName(iconName);
        weaponImage.SetNativeSize();
        AudioMusicManager.PlayEffectByID("UI_levelup_wpn");
    }

    void CloseWindow()
    {
        DestroyImmediate(gameObject);
    }
}
