using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The CD-key board of the settings: the key typed into the field is redeemed once for what the
/// cdkey table names (BuyManager.AddObjByCdkey) and kept in the save; a used key, or one the
/// table does not hold, is refused.
/// </summary>
public class CdKeyBoard : MonoBehaviour
{
    private InputField m_inputField;
    private Button m_confirmButton;
    private Button m_closeButton;

    private void Awake()
    {
        m_inputField = transform.Find("bg/InputField").GetComponent<InputField>();
        m_confirmButton = transform.Find("bg/confirm").GetComponent<Button>();
        m_closeButton = transform.Find("bg/close").GetComponent<Button>();
    }

    private void OnEnable()
    {
        m_confirmButton.onClick.AddListener(Redeem);
        m_closeButton.onClick.AddListener(Close);
    }

    private void OnDisable()
    {
        m_confirmButton.onClick.RemoveAllListeners();
        m_closeButton.onClick.RemoveAllListeners();
    }

    private void Close()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        Destroy(gameObject);
    }

    private void Redeem()
    {
        AudioMusicManager.PlayEffectByID("UI_button");
        string key = m_inputField.text.Trim();
        int type = cdkey.Instance().getIntById(key, "type");
        if (type < 0 || SaveManager.Instance.IsHaveCdKeyInDB(key))
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "兑换码无效或已使用", false, 0);
            return;
        }
        SaveManager.Instance.SaveCdKeyInDB(key);
        BuyManager.GetInstance().AddObjByCdkey((GameDefine.EN_ObjectType)type, cdkey.Instance().getIntById(key, "id"), cdkey.Instance().getIntById(key, "num"));
        PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "兑换成功", false, 0);
        Destroy(gameObject);
    }
}
