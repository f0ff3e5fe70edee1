/*
 * Each physics step, it lazily creates one 64x32 render texture, makes the assigned camera render
 * into it, and binds it as "_Reflection" on every listed material.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarCube : SingletonObject<CarCube>
{
    public Camera cubeCamera;

    public List<Material> targetGos;

    private RenderTexture rt;
    void Start()
    {

    }


    void FixedUpdate()
    {
        if(cubeCamera != null && targetGos.Count > 0){
            if(rt==null){
                rt = new RenderTexture(64, 32, 8);
            }

            cubeCamera.targetTexture = rt;

            for(int i=0 ; i<targetGos.Count; i++)
            {
                targetGos[i].SetTexture("_Reflection",rt);
            }

        }
    }
}
