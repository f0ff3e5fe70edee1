using System;
using System.Collections;
using UnityEngine;

namespace Yx.Cs
{
	public class Handler : SingletonObject<Handler>
	{
		/// <summary>
		/// Calls callback once, after the given seconds of game time.
		/// </summary>
		public void HandleDelay(Action<object> callback, float seconds)
		{
			StartCoroutine(Delay(callback, seconds));
		}

		IEnumerator Delay(Action<object> callback, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			callback(null);
		}
	}
}
