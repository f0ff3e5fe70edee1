using UnityEngine;

/// <summary>
/// Scene component with one instance: the first one registered in Awake (later copies are
/// destroyed), else one found in the scene, else a new GameObject carrying a T.
/// A subclass with an Awake of its own calls base.Awake() to register.
/// </summary>
public class SingletonObject<T> : MonoBehaviour where T : MonoBehaviour
{
	static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType(typeof(T)) as T;
				if (s_instance == null)
					s_instance = new GameObject(typeof(T).Name).AddComponent<T>();
			}
			return s_instance;
		}
	}

	protected virtual void Awake()
	{
		if (s_instance == null)
			s_instance = this as T;
		else if (s_instance != this)
			Destroy(this);
	}
}
