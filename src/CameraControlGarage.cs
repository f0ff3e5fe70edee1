using UnityEngine;

/// <summary>
/// The garage camera, on the object that carries it: it orbits the car at the garage origin.
/// Each state has its own view; dragging turns the camera around the car.
/// </summary>
public class CameraControlGarage : SingletonObject<CameraControlGarage>
{
	// Pitch, yaw and distance of each GarageCameraState's view, in enum order.
	static readonly Vector3[] s_views = { new Vector3(10, 30, 6), new Vector3(10, 30, 5), new Vector3(5, 90, 3.5f), new Vector3(15, 180, 4.5f), new Vector3(5, 180, 3.5f) };
	Vector3 m_view = s_views[0];

	public GarageCameraState cameraState { get; private set; }

	public void SetGarageCameraState(GarageCameraState s)
	{
		cameraState = s;
		m_view = s_views[(int)s];
		Place();
		// The car-info view is left with the top bar's Back (UITop.OnBack).
		if (s == GarageCameraState.CarInfoCamera)
			SingletonObject<UIManager>.Instance.ShowTopBackBtn();
	}

	public void OnDrag(Vector2 delta)
	{
		m_view.y += delta.x * 0.5f;
		m_view.x = Mathf.Clamp(m_view.x - delta.y * 0.2f, 0, 60);
		Place();
	}

	void Place()
	{
		transform.localRotation = Quaternion.Euler(m_view.x, m_view.y, 0);
		transform.localPosition = transform.localRotation * new Vector3(0, 0, -m_view.z);
	}
}
