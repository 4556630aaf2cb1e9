/*
 * Horizontal bar whose foreground width follows the current value as a fraction of the maximum.
 */
using UnityEngine;

public class ProgressBar : MonoBehaviour
{
    public float CurValue;
    public float MaxValue;

    public GameObject Background;
    public GameObject Foreground;

    void Start()
    {
        // This fills the value to the maximum but does not rescale the foreground.
        CurValue = MaxValue;
    }

    public void Init(float curvalue, float maxvalue)
    {
        CurValue = curvalue;
        MaxValue = maxvalue;
        Foreground.transform.localScale = new Vector3(6 * CurValue / MaxValue, 6, 1);
    }

    void Update()
    {

    }

    public void FixedUpdate()
    {

    }

    /* корректеровка полоски прогресса */
    public void SetNewValue(float NewValue)
    {
        // Input is clamped: zero or below gives an empty bar, and anything at or above MaxValue
        // gives a full one.
        if (NewValue <= 0)
        {
            CurValue = 0;
        }
        else if (NewValue >= MaxValue)
        {
            CurValue = MaxValue;
        }
        else
        {
            CurValue = NewValue;
        }
        // The X scale is 6 times the fill fraction against a fixed Y of 6, so 3 of 12 gives x =
        // 1.5.
        Foreground.transform.localScale = new Vector3(6 * CurValue / MaxValue, 6, 1);
    }

}
