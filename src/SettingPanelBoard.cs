/*
 * Settings board that shows the device ID and the version. It connects the back, cdKey and help
 * buttons while enabled, and makes the help button usable only in the editor or in debug builds.
 * The back and cdKey actions destroy the whole root object of the board.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanelBoard : MonoBehaviour
{

    private Button m_back;
    private Button m_cdKey;
    private Button m_help;

    private Text m_UniqueId;
	private Text m_InformationT;  

    private void Awake()
    {
        m_back = transform.Find("bg/back").GetComponent<Button>();
        m_cdKey = transform.Find("bg/cdKey").GetComponent<Button>();
        m_help = transform.Find("bg/help").GetComponent<Button>();


        m_UniqueId = transform.Find("bg/UniqueId").GetComponent<Text>();
        m_UniqueId.text = "设备ID  ：" + FunctionSwitch.UID;
		m_InformationT = transform.Find ("bg/Information").GetComponent(typeof(Text)) as Text;
		// The "VersionNumber" placeholder in the Information text is replaced once, in Awake, with
		// FunctionSwitch.VERSION.
		m_InformationT.text = m_InformationT.text.Replace("VersionNumber",FunctionSwitch.VERSION);

    }


    private void Start()
    {
        // Help is hidden by turning off its Button, Image and name Text while its GameObject stays
        // active, so the Find on "name" still succeeds.
        if (Application.platform == RuntimePlatform.WindowsEditor ||
            Application.platform == RuntimePlatform.OSXEditor ||
            Debug.isDebugBuild
            )
        {
            m_help.enabled = true;
            m_help.gameObject.GetComponent<Image>().enabled = true;
            m_help.transform.Find("name").GetComponent<Text>().enabled = true;
        }
        else
        {
            m_help.enabled = false;
            m_help.gameObject.GetComponent<Image>().enabled = false;
            m_help.transform.Find("name").GetComponent<Text>().enabled = false;
        }
    }

    private void OnEnable()
    {
        // Every listener added here is removed in OnDisable, so enabling the board again does not
        // stack duplicate handlers.
        m_back.onClick.AddListener(() =>
        {
            UnityEngine.Object.DestroyImmediate(transform.root.gameObject);
        });

        m_cdKey.onClick.AddListener(GoCdKey);
        m_help.onClick.AddListener(GoHelp);
    }

    private void OnDisable()
    {
        m_back.onClick.RemoveAllListeners();
        m_cdKey.onClick.RemoveAllListeners();
        m_help.onClick.RemoveAllListeners();
    }

    private void GoCdKey()
    {
        // The root is destroyed first. The sound and the Resources prefab common/CdKeyBoard are
        // then played and created after the board is gone.
        UnityEngine.Object.DestroyImmediate(transform.root.gameObject);
        AudioMusicManager.PlayEffectByID("UI_button");
        UnityEngine.Object.Instantiate(Resources.Load("common/CdKeyBoard"));
    }

    public void GoHelp()
    {
        // Clears all saved data only when FunctionSwitch.m_isDebug is set. Otherwise a click does
        // nothing.
        if (FunctionSwitch.m_isDebug)
        {
            SaveManager.Instance.ClearAllData();
        }
    }

   
}
