/*
 * Drives a one-shot highlight sweep across the car body. When no tween is assigned, Start builds a
 * disabled TweenPosition that moves x from 2 to -4. PlayUpdateFlash restarts it, and while it
 * stays enabled, each frame copies its x into the body's shared material along with the range and
 * colour.
 */
using System.Collections.Generic;
using UnityEngine;

public class CarFlash : SingletonObject<CarFlash>
{
    public TweenPosition tween;
    public List<MeshRenderer> targetMeshrenderers;

    public float flashRange;
    public Color flashColor;

    [SerializeField]
    private MeshRenderer carMesh;
    // Use this for initialization
    void Start ()
	{
	    if (tween == null)
	    {
	        GameObject go = new GameObject("CarFlashTweenPosition");
            go.transform.parent = transform;
	        tween = go.AddComponent<TweenPosition>();
	        tween.from = new Vector3(2, 0, 0);
	        tween.to = new Vector3(-4, 0, 0);
	        tween.style = UITweener.Style.Once;
	        tween.enabled = false;
	    }
	}

	public void PlayUpdateFlash()
	{
       tween.enabled = true;
       tween.ResetToBeginning();
       tween.PlayForward();
       // carMesh stays null until this runs, so Update writes nothing before the first flash; the
       // prefab must have a car/Body child or this throws.
       carMesh = transform.Find("car/Body").GetComponent<MeshRenderer>();	    
    }

    // Update is called once per frame
    void Update () {
		if (tween != null && tween.enabled)
		{
            if (carMesh != null)
		    {
		        Material mat = carMesh.sharedMaterial;
		        mat.SetFloat("_FlashOffset", tween.value.x);
                mat.SetFloat("_FlashRange", flashRange);
                mat.SetColor("_FlashColor", flashColor);
		    }
		}

    }


}
