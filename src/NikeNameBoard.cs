using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The naming board (common/NikeNameBoard): shows the suggested name (GlobalData.m_playername,
/// set by PVP_UI.OnRandomName) in its name input, offers another from the name table, takes a
/// typed one, and on confirm registers the player: the device's UID
/// and the name are saved and sent to the ranking server (which answers the endless leaderboard),
/// the screens showing the name are refreshed and the PVP screen asks for its rank list.
/// </summary>
public class NikeNameBoard : MonoBehaviour
{
    private InputField m_nameInput;
    private Button m_randomButton;
    private Button m_confirmButton;
    private Button m_closeButton;

    private void Awake()
    {
        m_nameInput = transform.Find("Board/NameInput").GetComponent<InputField>();
        m_randomButton = transform.Find("Board/RandomButton").GetComponent<Button>();
        m_confirmButton = transform.Find("Board/ConfirmButton").GetComponent<Button>();
        m_closeButton = transform.Find("Board/CloseButton").GetComponent<Button>();
        m_nameInput.text = string.IsNullOrEmpty(GlobalData.m_playername) ? RandomName() : GlobalData.m_playername;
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

    private void OnRandom()
    {
        m_nameInput.text = RandomName();
    }

    private string RandomName()
    {
        RankManager.Instance.BuildAnotherName();
        return RankManager.Instance.PlayerRankData.m_nikeName;
    }

    private void Register()
    {
        if (string.IsNullOrEmpty(m_nameInput.text))
        {
            return;
        }
        SaveManager.Instance.SaveUID(int.Parse(FunctionSwitch.UID));
        SaveManager.Instance.SavePlayerNetName(m_nameInput.text);
        GlobalData.m_playername = m_nameInput.text;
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
