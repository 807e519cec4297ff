/*
 * Registers EventMessageHandle for this object's TargetMessageType event in Awake and unregisters
 * it in OnDestroy. The handler's switch has only a default case, so no message type triggers any
 * action.
 */
using UnityEngine;

public class DestoryEffect : MonoBehaviour {
	
	void Awake()
	{
		RegisterAllMessage ();
	}
	
	void RegisterAllMessage()
	{
		vp_TargetEvent<GameDefine.MessageType, object>.Register(this.gameObject, "TargetMessageType", EventMessageHandle);
	}
	
	void OnDestroy()
	{
		UnRegisterAllMessage();
	}
	
	void UnRegisterAllMessage()
	{
		vp_TargetEvent<GameDefine.MessageType, object>.Unregister(this.gameObject, "TargetMessageType", EventMessageHandle);
	}
	
	// Use this for initialization
	void Start () {
		if (!Init()){
			Debugger.LogWarning("Init failed !");
		}
	}
	
	bool Init(){

		return true;
	}

	void EventMessageHandle(GameDefine.MessageType _msgType, object _arg)
	{
		switch(_msgType)
		{
		default:
			break;

		}
	}
	
	void Update () {


	}
}
