/*
 * Drives one step of an on-screen tutorial: each setting for the step is read from the guide
 * table, keyed by the step ID. When showGuide runs, those settings decide whether to lock the
 * joystick, show a grey mask, lift a target UI element above the mask, place a pointing hand and
 * start a camera close-up. The step then either pauses at once or waits half a second in Update
 * before enabling clicks and pausing. A click on this object, once enabled, sends a GUIDE_FINISH
 * global event. HighlightButtonBack and backGuidePause undo the lifting, the pause and the
 * joystick lock.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// 引导界面特效显示
/// </summary>
public class GuideEffectManager : MonoBehaviour, IPointerClickHandler {

	/// <summary>
	/// Step ID captured in Awake; its string form is the row key for every guide table lookup here.
	/// </summary>
	int m_currentID;

	/// <summary>
	/// Set only when the highlight element was reparented, so HighlightButtonBack restores nothing
	/// otherwise; it is never reset to false.
	/// </summary>
	bool m_isHighlightChange;

	private Transform m_Highlightbutton;

	/// <summary>
	/// Parent, sibling index, scale and local position saved before reparenting so
	/// HighlightButtonBack can put the element back exactly.
	/// </summary>
	private Transform m_orginParent;

	private Joystick m_joyStick;

	private int m_orginIndex;

	private Vector3 m_orginLocalScale;

	private Vector3 m_orginLocalPos;

	/// <summary>
	/// Stays false until resumeTouch runs, and OnPointerClick ignores clicks while it is false.
	/// </summary>
	private bool m_isTouch;

	/// <summary>
	/// Time.time when the delay started; zero means no delay is pending, which is why Update tests
	/// for a value above zero.
	/// </summary>
	private float timeOld;

	private	float timeValue = 0.5f;

	void Awake () {

		// Read once, so a later change of the current step in GuideManager does not affect this
		// instance.
		m_currentID = GuideManager.Instance().GetCurrentID();

		// The joystick is optional; if it is not found, m_joyStick stays null and both joystick
		// calls are skipped.
		GameObject joyStickObj = GameObject.Find("joyStickControl");

		if(joyStickObj)
		{
			m_joyStick = joyStickObj.GetComponent<Joystick>();
		}

		m_isTouch = false;


	}

	void Start () {

	}

	public int GetCurrentID()
	{
		return m_currentID;
	} 


	/// <summary>
	/// Reached only from Update after the delay, so clicks are accepted only on steps whose
	/// conditions_finish is 1.
	/// </summary>
	void resumeTouch(){

		m_isTouch = true;

		showGuidePause();
	}

	/// <summary>
	/// 显示引导
	/// </summary>
	public void showGuide()
	{	
		//设置推杆是否可动
		showJoystickPause();
        
		//遮罩
		showMasking();
		
		//高亮相应button
		showHighlightButton();
		
		//出现点击手指
		showHand();
		
		//出现特写
		showCloseUp();

		// When conditions_finish is 1, enabling touch and pausing are deferred by timeValue; for
		// example, showGuide at Time.time 10.0 leads to resumeTouch on the first frame after 10.5.
		if(guide.Instance().getIntById(m_currentID.ToString(), "conditions_finish") == 1)
		{
			timeOld = Time.time;
		}
		else
		{
			showGuidePause();//引导暂停游戏
		}
	}

	void Update(){

		// Clearing timeOld afterwards makes the delayed action fire only once per showGuide call.
		if(timeOld > 0 && Time.time - timeOld > timeValue){
			resumeTouch();

			timeOld = 0f;
		}
	}
	
	//遮罩
	void showMasking() {
		
		// Requires a child named greyShade under this object.
		if (guide.Instance().getIntById(m_currentID.ToString(), "masking") == 1) {
			transform.Find("greyShade").gameObject.SetActive(true);
		}
	}
	
	//高亮相应button
	void showHighlightButton() {
		
		// A button code of -1 means the step has no target; any code that ReturnHighLightButton
		// does not map yields null, which logs a warning and hides the guide, though this method
		// still continues.
		if(guide.Instance().getIntById(m_currentID.ToString(), "button") != -1)
		{
			m_Highlightbutton= ReturnHighLightButton();

			if(m_Highlightbutton == null)
			{
				Debugger.LogWarning("Get m_Highlightbutton Fialed!!!!");
				GuideManager.Instance().HideGuide();
			}
		}
		
		// Reparenting happens only with the mask on; SetParent appends the element as the last
		// child, so it is drawn after earlier children such as greyShade.
		if (m_Highlightbutton && guide.Instance().getIntById(m_currentID.ToString(), "masking") == 1) {
			
			m_isHighlightChange = true;
			
			//保存在当前父节点下的位置
			m_orginParent = m_Highlightbutton.parent;

			m_orginIndex = m_Highlightbutton.GetSiblingIndex();
			
			m_orginLocalScale = m_Highlightbutton.localScale;

			m_orginLocalPos = m_Highlightbutton.localPosition;
				
			int tmpId = guide.Instance().getIntById(m_currentID.ToString(), "button");

			// For codes 25, 26 and 27, worldPositionStays is false, so the element keeps its local
			// position and scale values under the new parent; for other codes it keeps its world
			// placement.
			if(tmpId == 27 || tmpId == 25 || tmpId == 26){
				m_Highlightbutton.SetParent(transform, false);
			}else
				m_Highlightbutton.SetParent(transform);
	
		}
	}
	
	/// <summary>
	/// SetParent must come before SetSiblingIndex because the index is relative to the parent;
	/// scale and position are then reset because reparenting with world placement kept changes the
	/// local values.
	/// </summary>
	public void HighlightButtonBack(){
		
		if (m_isHighlightChange) {
			
			m_Highlightbutton.SetParent(m_orginParent);
			
			m_Highlightbutton.SetSiblingIndex(m_orginIndex);
			
			m_Highlightbutton.localScale = m_orginLocalScale;

			m_Highlightbutton.localPosition = m_orginLocalPos;
		}
	}

	//出现手指
	void showHand() {
		
		// Hand placement reads m_Highlightbutton, so showHighlightButton must run first, as it
		// does in showGuide.
		if (guide.Instance().getIntById(m_currentID.ToString(), "finger") == 1) {
			
			Transform hand = transform.Find("hand");
			
			hand.gameObject.SetActive(true);

			int xValue = guide.Instance().getIntById(m_currentID.ToString(), "finger_X");

			int yValue = guide.Instance().getIntById(m_currentID.ToString(), "finger_Y");
            
			// The offsets finger_X and finger_Y are added to the element's localPosition, which is
			// in the hand's space only when the element was reparented under this object; the hand
			// is then set as the next sibling after the element, so it is drawn on top of it.
			if(m_Highlightbutton)
			{
				//设置手指位置为高亮button位置
				hand.localPosition = new Vector3(m_Highlightbutton.localPosition.x + xValue, m_Highlightbutton.localPosition.y + yValue, m_Highlightbutton.localPosition.z);
				
				//把手指层级放在button下
				hand.SetSiblingIndex(m_Highlightbutton.GetSiblingIndex() + 1);
			}
            
			
			// A finger_ctrl value of 1 leaves the default hand image; values 2 and 3 both swap
			// handImage for slideImage.
			if(guide.Instance().getIntById(m_currentID.ToString(), "finger_ctrl") == 1)
			{

			}
			if(guide.Instance().getIntById(m_currentID.ToString(), "finger_ctrl") == 2)
			{
				hand.Find("handImage").gameObject.SetActive(false);
					
				hand.Find("slideImage").gameObject.SetActive(true);
			}
			if(guide.Instance().getIntById(m_currentID.ToString(), "finger_ctrl") == 3)
			{
				hand.Find("handImage").gameObject.SetActive(false);
				
				hand.Find("slideImage").gameObject.SetActive(true);
			}
		}
	}
	
	//出现对话框
	void showTipsBoard() {
		
		// Not called from showGuide. Dialog values 2 and 3 fill fixed boards under guideTips;
		// values 4 to 8 pick normalBoard, normalBoard_1 to normalBoard_4 and place the chosen
		// board at dialog_X and dialog_Y.
		if(guide.Instance().getIntById(m_currentID.ToString(), "dialog") == 2)
		{
			Transform systemBoard = transform.Find("guideTips/systemBoard");
			
			systemBoard.gameObject.SetActive(true);
			
			systemBoard.Find("boardText").GetComponent<Text>().text = guide.Instance().getById(m_currentID.ToString(), "guide_word");
		}
		if(guide.Instance().getIntById(m_currentID.ToString(), "dialog") == 3){
			
			Transform chatBoard = transform.Find("guideTips/chatBoard");
			
			chatBoard.gameObject.SetActive(true);
			
			chatBoard.Find("boardText").GetComponent<Text>().text = guide.Instance().getById(m_currentID.ToString(), "guide_word");
		}
		if(guide.Instance().getIntById(m_currentID.ToString(), "dialog") == 4){
			
			int xValue = guide.Instance().getIntById(m_currentID.ToString(), "dialog_X");
			
			int yValue = guide.Instance().getIntById(m_currentID.ToString(), "dialog_Y");
			
			Transform normalBoard = transform.Find("normalBoard");
			
			normalBoard.gameObject.SetActive(true);
			
			normalBoard.localPosition = new Vector3(xValue, yValue, 0);
			
			normalBoard.Find("boardText").GetComponent<Text>().text = guide.Instance().getById(m_currentID.ToString(), "guide_word");
		}

		if(guide.Instance().getIntById(m_currentID.ToString(), "dialog") == 5){
			
			int xValue = guide.Instance().getIntById(m_currentID.ToString(), "dialog_X");
			
			int yValue = guide.Instance().getIntById(m_currentID.ToString(), "dialog_Y");
			
			Transform normalBoard = transform.Find("normalBoard_1");
			
			normalBoard.gameObject.SetActive(true);
			
			normalBoard.localPosition = new Vector3(xValue, yValue, 0);
			
			normalBoard.Find("boardText").GetComponent<Text>().text = guide.Instance().getById(m_currentID.ToString(), "guide_word");
		}

		if(guide.Instance().getIntById(m_currentID.ToString(), "dialog") == 6){
			
			int xValue = guide.Instance().getIntById(m_currentID.ToString(), "dialog_X");
			
			int yValue = guide.Instance().getIntById(m_currentID.ToString(), "dialog_Y");
			
			Transform normalBoard = transform.Find("normalBoard_2");
			
			normalBoard.gameObject.SetActive(true);
			
			normalBoard.localPosition = new Vector3(xValue, yValue, 0);
			
			normalBoard.Find("boardText").GetComponent<Text>().text = guide.Instance().getById(m_currentID.ToString(), "guide_word");
		}

		if(guide.Instance().getIntById(m_currentID.ToString(), "dialog") == 7){
			
			int xValue = guide.Instance().getIntById(m_currentID.ToString(), "dialog_X");
			
			int yValue = guide.Instance().getIntById(m_currentID.ToString(), "dialog_Y");
			
			Transform normalBoard = transform.Find("normalBoard_3");
			
			normalBoard.gameObject.SetActive(true);
			
			normalBoard.localPosition = new Vector3(xValue, yValue, 0);
			
			normalBoard.Find("boardText").GetComponent<Text>().text = guide.Instance().getById(m_currentID.ToString(), "guide_word");
		}

		if(guide.Instance().getIntById(m_currentID.ToString(), "dialog") == 8){
			
			int xValue = guide.Instance().getIntById(m_currentID.ToString(), "dialog_X");
			
			int yValue = guide.Instance().getIntById(m_currentID.ToString(), "dialog_Y");
			
			Transform normalBoard = transform.Find("normalBoard_4");
			
			normalBoard.gameObject.SetActive(true);
			
			normalBoard.localPosition = new Vector3(xValue, yValue, 0);
			
			normalBoard.Find("boardText").GetComponent<Text>().text = guide.Instance().getById(m_currentID.ToString(), "guide_word");
		}
	}

	/// <summary>
	/// 出现特写
	/// </summary>
	void showCloseUp() {

		// The close-up object is found two levels above this object; getCloseUpObj is evaluated
		// twice, repeating its scene lookups each time.
		if (guide.Instance().getIntById(m_currentID.ToString(), "camera") == 1 ) {

		    Transform closeUp = transform.parent.parent.Find("closeUp");

			if(getCloseUpObj())
			{
				// The game state is switched before the close-up starts; a missing focus target
				// instead clears GuideManager.is_guideing.
				PlayerDataManager.GetInstance().m_gameState = GameDefine.E_GameState.E_God;

				closeUp.gameObject.SetActive(true);
				
				//设置焦点物体
				closeUp.GetComponent<CloseUpManagerNew>().StartCloseUp(getCloseUpObj());
                
			}
			else
			{
				//引导瞄准失败，或者生成对象被销毁，立即退出引导
				GuideManager.is_guideing = false;
			}
		}
	}

	/// <summary>
	/// 操作推杆是否可控
	/// </summary>
	void showJoystickPause() {

		// Locks the joystick only for steps whose pause value is 1, while backGuidePause unlocks
		// it on every call.
		if (guide.Instance().getIntById(m_currentID.ToString(), "pause") == 1 && m_joyStick != null) {

			m_joyStick.setJoystickCanMove(false);
		}
	}
	
	void showGuidePause(){
		if (guide.Instance().getIntById(m_currentID.ToString(), "pause") == 1) {

			PauseGameManager.Instance().PauseGame();
		}
	}
	
   /// <summary>
   /// Resumes the game and re-enables the joystick on every call, whether or not this step paused
   /// anything.
   /// </summary>
   public void backGuidePause(){

		PauseGameManager.Instance().ResumeGame();

		if(m_joyStick != null)
		{
			m_joyStick.setJoystickCanMove(true);
		}
	}


	public void OnPointerClick(PointerEventData eventData)
	{

		if(m_isTouch)
		{
		   // The event carries the value 1, and only clicks that arrive after resumeTouch reach
		   // this point.
		   vp_GlobalEvent<int>.Send("GUIDE_FINISH", 1);
		}
	}
	
	//找到相应要高亮的button
	Transform ReturnHighLightButton() {

		// Maps the step's button code to a scene object by name, using GameObject.Find, which only
		// finds active objects. Codes 52 and 53 check that the object exists; the others
		// dereference it directly, so their objects must exist. Codes not listed, such as 50,
		// return null.
		switch(guide.Instance().getIntById(m_currentID.ToString(), "button"))
		{
			case 1:
				return GameObject.Find("SceneButton").transform;
			case 2:
				return GameObject.Find("level_1").transform;
			case 3:
				return GameObject.Find("battleStart").transform;
			case 4:
				return GameObject.Find("itemBattleButton").transform;
			case 5:
				return GameObject.Find("joystickImage").transform;
			case 6:
				return GameObject.Find("fireButton").transform;
			case 7:
				return GameObject.Find("crouchButton").transform;
			case 8:
				return GameObject.Find("addBulletButton").transform;
			case 9:
				return GameObject.Find("itemChooseBoard_4/buy").transform;
			case 10:
				return GameObject.Find("rightDirection").transform;
			case 11:
				return GameObject.Find("leftDirection").transform;
			case 12:
				return GameObject.Find("itemChooseBoard_2/buy").transform;
			case 13:
				return GameObject.Find("item_2").transform;
			case 14:
				return GameObject.Find("CrouchCrosshair").transform;
			case 15:
				return GameObject.Find("level_2").transform;
			case 16:
				return GameObject.Find("level_3").transform;
			case 17:
				return GameObject.Find("level_4").transform;
			case 18:
				return GameObject.Find("level_5").transform;
			case 19:
				return GameObject.Find("rightButton").transform;
			case 20:
				return GameObject.Find("level_6").transform;
			case 21:
				return GameObject.Find("level_7").transform;
			case 22:
				return GameObject.Find("item_3").transform;
			case 23:
				return GameObject.Find("item_1").transform;
			case 24:
				return GameObject.Find("wp_change_button_1").transform;
			// Codes 25 and 27 target the same object; with 26 they are the codes that keep local
			// values when reparented.
			case 25:
				return GameObject.Find("Imagefuc2").transform;
			case 26:
				return GameObject.Find("Imagefuc6").transform;
			case 27:
				return GameObject.Find("Imagefuc2").transform;
			case 28:
				return GameObject.Find("weaponInfoPanel/upgrade").transform;
			// Codes 29, 32 and 35 all resolve to BackBtn, just as 12 and 39 share a target and 34
			// and 151 share freeButton.
			case 29:
				return GameObject.Find("BackBtn").transform;
			case 30:
				return GameObject.Find("Icon3").transform;
			// Unlike the others, this case looks the object up by tag rather than by name.
			case 31:
				return GameObject.FindGameObjectWithTag("AWP_Buy_Icon").transform;
			case 32:
				return GameObject.Find("BackBtn").transform;
			case 33:
				return GameObject.Find("equip_0").transform;
			case 34:
				return GameObject.Find("freeButton").transform;
			case 35:
				return GameObject.Find("BackBtn").transform;
			case 36:
				return GameObject.Find("resultSucessImage/ok").transform;
			case 37:
				return GameObject.Find("resultFailImage/exit").transform;
			case 38:
				return GameObject.Find("shopSure").transform;
			case 39:
				return GameObject.Find("itemChooseBoard_2/buy").transform;
			case 40:
				return GameObject.Find("itemChooseBoard_3/buy").transform;
			case 41:
				return GameObject.Find("itemChooseBoard_1/buy").transform;
			case 42:
				return GameObject.Find("pauseButton").transform;
			case 43:
				return GameObject.Find("resumeGame").transform;
			case 44:
				return GameObject.Find("difficult").transform;
			case 45:
				return GameObject.Find("info/buttonGrid/goldUpgrade").transform;
			case 46:
				return GameObject.Find("aimSwitch").transform;
			case 47:
				return GameObject.Find("BigSkill").transform;
			case 48:
				return GameObject.Find("ReloadSpecialBullet").transform;
			case 49:
				return GameObject.Find("Imagefuc4").transform;
			case 51:
				return GameObject.Find("exitButtonFirst").transform;
			case 52:
				if(GameObject.Find("ImageWep2")){

					return GameObject.Find("ImageWep2").transform;
				
				}else{

					return null;
				}
			case 53:
				
				if(GameObject.Find("dressButton")){
					
					return GameObject.Find("dressButton").transform;
					
				}else{

					return null;
				}
				
			case 54:

				return GameObject.Find("Comfrim").transform;

			case 150:
				return GameObject.Find("gotoStarButton").transform;

			case 151:
				return GameObject.Find("freeButton").transform;
				
			case 152:
				return GameObject.Find("Imagefuc1").transform;

			case 153:
				return GameObject.Find("equipSingleNormal_0").transform;

			case 154:
				return GameObject.Find("GunSkill").transform;

			default:
				return null;
		}
	}
	
	//找到要出现特写的对象
	public Transform getCloseUpObj() {
		
		// Each case returns the named marker's transform if it exists in the scene; a missing
		// marker breaks out to the final return, so every failure gives null.
		switch(guide.Instance().getIntById(m_currentID.ToString(), "camera_object"))
		{
			case 1:
				if(GameObject.Find("grenderGuid")){

					return GameObject.Find("grenderGuid").transform;

				}else{
					break;
				}
				
			case 2:

				// The crate counts only if it has a SimpleDamage component whose isDie reports
				// false.
				SimpleDamage tmpSD = GameObject.Find("Pf_Crate01") ? GameObject.Find("Pf_Crate01").GetComponent<SimpleDamage>() : null;
				if(tmpSD != null && !tmpSD.isDie()){

					return GameObject.Find("Pf_Crate01").transform;

				}else{
					break;
				}

			case 3:
				if(GameObject.Find("sniperGuid")){

					return GameObject.Find("sniperGuid").transform;
				
				}else{
					break;
				}

			case 4:
				if(GameObject.Find("curerGuid")){

					return GameObject.Find("curerGuid").transform;
				
				}else{
					break;
				}

			case 5:
				if(GameObject.Find("rockerGuid")){

					return GameObject.Find("rockerGuid").transform;
				
				}else{
					break;
				}
				
			case 6:
				if(GameObject.Find("machineGuid")){

					return GameObject.Find("machineGuid").transform;
				
				}else{
					break;
				}
				
			case 7:
				if(GameObject.Find("bombGuid")){

					return GameObject.Find("bombGuid").transform;
				
				}else{
					break;
				}
				
			case 8:
				if(GameObject.Find("selfexplosionGuid")){

					return GameObject.Find("selfexplosionGuid").transform;
				
				}else{
					break;
				}
				
			case 9:
				if(GameObject.Find("throwGuid")){

					return GameObject.Find("throwGuid").transform;
				
				}else{
					break;
				}
				
			case 10:

			   if(GameObject.Find("zombieGuid")){
					
					return GameObject.Find("zombieGuid").transform;
					
			   }else{
					break;
			   }

			case 11:

				if(GameObject.Find("hostageGuid")){
					
					return GameObject.Find("hostageGuid").transform;
					
				}else{
					break;
				}

			default:
				return null;
		}
       
		// Reached by every case that breaks, so showCloseUp treats them all as a failed target.
		return null;
	}
}
