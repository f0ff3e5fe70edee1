using UnityEngine;

namespace Dev
{
	/// <summary>
	/// Debug log lines.
	/// </summary>
	public static class Log
	{
		public static void D(string message)
		{
			Debug.Log(message);
		}
	}
}
