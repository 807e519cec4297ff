using UnityEngine;

/// <summary>
/// 弱点脚本:统一锁定
/// </summary>
public class WeakSpotTag : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
