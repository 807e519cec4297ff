/*
 * Shows the attached image fully opaque when showHitEffect is called and makes it transparent once
 * more than two seconds pass. Each call restarts the two-second window.
 */
using UnityEngine;
using UnityEngine.UI;
public class PlayerHitEffect : MonoBehaviour {

    float timeCount;
    bool isCDTime;
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {
        if(isCDTime)
        {
            timeCount += Time.deltaTime;
            if(timeCount > 2.0f)
            {
                hideEffect();
            }
        }
	}

    public void showHitEffect()
    {
        this.gameObject.GetComponent<Image>().color = new Color(1,1,1,1);
        isCDTime = true;
        timeCount = 0;
    }
    void hideEffect()
    {
        isCDTime = false;
        this.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
    }
}
