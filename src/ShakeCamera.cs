using System.Collections;
using UnityEngine;

/// <summary>
/// Sits on the main camera and shakes it along a direction for a moment.
/// </summary>
public class ShakeCamera : MonoBehaviour
{
    public static ShakeCamera instance;

    private Vector3 startPos;//Where the camera rests

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        startPos = transform.localPosition;
    }

    /// <summary>
    /// Moves the camera back and forth by magnitude along angle (degrees) every frame for duration
    /// seconds, then puts it back. A new shake replaces one still running.
    /// </summary>
    public void Shake(float duration, float magnitude, float angle)
    {
        StopAllCoroutines();
        StartCoroutine(Shaking(duration, magnitude, angle));
    }

    private IEnumerator Shaking(float duration, float magnitude, float angle)
    {
        Vector3 dir = new Vector3(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad), 0);
        float time = 0;
        while (time < duration)
        {
            transform.localPosition = startPos + dir * magnitude;
            magnitude = -magnitude;
            time += Time.deltaTime;
            yield return null;
        }
        transform.localPosition = startPos;
    }
}
