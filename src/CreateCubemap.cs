/*
 * Keeps the positive-Z face of a cubemap filled with a camera's view. Start renders all faces
 * once, then sends the camera's output into a 64x64 render texture and makes it active so a
 * coroutine can read it back each frame.
 */
using UnityEngine;
using System.Collections;

public class CreateCubemap : MonoBehaviour
{
    public Camera cubeCamera;
    public Cubemap cubemap;
    private RenderTexture rt;
    private Rect rectPic = new Rect(0, 0, 64, 64);

    void Start()
    {
        rt = new RenderTexture(64, 64, 8);
        cubeCamera.targetTexture = rt;
        cubeCamera.RenderToCubemap(cubemap);
        // ReadPixels copies from the active render texture, so this line is what makes the
        // coroutine read rt.
        RenderTexture.active = rt;
        StartCoroutine(UpdateCubeMap());
    }

    IEnumerator UpdateCubeMap()
    {
        // One texture is read into every frame.
        Texture2D tex = new Texture2D(64, 64, TextureFormat.ARGB32, false);
        while (true)
        {
            yield return new WaitForEndOfFrame();

            tex.ReadPixels(rectPic, 0, 0);
            cubemap.SetPixels(tex.GetPixels(), CubemapFace.PositiveZ);
            cubemap.Apply();
        }
    }
}
