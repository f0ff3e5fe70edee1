/*
 * Tweens a camera's local x and y as fractions of its box collider's size. OnUpdate blends from
 * and to by the tweener's factor, and the offset property converts between that normalised value
 * and the camera's position.
 */
using UnityEngine;

[RequireComponent(typeof(Camera), typeof(BoxCollider))]
[AddComponentMenu("NGUI/Tween/Tween Camera Position")]
public class TweenCameraPosition : UITweener
{
	public Camera mCamera;
	public BoxCollider mBoxCollider;

	public Vector3 from;
	public Vector3 to;
	
	
	void Awake () {
		mCamera = GetComponent<Camera>();
		mBoxCollider = GetComponent<BoxCollider>();
	}
	
	/// <summary>
	/// Tween's current value.
	/// </summary>
	
	public Vector3 offset
	{
		get
		{
			if (mCamera != null)
			{
				return new Vector3(-mCamera.transform.localPosition.x / mBoxCollider.size.x,
								  -mCamera.transform.localPosition.y / mBoxCollider.size.y,
								   mCamera.transform.localPosition.z);
			}
			else
			{
				return Vector3.zero;
			}
		}
		set 
		{ 
			if (mCamera != null)
			{
				// This is the inverse of the getter: an offset x of 0.5 with a collider width of 4
				// puts the camera at local x -2, while value.z is ignored and z is kept.
				mCamera.transform.localPosition = new Vector3(-value.x*mBoxCollider.size.x,
				                                              -value.y*mBoxCollider.size.y,
				                                              mCamera.transform.localPosition.z);
			}
		}
	}
	
	
	/// <summary>
	/// Tween the value.
	/// </summary>
	
	protected override void OnUpdate (float factor, bool isFinished)
	{
		offset = from * (1f - factor) + to * factor;
	}
}
