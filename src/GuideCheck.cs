/*
 * Briefly blocks guide taps: the GuideCheck event clears the static m_isTouch, and Update sets it
 * back once more than 0.5 seconds have passed.
 */
using UnityEngine;

public class GuideCheck : MonoBehaviour {

    private float timeOld = 0;
    private float timeValue = 0.5f;
    public static bool m_isTouch = true;
    
    void Awake () {
        vp_GlobalEvent.Register("GuideCheck", setCheck);
    }
    void OnDestroy()
    {
        vp_GlobalEvent.Unregister("GuideCheck", setCheck);
    }

    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        // A timeOld of 0 means no block is pending.
        if (timeOld > 0 && Time.time - timeOld > timeValue)
        {
            timeOld = 0;
            m_isTouch =  true;
        }
    }

    public void setCheck() {
        timeOld = Time.time;
        m_isTouch = false;
    }
}
