/*
 * Renders this object's camera into a 256x256 render texture that is shown as the main texture of
 * a target object's material, for the car info panel. On the main page the camera and target start
 * off. RenderCarInfoToPanel turns them on together with the panel, and ClearCarInfoToPanel turns
 * them off and releases the texture.
 */
using UnityEngine;
using System.Collections;

public class FrameBufferObject : SingletonObject<FrameBufferObject>
{
    public Camera fboCamera;
    //FBO的位置

    public GameObject fboTargetObj;
    //拿别的物体显示
    [SerializeField]
    private Material _mat;
    private RenderTexture _tex;

    public float rotationSpeed = 50f;

    void Start()
    {
        _tex = new RenderTexture(256, 256, 32);
        camera.targetTexture = _tex;

        // In other scenes the camera keeps rendering, and no target is bound here.
        if (SingletonObject<GameManager>.Instance.m_currentScene == GameScene.MainPage)
        {
            //在主城关闭摄像机
            this.camera.enabled = false;
            if (fboTargetObj != null)
            {
                fboTargetObj.active = false;
                _mat = fboTargetObj.GetComponent<MeshRenderer>().material;
                _mat.SetTexture("_MainTex", this.camera.targetTexture);
            }
        }
    }

    /// <summary>
    /// 初始化渲染出车
    /// </summary>
    /// <param name="obj">Object.</param>
    public void InitRenderObjOnRacing(GameObject obj) {
        // Relies on Start having already given the camera its render texture.
        fboTargetObj = obj;
        // The target's material shows the camera's render texture, as on the main page.
        _mat = fboTargetObj.GetComponent<MeshRenderer>().material;
        _mat.SetTexture("_MainTex", this.camera.targetTexture);
    }

    public void RenderCarInfoToPanel()
    {

        if (fboTargetObj != null)
        {   
            Singleton<belviren.UICarInfo>.Instance.Show();
            fboTargetObj.active = true;
            this.camera.enabled = true;
        }


       
    }

    IEnumerator ActiveCamera() {
        yield return new WaitForSeconds(1f);
        fboTargetObj.active = true;
        this.camera.enabled = true;
    }

    /// <summary>
    /// 清空车展示面板的显示
    /// </summary>
    public void ClearCarInfoToPanel()
    {
        if (fboTargetObj != null)
        {   
            Singleton<belviren.UICarInfo>.Instance.Hide();
            //点击关闭消失
            fboTargetObj.active = false;
            this.camera.enabled = false;
            // The texture object stays assigned to the camera and material, so showing the panel
            // again reuses it.
            this.camera.targetTexture.Release();
        }
    }
}
