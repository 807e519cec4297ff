using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The naming board (common/NikeNameBoard): shows the suggested name (GlobalData.m_playername,
/// set by PVP_UI.OnRandomName), offers another from the name table, takes a typed one (the name
/// input's end-edit handler OnNameEdit), and on confirm registers the player: the device's UID
/// and the name are saved and sent to the ranking server (which answers the endless leaderboard),
/// the screens showing the name are refreshed and the PVP screen asks for its rank list.
/// </summary>
public class NikeNameBoard : MonoBehaviour
{
    private Text m_nameText;
    private Button m_randomButton;
    private Button m_confirmButton;
    private Button m_closeButton;

    private void Awake()
    {
        m_nameText = transform.Find("Board/NameInput/Text").GetComponent<Text>();
        m_randomButton = transform.Find("Board/RandomButton").GetComponent<Button>();
        m_confirmButton = transform.Find("Board/ConfirmButton").GetComponent<Button>();
        m_closeButton = transform.Find("Board/CloseButton").GetComponent<Button>();
        m_nameText.text = string.IsNullOrEmpty(GlobalData.m_playername) ? RandomName() : GlobalData.m_playername;
    }

    void OnEnable()
    {
        m_randomButton.onClick.AddListener(OnRandom);
        m_confirmButton.onClick.AddListener(Register);
        m_closeButton.onClick.AddListener(Close);
    }

    private void OnDisable()
    {
        m_randomButton.onClick.RemoveAllListeners();
        m_confirmButton.onClick.RemoveAllListeners();
        m_closeButton.onClick.RemoveAllListeners();
    }

    public void OnNameEdit(string name)
    {
        m_nameText.text = name;
    }

    private void OnRandom()
    {
        m_nameText.text = RandomName();
    }

    private string RandomName()
    {
        RankManager.Instance.BuildAnotherName();
        return RankManager.Instance.PlayerRankData.m_nikeName;
    }

    private void Register()
    {
        if (string.IsNullOrEmpty(m_nameText.text))
        {
            return;
        }
        SaveManager.Instance.SaveUID(int.Parse(FunctionSwitch.UID));
        SaveManager.Instance.SavePlayerNetName(m_nameText.text);
        GlobalData.m_playername = m_nameText.text;
        PVP_RankManager.Instance.GetMarchInfo();
        vp_GlobalEvent.Send(EventName.PLAYERDATACHANGE);
        vp_GlobalEvent.Send(EventName.PVPREQUESTLIST);
        Close();
    }

    private void Close()
    {
        Destroy(gameObject);
    }
}
