/*
 * Label showing a slider's value. Start reads Slider_1 to Slider_6, chosen by the digits in its
 * own name. UpdateLabel writes any value passed to it.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShowSliderValue : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Text text = GetComponent<Text>();
        // Each test is independent, so with several digits the last match stays, e.g. "Label_25"
        // shows Slider_5.
        if (gameObject.name.Contains("1"))
        {
            text.text = GameObject.Find("Slider_1").GetComponent<Slider>().value.ToString();

        }
        if (gameObject.name.Contains("2"))
        {
            text.text = GameObject.Find("Slider_2").GetComponent<Slider>().value.ToString();
        }
        if (gameObject.name.Contains("3"))
        {
            text.text = GameObject.Find("Slider_3").GetComponent<Slider>().value.ToString();
        }
        if (gameObject.name.Contains("4"))
        {
            text.text = GameObject.Find("Slider_4").GetComponent<Slider>().value.ToString();
        }
        if (gameObject.name.Contains("5"))
        {
            text.text = GameObject.Find("Slider_5").GetComponent<Slider>().value.ToString();
        }
        if (gameObject.name.Contains("6"))
        {
            text.text = GameObject.Find("Slider_6").GetComponent<Slider>().value.ToString();
        }
    }

    public void UpdateLabel(float value)
    {
        Text text = GetComponent<Text>();
        // Writes only when a Text component is present on this object.
        if (text != null)
        {
            text.text = value.ToString();
        }
    }
}
