/*
 * Shows, in its Text, the DebugUIManager default chosen by the digits in this object's name.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowEditorValue : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        Text text = GetComponent<Text>();
        text.text = DebugUIManager.GetEditorDefaultInfo(transform.name);
    }
}
