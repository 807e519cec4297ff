/*
 * Keeps a 0–1 slider in step with the camera move speed and the stored touch sensitivity, which
 * run on a 0–100 scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseSliderManager : MonoBehaviour 
{
	private float m_max  = 100f;

	void Start () 
	{
		// The stored sensitivity is truncated to an int, then scaled. For example, 37.8 becomes 37
		// and sets the slider to 0.37.
		GetComponent<Slider>().value = (int)PlayerDataManager.GetInstance().P_playerinfo.m_TouchSen/ m_max;
	}

	public void AddButtonPress()
	{
		GetComponent<Slider>().value = GetComponent<Slider>().value + 0.01f;
		setCameraSpeed(GetComponent<Slider>().value);
	}

	public void MinButtonPress()
	{
		GetComponent<Slider>().value = GetComponent<Slider>().value - 0.01f;
		setCameraSpeed(GetComponent<Slider>().value);
	}

	//设置摄像机速度
	public void setCameraSpeed(float value)
	{
		GameObject camera = GameObject.Find("CameraRoot");
		camera.GetComponent<CameraRootController>().CameraMoveSpeed = value * m_max;
	}
}
