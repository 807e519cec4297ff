/*
 * Plays a three-stage effect by switching on child objects in a timed chain: the first child at
 * once, the second 0.17 s later, and the third 0.5 s after that. When the third stage starts it
 * calls showBuffInterface on the grandparent's ItemChooseManager.
 */
using UnityEngine;

public class BufferEffect : MonoBehaviour {

 
	// Use this for initialization
	void Start () {

    }

    public void PlayBuffEffect() {


        transform.Find("uief_baodian_02_01").gameObject.SetActive(true);

        Invoke("showTuoWeiEffect", 0.17f);

    }

    private void showTuoWeiEffect()
    { 
        transform.Find("uief_shexian_tuowei01").gameObject.SetActive(true);

        Invoke("showBoomEffect", 0.5f);
    }

    private void showBoomEffect()
    {
        transform.Find("uief_baodian_02").gameObject.SetActive(true);

        transform.parent.parent.GetComponent<ItemChooseManager>().showBuffInterface();

        // After 1.5 s, resetEffect hides all three children, so a later PlayBuffEffect can replay
        // the chain from its first stage.
        Invoke("resetEffect", 1.5f);
    }

    private void resetEffect() {
        transform.Find("uief_baodian_02_01").gameObject.SetActive(false);
        transform.Find("uief_shexian_tuowei01").gameObject.SetActive(false);
        transform.Find("uief_baodian_02").gameObject.SetActive(false);

    }
}
