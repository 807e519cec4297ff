/*
 * Popup shown for fully upgraded equipment. Awake wires the button at PanelBg/panel/shopSure to
 * CloseBoard, which removes the parent object through PopUiManager and plays the "UI_button"
 * sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipMaxBoard : MonoBehaviour 
{
    // 按钮
    private Button closeButton; // 关闭按钮
    #region unity function
    void Awake()
    {
        // 按钮
        closeButton = this.transform.Find("PanelBg/panel/shopSure").GetComponent<Button>(); // 关闭按钮
        closeButton.onClick.AddListener(CloseBoard);
        transform.localScale = Vector3.one;
    }
    #endregion

    #region click function
    // 关闭按钮点击
    public void CloseBoard()
    {
        PopUiManager.GetInstance().RemovePopUI(this.transform.parent.gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
    }
    #endregion
}
