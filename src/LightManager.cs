using UnityEngine;

/// <summary>
/// A car light sprite seen from the camera: by the camera's bearing around the light (degrees
/// from the light's forward), full size lightV between r2 and r3, fading in from r1 and out to
/// r4, hidden outside.
/// </summary>
public class LightManager : MonoBehaviour
{
    public new GameObject camera;
    public float r1;
    public float r2;
    public float r3;
    public float r4;
    public float lightV;

    void Update()
    {
        Vector3 d = camera.transform.position - transform.position;
        float angle = ((Mathf.Atan2(d.x, d.z) * 57.29578f - transform.eulerAngles.y) % 360f + 360f) % 360f;
        float v = 0;
        if (angle > r1 && angle < r4)
        {
            v = lightV * Mathf.Min(1, Mathf.Min((angle - r1) / (r2 - r1), (r4 - angle) / (r4 - r3)));
        }
        transform.localScale = Vector3.one * v;
    }
}
