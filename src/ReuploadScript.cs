/*
 * Shows a dialog with Resubmit and Cancel buttons; either one destroys the dialog's parent object.
 */
using UnityEngine;
using UnityEngine.UI;
public class ReuploadScript : MonoBehaviour {

	private Button m_Resubmit;
	private Button m_Cancel;

	// Use this for initialization
	void Start () 
	{
		m_Resubmit = transform.FindChild ("Resubmit").GetComponent<Button> ();
		m_Cancel = transform.FindChild ("Cancel").GetComponent<Button> ();

        // The listeners are added in Start, so the buttons do nothing before Start has run.
        m_Resubmit.onClick.AddListener(EventResubmitHandle);
        m_Cancel.onClick.AddListener(EventCancelHandle);
	}

	void EventResubmitHandle()
	{
		Destroy (transform.parent.gameObject);
	}

	void EventCancelHandle()
	{
		Destroy (transform.parent.gameObject);
	}


	// Update is called once per frame
	void Update () 
	{
	
	}

	void Destroy()
	{
		m_Resubmit.onClick.RemoveListener(EventResubmitHandle);
		m_Cancel.onClick.RemoveListener(EventCancelHandle);
	}
}
