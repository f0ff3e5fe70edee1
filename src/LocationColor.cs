/*
 * Tints by position along x. Every LocationColor adds itself to a shared static list on Awake and
 * removes itself on OnDestroy. GetColor finds the two markers nearest in x and blends their
 * colors, and with no markers the result is white.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocationColor : MonoBehaviour
{
    private static List<LocationColor> sLocationColors = new List<LocationColor>();
    public Color color;

    public static Color GetColor(Vector3 position)
    {
        Color result = Color.white;

        LocationColor left = null;
        LocationColor right = null;

        for (int i = 0; i < sLocationColors.Count; i++)
        {
            LocationColor locationColor = sLocationColors[i];

            // Only x distance counts. Left is the nearest marker and right the second nearest,
            // whatever the list order.
            if (left == null || (Mathf.Abs(position.x - left.transform.position.x) > Mathf.Abs(position.x - locationColor.transform.position.x)))
            {
                if (right == null || Mathf.Abs(position.x - right.transform.position.x) > Mathf.Abs(position.x - left.transform.position.x))
                {
                    right = left;
                }

                left = locationColor;
            }
            else if (right == null || Mathf.Abs(position.x - right.transform.position.x) > Mathf.Abs(position.x - locationColor.transform.position.x))
            {
                right = locationColor;
            }
        }

        if (right == null)
        {
            right = left;
        }

        if (left != null && right != null)
        {
            // w is the distance to the nearest marker divided by the gap between the two markers,
            // with the gap floored at 0.1. With the point at x = 2 and markers at 0 and 10, w = 2
            // / 10 = 0.2, so the result lies 20% of the way to the second color. With a single
            // marker both ends are the same, so its color comes back unchanged.
            float w = Mathf.Abs(position.x - left.transform.position.x) / (Mathf.Max(0.1f, Mathf.Abs(left.transform.position.x - right.transform.position.x)));
            result = Color.Lerp(left.color, right.color, w);
        }

        return result;
    }

    void Awake()
    {
        sLocationColors.Add(this);
    }

    void OnDestroy()
    {
        sLocationColors.Remove(this);
    }
}
