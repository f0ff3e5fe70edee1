using System;

/// <summary>
/// Application-wide instance, created on the first read.
/// </summary>
public class Singleton<T>
{
	static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
				s_instance = Activator.CreateInstance<T>();
			return s_instance;
		}
	}
}
