/*
 * Runs a purchase-success popup. Awake caches the panel's animation, button and text labels, init
 * fills in the message and an optional tag, and RemoveSelf closes the popup. When enabled in the
 * "mini_" scene it pauses the game and turns the animation off. RemoveSelf resumes the game,
 * advances the guide events, plays a click sound and, if SetIsShowDiamond(true) was called
 * beforehand, requests the large diamond purchase screen.
 */
using UnityEngine;
using UnityEngine.UI;

public class SuccessBuyBorad : MonoBehaviour {
	private Button allButton;
	private Animation m_anim;

	private Text m_buySuccessText;

	private Text m_tagText;

	private bool m_isShowDiamond;


	private void Awake () {
		m_anim = transform.Find("PanelBg").GetComponent<Animation>();
		allButton = transform.Find("PanelBg/shopSuccess").GetComponent<Button>();
		m_buySuccessText = transform.Find("PanelBg/shopSuccess/buySuccessText").GetComponent<Text>();

		// tagText is optional in the hierarchy; when it is absent, m_tagText stays null and init
		// only sets the main text.
		if(transform.Find ("PanelBg/shopSuccess/tagText")) {
			m_tagText = transform.Find ("PanelBg/shopSuccess/tagText").GetComponent<Text>();
			if(m_tagText) {
				m_tagText.gameObject.SetActive(false);
			}
		}
	}

	public void init( string content, string tag = null)
	{


		// A null or empty tag leaves the tag label as it was, hidden by Awake unless an earlier
		// init call showed it.
		if(tag == null || tag.Length < 1) {
			m_buySuccessText.text = content;
		} else {
			m_buySuccessText.text = "\n" + content;
			if(m_tagText) {
				m_tagText.gameObject.SetActive(true);
				m_tagText.text = tag;
			}
		}
	}
	
	void OnEnable()
	{
		// Equals compares the whole string, so only a scene named exactly "mini_" pauses the game
		// here.
		if (GlobalLevelData.Instance.m_curScene.Equals("mini_")) {
			PauseGameManager.Instance().PauseGame();
			
			if (m_anim != null) {
				m_anim.enabled = false;
			}
		} else {
			if (m_anim != null)
				m_anim.enabled = true;
		}
	}
	
	void OnDisable()
	{
		
		
	}

	// Use this for initialization
	void Start () {
		
		vp_GlobalEvent<int>.Send("GUIDE_START", 40);

	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetIsShowDiamond(bool isShow) {
		m_isShowDiamond = isShow;
	}

	// Remove self from the ui
	public void RemoveSelf ()
	{
		// ResumeGame runs in every scene, not just the "mini_" scene that OnEnable paused.
		PauseGameManager.Instance().ResumeGame();
		
		PopUiManager.GetInstance().RemovePopUI(transform.parent.gameObject);

		vp_GlobalEvent<int>.Send("GUIDE_FINISH", 33);
		vp_GlobalEvent<int>.Send("GUIDE_START", 41);


		AudioMusicManager.PlayEffectByID("UI_button");

		if (m_isShowDiamond) {
			// 弹出大额钻石购买界面
			vp_GlobalEvent.Send(EventName.OPEN_BIG_DIAMOND);
		}
	}

}
