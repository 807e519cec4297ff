/*
 * Collects a phone number and uploads it for one of two channels, collection rewards or PvP
 * ranking. Another part of the game picks the channel by sending PHONE_UPLOAD_COLLECTION (with a
 * reward level) or PHONE_UPLOAD_PVP while this board is enabled. Commit then checks the input,
 * builds the matching request and sends it over HTTP. The close button first shows a confirmation
 * panel. Confirming, or any server reply, destroys the board's parent object.
 */
using bj;
using pvp;
using System;
using UnityEngine;
using UnityEngine.UI;
using Network;

public class PhoneBoard : MonoBehaviour
{
    #region UI 引用
    private Button m_commitButton;
    private Button m_cancelButton;
    private Button m_confirmButton;
    private Button m_closeButton;
    private InputField inputField;
    private Text m_inputText;
    private GameObject m_mainPanel;
    private GameObject m_quitPanel;
    #endregion

    #region SAVE
    /// <summary>
    /// Set by SignName only after the length check passes; both request builders read it.
    /// </summary>
    private string m_phoneNum = string.Empty;
    private GameDefine.PHONE_CHANNEL m_channel;
    private int m_rewardLV;
    #endregion

    void Awake()
    {
        m_commitButton = transform.Find("PanelBg/Main/commitButton").GetComponent<Button>();
        m_closeButton = transform.Find("PanelBg/Main/closeButton").GetComponent<Button>();
        m_confirmButton = transform.Find("PanelBg/Quit/confirmButton").GetComponent<Button>();
        m_cancelButton = transform.Find("PanelBg/Quit/cancelButton").GetComponent<Button>();
        inputField = transform.Find("PanelBg/Main/InputField").GetComponent<InputField>();
        m_inputText = transform.Find("PanelBg/Main/InputField/Text").GetComponent<Text>();

        m_mainPanel = transform.Find("PanelBg/Main").gameObject;
        m_quitPanel = transform.Find("PanelBg/Quit").gameObject;
    }

    void OnEnable()
    {
        // Each open starts on the main panel with the quit confirmation hidden.
        m_quitPanel.SetActive(false);

        m_commitButton.onClick.AddListener(Commit);
        m_closeButton.onClick.AddListener(Quit);
        m_confirmButton.onClick.AddListener(Close);
        m_cancelButton.onClick.AddListener(Cancel);

        // Handlers are registered on enable, so a channel event sent while the board is disabled
        // is not received.
        vp_GlobalEvent<int>.Register(EventName.PHONE_UPLOAD_COLLECTION, GetCollectionData);
        vp_GlobalEvent.Register(EventName.PHONE_UPLOAD_PVP, GetPvpData);
    }

    void OnDisable()
    {
        m_commitButton.onClick.RemoveAllListeners();
        m_closeButton.onClick.RemoveAllListeners();
        m_confirmButton.onClick.RemoveAllListeners();
        m_cancelButton.onClick.RemoveAllListeners();

        vp_GlobalEvent<int>.Unregister(EventName.PHONE_UPLOAD_COLLECTION, GetCollectionData);
        vp_GlobalEvent.Unregister(EventName.PHONE_UPLOAD_PVP, GetPvpData);
    }

    #region 按键逻辑
    private void Quit()
    {
        m_mainPanel.SetActive(false);
        m_quitPanel.SetActive(true);
    }

    private void Cancel()
    {
        m_mainPanel.SetActive(true);
        m_quitPanel.SetActive(false);
    }

    private void Close()
    {
        // Destroys the parent rather than this object, so the whole board is removed at once.
        DestroyImmediate(transform.parent.gameObject);
    }
    #endregion

    #region 参数传递
    private void GetCollectionData(int _rewardLV)
    {
        m_channel = GameDefine.PHONE_CHANNEL.P_Collection;
        m_rewardLV = _rewardLV;
    }
    private void GetPvpData()
    {
        m_channel = GameDefine.PHONE_CHANNEL.P_PvpRank;
    }
    #endregion

    #region 网络逻辑
    //输入框提交按钮绑定事件
    private void Commit()
    {
        // Reads the input's displayed Text child rather than InputField.text, and trims
        // surrounding spaces before the check.
        string str = m_inputText.text;
        SignName(str.Trim());
    }

    private void SignName(string _num)
    {
        string reg = _num;

        // Only length is checked. Anything under 11 characters shows the prompt and stops here; 11
        // or more characters pass as entered.
        if (reg.Length < 11)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "请重新输入11位有效手机号", false, 0);
             
            return;
        }

        m_phoneNum = reg;
        CommitPhone();
    }

    private void CommitPhone()
    {
        // When m_channel matches neither case, no request is sent.
        switch (m_channel)
        {
            case GameDefine.PHONE_CHANNEL.P_Collection:
                CommitPhoneByCollection();
                break;

            case GameDefine.PHONE_CHANNEL.P_PvpRank:
                CommitPhoneByPvp();
                break;
        }
    }

    private void CommitPhoneByCollection()
    {
        uint cmd = 1023;
        CSUploadUserPhoneReq req = new CSUploadUserPhoneReq();
        req.phone_num = m_phoneNum;
        // Collection uploads send active type 1 with the collection activity ID and the reward
        // level as text, so level 3 becomes "3". The PvP request below sends type 2 and only the
        // phone number.
        req.active_type = 1;
        req.active_id = SaveManager.Instance.GetCollectActID();
        req.reward_info = m_rewardLV.ToString();
        HttpUtility.Instance.HttpRequest(3, false, true, cmd, req, OnCommitPhone);
    }

    private void CommitPhoneByPvp()
    {
        uint cmd = 1023;
        CSUploadUserPhoneReq req = new CSUploadUserPhoneReq();
        req.active_type = 2;
        req.phone_num = m_phoneNum;
        HttpUtility.Instance.HttpRequest(3, false, true, cmd, req, OnCommitPhone);
    }

    //收到请求的相应，或者ERROR
    private void OnCommitPhone(uint cmd, byte[] content)
    {
        // res is null when deserialization fails; that case is reported as error code -2.
        CSUploadUserPhoneRes res = PackCodec.Deserialize<CSUploadUserPhoneRes>(content);

        if (res != null && res.RetCode == 0)
        {
            PopUiManager.GetInstance().ShowPresentPopUI(PopUiManager.EN_PopType.e_CustomDialog, "提交成功！", false, 0);
            // Success broadcasts CLOSE_PHONE before closing. The failure branch closes without it.
            vp_GlobalEvent.Send(EventName.CLOSE_PHONE);
            Close();
        }
        else
        {
            PopUiManager.GetInstance().ShowNetError(res == null ? -2 : res.RetCode);
            Close();
        }
    }
    #endregion
}
