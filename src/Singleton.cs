using System;
using UnityEngine;

/// <summary>
/// Application-wide instance, created on the first read. For a T that is a scene component,
/// Instance is the one SingletonObject finds or makes.
/// </summary>
public class Singleton<T>
{
	static T s_instance;

	public static T Instance
	{
		get
		{
			if (typeof(Component).IsAssignableFrom(typeof(T)))
				return (T)typeof(SingletonObject<>).MakeGenericType(typeof(T)).GetProperty("Instance").GetValue(null);
			if (s_instance == null)
				s_instance = Activator.CreateInstance<T>();
			return s_instance;
		}
	}
}
