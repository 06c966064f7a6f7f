/*
 * Static helpers that mirror an angle across the vertical axis, pick one intersection of two
 * circles, and report through a callback whether a web request finished without error.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public static class GamePlayProcess
{
	/// <summary>
	/// Mirrors a radian angle across the vertical axis, keeping its sine and negating its cosine:
	/// π/6 gives 5π/6, -π/6 gives -5π/6, and 0 gives -π.
	/// </summary>
	public static float CaculateAngle(float angle)
	{
		float mirroredAngle = 0;
		if(angle > 0)
		{
			mirroredAngle = Mathf.PI - angle;
		}
		else
		{
			mirroredAngle = -(Mathf.PI + angle);
		}
		return mirroredAngle;
	}

    /// <summary>
    /// a is the distance from the first center to the chord midpoint (x, y) and h is half the
    /// chord; isDirRight picks the point right of the line from first to second center. Centers
    /// (0,0) and (8,0), radius 5: a 4, h 3, giving (4,-3) or (4,3).
    /// </summary>
    public static Vector2 FindCircleIntersection(float x0, float y0, float r0, float x1, float y1, float r1, bool isDirRight)
    {
        float a, dx, dy, d;

        dx = x1 - x0;
        dy = y1 - y0;

        d = Mathf.Sqrt(dx * dx + dy * dy);

        a = (r0 * r0 - r1 * r1 + d * d) / ( 2 * d) ;

        float x, y;

        x = x0 + dx * a / d;

        y = y0 + dy * a / d;

        float h;

        // Circles that do not meet get h of 0, so the point on the center line is returned.
        if (r0 * r0 > a * a)
        {
            h = Mathf.Sqrt(r0 * r0 - a * a);
        }
        else
        {
            h = 0;
        }

        float rx, ry;
        rx = -dy * (h/d);
        ry = dx * (h/d);

        if (isDirRight)
        {
            return new Vector2(x - rx, y - ry);
        }
        else
        {
            return new Vector2(x + rx, y + ry);
        }
    }

    public static IEnumerator CheckInternetConnection(Action<bool> action)
    {
        WWW www = new WWW("http://google.com");
        yield return www;
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }
}
