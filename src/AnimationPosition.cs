/*
 * Slides a gift panel and a sibling gift element off screen and back using DOTween, and starts the
 * select-mode enter or exit animation alongside them. Awake records each panel's resting anchored
 * position; every later call either snaps a panel to an off-screen start and tweens it back to
 * that rest point, or tweens it out to an off-screen target. All tweens share the single
 * `duration` field. The entry path also blocks touch input for that duration, then sends a guide
 * event.
 */
using UnityEngine;
using DG.Tweening;

public class AnimationPosition : MonoBehaviour {

	public float duration;
	private RectTransform m_present;
	private Vector3 m_posPresent;
	
	private RectTransform m_btmMenu;
	private Vector3 m_posBtmMenu;
	
	private RectTransform sbGiftGo;
	private Vector3 m_posSBGift;
	private SelectModeUI m_selectMode;
	
	void Awake ()
	{
		// Rest positions are read once here, so the layout must already be in its on-screen state
		// when Awake runs.
		m_present = transform.Find("PopGift/PanelPresent") as RectTransform;
		m_posPresent = m_present.anchoredPosition3D;
		
		m_btmMenu = transform.Find("PanelBtm") as RectTransform;
		m_posBtmMenu = m_btmMenu.anchoredPosition3D;
		
		m_selectMode = transform.Find("SelectMode").GetComponent<SelectModeUI>();

		sbGiftGo = transform.Find("PopGift/SBGift") as RectTransform;
		m_posSBGift = sbGiftGo.anchoredPosition3D;
	}
	
	public void Reset()
	{		
		m_selectMode.PlayEnterAnimation();
		// The panel starts one width to the right of the anchor and slides home. For example, with
		// a width of 400 it jumps to x = 400 and tweens back to its recorded x.
		m_present.anchoredPosition3D = new Vector3(m_present.sizeDelta.x, m_posPresent.y, m_posPresent.z);
		m_present.DOAnchorPos3D(m_posPresent, duration);
		sbGiftGo.anchoredPosition3D = new Vector3(m_posSBGift.x*2, m_posSBGift.y, m_posSBGift.z);
		sbGiftGo.DOAnchorPos3D(m_posSBGift, duration);
		// Touch is shielded for exactly `duration`, so input comes back only as the entry tweens
		// finish; the guide event is sent after that.
		GuideSystem.ShieldTouch();
		TimerUtil.In(duration, () =>{
			GuideSystem.NoShieldTouch();
			vp_GlobalEvent<string,string>.Send("GuideSystemEventName","EnterUI","mainUI");
		});
	}

	public void Play(TweenCallback action = null)
	{
		m_selectMode.PlayExitAnimation();
		m_present.DOAnchorPos3D(new Vector3(-m_present.sizeDelta.x, m_posSBGift.y, m_posSBGift.z), duration);
		if(action != null){
			// The callback hangs only on the gift tween, so it fires once, when that slide-out
			// completes.
			sbGiftGo.DOAnchorPos3D(new Vector3(m_posSBGift.x*2, m_posSBGift.y, m_posSBGift.z), duration).OnComplete(action);
		}else{
			sbGiftGo.DOAnchorPos3D(new Vector3(m_posSBGift.x*2, m_posSBGift.y, m_posSBGift.z), duration);
		}
	}
	//点击商店武器
	public void PlayWeaponAnim()
	{
		m_selectMode.PlayExitAnimation();
	}
	public void ResetWeaponAnim()
	{
		m_selectMode.PlayEnterAnimation();
	}

	//点击宝箱车牌推出底部菜单栏动画
	public void PlayButtomAnim(TweenCallback action = null)
	{
		//车牌推出
		m_present.DOAnchorPos3D(new Vector3(-m_present.sizeDelta.x, m_posPresent.y, m_posPresent.z), duration);
		//商店推出底部菜单栏
		if(action != null){
			sbGiftGo.DOAnchorPos3D(new Vector3(m_posSBGift.x*2, m_posSBGift.y, m_posSBGift.z), duration).OnComplete(action);
		}else{
			sbGiftGo.DOAnchorPos3D(new Vector3(m_posSBGift.x*2, m_posSBGift.y, m_posSBGift.z), duration);
		}
		
	}
	
	//关闭宝箱 继续主界面
	public void RestButtomAnim()
	{
		//车牌进入
		m_present.anchoredPosition3D = new Vector3(m_present.sizeDelta.x, m_posPresent.y, m_posPresent.z);
		m_present.DOAnchorPos3D(m_posPresent, duration);
		//菜单栏进入
		sbGiftGo.anchoredPosition3D = new Vector3(m_posSBGift.x*2, m_posSBGift.y, m_posSBGift.z);
		sbGiftGo.DOAnchorPos3D(m_posSBGift, duration);
	}

}
