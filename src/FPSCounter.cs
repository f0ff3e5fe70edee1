/*
 * Counts frames and, once at least a second has passed, turns them into an average frame rate that
 * OnGUI draws near the bottom-right corner.
 */
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    private string fps = string.Empty;
    private const float updateTime = 1.0f;
    private float frames = 0f;
    private float time = 0f;

    void Update()
    {
        time += Time.deltaTime;
        if (time >= updateTime)
        {
            // Average over the window that just ended: 60 frames in 1.02 seconds shows FPS: 58.82.
            fps = "FPS: " + (frames / time).ToString("f2");
            time = 0;
            frames = 0;
        }
        frames++;
    }

    void OnGUI()
    {
        GUI.Label(new Rect(Screen.width - 100, Screen.height - 45, 100, 20), fps);
    }
}
