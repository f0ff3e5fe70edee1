/*
 * Finds a child Transform by path under a GameObject or Transform; null when absent.
 */
using UnityEngine;

public static class UITool
{
	public static Transform FindChild(GameObject root, string path)
	{
		return root.transform.Find(path);
	}

	public static Transform FindChild(Transform root, string path)
	{
		return root.Find(path);
	}
}
