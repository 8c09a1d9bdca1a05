// Stand-in of the NGUI widgets that the game's scripts use: a label's text and a slider whose
// change sends functionName (default "OnSliderChange") to eventReceiver. Nothing is drawn.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISlider : MonoBehaviour
{
    public GameObject eventReceiver;
    public string functionName = "OnSliderChange";
    float current;

    public float sliderValue
    {
        get { return current; }
        set
        {
            float v = System.Math.Clamp(value, 0f, 1f);
            if (v == current) return;
            current = v;
            if (eventReceiver) eventReceiver.SendMessage(functionName, v, SendMessageOptions.DontRequireReceiver);
        }
    }
}
