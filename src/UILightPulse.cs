/*
 * Makes a UI Image's alpha bounce between minValue and maxValue, moving speed units per second in
 * the direction dir.
 */
using UnityEngine;
using UnityEngine.UI;

public class UILightPulse : MonoBehaviour
{
    public float speed = 10f;
    public float minValue = 0.1f;
    public float maxValue = 0.5f;
    public float dir = 1f;

    private void Update()
    {
        Color tempColor = GetComponent<Image>().color;
        tempColor.a += dir * speed * Time.deltaTime;

        // Overshoot is clamped before dir flips, so a large frame step never leaves the alpha
        // outside the range.
        if (tempColor.a < minValue)
        {
            tempColor.a = minValue;
            dir *= -1;
        }

        if (tempColor.a > maxValue)
        {
            tempColor.a = maxValue;
            dir *= -1;
        }

        GetComponent<Image>().color = tempColor;
    }
}
