/*
 * Runs an on/off toggle for the sound-effect, music or assist-aim setting. The GameObject's name
 * decides which setting it is bound to. Start reads the stored setting and places the knob to
 * match. Each click flips the setting, saves or broadcasts it, moves the knob and plays a click
 * sound. ChangeEffect(true) always means the "off" look: the knob sits left and the on-image is
 * transparent.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;


//开关管理
public class SwitchManager : MonoBehaviour,IPointerClickHandler{
	//按钮位置
	private Vector3 m_buttonLeftPos;
	private Vector3 m_buttonRightPos;

	//文字变化位置
	private Vector3 m_textLeftPos;
	private Vector3 m_textRightPos;

	//图片透明度
	private Color m_backgroundColorShow;
	private Color m_backgroundColorHide;

	void Start () {
		//切换按钮
		m_buttonLeftPos  = new Vector3(-14.8f,-2.2f,0);
		m_buttonRightPos = new Vector3(61.9f,-2.2f,0);
		
		//切换比例
		m_textLeftPos  = new Vector3(-22,0,0);
		m_textRightPos = new Vector3(22,0,0);
		
		m_backgroundColorShow = new Color(1,1,1,1);
		m_backgroundColorHide = new Color(1,1,1,0);
		
		//查看当前所处状态
		//音乐界面
		if(gameObject.name == "musicEffect")
		{
			//音效
			if(PlayerDataManager.GetInstance().P_playerinfo.m_IsEffectclose)
			{
				ChangeEffect(true);
			}else{
				ChangeEffect(false);
			}
		}
		else if(gameObject.name == "musicVol")
		{
			//音量
			if(PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose)
			{
				ChangeEffect(true);
			}else{
				ChangeEffect(false);
			}
		}
		else if(gameObject.name == "aimSwitch")//瞄准
		{
			//默认辅助射击，如果打开则按钮向右
			if(SaveManager.Instance.GetAssistAim())
			{
				// The flag here is inverted compared with the sound switches: assist on means the
				// knob goes right, which is ChangeEffect(false).
				ChangeEffect(false);
			}
			else
			{
				ChangeEffect(true);
			}
		}
	}
	
	//单击事件
	public void OnPointerClick(PointerEventData eventData)
	{
		if(gameObject.name == "musicEffect")
		{
			ChangeEffectStatus();
		}
		else if(gameObject.name == "musicVol")
		{
			ChangeVolStatus();
		}
		else if(gameObject.name == "aimSwitch")
		{
			ChangeAimStatus();
		}

		//声音
		AudioMusicManager.PlayEffectByID("UI_button");
	}

	//切换辅助瞄准开关
	private void ChangeAimStatus()
	{
		// Guide progress events are sent before the setting flips, on every click.
		vp_GlobalEvent<int>.Send("GUIDE_FINISH",51);
		vp_GlobalEvent<string,string>.Send("GuideSystemEventName","ClickButton","aimSwitch");
		PlayerDataManager.GetInstance().m_SaveIsAssistAaim = !PlayerDataManager.GetInstance().m_SaveIsAssistAaim;

		SaveManager.Instance.SaveAssistAim(PlayerDataManager.GetInstance().m_SaveIsAssistAaim);
		
		//修改位置
		ChangeEffect(!PlayerDataManager.GetInstance().m_SaveIsAssistAaim);
	}


	//切换音效状态--音效
	private void ChangeEffectStatus()
	{
		// The stored "closed" flag is inverted into GlobalData and broadcast. It is then written
		// back so the next click flips it again; the knob then follows the new closed state.
		if(PlayerDataManager.GetInstance().P_playerinfo.m_IsEffectclose)
		{
			GlobalData.isCloseEffect = false;
			vp_GlobalEvent<bool>.Send(EventName.EFFECT,false);
		}
		else
		{
			GlobalData.isCloseEffect = true;
			vp_GlobalEvent<bool>.Send(EventName.EFFECT,true);
		}

		PlayerDataManager.GetInstance().P_playerinfo.m_IsEffectclose = GlobalData.isCloseEffect;
		
		//修改位置
		ChangeEffect(GlobalData.isCloseEffect);
	}


	//切换音量状态--音量
	private void ChangeVolStatus()
	{
		if(PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose)
		{
			GlobalData.isCloseMusic = false;
			vp_GlobalEvent<bool>.Send(EventName.MUSIC,false);
		}
		else
		{
			GlobalData.isCloseMusic = true;
			vp_GlobalEvent<bool>.Send(EventName.MUSIC,true);
		}
		PlayerDataManager.GetInstance().P_playerinfo.m_IsMusicClose = GlobalData.isCloseMusic;
		//修改位置
		ChangeEffect(GlobalData.isCloseMusic);
	}
	
	//修改位置和图片
	private void ChangeEffect(bool changeSwitch)
	{
		// Children are looked up by name on every call, so the "Button" and "onImage" child nodes
		// must exist.
		if(changeSwitch)
		{
			//按钮往左平移,隐藏图片
			transform.Find("Button").localPosition = m_buttonLeftPos;
			transform.Find("onImage").GetComponent<Image>().color = m_backgroundColorHide;
		}else
		{
			transform.Find("Button").localPosition = m_buttonRightPos;
			transform.Find("onImage").GetComponent<Image>().color = m_backgroundColorShow;
		}
	}
}
