/*
 * Makes the SpriteRenderer's alpha bounce between minValue and maxValue, moving speed units per
 * second in the direction dir.
 */
using UnityEngine;

public class LightPulse : MonoBehaviour
{
    public float speed = 10f;
    public float minValue = 0.5f;
    public float maxValue = 1f;
    public float dir = 1f;

    private void Update()
    {
        Color tempColor = GetComponent<SpriteRenderer>().color;
        tempColor.a += dir * speed * Time.deltaTime ;

        // Overshoot is clamped to the bound before dir flips, so the alpha written back stays
        // inside the range.
        if(tempColor.a < minValue)
        {
            tempColor.a = minValue;
            dir *= -1;
        }

        if (tempColor.a > maxValue)
        {
            tempColor.a = maxValue;
            dir *= -1;
        }

        GetComponent<SpriteRenderer>().color = tempColor;
    }
}
